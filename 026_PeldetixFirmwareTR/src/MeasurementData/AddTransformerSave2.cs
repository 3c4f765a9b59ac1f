/*
 * Shows a yes/no confirmation popup: the Yes and No buttons close it with DialogResult.Yes or No,
 * and the constructors set the title, the message and an optional second line.
 */
using System.Windows.Forms;

using Controls=Peldetix.Library.CE.Controls.CmdButton;
using PC=Peldetix.Library.CE.Forms.PopUpForm;
using MR=Peldetix.Firmware.TR.Res.MainRes;

namespace Peldetix.Firmware.TR.MeasurementData
{
    public partial class AddTransformerSave2 : Peldetix.Library.CE.Forms.PopUpForm
    {
        public AddTransformerSave2()
            : this(
                MR.SaveData_Title,
                MR.SaveData_ConfirmSave)
        {
        }

        /// <summary>
        /// Runs the two-argument constructor first, which empties lblMsg2, so the second line must
        /// be shown and filled only afterwards.
        /// </summary>
        public AddTransformerSave2(string Title, string Text, string Text2) : this(Title,Text)
        {
            lblMsg2.Visible = true;
            lblMsg2.Text = Text2;
        }
        public AddTransformerSave2(string Title, string Text)
        {
            InitializeComponent();
            CenterForm();
            btnYes.Text = MR.MB_btnYes;
            btnNo.Text = MR.MB_btnNo;
            this.Text = Title;
            this.lblMsg.Text = Text;
            this.lblMsg2.Text = "";
            this.BackColor = Config.GetInstance.ColorPanel.Value;
        }
    }
}
