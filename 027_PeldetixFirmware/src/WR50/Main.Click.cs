using System;
using System.Windows.Forms;

namespace Peldetix.Firmware.WR50
{
    /// <summary>
    /// Taps on the main form's labels and panels (InitializeForm: RegisterEvents, then ControlClick and
    /// PanelClick): a tap on the range, mode, status or temperature texts opens the matching Setup page.
    /// The base form (016 ExtendedForm) reports labels only (LabelClick); the main form also needs the
    /// panels and the other controls, so its RegisterEvents hooks them too.
    /// </summary>
    public partial class Main
    {
        public delegate void ControlClickEventHandler(System.Windows.Forms.Control sender, MouseEventArgs e);
        public delegate void PanelClickEventHandler(Panel sender, MouseEventArgs e);

        /// <summary>Tap on a control of the form that is not a panel or a button (labels included).</summary>
        public event ControlClickEventHandler ControlClick;

        /// <summary>Tap on a panel of the form.</summary>
        public event PanelClickEventHandler PanelClick;

        protected new void RegisterEvents()
        {
            base.RegisterEvents();
            foreach (System.Windows.Forms.Control c in GetAllChildControls(this))
            {
                if (c is Panel)
                    c.MouseDown += delegate(object s, MouseEventArgs e)
                    {
                        PanelClickEventHandler h = PanelClick;
                        if (h != null) h((Panel)s, e);
                    };
                else if (!(c is ButtonBase))
                    c.MouseDown += delegate(object s, MouseEventArgs e)
                    {
                        ControlClickEventHandler h = ControlClick;
                        if (h != null) h((System.Windows.Forms.Control)s, e);
                    };
            }
        }
    }
}
