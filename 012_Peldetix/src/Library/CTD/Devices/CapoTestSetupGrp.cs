/*
 * Test setup on the UST___ measuring setup that adds a sweep mode and an optional list of Combi
 * pairs; isMulti is true whenever that list is non-null, even when it is empty.
 */
namespace Peldetix.Library.CTD.Devices
{
	using System.Collections.Generic;
	using Peldetix.Library.SerialDriver;
	using Peldetix.Library.CTD.DeviceControl;
			
	public class CapoTestSetupGrp : CapoTestSetup
	{
		public CapoSweepMode.eCapoSweepMode SweepMode;
		public CapoTestSetupGrp(string Caption, string DefaultCaption, CapoSweepMode.eCapoSweepMode SweepMode, List<Combi> multivalues) : 
			base(Caption, MeasureSetup.UST___, DefaultCaption)
		{
			this.SweepMode = SweepMode;
			this.MultiValues = multivalues;
		}
		public List<Combi> MultiValues{get;set;}
		public bool isMulti { get { return MultiValues != null; } }
	}
}
