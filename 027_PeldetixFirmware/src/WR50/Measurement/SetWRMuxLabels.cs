using System;
using System.Drawing;
using System.Windows.Forms;


using System.Resources;


using System.ComponentModel;

using Peldetix.Library.CE.Forms;

#if FLASHLOADER
#endif

namespace Peldetix.Firmware.WR50.Measurement
{
	public class SetWRMuxLabels : ExtendedForm
	{
		/// <summary> 
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lblSetDefault;
		private System.Windows.Forms.Label lblH1Name;
		private System.Windows.Forms.Label lblH2Name;
		private System.Windows.Forms.Label lblH3Name;
		private System.Windows.Forms.Label lblH0Name;
		private System.Windows.Forms.TextBox txtH1Value;
		private System.Windows.Forms.TextBox txtH2Value;
		private System.Windows.Forms.TextBox txtH3Value;
		private System.Windows.Forms.TextBox txtH0Value;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.ComboBox cBDefaults;
		private System.Windows.Forms.Label lblSetLabels;

		private int MuxId;

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode muss nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
            this.lblSetDefault = new System.Windows.Forms.Label();
            this.lblH1Name = new System.Windows.Forms.Label();
            this.lblH2Name = new System.Windows.Forms.Label();
            this.lblH3Name = new System.Windows.Forms.Label();
            this.lblH0Name = new System.Windows.Forms.Label();
            this.txtH1Value = new System.Windows.Forms.TextBox();
            this.txtH2Value = new System.Windows.Forms.TextBox();
            this.txtH3Value = new System.Windows.Forms.TextBox();
            this.txtH0Value = new System.Windows.Forms.TextBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.cBDefaults = new System.Windows.Forms.ComboBox();
            this.lblSetLabels = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblSetDefault
            // 
            this.lblSetDefault.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.lblSetDefault.Location = new System.Drawing.Point(228, 21);
            this.lblSetDefault.Name = "lblSetDefault";
            this.lblSetDefault.Size = new System.Drawing.Size(86, 20);
            this.lblSetDefault.Text = "Set Default";
            this.lblSetDefault.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblH1Name
            // 
            this.lblH1Name.Location = new System.Drawing.Point(12, 53);
            this.lblH1Name.Name = "lblH1Name";
            this.lblH1Name.Size = new System.Drawing.Size(19, 20);
            this.lblH1Name.Text = "1";
            // 
            // lblH2Name
            // 
            this.lblH2Name.Location = new System.Drawing.Point(12, 90);
            this.lblH2Name.Name = "lblH2Name";
            this.lblH2Name.Size = new System.Drawing.Size(19, 20);
            this.lblH2Name.Text = "2";
            // 
            // lblH3Name
            // 
            this.lblH3Name.Location = new System.Drawing.Point(12, 127);
            this.lblH3Name.Name = "lblH3Name";
            this.lblH3Name.Size = new System.Drawing.Size(19, 20);
            this.lblH3Name.Text = "3";
            // 
            // lblH0Name
            // 
            this.lblH0Name.Location = new System.Drawing.Point(12, 164);
            this.lblH0Name.Name = "lblH0Name";
            this.lblH0Name.Size = new System.Drawing.Size(19, 20);
            this.lblH0Name.Text = "N";
            // 
            // txtH1Value
            // 
            this.txtH1Value.Location = new System.Drawing.Point(37, 50);
            this.txtH1Value.Name = "txtH1Value";
            this.txtH1Value.Size = new System.Drawing.Size(74, 23);
            this.txtH1Value.TabIndex = 13;
            this.txtH1Value.Text = "H1";
            // 
            // txtH2Value
            // 
            this.txtH2Value.Location = new System.Drawing.Point(37, 87);
            this.txtH2Value.Name = "txtH2Value";
            this.txtH2Value.Size = new System.Drawing.Size(74, 23);
            this.txtH2Value.TabIndex = 14;
            this.txtH2Value.Text = "H2";
            // 
            // txtH3Value
            // 
            this.txtH3Value.Location = new System.Drawing.Point(37, 124);
            this.txtH3Value.Name = "txtH3Value";
            this.txtH3Value.Size = new System.Drawing.Size(74, 23);
            this.txtH3Value.TabIndex = 15;
            this.txtH3Value.Text = "H3";
            // 
            // txtH0Value
            // 
            this.txtH0Value.Location = new System.Drawing.Point(37, 161);
            this.txtH0Value.Name = "txtH0Value";
            this.txtH0Value.Size = new System.Drawing.Size(74, 23);
            this.txtH0Value.TabIndex = 16;
            this.txtH0Value.Text = "H0";
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(242, 217);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(72, 20);
            this.btnOk.TabIndex = 17;
            this.btnOk.Text = "OK";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(3, 217);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(72, 20);
            this.btnCancel.TabIndex = 18;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // cBDefaults
            // 
            this.cBDefaults.Location = new System.Drawing.Point(191, 44);
            this.cBDefaults.Name = "cBDefaults";
            this.cBDefaults.Size = new System.Drawing.Size(123, 23);
            this.cBDefaults.TabIndex = 32;
            // 
            // lblSetLabels
            // 
            this.lblSetLabels.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.lblSetLabels.Location = new System.Drawing.Point(12, 21);
            this.lblSetLabels.Name = "lblSetLabels";
            this.lblSetLabels.Size = new System.Drawing.Size(86, 20);
            this.lblSetLabels.Text = "Set Labels";
            // 
            // SetWRMuxLabels
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(320, 240);
            this.Controls.Add(this.lblSetLabels);
            this.Controls.Add(this.cBDefaults);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.txtH0Value);
            this.Controls.Add(this.txtH3Value);
            this.Controls.Add(this.txtH2Value);
            this.Controls.Add(this.txtH1Value);
            this.Controls.Add(this.lblH0Name);
            this.Controls.Add(this.lblH3Name);
            this.Controls.Add(this.lblH2Name);
            this.Controls.Add(this.lblH1Name);
            this.Controls.Add(this.lblSetDefault);
            this.FullScreen = true;
            this.Name = "SetWRMuxLabels";
            this.SIPEnabled = true;
            this.Text = "Labels Mux H";
            this.ResumeLayout(false);

		}
		#endregion

		public string[] Labels
		{
			get
			{
				string[] rez = new string[4];

				rez[0] = txtH1Value.Text;
				rez[1] = txtH2Value.Text;
				rez[2] = txtH3Value.Text;
				rez[3] = txtH0Value.Text;

				return rez;
			}
		}
		//################ Konstruktor-/Destruktor-Block

		public SetWRMuxLabels(int MuxId, string[] Labels)
			
		{
			this.MuxId = MuxId;
			//
			// Erforderlich für die Windows Form-Designerunterstützung
			//
			InitializeComponent();

			//
			//add Default Labels to CB
			//
			cBDefaults.Items.Add(new ComboDefault(new string[4] {"H1", "H2","H3","H0"}));
			cBDefaults.Items.Add(new ComboDefault(new string[4] {"X1", "X2","X3","X0"}));
			cBDefaults.Items.Add(new ComboDefault(new string[4] {"Y1", "Y2","Y3","Y0"}));
			cBDefaults.Items.Add(new ComboDefault(new string[4] {"1U", "1V","1W","1N"}));
			cBDefaults.Items.Add(new ComboDefault(new string[4] {"2U", "2V","2W","2N"}));
			cBDefaults.Items.Add(new ComboDefault(new string[4] {"3U", "3V","3W","3N"}));
			cBDefaults.Items.Add(new ComboDefault(new string[4] {"A", "B","C","N"}));
			cBDefaults.Items.Add(new ComboDefault(new string[4] {"a", "b","c","n"}));
			cBDefaults.Items.Add(new ComboDefault(new string[4] {"3a", "3b","3c","3n"}));
			cBDefaults.SelectedIndex=0;
			this.cBDefaults.SelectedIndexChanged+=new EventHandler(cBDefaults_SelectedIndexChanged);
			txtH1Value.Text = Labels[0];
			txtH2Value.Text = Labels[1];
			txtH3Value.Text = Labels[2];
			txtH0Value.Text = Labels[3];

			string muxLetter;
			switch(MuxId)
			{
				case 0:
				default:
					muxLetter = "A";
					break;
				case 1:
					muxLetter = "B";
					break;
				case 2:
					muxLetter = "C";
					break;
			}
			this.Text = string.Format("Labels WRMux {0}", muxLetter);

		}

		/// <summary>
		/// Destruktor
		/// </summary>
		~SetWRMuxLabels()
		{
		}

		/// <summary>
		/// The form uses the input panel for its text boxes (set in InitializeComponent).
		/// </summary>
		public bool SIPEnabled { get; set; }

		/// <summary>
		/// Closes the input panel.
		/// </summary>
		public void HideSIP()
		{
			Peldetix.Library.CE.SIP.SIPControl.HideSIP();
		}

		public new DialogResult ShowDialog()
		{
			HideSIP();

			return base.ShowDialog();
		}

		#region Events

		private void cBDefaults_SelectedIndexChanged(object sender, EventArgs e)
		{
			ComboDefault cd = (ComboDefault) cBDefaults.SelectedItem;
			txtH1Value.Text = cd.Labels[0];
			txtH2Value.Text = cd.Labels[1];
			txtH3Value.Text = cd.Labels[2];
			txtH0Value.Text = cd.Labels[3];
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		#endregion
	}
}
