using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.Settings;
using System;
using System.Windows.Forms;

namespace Peldetix.Controls {
    public partial class SaveAs : PopUpForm {

        /// <summary>
        /// Abort is the value reported when no location was chosen.
        /// </summary>
        public enum eSelection { USB=0, Internal=1, Abort=2 }

        public eSelection Selection { get; private set; }

        public SaveAs(){
            InitializeComponent();
            // Both buttons are disabled in the designer and enabled here.
            this.btnArchiv.Enabled = true;

            this.btnUSBKey.Enabled = true;
            this.BackColor = Config._config.ColorPanel.Value;
            // Stays Abort if the form is closed without pressing a button.
            Selection = SaveAs.eSelection.Abort;
            this.CenterForm();
            this.Text = "Select Location";
        }

        /// <summary>
        /// Returns Abort unless the dialog ended with OK. The form is disposed after Selection is
        /// read.
        /// </summary>
        public static SaveAs.eSelection SaveTransformer() {
            using (SaveAs s = new SaveAs()) {
                if (s.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                    return s.Selection ;
                }
            }
            return SaveAs.eSelection.Abort ;
        }

        private void btnArchiv_Click(object sender, System.EventArgs e) {
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            Selection = SaveAs.eSelection.Internal;
            this.Close();
        }

        private void btnUSBKey_Click(object sender, System.EventArgs e) {
            DialogResult = System.Windows.Forms.DialogResult.OK ;
            Selection = SaveAs.eSelection.USB;
           this.Close();

        }  	
    }
}
