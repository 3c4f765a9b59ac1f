/*
 * Dialog that edits the per-channel Rcold values, Tref and Tk of an HRT.TxData, plus the model,
 * display mode and formula flag of an HRT.CurveFit. The constructor localises the texts, fills the
 * controls from both objects and shows one Rcold row per Rcold entry. Validate parses the boxes
 * back into _TxData and _cf. After it succeeds, btnOK and btnAnalyse close with OK and
 * btnClearApprox closes with Cancel. The caller reads the results through GetDataTx and GetDataCF.
 * Model and display-mode changes are written to _cf at once, whatever button closes the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Peldetix.Library.CE.Forms;

namespace Peldetix.Firmware.WR50
{
	public class HRTSetup : ExtendedForm
	{
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TextBox txtR1Rcold;
		private System.Windows.Forms.TextBox txtTref;
		private System.Windows.Forms.TextBox txtTk;
		private System.Windows.Forms.Label lblRcold;
		private System.Windows.Forms.Label lblTref;
		private System.Windows.Forms.Label lblTk;
		private System.Windows.Forms.TextBox txtR2Rcold;
		private System.Windows.Forms.TextBox txtR3Rcold;
		private System.Windows.Forms.Label lblR1;
		private System.Windows.Forms.Label lblR2;
		private System.Windows.Forms.Label lblR3;
		private System.Windows.Forms.Button btnOK;
		/// <summary>
		/// Data being edited. Validate writes the parsed Rcold, Tref and Tk values into it, and
		/// GetDataTx returns it.
		/// </summary>
		private HRT.TxData _TxData;
		private System.Windows.Forms.RadioButton rdbCu;
		private System.Windows.Forms.RadioButton rdbAl;
		private System.Windows.Forms.TabControl tabSetup;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.Panel pnlRcold;
		private System.Windows.Forms.Button btnAnalyse;
		private System.Windows.Forms.Button btnClearApprox;
		private System.Windows.Forms.CheckBox ckbAktivateTx;
		private System.Windows.Forms.Label lblText1;
		private System.Windows.Forms.CheckBox ckbShowInfo;
		private System.Windows.Forms.TextBox txtFormula;
		private System.Windows.Forms.ComboBox ckbModel;
		private System.Windows.Forms.Label lblModel;
		/// <summary>
		/// Curve settings being edited. Type and ShowMode change as soon as their controls change;
		/// ShowInfo changes only when Validate succeeds.
		/// </summary>
		private HRT.CurveFit _cf;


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
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.txtR1Rcold = new System.Windows.Forms.TextBox();
			this.txtTref = new System.Windows.Forms.TextBox();
			this.txtTk = new System.Windows.Forms.TextBox();
			this.lblRcold = new System.Windows.Forms.Label();
			this.lblTref = new System.Windows.Forms.Label();
			this.lblTk = new System.Windows.Forms.Label();
			this.txtR2Rcold = new System.Windows.Forms.TextBox();
			this.txtR3Rcold = new System.Windows.Forms.TextBox();
			this.lblR1 = new System.Windows.Forms.Label();
			this.lblR2 = new System.Windows.Forms.Label();
			this.lblR3 = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.rdbCu = new System.Windows.Forms.RadioButton();
			this.rdbAl = new System.Windows.Forms.RadioButton();
			this.tabSetup = new System.Windows.Forms.TabControl();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.ckbAktivateTx = new System.Windows.Forms.CheckBox();
			this.pnlRcold = new System.Windows.Forms.Panel();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.btnClearApprox = new System.Windows.Forms.Button();
			this.btnAnalyse = new System.Windows.Forms.Button();
			this.lblText1 = new System.Windows.Forms.Label();
			this.ckbShowInfo = new System.Windows.Forms.CheckBox();
			this.txtFormula = new System.Windows.Forms.TextBox();
			this.ckbModel = new System.Windows.Forms.ComboBox();
			this.lblModel = new System.Windows.Forms.Label();
			this.tabSetup.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.pnlRcold.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.SuspendLayout();
			// 
			// txtR1Rcold
			// 
			this.txtR1Rcold.BackColor = System.Drawing.Color.White;
			this.txtR1Rcold.Location = new System.Drawing.Point(29, 23);
			this.txtR1Rcold.Name = "txtR1Rcold";
			this.txtR1Rcold.Size = new System.Drawing.Size(82, 23);
			this.txtR1Rcold.TabIndex = 0;
			this.txtR1Rcold.Visible = false;
			// 
			// txtTref
			// 
			this.txtTref.BackColor = System.Drawing.Color.White;
			this.txtTref.Location = new System.Drawing.Point(196, 23);
			this.txtTref.Name = "txtTref";
			this.txtTref.Size = new System.Drawing.Size(57, 23);
			this.txtTref.TabIndex = 1;
			// 
			// txtTk
			// 
			this.txtTk.BackColor = System.Drawing.Color.White;
			this.txtTk.Location = new System.Drawing.Point(125, 23);
			this.txtTk.Name = "txtTk";
			this.txtTk.Size = new System.Drawing.Size(57, 23);
			this.txtTk.TabIndex = 2;
			this.txtTk.GotFocus += new System.EventHandler(this.txtTk_GotFocus);
			// 
			// lblRcold
			// 
			this.lblRcold.Location = new System.Drawing.Point(29, 3);
			this.lblRcold.Name = "lblRcold";
			this.lblRcold.Size = new System.Drawing.Size(42, 20);
			this.lblRcold.Text = "Rcold";
			// 
			// lblTref
			// 
			this.lblTref.Location = new System.Drawing.Point(196, 3);
			this.lblTref.Name = "lblTref";
			this.lblTref.Size = new System.Drawing.Size(42, 20);
			this.lblTref.Text = "Tref";
			// 
			// lblTk
			// 
			this.lblTk.Location = new System.Drawing.Point(125, 3);
			this.lblTk.Name = "lblTk";
			this.lblTk.Size = new System.Drawing.Size(42, 20);
			this.lblTk.Text = "Tk";
			// 
			// txtR2Rcold
			// 
			this.txtR2Rcold.BackColor = System.Drawing.Color.White;
			this.txtR2Rcold.Location = new System.Drawing.Point(29, 52);
			this.txtR2Rcold.Name = "txtR2Rcold";
			this.txtR2Rcold.Size = new System.Drawing.Size(82, 23);
			this.txtR2Rcold.TabIndex = 14;
			this.txtR2Rcold.Visible = false;
			// 
			// txtR3Rcold
			// 
			this.txtR3Rcold.BackColor = System.Drawing.Color.White;
			this.txtR3Rcold.Location = new System.Drawing.Point(29, 81);
			this.txtR3Rcold.Name = "txtR3Rcold";
			this.txtR3Rcold.Size = new System.Drawing.Size(82, 23);
			this.txtR3Rcold.TabIndex = 17;
			this.txtR3Rcold.Visible = false;
			// 
			// lblR1
			// 
			this.lblR1.Location = new System.Drawing.Point(1, 26);
			this.lblR1.Name = "lblR1";
			this.lblR1.Size = new System.Drawing.Size(25, 20);
			this.lblR1.Text = "R1";
			this.lblR1.Visible = false;
			// 
			// lblR2
			// 
			this.lblR2.Location = new System.Drawing.Point(1, 55);
			this.lblR2.Name = "lblR2";
			this.lblR2.Size = new System.Drawing.Size(25, 20);
			this.lblR2.Text = "R2";
			this.lblR2.Visible = false;
			// 
			// lblR3
			// 
			this.lblR3.Location = new System.Drawing.Point(1, 84);
			this.lblR3.Name = "lblR3";
			this.lblR3.Size = new System.Drawing.Size(25, 20);
			this.lblR3.Text = "R3";
			this.lblR3.Visible = false;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.None;
			this.btnOK.Location = new System.Drawing.Point(195, 4);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(62, 24);
			this.btnOK.TabIndex = 26;
			this.btnOK.Text = "Update";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// rdbCu
			// 
			this.rdbCu.Checked = true;
			this.rdbCu.Location = new System.Drawing.Point(125, 55);
			this.rdbCu.Name = "rdbCu";
			this.rdbCu.Size = new System.Drawing.Size(96, 20);
			this.rdbCu.TabIndex = 33;
			this.rdbCu.Text = "Cu (234.5°)";
			this.rdbCu.CheckedChanged += new System.EventHandler(this.rdbCu_CheckedChanged);
			// 
			// rdbAl
			// 
			this.rdbAl.Location = new System.Drawing.Point(125, 84);
			this.rdbAl.Name = "rdbAl";
			this.rdbAl.Size = new System.Drawing.Size(96, 20);
			this.rdbAl.TabIndex = 34;
			this.rdbAl.TabStop = false;
			this.rdbAl.Text = "Al (225°C)";
			this.rdbAl.CheckedChanged += new System.EventHandler(this.rdbAl_CheckedChanged);
			// 
			// tabSetup
			// 
			this.tabSetup.Controls.Add(this.tabPage1);
			this.tabSetup.Controls.Add(this.tabPage2);
			this.tabSetup.Location = new System.Drawing.Point(5, 5);
			this.tabSetup.Name = "tabSetup";
			this.tabSetup.SelectedIndex = 0;
			this.tabSetup.Size = new System.Drawing.Size(271, 179);
			this.tabSetup.TabIndex = 41;
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.Add(this.btnOK);
			this.tabPage2.Controls.Add(this.ckbAktivateTx);
			this.tabPage2.Controls.Add(this.pnlRcold);
			this.tabPage2.Location = new System.Drawing.Point(4, 25);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Size = new System.Drawing.Size(263, 150);
			this.tabPage2.Text = "Show Temperatures";
			// 
			// ckbAktivateTx
			// 
			this.ckbAktivateTx.Location = new System.Drawing.Point(4, 8);
			this.ckbAktivateTx.Name = "ckbAktivateTx";
			this.ckbAktivateTx.Size = new System.Drawing.Size(211, 15);
			this.ckbAktivateTx.TabIndex = 10;
			this.ckbAktivateTx.Text = "Show Values as °C";
			this.ckbAktivateTx.CheckStateChanged += new System.EventHandler(this.ckbAktivateTx_CheckStateChanged);
			// 
			// pnlRcold
			// 
			this.pnlRcold.Controls.Add(this.txtTref);
			this.pnlRcold.Controls.Add(this.lblTref);
			this.pnlRcold.Controls.Add(this.txtTk);
			this.pnlRcold.Controls.Add(this.lblR1);
			this.pnlRcold.Controls.Add(this.txtR1Rcold);
			this.pnlRcold.Controls.Add(this.rdbCu);
			this.pnlRcold.Controls.Add(this.lblR2);
			this.pnlRcold.Controls.Add(this.txtR3Rcold);
			this.pnlRcold.Controls.Add(this.lblR3);
			this.pnlRcold.Controls.Add(this.rdbAl);
			this.pnlRcold.Controls.Add(this.lblTk);
			this.pnlRcold.Controls.Add(this.lblRcold);
			this.pnlRcold.Controls.Add(this.txtR2Rcold);
			this.pnlRcold.Location = new System.Drawing.Point(3, 33);
			this.pnlRcold.Name = "pnlRcold";
			this.pnlRcold.Size = new System.Drawing.Size(254, 108);
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.btnClearApprox);
			this.tabPage1.Controls.Add(this.btnAnalyse);
			this.tabPage1.Controls.Add(this.lblText1);
			this.tabPage1.Controls.Add(this.ckbShowInfo);
			this.tabPage1.Controls.Add(this.txtFormula);
			this.tabPage1.Controls.Add(this.ckbModel);
			this.tabPage1.Controls.Add(this.lblModel);
			this.tabPage1.Location = new System.Drawing.Point(4, 25);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Size = new System.Drawing.Size(263, 150);
			this.tabPage1.Text = "Analyse";
			// 
			// btnClearApprox
			// 
			this.btnClearApprox.Location = new System.Drawing.Point(195, 4);
			this.btnClearApprox.Name = "btnClearApprox";
			this.btnClearApprox.Size = new System.Drawing.Size(62, 24);
			this.btnClearApprox.TabIndex = 6;
			this.btnClearApprox.Text = "Clear";
			this.btnClearApprox.Click += new System.EventHandler(this.btnClearApprox_Click);
			// 
			// btnAnalyse
			// 
			this.btnAnalyse.Location = new System.Drawing.Point(195, 34);
			this.btnAnalyse.Name = "btnAnalyse";
			this.btnAnalyse.Size = new System.Drawing.Size(62, 24);
			this.btnAnalyse.TabIndex = 1;
			this.btnAnalyse.Text = "Analyse";
			this.btnAnalyse.Click += new System.EventHandler(this.btnAnalyse_Click);
			// 
			// lblText1
			// 
			this.lblText1.Location = new System.Drawing.Point(3, 4);
			this.lblText1.Name = "lblText1";
			this.lblText1.Size = new System.Drawing.Size(186, 19);
			this.lblText1.Text = "Extrapolate Rx ( t= 0)";
			// 
			// ckbShowInfo
			// 
			this.ckbShowInfo.Location = new System.Drawing.Point(3, 126);
			this.ckbShowInfo.Name = "ckbShowInfo";
			this.ckbShowInfo.Size = new System.Drawing.Size(164, 21);
			this.ckbShowInfo.TabIndex = 4;
			this.ckbShowInfo.Text = "Show Formula";
			// 
			// txtFormula
			// 
			this.txtFormula.BackColor = System.Drawing.SystemColors.Control;
			this.txtFormula.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtFormula.Enabled = false;
			this.txtFormula.Location = new System.Drawing.Point(3, 55);
			this.txtFormula.Multiline = true;
			this.txtFormula.Name = "txtFormula";
			this.txtFormula.ReadOnly = true;
			this.txtFormula.Size = new System.Drawing.Size(228, 55);
			this.txtFormula.TabIndex = 3;
			this.txtFormula.Text = "Formula";
			// 
			// ckbModel
			// 
			this.ckbModel.Location = new System.Drawing.Point(62, 26);
			this.ckbModel.Name = "ckbModel";
			this.ckbModel.Size = new System.Drawing.Size(113, 23);
			this.ckbModel.TabIndex = 1;
			this.ckbModel.SelectedIndexChanged += new System.EventHandler(this.ckbModel_SelectedIndexChanged);
			// 
			// lblModel
			// 
			this.lblModel.Location = new System.Drawing.Point(3, 28);
			this.lblModel.Name = "lblModel";
			this.lblModel.Size = new System.Drawing.Size(63, 21);
			this.lblModel.Text = "Model";
			// 
			// HRTSetup
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(281, 189);
			this.ControlBox = false;
			this.Controls.Add(this.tabSetup);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "HRTSetup";
			this.SIPEnabled = true;
			this.Text = "Setup HRT ";
			this.tabSetup.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			this.pnlRcold.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		public HRTSetup(HRT.TxData TxData, HRT.CurveFit cf)
		{
			// The culture is set before any MainRes string is read, so every text below uses the
			// configured language.
			MainRes.Culture = Config.GetInstance().Culture;

			InitializeComponent();
			this.Text							= MainRes.HRTSetup_Form_this_Text;
			this.btnAnalyse.Text				= MainRes.HRTSetup_Form_btnAnalyse_Text;
			this.btnClearApprox.Text			= MainRes.HRTSetup_Form_btnClearApprox_Text;
			this.btnOK.Text						= MainRes.HRTSetup_Form_btnOK_Text;
			this.ckbAktivateTx.Text				= MainRes.HRTSetup_Form_ckbAktivateTx_Text;
			this.ckbShowInfo.Text				= MainRes.HRTSetup_Form_ckbShowInfo_Text;
			this.lblModel.Text					= MainRes.HRTSetup_Form_lblModel_Text;
			this.lblR1.Text						= MainRes.HRTSetup_Form_lblR1_Text;
			this.lblR2.Text						= MainRes.HRTSetup_Form_lblR2_Text;
			this.lblR3.Text						= MainRes.HRTSetup_Form_lblR3_Text;
			this.lblRcold.Text					= MainRes.HRTSetup_Form_lblRcold_Text;
			this.lblText1.Text					= MainRes.HRTSetup_Form_lblText1_Text;
			this.lblTk.Text						= MainRes.HRTSetup_Form_lblTk_Text;
			this.lblTref.Text					= MainRes.HRTSetup_Form_lblTref_Text;
			this.rdbAl.Text						= MainRes.HRTSetup_Form_rdbAl_Text;
			this.rdbCu.Text						= MainRes.HRTSetup_Form_rdbCu_Text;
			this.tabPage1.Text					= MainRes.HRTSetup_Form_tabPage1_Text;
			this.tabPage2.Text					= MainRes.HRTSetup_Form_tabPage2_Text;
			this.txtFormula.Text				= MainRes.HRTSetup_Form_txtFormula_Text;
			WrapControl(this.tabSetup);

			// The constructor uses (int)cf.Type directly as the index into these items. The
			// selection handler maps index 0 to Linear and index 1 to Exp.
			this.ckbModel.Items.Add(MainRes.HrtSetup_ModelLinear);
			this.ckbModel.Items.Add(MainRes.HrtSetup_ModelExp);
			_TxData = TxData;
			_cf		= cf;
			int i = (int)cf.Type;
			if(i>=0 && i<=this.ckbModel.Items.Count){
				// Setting the index raises SelectedIndexChanged, which shows the matching formula
				// text and writes the type back to _cf.
				this.ckbModel.SelectedIndex = i;
			}
			this.ckbShowInfo.Checked = _cf.ShowInfo;
			this.ckbAktivateTx.Checked	= (_cf.ShowMode == HRTMode.Tx);
			// Called directly because setting Checked to the value it already has raises no change
			// event. The call brings pnlRcold.Enabled and _cf.ShowMode into line with the box.
			this.ckbAktivateTx_CheckStateChanged(null, null);
			// Checking a material button runs its handler, which overwrites txtTk with a resource
			// text. Any other Tk leaves rdbCu checked as set in InitializeComponent.
			if(_TxData.Tk==234.5) this.rdbCu.Checked = true;
			if(_TxData.Tk==225)   this.rdbAl.Checked = true;

			// One row is shown per Rcold entry. GetTextBoxRcold and GetLabelChannel return
			// controls only for channels 0 to 2.
			for(byte i1=0; i1<TxData.Rcold.Length; i1++)
			{ 
				TextBox txt = GetTextBoxRcold(i1);

				float fVal = TxData.Rcold[i1];
				// Zero is shown as "0". Other values are formatted, and the Ω sign is blanked and
				// trimmed, leaving the number text.
				if(fVal==0) txt.Text = "0";
				else        txt.Text = HRT.Format.FormatResult(1, fVal, 50).Replace("Ω", " ").Trim();
				this.RegisterTextBoxValidator(txt, ExtendedForm.Validator.Float, Peldetix.Library.CE.SIP.SIPControl.SIPMode.InputFloat);
				
				ShowChannel(i1);
			}

			this.txtTref.Text = TxData.Tref.ToString();
			this.RegisterTextBoxValidator(this.txtTref, ExtendedForm.Validator.Float);
			// Tk is written after the radio buttons, so the stored value replaces any text their
			// handlers put in.
			this.txtTk.Text = TxData.Tk.ToString();
			this.RegisterTextBoxValidator(this.txtTk, ExtendedForm.Validator.Float);
			// Cancel is the default result, so only btnOK and btnAnalyse can report OK.
			this.DialogResult = DialogResult.Cancel;
		}

		protected override void OnLoad( EventArgs e )
		{
			base.OnLoad (e);
			CenterForm();
		}

		public HRT.TxData GetDataTx()
		{
			return _TxData;
		}
		public HRT.CurveFit GetDataCF()
		{
			return _cf;
		}

		/// <summary>
		/// If Validate fails, the form stays open; Validate has already shown the message and moved
		/// the focus.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			if(Validate())
			{
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
		}

		private void rdbCu_CheckedChanged(object sender, System.EventArgs e)
		{
			if(rdbCu.Checked)
				txtTk.Text = MainRes.HrtSetup_TkCu;
		}

		private void rdbAl_CheckedChanged(object sender, System.EventArgs e)
		{
			if(rdbAl.Checked)
				txtTk.Text = MainRes.HrtSetup_TkAl;
		}

		private void txtTk_GotFocus(object sender, System.EventArgs e)
		{
			// Clearing both presets means neither material stays marked while a custom Tk is
			// typed.
			rdbAl.Checked = false;
			rdbCu.Checked = false;
		}

		private void ckbModel_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			switch(ckbModel.SelectedIndex)
			{
				case 0:
					txtFormula.Text = MainRes.HrtSetup_FormulaLinear;
					_cf.Type		= CurveType.Linear;
					break;
				case 1:
					txtFormula.Text = MainRes.HrtSetup_FormulaExp;
					_cf.Type		= CurveType.Exp;
					break;
				// Reached when nothing is selected (index -1); _cf.Type keeps its previous value.
				default:
					txtFormula.Text = MainRes.HrtSetup_FormulaDefault;
					break;
			}
		}

		private void ckbAktivateTx_CheckStateChanged(object sender, System.EventArgs e)
		{
			// Rcold, Tk and Tref can be edited only while values are shown as temperatures.
			this.pnlRcold.Enabled = ckbAktivateTx.Checked;
			if( ckbAktivateTx.Checked)
				_cf.ShowMode = HRTMode.Tx;
			else
				_cf.ShowMode = HRTMode.Rx;
		}

		/// <summary>
		/// Gives the same result as btnOK, so the caller cannot tell the two apart by DialogResult.
		/// </summary>
		private void btnAnalyse_Click(object sender, System.EventArgs e)
		{
			if(Validate())
			{
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
		}

		/// <summary>
		/// Validates and stores the entries like the other buttons, but closes with Cancel.
		/// </summary>
		private void btnClearApprox_Click(object sender, System.EventArgs e)
		{
			if(Validate())
			{
				// CLEAR
				this.DialogResult = DialogResult.Cancel;
				this.Close();
			}
		}

        private Label GetLabelChannel(byte byChannel)
        {
            switch (byChannel)
            {
                case 0:
                    return lblR1;
                case 1:
                    return lblR2;
                case 2:
                    return lblR3;
                default:
                    // Any channel above 2 yields null; ShowChannel and Validate use the returned
                    // control without a check.
                    return null;
            }
        }
        private TextBox GetTextBoxRcold(byte byChannel)
        {
            switch (byChannel)
            {
                case 0:
                    return txtR1Rcold;
                case 1:
                    return txtR2Rcold;
                case 2:
                    return txtR3Rcold;
                default:
                    return null;
            }
        }

        private void ShowChannel(byte byChannel)
        {
            Label lbl = GetLabelChannel(byChannel);
            lbl.Visible = true;
            TextBox txt = GetTextBoxRcold(byChannel);
            txt.Visible = true;
        }

        /// <summary>
        /// Überprüft die Eingabedaten
        /// </summary>
        /// <returns>BOOL</returns>
        private bool Validate()
        {
            // Fields are parsed in the order Rcold rows, Tref, Tk. The first bad field stops the
            // check, but values parsed before it are already stored in _TxData.
            for (byte i1 = 0; i1 < _TxData.Rcold.Length; i1++)
            {
                TextBox txt = GetTextBoxRcold(i1);
                try
                {
                    // str2dbl_eng returns 0 instead of throwing, so text such as "abc" is stored
                    // as 0 and no message appears.
                    _TxData.Rcold[i1] = str2dbl_eng(txt.Text);
                }
                catch
                {
                    MessageBox1.Show(MainRes.HrtSetup_InvalidValue,
                        MainRes.HrtSetup_InvalidValueTitle, MessageBoxButtons.OK,
                        MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    txt.Focus();
                    return false;
                }
            }

            try
            {
                // Tref and Tk are parsed with the current culture's number format, while Rcold
                // uses the invariant culture.
                _TxData.Tref = Convert.ToSingle(txtTref.Text);
            }
            catch
            {
                MessageBox1.Show(MainRes.HrtSetup_InvalidValue,
                    MainRes.HrtSetup_InvalidValueTitle, MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                txtTref.Focus();
                return false;
            }

            try
            {
                _TxData.Tk = Convert.ToSingle(txtTk.Text);
            }
            catch
            {
                MessageBox1.Show(MainRes.HrtSetup_InvalidValue,
                    MainRes.HrtSetup_InvalidValueTitle, MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                txtTk.Focus();
                return false;
            }
            // ShowInfo is copied only after every field has parsed.
            _cf.ShowInfo = ckbShowInfo.Checked;
            return true;
        }
		/// <summary>
		/// String in einen Real-Type Konvertieren, mit Berücksichtigung von 'k' 'm' 'u' 'μ'
		/// </summary>
		/// <param name="Number"></param>
		/// <returns></returns>
		private float str2dbl_eng(string Number)
		{
			string sNumber = string.Empty;
			int iStop;
			float fUmrechnung = 1;

			sNumber = Number.Trim();
			// Leading digits and dots form the number, and the scan stops at the first other
			// character. For "2.5k", iStop is 3, the suffix is 'k' and the result is 2.5 × 1000 =
			// 2500.
			for(iStop=0; iStop<sNumber.Length;iStop++) if("0123456789.".IndexOf(sNumber[iStop])==-1) break;
			if(sNumber.Length>iStop)
			{
				// Only the first non-blank character after the number counts: k means ×1000, m
				// means ×0.001, and u or μ means ×1E-6. Any other character, such as the "O" of
				// "12 Ohm", leaves the factor at 1.
				switch (sNumber.Substring(iStop).Trim()[0])
				{
					case 'k':
						fUmrechnung = 1000;
						break;
					case 'm':
						fUmrechnung = 0.001f;
						break;
					case 'u':
					case 'μ':
						fUmrechnung = 1E-6f;
						break;
				}
			}

			try
			{
				// A leading sign leaves the prefix empty, and "1.2.3" is not a number. Both fail
				// to convert here, and the method then returns 0.
				float fValue = Convert.ToSingle(sNumber.Substring(0, iStop), System.Globalization.CultureInfo.InvariantCulture);
				fValue *= fUmrechnung;
				return fValue;
			}
			catch
			{
				return 0;
			}
		}
	}
}
