/*
 * Groups several controls so that one Visible or Enabled assignment reaches all of them. Each
 * property keeps its own flag, so its getter returns the last value assigned through the group
 * (false at first), not the controls' current state.
 */
using System.Windows.Forms;

namespace Peldetix.Library.CE.Misc
{
    public class ControlGrp
    {
        public Control[] grp;

        /// <summary>
        /// Calling with no controls stores an empty array, and the setters then only record the
        /// flag.
        /// </summary>
        public ControlGrp(params Control[] ctrs)
        {
            this.grp = ctrs;
        }

        private bool _Visible;
        public bool Visible
        {
            get
            {
                return _Visible;
            }
            set
            {
                _Visible = value;
                foreach (Control ctr in this.grp)
                {
                    ctr.Visible = value;
                }
            }
        }

        private bool _Enabled;
        public bool Enabled
        {
            get
            {
                return _Enabled;
            }
            set
            {
                _Enabled = value;
                foreach (Control ctr in this.grp)
                {
                    ctr.Enabled = value;
                }
            }
        }
    }
}
