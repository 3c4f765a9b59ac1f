/*
 * Edits the HRT settings of one MeasurementData object: reference resistance, reference
 * temperature, temperature coefficient, oil-temperature model and the number of skipped points.
 * The constructor saves the fit's curve type and show mode, then fills the controls from the data.
 * It also hooks the model combo box, so that picking a model writes that model's curve type and
 * mode into the fit at once and enables only the oil-temperature inputs the model uses. The button
 * runs Validate, which parses each box against its range and writes each value into the data,
 * stopping at the first bad one; only a full pass closes the dialog with OK. Any other close
 * restores the saved curve type and show mode, and nothing else.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Peldetix.Library.CE.Misc;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.Controls;
using Peldetix.DataAdapter;

namespace Peldetix.Firmware.WR50
{
    public class HrtProfilSetup3 : ExtendedForm
    {
        #region Declarations
        private System.ComponentModel.IContainer components;
        private Peldetix.Library.CE.Controls.TextBox2NumUnit txtR1Rcold;
        private Peldetix.Library.CE.Controls.TextBox2Num txtTref;
        private Peldetix.Library.CE.Controls.TextBox2Num txtTk;
        private System.Windows.Forms.Label lblRcold;
        private System.Windows.Forms.Label lblTref;
        private System.Windows.Forms.Label lblTk;
        private System.Windows.Forms.Label lblR1;
        private System.Windows.Forms.RadioButton rdbCu;
        private System.Windows.Forms.RadioButton rdbAl;
        private Peldetix.Library.CE.Controls.TextBox2NumUnit txbTO_0;
        private System.Windows.Forms.Label lblT02;
        private Peldetix.Library.CE.Controls.TextBox2NumUnit txbTecm;
        private Peldetix.Library.CE.Controls.TextBox2NumUnit txbTO_End;
        private System.Windows.Forms.Label lblT01;
        private System.Windows.Forms.Label lblTamb2;
        private System.Windows.Forms.Label lblTamb1;
        private System.Windows.Forms.Label lblTend2;
        private System.Windows.Forms.Label lblTend1;
        private System.Windows.Forms.Label label1;
        private CheckBox ckbShowInfo;
        private ComboBox ckbModel;
        private Label lblModel;
        private Button btnOK;
        private Panel panel1;
        /// <summary>
        /// The measurement the form edits; Validate and the combo handler assign straight into its
        /// Rcold, Fit and SkipPoints.
        /// </summary>
        private HRTCalc.MeasurementData _Data; 
        
        /// <summary>
        /// The curves listed in the combo box, a filtered subset of all curves built in the
        /// constructor.
        /// </summary>
        private HRTCalc.CurveOilGroup Curves;  
        /// <summary>
        /// Captured before any handler touches Fit, so OnClosing can undo the live changes made
        /// while a model was being picked.
        /// </summary>
        private HRTCalc.CurveType _OrigCurveType;
        private HRTCalc.HRTMode _OrigShowMode;
        /// <summary>
        /// Each group bundles the two labels and the input box of one oil temperature, so one
        /// Enabled switch covers the whole input.
        /// </summary>
        ControlGrp Grp_T0;
        ControlGrp Grp_Tend;
        ControlGrp Grp_Tamb;
        private Peldetix.Library.CE.Controls.TextBox2Num txbSkipPoints;
        private Label label2;
        private HRTCalc.CurveOil SelectedCurve
        {
            // Funktion für Selected_curve. return wert als CurveOil casted so wird ein null-pointer coniert und springt nicht wenn nix eingetragen wird in drp_box
            get { return ckbModel.SelectedItem as HRTCalc.CurveOil; }
        }
        #endregion

        #region Windows Form Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The texts set here for translated controls are replaced with resource strings in the
        /// constructor; the unit, symbol and skip-point labels keep these texts.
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
            this.rdbCu = new System.Windows.Forms.RadioButton();
            this.rdbAl = new System.Windows.Forms.RadioButton();
            this.ckbShowInfo = new System.Windows.Forms.CheckBox();
            this.ckbModel = new System.Windows.Forms.ComboBox();
            this.lblModel = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lblTamb2 = new System.Windows.Forms.Label();
            this.lblTamb1 = new System.Windows.Forms.Label();
            this.lblTend2 = new System.Windows.Forms.Label();
            this.lblTend1 = new System.Windows.Forms.Label();
            this.lblT02 = new System.Windows.Forms.Label();
            this.lblT01 = new System.Windows.Forms.Label();
            this.txbTecm = new Peldetix.Library.CE.Controls.TextBox2NumUnit();
            this.txbTO_End = new Peldetix.Library.CE.Controls.TextBox2NumUnit();
            this.txbTO_0 = new Peldetix.Library.CE.Controls.TextBox2NumUnit();
            this.btnOK = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.txbSkipPoints = new Peldetix.Library.CE.Controls.TextBox2Num();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // txtR1Rcold
            // 
            this.txtR1Rcold.BackColor = System.Drawing.Color.White;
            this.txtR1Rcold.Location = new System.Drawing.Point(53, 32);
            this.txtR1Rcold.Name = "txtR1Rcold";
            this.txtR1Rcold.Size = new System.Drawing.Size(82, 23);
            this.txtR1Rcold.TabIndex = 0;
            this.txtR1Rcold.Visible = false;
            // 
            // txtTref
            // 
            this.txtTref.BackColor = System.Drawing.Color.White;
            this.txtTref.Location = new System.Drawing.Point(141, 32);
            this.txtTref.Name = "txtTref";
            this.txtTref.Size = new System.Drawing.Size(57, 23);
            this.txtTref.TabIndex = 1;
            // 
            // txtTk
            // 
            this.txtTk.BackColor = System.Drawing.Color.White;
            this.txtTk.Location = new System.Drawing.Point(53, 57);
            this.txtTk.Name = "txtTk";
            this.txtTk.Size = new System.Drawing.Size(57, 23);
            this.txtTk.TabIndex = 2;
            // 
            // lblRcold
            // 
            this.lblRcold.Location = new System.Drawing.Point(53, 12);
            this.lblRcold.Name = "lblRcold";
            this.lblRcold.Size = new System.Drawing.Size(42, 20);
            this.lblRcold.Text = "Rref";
            // 
            // lblTref
            // 
            this.lblTref.Location = new System.Drawing.Point(141, 12);
            this.lblTref.Name = "lblTref";
            this.lblTref.Size = new System.Drawing.Size(42, 20);
            this.lblTref.Text = "Tref";
            // 
            // lblTk
            // 
            this.lblTk.Location = new System.Drawing.Point(14, 58);
            this.lblTk.Name = "lblTk";
            this.lblTk.Size = new System.Drawing.Size(42, 20);
            this.lblTk.Text = "Tk";
            // 
            // lblR1
            // 
            this.lblR1.Location = new System.Drawing.Point(14, 35);
            this.lblR1.Name = "lblR1";
            this.lblR1.Size = new System.Drawing.Size(25, 20);
            this.lblR1.Text = "R1";
            this.lblR1.Visible = false;
            // 
            // rdbCu
            // 
            this.rdbCu.Checked = true;
            this.rdbCu.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.rdbCu.Location = new System.Drawing.Point(121, 60);
            this.rdbCu.Name = "rdbCu";
            this.rdbCu.Size = new System.Drawing.Size(96, 20);
            this.rdbCu.TabIndex = 33;
            this.rdbCu.Text = "Cu (234.5°)";
            // 
            // rdbAl
            // 
            this.rdbAl.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.rdbAl.Location = new System.Drawing.Point(213, 60);
            this.rdbAl.Name = "rdbAl";
            this.rdbAl.Size = new System.Drawing.Size(96, 20);
            this.rdbAl.TabIndex = 34;
            this.rdbAl.TabStop = false;
            this.rdbAl.Text = "Al (225°C)";
            // 
            // ckbShowInfo
            // 
            this.ckbShowInfo.Location = new System.Drawing.Point(244, 157);
            this.ckbShowInfo.Name = "ckbShowInfo";
            this.ckbShowInfo.Size = new System.Drawing.Size(164, 21);
            this.ckbShowInfo.TabIndex = 89;
            this.ckbShowInfo.Text = "Show Curve";
            this.ckbShowInfo.Visible = false;
            // 
            // ckbModel
            // 
            this.ckbModel.Location = new System.Drawing.Point(14, 108);
            this.ckbModel.Name = "ckbModel";
            this.ckbModel.Size = new System.Drawing.Size(129, 16);
            this.ckbModel.TabIndex = 85;
            // 
            // lblModel
            // 
            this.lblModel.Location = new System.Drawing.Point(15, 90);
            this.lblModel.Name = "lblModel";
            this.lblModel.Size = new System.Drawing.Size(128, 21);
            this.lblModel.Text = "Temperature θoil";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(198, 157);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(40, 20);
            this.label1.Text = "°C";
            // 
            // lblTamb2
            // 
            this.lblTamb2.Location = new System.Drawing.Point(143, 136);
            this.lblTamb2.Name = "lblTamb2";
            this.lblTamb2.Size = new System.Drawing.Size(41, 20);
            this.lblTamb2.Text = "ecm";
            // 
            // lblTamb1
            // 
            this.lblTamb1.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.lblTamb1.Location = new System.Drawing.Point(132, 132);
            this.lblTamb1.Name = "lblTamb1";
            this.lblTamb1.Size = new System.Drawing.Size(24, 20);
            this.lblTamb1.Text = "θ";
            // 
            // lblTend2
            // 
            this.lblTend2.Location = new System.Drawing.Point(83, 136);
            this.lblTend2.Name = "lblTend2";
            this.lblTend2.Size = new System.Drawing.Size(46, 20);
            this.lblTend2.Text = "om(end)";
            // 
            // lblTend1
            // 
            this.lblTend1.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.lblTend1.Location = new System.Drawing.Point(72, 132);
            this.lblTend1.Name = "lblTend1";
            this.lblTend1.Size = new System.Drawing.Size(24, 20);
            this.lblTend1.Text = "θ";
            // 
            // lblT02
            // 
            this.lblT02.Location = new System.Drawing.Point(24, 136);
            this.lblT02.Name = "lblT02";
            this.lblT02.Size = new System.Drawing.Size(41, 20);
            this.lblT02.Text = "om(0)";
            // 
            // lblT01
            // 
            this.lblT01.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.lblT01.Location = new System.Drawing.Point(13, 132);
            this.lblT01.Name = "lblT01";
            this.lblT01.Size = new System.Drawing.Size(24, 20);
            this.lblT01.Text = "θ";
            // 
            // txbTecm
            // 
            this.txbTecm.BackColor = System.Drawing.Color.White;
            this.txbTecm.Location = new System.Drawing.Point(135, 156);
            this.txbTecm.Name = "txbTecm";
            this.txbTecm.Size = new System.Drawing.Size(54, 23);
            this.txbTecm.TabIndex = 50;
            // 
            // txbTO_End
            // 
            this.txbTO_End.BackColor = System.Drawing.Color.White;
            this.txbTO_End.Location = new System.Drawing.Point(75, 156);
            this.txbTO_End.Name = "txbTO_End";
            this.txbTO_End.Size = new System.Drawing.Size(54, 23);
            this.txbTO_End.TabIndex = 49;
            // 
            // txbTO_0
            // 
            this.txbTO_0.BackColor = System.Drawing.Color.White;
            this.txbTO_0.Location = new System.Drawing.Point(15, 156);
            this.txbTO_0.Name = "txbTO_0";
            this.txbTO_0.Size = new System.Drawing.Size(54, 23);
            this.txbTO_0.TabIndex = 46;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(233, 12);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(62, 24);
            this.btnOK.TabIndex = 103;
            this.btnOK.Text = "Show";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.DimGray;
            this.panel1.Location = new System.Drawing.Point(0, 86);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(300, 1);
            // 
            // txbSkipPoints
            // 
            this.txbSkipPoints.BackColor = System.Drawing.Color.White;
            this.txbSkipPoints.Location = new System.Drawing.Point(190, 108);
            this.txbSkipPoints.Name = "txbSkipPoints";
            this.txbSkipPoints.Size = new System.Drawing.Size(57, 23);
            this.txbSkipPoints.TabIndex = 116;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(190, 90);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(128, 21);
            this.label2.Text = "Skip Datapoints";
            // 
            // HrtProfilSetup3
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(298, 195);
            this.Controls.Add(this.txbSkipPoints);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.txtTref);
            this.Controls.Add(this.ckbShowInfo);
            this.Controls.Add(this.lblTref);
            this.Controls.Add(this.ckbModel);
            this.Controls.Add(this.lblRcold);
            this.Controls.Add(this.lblModel);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.rdbAl);
            this.Controls.Add(this.lblTamb2);
            this.Controls.Add(this.txtTk);
            this.Controls.Add(this.lblTamb1);
            this.Controls.Add(this.lblTk);
            this.Controls.Add(this.lblTend2);
            this.Controls.Add(this.lblR1);
            this.Controls.Add(this.lblTend1);
            this.Controls.Add(this.rdbCu);
            this.Controls.Add(this.lblT02);
            this.Controls.Add(this.txtR1Rcold);
            this.Controls.Add(this.lblT01);
            this.Controls.Add(this.txbTecm);
            this.Controls.Add(this.txbTO_0);
            this.Controls.Add(this.txbTO_End);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HrtProfilSetup3";
            this.Text = "Setup HRT ";
            this.ResumeLayout(false);
        }
        #endregion
        
        /// <summary>
        /// FormSetup constructor
        /// </summary>
        /// <param name="Data"></param>
        public HrtProfilSetup3(HRTCalc.MeasurementData Data)
        {
            // The culture must be set before the resource strings below are read, or they come out
            // in the default language.
            ResWR.MainRes.Culture = Config.GetInstance.Culture;
        	this._Data = Data;
            // Saved before the combo box selection below overwrites Fit.curveType and
            // Fit.ShowMode.
            _OrigCurveType = Data.Fit.curveType;
            _OrigShowMode = Data.Fit.ShowMode;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            // The groups can only be built after InitializeComponent, because the controls exist
            // only from then on.
            Grp_T0 = new ControlGrp(lblT01, lblT02, txbTO_0);
            Grp_Tend = new ControlGrp(lblTend1, lblTend2, txbTO_End);
            Grp_Tamb = new ControlGrp(lblTamb1, lblTamb2, txbTecm);

            this.Text = ResWR.MainRes.HRTSetup_Form_this;
            this.btnOK.Text = ResWR.MainRes.MB_btnUpdate;
            this.ckbShowInfo.Text = ResWR.MainRes.HRTSetup_Form_ckbShowInfo;
            this.lblModel.Text = ResWR.MainRes.HRTSetup_Form_lblModel;
            this.lblR1.Text = ResWR.MainRes.HRTSetup_Form_lblR1;
            this.lblRcold.Text = ResWR.MainRes.HRTSetup_Form_lblRcold;
            this.lblTk.Text = ResWR.MainRes.HRTSetup_Form_lblTk;
            this.lblTref.Text = ResWR.MainRes.HRTSetup_Form_lblTref;
            this.rdbAl.Text = ResWR.MainRes.HRTSetup_Form_rdbAl;
            this.rdbCu.Text = ResWR.MainRes.HRTSetup_Form_rdbCu;
            this.txtR1Rcold.Title = ResWR.MainRes.HRT_Setup_txbInputRrat;
            this.txtTref.Title = ResWR.MainRes.HRT_Setup_txbInputTRef;
            this.txtTk.Title = ResWR.MainRes.HRT_Setup_txbInputTC;
            txtTk.Validation = Library.CE.Controls.SipEnums.eValidation.STANDARD;
            // The same range that Validate enforces for Tk.
            txtTk.SetLimits(180f, 480f);
            this.txbSkipPoints.Text = "0";
            // Integer division caps skipping at a fifth of the points: 52 points allow 10, and
            // fewer than 5 points allow only 0.
            this.txbSkipPoints.SetLimits(0.0f, (float)(Data.RWindMeas.Length / 5)); // 1/5 max. skipable
            
            // Picking a radio button writes its Tk text; typing any other text unchecks both
            // buttons, so the radios always reflect the box.
            rdbAl.CheckedChanged += delegate(object s, EventArgs e)
                {
                	if(rdbAl.Checked)
                      txtTk.Text = ResWR.MainRes.HrtSetup_TkAl;
                    
                };
            rdbCu.CheckedChanged += delegate(object s, EventArgs e)
                {
                	if(rdbCu.Checked)           
                      txtTk.Text = ResWR.MainRes.HrtSetup_TkCu;
                };
            txtTk.TextChanged += delegate(object s, EventArgs e)
                {
                    // These are literal string compares, so a value shown as "234,5" under a
                    // comma-decimal culture leaves neither radio checked.
                    if (txtTk.Text != "234.5")
                        rdbCu.Checked = false;
                    if (txtTk.Text != "225")
                        rdbAl.Checked = false;
                };

            // Both values are exact in binary floating point, so the equality tests are reliable;
            // the designer leaves Cu checked until the Tk text set later unchecks it if it does
            // not match.
            if(_Data.Rcold.Tk == 234.5f) rdbCu.Checked = true;
            if(_Data.Rcold.Tk == 225f) rdbAl.Checked = true;
            
            // Keeps curves whose Id is negative or at least 2, so Ids 0 and 1 are left out; for
            // example, -1 and 2 stay, 0 and 1 go.
            Curves = new HRTCalc.CurveOilGroup(
                            HRTCalc.CurveOilGroup.AllCurves.FindAll(
                                delegate(HRTCalc.CurveOil c)
                                { return (c.Id < 0) || !(c.Id < 2); }));

            // The handler is attached only after binding, so the binding itself does not write
            // into Fit; the selection on the next line does.
            ckbModel.Items.Clear();     
            ckbModel.DataSource = (System.Collections.IList)Curves;
            ckbModel.SelectedValueChanged += new EventHandler(ckbModel_SelectedValueChanged);
            ckbModel.SelectedItem = Curves.Find(delegate(HRTCalc.CurveOil c){ return c.curveType == _Data.Fit.curveType; });

            // Falls back to the first entry when no listed curve matches the current curve type.
            if(ckbModel.SelectedItem == null)
                ckbModel.SelectedIndex = 0;
            
            // Called directly so that the input groups are set even when setting the selection
            // raised no event.
            ckbModel_SelectedValueChanged(null, null);
            
            ckbShowInfo.Checked = Data.Fit.ShowInfo;

            // Overrides the mode the handler just set; on cancel, OnClosing puts the saved mode
            // back.
            Data.Fit.ShowMode = HRTCalc.HRTMode.Tx;
            
            // Zero is shown as a plain "0" rather than through the range formatter.
            if(Data.Rcold.Rcold == 0.0f )
            	this.txtR1Rcold.Text = "0";
            else
            	this.txtR1Rcold.Text = Config.GetInstance.Format.FormatR_FullRange(Data.Rcold.Rcold).Trim();
            ShowChannel(1);
            
            txtTref.Text = _Data.Rcold.Tref.ToString();
            txtTk. Text = _Data.Rcold.Tk.ToString();
            
            // One decimal place, for example 65 shows as "65.0".
            txbTO_End.Text = _Data.Fit.Oil.Tend.ToString("F1");
            txbTO_0.Text = _Data.Fit.Oil.T0.ToString("F1");
            txbTecm.Text = _Data.Fit.Oil.Tamb.ToString("F1");
            txbSkipPoints.Text = _Data.SkipPoints.ToString();
            // Starts as Cancel, so every close except the one from btnOK_Click counts as a cancel
            // in OnClosing.
            DialogResult = DialogResult.Cancel;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            CenterForm();

        }

        /// <summary>
        /// The base call runs first so that Closing handlers can set Cancel; the fit is restored
        /// only when the close really happens without OK.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            if (!e.Cancel && DialogResult != DialogResult.OK)
            {
                _Data.Fit.curveType = _OrigCurveType;
                _Data.Fit.ShowMode = _OrigShowMode;
            }
        }

        #region "Event handler"
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (Validate())
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// Writes the chosen curve's type and mode into Fit at once, then enables inputs: const
        /// enables θ(0) only, lin adds θ(end), exp adds θecm, and any other type disables all
        /// three. This matches the cases Validate parses.
        /// </summary>
        private void ckbModel_SelectedValueChanged(object sender, EventArgs e)
        {
            if (ckbModel.SelectedItem == null || _Data.Fit == null) return;
            HRTCalc.CurveOil selected = ckbModel.SelectedItem as HRTCalc.CurveOil;
            _Data.Fit.curveType = selected.curveType;
            _Data.Fit.ShowMode = selected.HRTmode;
            switch (selected.curveType)
            {
                case HRTCalc.CurveType.W_Exp__O_const:

                    Grp_T0.Enabled = true;
                    Grp_Tend.Enabled = false;
                    Grp_Tamb.Enabled = false;
                    break;
                case HRTCalc.CurveType.W_Exp__O_lin:
                    Grp_T0.Enabled = true;
                    Grp_Tend.Enabled = true;
                    Grp_Tamb.Enabled = false;
                    break;
                case HRTCalc.CurveType.W_Exp__O_exp:
                    Grp_T0.Enabled = true;
                    Grp_Tend.Enabled = true;
                    Grp_Tamb.Enabled = true;
                    break;
                default:
                    Grp_T0.Enabled = false;
                    Grp_Tend.Enabled = false;
                    Grp_Tamb.Enabled = false;
                    break;
            }
        }

        private void ckbAktivateTx_CheckStateChanged(object sender, EventArgs e)
        {
            _Data.Fit.ShowMode = HRTCalc.HRTMode.Tx;
        }
        #endregion

        #region Form fill, Form reading data

        /// <summary>
        /// Shows the R1 label and the Rref box, which the designer leaves hidden.
        /// </summary>
        private void ShowChannel(int byChannel)
        {            
            // Rref, Tref, Tk, R1 for Channel 1
            this.lblR1.Visible = true   ;
            this.txtR1Rcold.Visible = true   ;
        }

        /// <summary>
        /// Parses text with a unit prefix. The out-of-range case shows Caption and the
        /// parse-failure case shows a generic message; both focus the box and return NaN, which
        /// callers test as the failure signal.
        /// </summary>
        private float ParseValue(TextBox2NumUnit boxm, string Caption, float Min, float Max)
        {
            try
            {
                float f = global::Peldetix.DataAdapter.Format.FormatWR.Parse_Prefix(boxm.Text);
                if (f < Min || f > Max)
                {
                    MessageBox1.Show(Caption, ResWR.MainRes.HrtSetup_InvalidValueTitle ,
                                                MessageBoxButtons.OK, MessageBoxIcon.Exclamation,
                                                MessageBoxDefaultButton.Button1);

                    boxm.Focus();
                    return float.NaN;
                }
                else
                    return f;
            }
            catch
            {
                MessageBox1.Show(ResWR.MainRes.HrtSetup_InvalidValue, ResWR.MainRes.HrtSetup_InvalidValueTitle,
                                MessageBoxButtons.OK, MessageBoxIcon.Exclamation,
                                MessageBoxDefaultButton.Button1);
                boxm.Focus();
                return float.NaN;
            }
        }

        /// <summary>
        /// Parses with Convert.ToSingle, so the decimal separator follows the current culture.
        /// Parse errors fall out of the empty catch into the same Caption message as out-of-range
        /// values.
        /// </summary>
        private float ParseValue(TextBox2Num boxm, string Caption, float Min, float Max)
        {
            try
            {
                float f = Convert.ToSingle(boxm.Text);
                if (f >= Min && f <= Max)
                     return f;
            }
            catch
            { }
                MessageBox1.Show(Caption, ResWR.MainRes.HrtSetup_InvalidValueTitle,
                                MessageBoxButtons.OK, MessageBoxIcon.Exclamation,
                                MessageBoxDefaultButton.Button1);
                boxm.Focus();
                return float.NaN;
        }


        /// <summary>
        /// Each value is stored as soon as it passes, in the order Rref, Tref, Tk, ShowInfo, oil
        /// model, skip points. A later failure therefore leaves the earlier fields already updated
        /// in _Data.
        /// </summary>
        private bool Validate()
        {
            float valu;

            valu = ParseValue(txtR1Rcold, "Rref out fo range", 0f, 1e6f);  
            if (Single.IsNaN(valu)) return false;
            _Data.Rcold.Rcold = valu;
            
            valu = ParseValue(txtTref,     "Tref must be between -20° and 180°", -20f, 180f);
            if (Single.IsNaN(valu)) return false;
            _Data.Rcold.Tref = valu;
            
            valu = ParseValue(txtTk,       "TK must be between 180° and 480°", 180f, 480f);
            if (Single.IsNaN(valu)) return false;
            _Data.Rcold.Tk = valu;
            
            _Data.Fit.ShowInfo = ckbShowInfo.Checked;

            float otmp1, otmp2;
            // Curve types outside these three cases leave Fit.Oil unchanged.
            switch (_Data.Fit.curveType)
            {
                case HRTCalc.CurveType.W_Exp__O_const:
                    valu = ParseValue(txbTO_0, "θ(0) must be between -20° and 180°", -20f, 180f);
                    if (Single.IsNaN(valu)) return false;
                    _Data.Fit.Oil = new MeasurementData.HrtModelOilTemp(valu);
                    break;
                    
                case HRTCalc.CurveType.W_Exp__O_lin:
                    // Both boxes are parsed before the NaN check, so two invalid boxes produce two
                    // messages in a row.
                    otmp1 = ParseValue(txbTO_0, "θ(0) must be between -20° and 180°", -20f, 180f);
                    otmp2 = ParseValue(txbTO_End, "θ(end) must be between -20° and 180°", -20f, 180f);
                    if (Single.IsNaN(otmp1) || Single.IsNaN(otmp2)) return false;
                    // The end temperature is tied to the last time sample; for example, a series
                    // ending at 3600 uses 3600.
                    _Data.Fit.Oil = new MeasurementData.HrtModelOilTemp(otmp1, otmp2, _Data.Time[_Data.Time.Length - 1]);
                    break;
                 
                case HRTCalc.CurveType.W_Exp__O_exp:
                    otmp1 = ParseValue(txbTO_0, "θ(0) must be between -20° and 180°", -20f, 180f);
                    otmp2 = ParseValue(txbTO_End, "θ(end) must be between -20° and 180°", -20f, 180f);
                    float otmp3 = ParseValue(txbTecm, "θecm must be between -20° and 180°", -20f, 180f);
                    if (Single.IsNaN(otmp1) || Single.IsNaN(otmp2) || Single.IsNaN(otmp3)) return false;
                    _Data.Fit.Oil = new MeasurementData.HrtModelOilTemp(otmp1, otmp2, _Data.Time[_Data.Time.Length - 1], otmp3);
                    break;  
                  
            }
        
            // Same limit as in the constructor; the cast truncates, so an entry of 3.7 skips 3
            // points.
            valu = ParseValue(txbSkipPoints, "Not permitted to Skip more then 20% of the points", 0f, (float)(_Data.RWindMeas.Length / 5));
            if (Single.IsNaN(valu)) return false;
            _Data.SkipPoints = (int)valu;
         
            return true;
        }

        #endregion
    }
}
