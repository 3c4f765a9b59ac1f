/*
 * Positions a Windows CE pop-up form when it loads: OnLoad starts from the current Location, swaps
 * in a screen-centred point for CenterScreen, then passes the point by reference to any
 * FormLocationMod handlers before applying it. Other StartPosition values leave the location
 * unchanged, so StartPosition must be set before loading.
 */
using System;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;

namespace Peldetix.Library.CE.Forms
{
    public class PopUpForm : ExtendedForm
    {
        public delegate void FormLocationModDelegate(ref System.Drawing.Point Location);

        // Form overrides dispose to clean up the component list.
        [global::System.Diagnostics.DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			this.Text = "PopUpForm";
		}
        [global::System.Diagnostics.DebuggerStepThrough()]
		public PopUpForm() : base()
		{
			
			// This call is required by the Windows Form Designer.
			InitializeComponent();
			
		}

        private System.ComponentModel.IContainer components = null;
        private eStartPosition _StartPosition = eStartPosition.Manual;

        public eStartPosition StartPosition
        {
            get { return _StartPosition; }
            set { _StartPosition = value; }
        }

        protected override void OnLoad(System.EventArgs e)
        {
            System.Drawing.Point l = this.Location;

            switch (_StartPosition)
            {
                case eStartPosition.CenterScreen:
                    // Integer halves centre the form; a 240x320 screen and a 200x100 form give
                    // (20, 110).
                    l = new System.Drawing.Point((WinCE.ScreenWidth / 2) - (this.Width / 2), (WinCE.ScreenHeight / 2) - (this.Height / 2));
                    break;
            }

            if (FormLocationMod != null)
            {
                // Handlers run after centring, so they see that point and may replace it.
                FormLocationMod(ref l);
            }

            this.Location = l;

            // The location is applied before the base load logic runs, so that logic sees the
            // final position.
            base.OnLoad(e);
        }

        public enum eStartPosition
        {
            Manual = 0,
            CenterScreen = 1,
            WindowsDefaultLocation = 2,
            WindowsDefaultBounds = 3,
            CenterParent = 4
        }

        public event FormLocationModDelegate FormLocationMod;
    }
}
