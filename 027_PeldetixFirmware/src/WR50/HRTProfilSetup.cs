/*
 * Shows a modal setup form that edits a resistance and temperature record (RcoldTrefTK) and
 * curve-fit settings (CurveFit), both handed in by the caller and kept in fields. The constructor
 * localizes all texts, wires the Tk-related handlers, preselects the material and model from the
 * incoming values, and then fills the text boxes. The model combo box and the Tx checkbox write
 * into _cf as soon as they change. The three numeric fields and ShowInfo are written back only by
 * Validate, which runs from each of the three buttons before the form closes. str2dbl_eng turns
 * the Rcold text, with an optional engineering prefix, back into a float.
 */
namespace Peldetix.Firmware.WR50
{
    #region Using directives

    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Peldetix.Firmware.WR50;
    using Peldetix.Library.CE.Forms;
    using Peldetix.Firmware.WR50.HRTCalc;
    using Peldetix.Library.CE.Controls;
    #endregion

    public class HrtProfilSetup 
        : Peldetix.Library.CE.Forms.ExtendedForm
    {
        #region Fields


        /// <summary>
        /// Record whose Rcold, Tref and Tk are shown on the second tab and written back field by
        /// field in Validate.
        /// </summary>
        private RcoldTrefTK _TxData;

        /// <summary>
        /// Curve-fit settings: curveType and ShowMode change live from the handlers, while ShowInfo
        /// changes only when Validate succeeds.
        /// </summary>
        private HRTCalc.CurveFit _cf;


#endregion

#region Constructor
        public HrtProfilSetup(RcoldTrefTK RColdData, HRTCalc.CurveFit cf)
        {
            // The culture is set before any resource string is read, so every text below comes
            // from the configured language.
            ResWR.MainRes.Culture = Config.GetInstance.Culture;
            InitializeComponent();
            Text = ResWR.MainRes.HRTSetup_Form_this;
            btnAnalyse.Text = Peldetix.Firmware.WR50.ResWR.MainRes.MB_btnAnalyse;
            btnClearApprox.Text = Peldetix.Firmware.WR50.ResWR.MainRes.MB_btnClear;

            btnOK.Text = Peldetix.Firmware.WR50.ResWR.MainRes.MB_btnUpdate;
            ckbAktivateTx.Text = Peldetix.Firmware.WR50.ResWR.MainRes.HRTSetup_Form_ckbAktivateTx;
            ckbShowInfo.Text = Peldetix.Firmware.WR50.ResWR.MainRes.HRTSetup_Form_ckbShowInfo;
            lblModel.Text = Peldetix.Firmware.WR50.ResWR.MainRes.HRTSetup_Form_lblModel;
            lblR1.Text = Peldetix.Firmware.WR50.ResWR.MainRes.HRTSetup_Form_lblR1;
            lblRcold.Text = Peldetix.Firmware.WR50.ResWR.MainRes.HRTSetup_Form_lblRcold;
            lblText1.Text = Peldetix.Firmware.WR50.ResWR.MainRes.HRTSetup_Form_lblText1;
            lblTk.Text = Peldetix.Firmware.WR50.ResWR.MainRes.HRTSetup_Form_lblTk;
            lblTref.Text = Peldetix.Firmware.WR50.ResWR.MainRes.HRTSetup_Form_lblTref;
            rdbAl.Text = Peldetix.Firmware.WR50.ResWR.MainRes.HRTSetup_Form_rdbAl;
            rdbCu.Text = Peldetix.Firmware.WR50.ResWR.MainRes.HRTSetup_Form_rdbCu;
            tabPage1.Text = Peldetix.Firmware.WR50.ResWR.MainRes.HRTSetup_Form_tabPage1;
            tabPage2.Text = Peldetix.Firmware.WR50.ResWR.MainRes.HRTSetup_Form_tabPage2;
            txtFormula.Text = Peldetix.Firmware.WR50.ResWR.MainRes.HRTSetup_Form_txtFormula;
            txtR1Rcold.Title = Peldetix.Firmware.WR50.ResWR.MainRes.HRT_Setup_txbInputRrat;
            txtTref.Title = Peldetix.Firmware.WR50.ResWR.MainRes.HRT_Setup_txbInputTRef;
            txtTk.Title = Peldetix.Firmware.WR50.ResWR.MainRes.HRT_Setup_txbInputTC;
            WrapControl(tabSetup);
            // Focusing the Tk box unchecks both materials, since a typed value need not match
            // either preset.
            txtTk.GotFocus += delegate(object s, EventArgs e)
            {
                rdbAl.Checked= rdbCu.Checked= false;
            };
            // Picking a material overwrites the Tk box with that material's resource value.
            rdbAl.CheckedChanged += delegate(object s, EventArgs e)
            {
                if (rdbAl.Checked)
                    txtTk.Text = Peldetix.Firmware.WR50.ResWR.MainRes.HrtSetup_TkAl;
            };
            rdbCu.CheckedChanged += delegate(object s, EventArgs e)
            {
                if (rdbCu.Checked)
                    txtTk.Text = Peldetix.Firmware.WR50.ResWR.MainRes.HrtSetup_TkCu;
            };

            if (RColdData.Tk == 234.5f)
                rdbCu.Checked = true;
            if (RColdData.Tk == 225.0f)
                rdbAl.Checked = true;

            ckbModel.Items.Add(Peldetix.Firmware.WR50.ResWR.MainRes.HrtSetup_ModelLinear);
            ckbModel.Items.Add(Peldetix.Firmware.WR50.ResWR.MainRes.HrtSetup_ModelExp);

            _TxData = RColdData;
            _cf = cf;
            // Setting SelectedIndex raises ckbModel_SelectedIndexChanged, which shows the formula
            // and writes curveType back. An out-of-range value leaves the box with no selection.
            int nmodel = (int)cf.curveType;
            if (nmodel>=0 && nmodel<ckbModel.Items.Count)
                ckbModel.SelectedIndex = nmodel;

            ckbShowInfo.Checked = _cf.ShowInfo;
            ckbAktivateTx.Checked = (_cf.ShowMode == HRTMode.Tx);
            // Called directly because assigning the same Checked value raises no event, yet
            // pnlRcold and ShowMode still have to match it.
            ckbAktivateTx_CheckStateChanged(null, null);

            float rcold = RColdData.Rcold;
            // Zero is shown as a plain "0". Any other value goes through the configured formatter
            // with its Ω symbol removed, so str2dbl_eng can read it back.
            if (rcold == 0)
                txtR1Rcold.Text = "0";
            else
                txtR1Rcold.Text = Config.GetInstance.Format.FormatResult(1f, rcold, 50).Replace("Ω", " ").Trim();

            lblR1.Visible = true;
            txtR1Rcold.Visible = true;

            txtTref.Text = RColdData.Tref.ToString();
            txtTk.Text =  RColdData.Tk.ToString();
            // Defaults to Cancel, so a close not caused by a successful button press reports
            // Cancel.
            DialogResult = DialogResult.Cancel;
        }
#endregion

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            CenterForm();
        }
        #region Event handlers		
        private void btnOK_Click(object sender, EventArgs e)
		{
            // The form closes with OK only when Validate passes; otherwise it stays open with
            // focus on the rejected field.
            if (Validate())
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
		}

