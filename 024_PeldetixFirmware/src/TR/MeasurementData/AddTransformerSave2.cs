/*
 * Yes/No confirmation popup. The designer texts are replaced in the constructor: the parameterless
 * form uses the save-data title and question, and the three-argument form also shows a second
 * line. The buttons close the popup with DialogResult.Yes or DialogResult.No.
 */
using Peldetix.Firmware.CT1.Res;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Peldetix.Library.CE.Forms;

namespace Peldetix.Firmware.TR.MeasurementData
{
    public class AddTransformerSave2 : PopUpForm
    {
        private IContainer components;
        private Label lblMsg;
        private Button btnYes;
        private Button btnNo;
        private Label lblMsg2;

        public AddTransformerSave2()
            : this(MainRes.SaveData_Title, MainRes.SaveData_ConfirmSave)
        {
        }

        public AddTransformerSave2(string Title, string Text, string Text2) 
            : this(Title, Text)
        {
            lblMsg2.Visible = true;
            lblMsg2.Text = Text2;
        }

        public AddTransformerSave2(string Title, string Text)
        {
            InitializeComponent();
            CenterForm();
            btnYes.Text = MainRes.MB_btnYes;
            btnNo.Text = MainRes.MB_btnNo;

            this.Text = Title;
            lblMsg.Text = Text;
            lblMsg2.Text = "";
            // The panel colour from Config overrides the white set in InitializeComponent.
            this.BackColor = Config.GetInstance.ColorPanel.Value;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblMsg = new Label();
            this.btnYes = new Button();
            this.btnNo = new Button();
            this.lblMsg2 = new Label();
            base.SuspendLayout();
            this.lblMsg.Location = new Point(3, 7);
            this.lblMsg.Name = "lblMsg";
            this.lblMsg.Size = new Size(294, 20);
            this.lblMsg.Text = "Save current Transformer ?";
            this.lblMsg.TextAlign = ContentAlignment.TopCenter;
            this.btnYes.DialogResult = DialogResult.Yes;
            this.btnYes.Font = new Font("Tahoma", 9f, FontStyle.Regular);
            this.btnYes.Location = new Point(25, 49);
            this.btnYes.Name = "btnYes";
            this.btnYes.Size = new Size(84, 25);
            this.btnYes.TabIndex = 0;
            this.btnYes.Text = "Yes";
            this.btnNo.DialogResult = DialogResult.No;
            this.btnNo.Font = new Font("Tahoma", 9f, FontStyle.Regular);
            this.btnNo.Location = new Point(193, 49);
            this.btnNo.Name = "btnNo";
            this.btnNo.Size = new Size(84, 25);
            this.btnNo.TabIndex = 1;
            this.btnNo.Text = "No";
            this.lblMsg2.Location = new Point(3, 29);
            this.lblMsg2.Name = "lblMsg2";
            this.lblMsg2.Size = new Size(294, 20);
            this.lblMsg2.Text = "Are you sure ?";
            this.lblMsg2.TextAlign = ContentAlignment.TopCenter;
            this.lblMsg2.Visible = false;
            base.AutoScaleDimensions = new SizeF(96f, 96f);
            base.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.White;
            base.ClientSize = new Size(300, 84);
            base.Controls.Add(this.lblMsg2);
            base.Controls.Add(this.btnNo);
            base.Controls.Add(this.btnYes);
            base.Controls.Add(this.lblMsg);
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "AddTransformerSave2";
            this.Text = "Actual Results are not stored !";
            base.ResumeLayout(false);
        }
    }
}
