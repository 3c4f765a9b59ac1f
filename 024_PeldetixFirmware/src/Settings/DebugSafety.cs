/*
 * Small form that edits the configured safety switch voltage Ux_V_safety. The constructor shows
 * the current value with no decimals ("F0") and sets the text box limits from the setting's _Min
 * and _Max. OK writes a new value only when the text differs from that formatted value, then
 * closes the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Peldetix.Firmware.BaseBoards;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Controls;
using Peldetix.Library.CE.DeviceControl;
using Peldetix.Library.CE.Forms;

namespace Peldetix.Firmware.Settings
{
	/// <summary>
	/// Summary description for DebugSafety.
	/// </summary>
	public class  DebugSafety : ExtendedForm
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Label label1;
		private TextBox2 tbUsafety;
		private System.Windows.Forms.Label lblUinitUnit;
		private IBoard _baseBoard;

		private static Config _config = Config.GetInstance;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent() {
            this.btnOk = new System.Windows.Forms.Button();
            this.lblUinitUnit = new System.Windows.Forms.Label();
            this.tbUsafety = new Peldetix.Library.CE.Controls.TextBox2();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(239, 178);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(66, 24);
            this.btnOk.TabIndex = 5;
            this.btnOk.Text = "Ok";
            this.btnOk.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // lblUinitUnit
            // 
            this.lblUinitUnit.Location = new System.Drawing.Point(153, 62);
            this.lblUinitUnit.Name = "lblUinitUnit";
            this.lblUinitUnit.Size = new System.Drawing.Size(15, 23);
            this.lblUinitUnit.Text = "V";
            this.lblUinitUnit.Visible = false;
            // 
            // tbUsafety
            // 
            this.tbUsafety.Location = new System.Drawing.Point(45, 62);
            this.tbUsafety.Name = "tbUsafety";
            this.tbUsafety.Size = new System.Drawing.Size(102, 23);
            this.tbUsafety.TabIndex = 57;
            this.tbUsafety.Title = "Usafety";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(30, 39);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(166, 20);
            this.label1.Text = "Set Safety Switch Voltage: ";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // DebugSafety
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(318, 215);
            this.Controls.Add(this.lblUinitUnit);
            this.Controls.Add(this.tbUsafety);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DebugSafety";
            this.Text = "Set Safety";
            this.ResumeLayout(false);
        }

		public DebugSafety()
		{
			InitializeComponent();
			_baseBoard=ActualBoard.GetBoard;
			tbUsafety.Validation=SipEnums.eValidation.Numeric;
			tbUsafety.Text=_config.Ux_V_safety.Value.ToString("F0");
			tbUsafety.UpperLimit= _config.Ux_V_safety._Max;
			tbUsafety.LowerLimit= _config.Ux_V_safety._Min;
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Comparing against the "F0" string means an untouched box, e.g. 12.4 shown as
				// "12", does not overwrite the stored fraction. Any conversion or assignment
				// exception is caught, and the form still closes.
				if(tbUsafety.Text!=_config.Ux_V_safety.Value.ToString("F0"))
					_config.Ux_V_safety.Value=Convert.ToSingle(tbUsafety.Text);
			}
			catch
			{
			}
			this.Close();
		}
	}
}