        private void ckbModel_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Any index other than 0 or 1, such as -1, shows the default formula and leaves
            // curveType unchanged.
            switch (ckbModel.SelectedIndex)
            {
                case 0:
                    txtFormula.Text = Peldetix.Firmware.WR50.ResWR.MainRes.HrtSetup_FormulaLinear;
                    _cf.curveType = CurveType.Linear_;
                    break;
                case 1:
                    txtFormula.Text = Peldetix.Firmware.WR50.ResWR.MainRes.HrtSetup_FormulaExp;
                    _cf.curveType = CurveType.Exp_;
                    break;
                default:
                    txtFormula.Text = Peldetix.Firmware.WR50.ResWR.MainRes.HrtSetup_FormulaDefault;
                    break;
            }
        }

        private void ckbAktivateTx_CheckStateChanged(object sender, EventArgs e)
        {
            // The Rcold, Tref and Tk panel is editable only in Tx mode.
            pnlRcold.Enabled = ckbAktivateTx.Checked;
            if( ckbAktivateTx.Checked )
                _cf.ShowMode = HRTMode.Tx;
            else
                _cf.ShowMode = HRTMode.Rx;
        }

        private void btnAnalyse_Click(object sender, EventArgs e)
        {
            if (Validate())
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        /// <summary>
        /// Closes with Cancel, but only after Validate has already written the fields and ShowInfo
        /// into _TxData and _cf.
        /// </summary>
        private void btnClearApprox_Click(object sender, EventArgs e)
        {
            if (Validate())
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
        }

        #endregion

        private void ShowChannel(int byChannel)
        {
            lblR1.Visible = true;
            txtR1Rcold.Visible = true;
        }

        #region Validation


		/// <summary>
		/// Fields are parsed in the order Rcold, Tref, Tk. The first failure shows a message,
		/// focuses that box and returns false, and fields parsed before it keep their new values.
		/// </summary>
		private bool Validate()
		{
            // str2dbl_eng returns 0 for unreadable digits instead of throwing, so text like "abc"
            // is stored as 0 without a message.
            try { _TxData.Rcold = Peldetix.Firmware.WR50.HrtProfilSetup.str2dbl_eng(txtR1Rcold.Text); }
            catch
            {
                MessageBox1.Show(Peldetix.Firmware.WR50.ResWR.MainRes.HrtSetup_InvalidValue,
                                Peldetix.Firmware.WR50.ResWR.MainRes.HrtSetup_InvalidValueTitle,
                                MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                txtR1Rcold.Focus(); 
                return false;
            }
            // Tref and Tk are converted with the current culture, unlike Rcold, which is parsed
            // with the invariant culture.
            try { _TxData.Tref = System.Convert.ToSingle(txtTref.Text); }
            catch
            {
                MessageBox1.Show(Peldetix.Firmware.WR50.ResWR.MainRes.HrtSetup_InvalidValue,
                                Peldetix.Firmware.WR50.ResWR.MainRes.HrtSetup_InvalidValueTitle,
                                MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);	
                txtTref.Focus();
                return false;
            }
            try { _TxData.Tk = System.Convert.ToSingle(txtTk.Text); }
            catch
            {
                MessageBox1.Show(Peldetix.Firmware.WR50.ResWR.MainRes.HrtSetup_InvalidValue,
                                Peldetix.Firmware.WR50.ResWR.MainRes.HrtSetup_InvalidValueTitle,
                                MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);	
                txtTk.Focus();
                return false;
            }

            // ShowInfo is copied only once all three numbers have parsed.
            _cf.ShowInfo = ckbShowInfo.Checked;

            return true;
		}


		#endregion
        /// <summary>
        /// Scans leading digits and dots, then reads the first non-blank character after them as a
        /// multiplier: u or μ gives 1e-6, m gives 1e-3, k gives 1000, and anything else gives 1.
        /// For example, "4.7k" stops at i=3 and returns 4.7 × 1000 = 4700. A leading sign stops the
        /// scan at once, so "-5" parses an empty string and returns 0.
        /// </summary>
        public static float str2dbl_eng(string Number)
        {
            string Text = string.Empty;
            Text = Number.Trim();
            int i;

            float decademulti = 1;

            


            for (i = 0; i < Text.Length; i++)
            {
                if ("0123456789.".IndexOf(Text[i]) == -1)
                {
                    break;
                }
            }

            //ENG modifier?
            if (Text.Length > i)
            {
                // Text is trimmed, so the remainder always ends in a non-blank character and [0]
                // is in range. Spaces before the prefix are skipped, so "10 m" gives 0.01.
                char mychar = Text.Substring(i).Trim()[0];

                switch (mychar)
                {
                                    case 'l':
                                    break;
                                    case 'u':
                                    case '\u03BC':
                                        decademulti = .000001f;
                                    break;
                                    case 'm':
                                        decademulti = .001f;
                                    break;
                                    case 'k':
                                        decademulti = 1000;
                                    break;
                }
            }

            float d;
            try
            {

                // Only the scanned digits are parsed, with the invariant culture, so a comma ends
                // the number: "1,5" gives 1.
                d = System.Convert.ToSingle(Text.Substring(0, i), System.Globalization.CultureInfo.InvariantCulture);
                d = d * decademulti;
                return d;
            }
            catch
            {
                // Any parse failure, including an empty string or no leading digits, yields 0.
                return 0.0f;
            }
        }
        #region Windows Form Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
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


  
	
		private IContainer components;

		private Peldetix.Library.CE.Controls.TextBox2NumUnit txtR1Rcold;
        private Peldetix.Library.CE.Controls.TextBox2Num txtTref;
        private Peldetix.Library.CE.Controls.TextBox2Num txtTk;
        private Label lblRcold;
        private Label lblTref;
        private Label lblTk;
        private Label lblR1;
        private Button btnOK;
        private RadioButton rdbCu;
        private RadioButton rdbAl;
        private TabControl tabSetup;
        private TabPage tabPage1;
        private Button btnClearApprox;
        private Label lblText1;
        private CheckBox ckbShowInfo;
        private TextBox txtFormula;
        private ComboBox ckbModel;
        private Label lblModel;
        private TabPage tabPage2;
        private CheckBox ckbAktivateTx;
        private Panel pnlRcold;
        private Button btnAnalyse;

        /// <summary>
        /// rdbCu starts checked, while lblR1 and txtR1Rcold start hidden until the constructor
        /// shows them. The button, combo box and checkbox handlers are attached here; the radio
        /// button and Tk focus handlers are attached in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtR1Rcold = new Peldetix.Library.CE.Controls.TextBox2NumUnit();
            this.txtTref = new Peldetix.Library.CE.Controls.TextBox2Num();
            this.txtTk = new Peldetix.Library.CE.Controls.TextBox2Num();
            this.lblRcold = new System.Windows.Forms.Label();
            this.lblTref = new System.Windows.Forms.Label();
            this.lblTk = new System.Windows.Forms.Label();
            this.lblR1 = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.rdbCu = new System.Windows.Forms.RadioButton();
            this.rdbAl = new System.Windows.Forms.RadioButton();
            this.tabSetup = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.btnClearApprox = new System.Windows.Forms.Button();
            this.btnAnalyse = new System.Windows.Forms.Button();
            this.lblText1 = new System.Windows.Forms.Label();
            this.ckbShowInfo = new System.Windows.Forms.CheckBox();
            this.txtFormula = new System.Windows.Forms.TextBox();
            this.ckbModel = new System.Windows.Forms.ComboBox();
            this.lblModel = new System.Windows.Forms.Label();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.ckbAktivateTx = new System.Windows.Forms.CheckBox();
            this.pnlRcold = new System.Windows.Forms.Panel();
            this.tabSetup.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.pnlRcold.SuspendLayout();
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
            // lblR1
            // 
            this.lblR1.Location = new System.Drawing.Point(1, 26);
            this.lblR1.Name = "lblR1";
            this.lblR1.Size = new System.Drawing.Size(25, 20);
            this.lblR1.Text = "R1";
            this.lblR1.Visible = false;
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
            // 
            // rdbAl
            // 
            this.rdbAl.Location = new System.Drawing.Point(125, 84);
            this.rdbAl.Name = "rdbAl";
            this.rdbAl.Size = new System.Drawing.Size(96, 20);
            this.rdbAl.TabIndex = 34;
            this.rdbAl.TabStop = false;
            this.rdbAl.Text = "Al (225°C)";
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
            this.pnlRcold.Controls.Add(this.rdbAl);
            this.pnlRcold.Controls.Add(this.lblTk);
            this.pnlRcold.Controls.Add(this.lblRcold);
            this.pnlRcold.Location = new System.Drawing.Point(3, 33);
            this.pnlRcold.Name = "pnlRcold";
            this.pnlRcold.Size = new System.Drawing.Size(254, 108);
            base.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(281, 189);
            this.ControlBox = false;
            this.Controls.Add(this.tabSetup);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HrtProfilSetup";
            this.Text = "Setup HRT ";
            this.tabSetup.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.pnlRcold.ResumeLayout(false);
            this.ResumeLayout(false);

        }   

        #endregion



    }
}
