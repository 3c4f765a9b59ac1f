using Peldetix.Library.CE.Misc;

namespace Peldetix.Library.CTD.Devices
{
    /// <summary>
    /// Capo IFSLineFreq command class.
    /// </summary>
    public class CapoIFSLineFreq : CapoCommand, ICaption
    {
        #region Constructors


        /// <summary>
        /// Initializes a new instance of the <see cref="CapoIFSLineFreq"/> class.
        /// </summary>
        /// <param name="LineFreq">The line freq.</param>
        public CapoIFSLineFreq(double LineFreq)
            : base("LineFreq")
        {
            // NaN selects a read of the line frequency instead of a set, so callers pass
            // double.NaN to query.
            if (double.IsNaN(LineFreq))
            {
                Set("IFS LineFreq", string.Format("ggetline"));
            }
            else
            {
                if (LineFreq < 0 || LineFreq > 400)
                {
                    // Out-of-range values, including infinities, are replaced by zero rather than
                    // rejected.
                    LineFreq = 0;
                }
                // F2 rounds to two decimals, so 50.005 may go out as 50.01 or 50.00 depending on
                // binary representation.
                Set("IFS LineFreq", string.Format("gSETLINE {0:F2}", LineFreq));
            }
        }

        #endregion Constructors
    }
}
