/*
 * Shows a dialog that lists the languages a Config offers and preselects the current one. Pressing
 * OK writes the chosen culture back to that Config. A hashtable links each list position to its
 * culture value.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Peldetix.Library.CE.Res;
using System.Drawing;

namespace Peldetix.Library.CE.Settings
{
    public class LanguageSetup : Peldetix.Library.CE.Forms.ExtendedForm
    {
        private Config _cfg;
        private System.ComponentModel.IContainer components;
        private ListBox lstLanguage;
        private Button btnOK;
        /// <summary>
        /// Keys are the list box indexes returned by Items.Add, and values are the matching
        /// CultureInfo entries.
        /// </summary>
        private Hashtable _mapping = new Hashtable();

        public LanguageSetup(Config cfg)
        {
            _cfg = cfg;

            InitializeComponent();

            Text = LibCERes.Setup_Language_Title;
			CenterForm();

            foreach (Config.LanguageDefinition oLanguage in _cfg.GetAvailableLanguages())
            {
                int index = lstLanguage.Items.Add(oLanguage.Language);
                _mapping.Add(index, oLanguage.CultureInfo);

                if (oLanguage.CultureInfo == _cfg.Language)
                {
                    lstLanguage.SelectedIndex = index;
                }
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // If nothing is selected, SelectedIndex is -1, the Hashtable lookup returns null, and
            // Language is set to null.
            _cfg.Language = (string)_mapping[lstLanguage.SelectedIndex];
            Close();
        }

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
            this.lstLanguage = new ListBox();
            this.btnOK = new Button();
            this.SuspendLayout();
            // 
            // lstLanguage
            // 
            this.lstLanguage.Location = new Point(9, 11);
            this.lstLanguage.Name = "lstLanguage";
            this.lstLanguage.Size = new Size(193, 98);
            this.lstLanguage.TabIndex = 0;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Font = new Font("Tahoma", 8F, FontStyle.Regular);
            this.btnOK.Location = new Point(146, 115);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(57, 25);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // LanguageSetup
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new Size(212, 143);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lstLanguage);
            this.Font = new Font("Tahoma", 10F, FontStyle.Regular);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LanguageSetup";
            this.Text = "Language Selection";
            this.ResumeLayout(false);
        }
    }
}
