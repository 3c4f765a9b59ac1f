/*
 * Combi pairs a CapoTestSetup with an optional caption. CapoTestSetup is a command whose text is
 * its MeasureSetup's Cmd; a semicolon list of setup names becomes setups through
 * Capo25.GetCapoTestMode, and ToString writes a list back as each setup's space-free Hash joined
 * by semicolons.
 */
using System.Collections.Generic;
using Rtc = Peldetix.Library.CE.DeviceControl;
using Peldetix.Library.CE.Misc;
using Peldetix.Library.CTD.DeviceControl;
using Peldetix.Library.CE.DeviceControl;
using Peldetix.Library.SerialDriver;

namespace Peldetix.Library.CTD.Devices {
	public class Combi
	{
		public CapoTestSetup setup;
		public CapoCaption caption;
		public Combi (CapoTestSetup setup, CapoCaption caption)
		{
			this.setup = setup;
			this.caption = caption;
		}
		public Combi (CapoTestSetup setup, string caption)
		{
			this.setup = setup;
			this.caption = new CapoCaption(caption);
		}
		public Combi (CapoTestSetup setup )
		{
			this.setup = setup;
			this.caption = null;
		}
	}
	public class CapoTestSetup : CapoCommand, ICaption
	{
		public static readonly CapoTestSetup Unkn = new CapoTestSetup(Caption :"?", measuremode : MeasureSetup.unkn, DefaultCaption :"");
		public MeasureSetup Mode;
		public string Hash;
		public string DefaultCaption;
		public CapoTestSetup(string Caption, MeasureSetup measuremode, string DefaultCaption) : base(Caption, measuremode.Cmd) 
		{
			this.Mode = measuremode;
			// The caption with spaces removed, e.g. "A B" gives "AB"; ToString writes this form.
			Hash = Caption.Replace(" ", "");
			this.DefaultCaption = DefaultCaption;
		}
		public override void ExecResp(GALDAVIK_Responds rsp)
		{
			// Normal
			base.ExecResp(rsp);
		}
		/// <summary>
		/// Hashes by measuring setup, so two setups sharing one Mode share a hash code.
		/// </summary>
		public override int GetHashCode()
		{
			return Mode.GetHashCode();
		}
		public static List<CapoTestSetup> Parse (string TestSetupsMode)
		{
			var ret = new List<CapoTestSetup>();
			if (string.IsNullOrEmpty(TestSetupsMode)) return ret;
			foreach (var mode in TestSetupsMode.Split(';'))
			{
				var ts = Capo25.GetCapoTestMode(mode, false);
				// Entries that GetCapoTestMode returns as null are dropped; null or empty input
				// gives an empty list.
				if (ts != null) ret.Add(ts);
			}
			return ret;
		}
		public static string ToString(List<CapoTestSetup> list)
		{
			var sb = new System.Text.StringBuilder();
			CapoTestSetup t;
			foreach (CapoTestSetup ts in list)
			{
				t =ts;
				if (t != null)
				{
					// Null entries are skipped without leaving an empty slot.
					if (sb.Length > 0) sb.Append(';');
					sb.Append(t.Hash);
				}
			}
			return sb.ToString();
		}
	}
}
