/*
 * Provides filter commands whose command string is built from the filter number as "gr<n>". It
 * defines five fixed filters, two aliases under firmware names and a list of all five.
 */
using System;
using Peldetix.Library.CE.Misc;
using Peldetix.Library.SerialDriver;

namespace Peldetix.Library.CTD.Devices
{
    public class CapoTPFilter : CapoCommand, ICaption
    {
        public int Filter;

        public CapoTPFilter(int filter, string Caption): base(Caption)
        {
            Filter = filter;
        }

        /// <summary>
        /// Example: TP5_0Hz8 has number 4, so its command is "gr4"; the command depends only on
        /// Filter.
        /// </summary>
        public override string Cmd { get { return String.Format("gr{0}", Filter); } }


        public static readonly CapoTPFilter TP_No 		= new CapoTPFilter(0,"No");
		public static readonly CapoTPFilter TP1_0Hz5 	= new CapoTPFilter(1,"TP1 0.5Hz");
		public static readonly CapoTPFilter TP2_0Hz5 	= new CapoTPFilter(2,"TP2 0.5Hz");
		public static readonly CapoTPFilter TP3_0Hz5 	= new CapoTPFilter(3,"TP3 0.5Hz");
		public static readonly CapoTPFilter TP5_0Hz8 	= new CapoTPFilter(4,"TP5 0.8Hz");
		// Namen der Firmware (Stoerunterdrueckung) fuer dieselben Filter
		public static readonly CapoTPFilter TP2_05_auto = TP2_0Hz5;
		public static readonly CapoTPFilter TP4_08_auto = TP5_0Hz8;
        
        /// <summary>
        /// The aliases point to the same instances, so each filter appears here exactly once.
        /// </summary>
        public static readonly CapoTPFilter[] AllFilters = new CapoTPFilter[] { 
                  TP_No, 
                  TP1_0Hz5,
                  TP2_0Hz5,
                  TP3_0Hz5,
                  TP5_0Hz8,
        };
    }
}
