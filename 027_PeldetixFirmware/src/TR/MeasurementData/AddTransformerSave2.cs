/*
 * A Yes/No popup whose buttons carry DialogResult.Yes and DialogResult.No, so the caller reads the
 * answer from ShowDialog. The two-text constructor sets the title, the message and the localized
 * button captions. The parameterless constructor supplies resource texts, and the three-text one
 * also shows a second message line.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Peldetix.Library.CE.Forms;
namespace Peldetix.Firmware.TR.MeasurementData
{
	public class AddTransformerSave2 : PopUpForm
	{
		private System.ComponentModel.IContainer components = null;
		private Label lblMsg;
		private Button btnYes;
		private Button btnNo;
		private Label lblMsg2;

		public AddTransformerSave2()
			: this(Res.MainRes.SaveData_Title, Res.MainRes.SaveData_ConfirmSave)
		{
		}

		public AddTransformerSave2(string Title, string Text, string Text2)
			: this(Title, Text)
		{
			// Runs after the chained constructor has cleared lblMsg2, so the second text is not
			// overwritten.
			lblMsg2.Visible = true;
			lblMsg2.Text = Text2;
		}

		public AddTransformerSave2(string Title, string Text)
		{
			InitializeComponent();
			CenterForm();
			btnYes.Text = Res.MainRes.MB_btnYes;
			btnNo.Text = Res.MainRes.MB_btnNo;
			this.Text = Title;
			lblMsg.Text = Text;
			lblMsg2.Text = "";
			// Replaces the white background set in InitializeComponent with the configured panel
			// color.
			this.BackColor = Peldetix.Firmware.WR50.Config.GetInstance.ColorPanel.Value;
		}

		#region dispose
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Prinzipielle Form-Methoden

		/// <summary>
		/// Legt das Aussehen des Fensters fest
		/// </summary>
		private void InitializeComponent()
		{
			this.lblMsg = new System.Windows.Forms.Label();
			this.btnYes = new System.Windows.Forms.Button();
			this.btnNo = new System.Windows.Forms.Button();
			this.lblMsg2 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblMsg
			// 
			this.lblMsg.Location = new System.Drawing.Point(3, 7);
			this.lblMsg.Name = "lblMsg";
			this.lblMsg.Size = new System.Drawing.Size(294, 20);
			this.lblMsg.Text = "Save current Transformer ?";
			this.lblMsg.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// btnYes
			// 
			this.btnYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this.btnYes.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
			this.btnYes.Location = new System.Drawing.Point(25, 49);
			this.btnYes.Name = "btnYes";
			this.btnYes.Size = new System.Drawing.Size(84, 25);
			this.btnYes.TabIndex = 0;
			this.btnYes.Text = "Yes";
			// 
			// btnNo
			// 
			this.btnNo.DialogResult = System.Windows.Forms.DialogResult.No;
			this.btnNo.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
			this.btnNo.Location = new System.Drawing.Point(193, 49);
			this.btnNo.Name = "btnNo";
			this.btnNo.Size = new System.Drawing.Size(84, 25);
			this.btnNo.TabIndex = 1;
			this.btnNo.Text = "No";
			// 
			// lblMsg2
			// 
			this.lblMsg2.Location = new System.Drawing.Point(3, 29);
			this.lblMsg2.Name = "lblMsg2";
			this.lblMsg2.Size = new System.Drawing.Size(294, 20);
			this.lblMsg2.Text = "Are you sure ?";
			this.lblMsg2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.lblMsg2.Visible = false;
			// 
			// AddTransformerSave2
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(300, 84);
			this.Controls.Add(this.lblMsg2);
			this.Controls.Add(this.btnNo);
			this.Controls.Add(this.btnYes);
			this.Controls.Add(this.lblMsg);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AddTransformerSave2";
			this.Text = "Actual Results are not stored !";
			this.ResumeLayout(false);
		}
		#endregion
	}

}
