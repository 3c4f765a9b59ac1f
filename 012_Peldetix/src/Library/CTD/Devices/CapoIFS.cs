using Peldetix.Library.CE.Misc;

namespace Peldetix.Library.CTD.Devices
{
    /// <summary>
    /// Capo Set IFS command class.
    /// </summary>
    public class CapoIFS : CapoCommand, ICaption
    {
        #region Constructors


        /// <summary>
        /// Initializes a new instance of the <see cref="CapoIFS"/> class.
        /// </summary>
        /// <param name="mode">The mode.</param>
        /// <param name="Caption">The caption.</param>
        public CapoIFS(int mode, string Caption)
            : base(Caption)
        {
            // The mode is written as a plain integer with no range check, so any value the caller
            // passes reaches the instrument unchanged.
            Set("IFS", string.Format("gsetifs {0}", mode));
        }

        #endregion Constructors
    }
}
