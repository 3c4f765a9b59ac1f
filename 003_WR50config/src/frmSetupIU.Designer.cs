using Microsoft.VisualBasic.CompilerServices;

namespace WR50.config;
[global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
partial class FrmSetupIU : System.Windows.Forms.Form
{

    //Das Formular überschreibt den Löschvorgang, um die Komponentenliste zu bereinigen.
    [System.Diagnostics.DebuggerNonUserCode()]
    protected override void Dispose(bool Disposing)
    {
        try
        {
            if (Disposing)
            {
                components?.Dispose();
            }
        }
        finally
        {
            base.Dispose(Disposing);
        }
    }

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.TextBox _txtShuntA1c;
    private System.Windows.Forms.TextBox _txtShuntA1;
    private System.Windows.Forms.TextBox _txtTempCorr;
    private System.Windows.Forms.TextBox _txtPSVers;
    private System.Windows.Forms.TextBox _txtPCU;
    private System.Windows.Forms.TextBox _txtSN;
    private System.Windows.Forms.TextBox _txtVersBoard;
    private System.Windows.Forms.TextBox _txtShuntB1c;
    private System.Windows.Forms.Button _Command3;
    private System.Windows.Forms.Button _Command2;
    private System.Windows.Forms.TextBox _txtPSRem;
    private System.Windows.Forms.TextBox _txtShuntB1;
    private System.Windows.Forms.TextBox _txtVersion;
    private System.Windows.Forms.Button _Command1;
    private System.Windows.Forms.Label __Label2_3;
    private System.Windows.Forms.Label __Label2_2;
    private System.Windows.Forms.Label __Label1_7;
    private System.Windows.Forms.Label _lblVerPS;
    private System.Windows.Forms.Label __Label1_5;
    private System.Windows.Forms.Label __Label1_3;
    private System.Windows.Forms.Label __Label1_2;
    private System.Windows.Forms.Label _lblA1;
    private System.Windows.Forms.Label __Label1_4;
    private System.Windows.Forms.Label __Label1_1;
    private System.Windows.Forms.Label __Label1_0;
    private System.Windows.Forms.Label _Label1;
    private System.Windows.Forms.TextBox _txtShuntA2c;
    private System.Windows.Forms.TextBox _txtShuntA2;
    private System.Windows.Forms.Label _lblB1;
    private System.Windows.Forms.TextBox _txtShuntB2;
    private System.Windows.Forms.TextBox _txtShuntB2c;
    private System.Windows.Forms.Label _lblA2;
    private System.Windows.Forms.ComboBox _cbxWRType;
    private System.Windows.Forms.Label _lblB2;
    private System.Windows.Forms.TabControl _TabControl1;
    private System.Windows.Forms.TabPage _TabPage1;
    private System.Windows.Forms.TabPage _TabPage2;
    private System.Windows.Forms.Label _lblmV;
    private System.Windows.Forms.TextBox _txtUofs27;
    private System.Windows.Forms.Label _lblUofs;

    //WICHTIG: Die folgende Prozedur ist für den Windows Form-Designer erforderlich
    //Das Bearbeiten ist mit dem Windows Form-Designer möglich.  
    //Das Bearbeiten mit dem Code-Editor ist nicht möglich.
    [System.Diagnostics.DebuggerStepThrough()]
    private void InitializeComponent()
    {
        this.txtShuntA1c = new System.Windows.Forms.TextBox();
        this.txtShuntA1 = new System.Windows.Forms.TextBox();
        this.txtTempCorr = new System.Windows.Forms.TextBox();
        this.txtPSVers = new System.Windows.Forms.TextBox();
        this.txtPCU = new System.Windows.Forms.TextBox();
        this.txtSN = new System.Windows.Forms.TextBox();
        this.txtVersBoard = new System.Windows.Forms.TextBox();
        this.txtShuntB1c = new System.Windows.Forms.TextBox();
        this.Command3 = new System.Windows.Forms.Button();
        this.Command2 = new System.Windows.Forms.Button();
        this.txtPSRem = new System.Windows.Forms.TextBox();
        this.txtShuntB1 = new System.Windows.Forms.TextBox();
        this.txtVersion = new System.Windows.Forms.TextBox();
        this.Command1 = new System.Windows.Forms.Button();
        this._Label2_3 = new System.Windows.Forms.Label();
        this._Label2_2 = new System.Windows.Forms.Label();
        this._Label1_7 = new System.Windows.Forms.Label();
        this.lblVerPS = new System.Windows.Forms.Label();
        this._Label1_5 = new System.Windows.Forms.Label();
        this._Label1_3 = new System.Windows.Forms.Label();
        this._Label1_2 = new System.Windows.Forms.Label();
        this.lblA1 = new System.Windows.Forms.Label();
        this._Label1_4 = new System.Windows.Forms.Label();
        this._Label1_1 = new System.Windows.Forms.Label();
        this._Label1_0 = new System.Windows.Forms.Label();
        this.Label1 = new System.Windows.Forms.Label();
        this.txtShuntA2c = new System.Windows.Forms.TextBox();
        this.txtShuntA2 = new System.Windows.Forms.TextBox();
        this.lblB1 = new System.Windows.Forms.Label();
        this.txtShuntB2 = new System.Windows.Forms.TextBox();
        this.txtShuntB2c = new System.Windows.Forms.TextBox();
        this.lblA2 = new System.Windows.Forms.Label();
        this.cbxWRType = new System.Windows.Forms.ComboBox();
        this.lblB2 = new System.Windows.Forms.Label();
        this.TabControl1 = new System.Windows.Forms.TabControl();
        this.TabPage1 = new System.Windows.Forms.TabPage();
        this.lblmV = new System.Windows.Forms.Label();
        this.txtUofs27 = new System.Windows.Forms.TextBox();
        this.lblUofs = new System.Windows.Forms.Label();
        this.TabPage2 = new System.Windows.Forms.TabPage();
        this.TabControl1.SuspendLayout();
        this.TabPage1.SuspendLayout();
        this.TabPage2.SuspendLayout();
        this.SuspendLayout();
        //
        //txtShuntA1c
        //
        this.txtShuntA1c.AcceptsReturn = true;
        this.txtShuntA1c.Font = new System.Drawing.Font("Tahoma", (float)(8.0f), System.Drawing.FontStyle.Regular);
        this.txtShuntA1c.ForeColor = System.Drawing.Color.FromArgb((int)(0), (int)(128), (int)(0));
        ((System.Windows.Forms.Control)this.txtShuntA1c).Location = new System.Drawing.Point((int)(43), (int)(53));
        this.txtShuntA1c.MaxLength = (int)(0);
        this.txtShuntA1c.Name = "txtShuntA1c";
        ((System.Windows.Forms.Control)this.txtShuntA1c).Size = new System.Drawing.Size((int)(60), (int)(19));
        ((System.Windows.Forms.Control)this.txtShuntA1c).TabIndex = (int)(25);
        this.txtShuntA1c.Text = "A1c";
        //
        //txtShuntA1
        //
        this.txtShuntA1.AcceptsReturn = true;
        this.txtShuntA1.Enabled = false;
        this.txtShuntA1.Font = new System.Drawing.Font("Tahoma", (float)(8.0f), System.Drawing.FontStyle.Regular);
        this.txtShuntA1.ForeColor = System.Drawing.Color.FromArgb((int)(0), (int)(128), (int)(0));
        ((System.Windows.Forms.Control)this.txtShuntA1).Location = new System.Drawing.Point((int)(43), (int)(29));
        this.txtShuntA1.MaxLength = (int)(0);
        this.txtShuntA1.Name = "txtShuntA1";
        ((System.Windows.Forms.Control)this.txtShuntA1).Size = new System.Drawing.Size((int)(60), (int)(19));
        ((System.Windows.Forms.Control)this.txtShuntA1).TabIndex = (int)(24);
        this.txtShuntA1.Text = "A1";
        //
        //txtTempCorr
        //
        this.txtTempCorr.AcceptsReturn = true;
        this.txtTempCorr.Font = new System.Drawing.Font("Tahoma", (float)(8.0f), System.Drawing.FontStyle.Regular);
        ((System.Windows.Forms.Control)this.txtTempCorr).Location = new System.Drawing.Point((int)(90), (int)(113));
        this.txtTempCorr.MaxLength = (int)(0);
        this.txtTempCorr.Name = "txtTempCorr";
        ((System.Windows.Forms.Control)this.txtTempCorr).Size = new System.Drawing.Size((int)(105), (int)(19));
        ((System.Windows.Forms.Control)this.txtTempCorr).TabIndex = (int)(20);
        this.txtTempCorr.Text = "txtTempCorr";
        //
        //txtPSVers
        //
        this.txtPSVers.AcceptsReturn = true;
        this.txtPSVers.Font = new System.Drawing.Font("Tahoma", (float)(8.0f), System.Drawing.FontStyle.Regular);
        ((System.Windows.Forms.Control)this.txtPSVers).Location = new System.Drawing.Point((int)(90), (int)(69));
        this.txtPSVers.MaxLength = (int)(0);
        this.txtPSVers.Name = "txtPSVers";
        ((System.Windows.Forms.Control)this.txtPSVers).Size = new System.Drawing.Size((int)(105), (int)(19));
        ((System.Windows.Forms.Control)this.txtPSVers).TabIndex = (int)(18);
        this.txtPSVers.Text = "txtPSVers";
        //
        //txtPCU
        //
        this.txtPCU.AcceptsReturn = true;
        this.txtPCU.Enabled = false;
        this.txtPCU.Font = new System.Drawing.Font("Tahoma", (float)(8.0f), System.Drawing.FontStyle.Regular);
        ((System.Windows.Forms.Control)this.txtPCU).Location = new System.Drawing.Point((int)(90), (int)(133));
        this.txtPCU.MaxLength = (int)(0);
        this.txtPCU.Name = "txtPCU";
        ((System.Windows.Forms.Control)this.txtPCU).Size = new System.Drawing.Size((int)(105), (int)(19));
        ((System.Windows.Forms.Control)this.txtPCU).TabIndex = (int)(17);
        this.txtPCU.Text = "txtPCU";
        //
        //txtSN
        //
        this.txtSN.AcceptsReturn = true;
        this.txtSN.Font = new System.Drawing.Font("Tahoma", (float)(8.0f), System.Drawing.FontStyle.Regular);
        ((System.Windows.Forms.Control)this.txtSN).Location = new System.Drawing.Point((int)(90), (int)(47));
        this.txtSN.MaxLength = (int)(0);
        this.txtSN.Name = "txtSN";
        ((System.Windows.Forms.Control)this.txtSN).Size = new System.Drawing.Size((int)(105), (int)(19));
        ((System.Windows.Forms.Control)this.txtSN).TabIndex = (int)(16);
        this.txtSN.Text = "txtSN";
        //
        //txtVersBoard
        //
        this.txtVersBoard.AcceptsReturn = true;
        this.txtVersBoard.Font = new System.Drawing.Font("Tahoma", (float)(8.0f), System.Drawing.FontStyle.Regular);
        ((System.Windows.Forms.Control)this.txtVersBoard).Location = new System.Drawing.Point((int)(90), (int)(25));
        this.txtVersBoard.MaxLength = (int)(0);
        this.txtVersBoard.Name = "txtVersBoard";
        ((System.Windows.Forms.Control)this.txtVersBoard).Size = new System.Drawing.Size((int)(105), (int)(19));
        ((System.Windows.Forms.Control)this.txtVersBoard).TabIndex = (int)(13);
        this.txtVersBoard.Text = "txtVersBoard";
        //
        //txtShuntB1c
        //
        this.txtShuntB1c.AcceptsReturn = true;
        this.txtShuntB1c.Font = new System.Drawing.Font("Tahoma", (float)(8.0f), System.Drawing.FontStyle.Regular);
        this.txtShuntB1c.ForeColor = System.Drawing.Color.Blue;
        ((System.Windows.Forms.Control)this.txtShuntB1c).Location = new System.Drawing.Point((int)(175), (int)(53));
        this.txtShuntB1c.MaxLength = (int)(0);
        this.txtShuntB1c.Name = "txtShuntB1c";
        ((System.Windows.Forms.Control)this.txtShuntB1c).Size = new System.Drawing.Size((int)(60), (int)(19));
        ((System.Windows.Forms.Control)this.txtShuntB1c).TabIndex = (int)(10);
        this.txtShuntB1c.Text = "B1c";
        //
        //Command3
        //
        ((System.Windows.Forms.Control)this.Command3).Location = new System.Drawing.Point((int)(3), (int)(225));
        this.Command3.Name = "Command3";
        ((System.Windows.Forms.Control)this.Command3).Size = new System.Drawing.Size((int)(73), (int)(19));
        ((System.Windows.Forms.Control)this.Command3).TabIndex = (int)(8);
        this.Command3.Text = "Ask";
        //
        //Command2
        //
        ((System.Windows.Forms.Control)this.Command2).Location = new System.Drawing.Point((int)(103), (int)(225));
        this.Command2.Name = "Command2";
        ((System.Windows.Forms.Control)this.Command2).Size = new System.Drawing.Size((int)(73), (int)(19));
        ((System.Windows.Forms.Control)this.Command2).TabIndex = (int)(7);
        this.Command2.Text = "Set";
        //
        //txtPSRem
        //
        this.txtPSRem.AcceptsReturn = true;
        this.txtPSRem.Font = new System.Drawing.Font("Tahoma", (float)(8.0f), System.Drawing.FontStyle.Regular);
        ((System.Windows.Forms.Control)this.txtPSRem).Location = new System.Drawing.Point((int)(90), (int)(91));
        this.txtPSRem.MaxLength = (int)(0);
        this.txtPSRem.Name = "txtPSRem";
        ((System.Windows.Forms.Control)this.txtPSRem).Size = new System.Drawing.Size((int)(105), (int)(19));
        ((System.Windows.Forms.Control)this.txtPSRem).TabIndex = (int)(6);
        this.txtPSRem.Text = "txtPSRem";
        //
        //txtShuntB1
        //
        this.txtShuntB1.AcceptsReturn = true;
        this.txtShuntB1.Enabled = false;
        this.txtShuntB1.Font = new System.Drawing.Font("Tahoma", (float)(8.0f), System.Drawing.FontStyle.Regular);
        this.txtShuntB1.ForeColor = System.Drawing.Color.Blue;
        ((System.Windows.Forms.Control)this.txtShuntB1).Location = new System.Drawing.Point((int)(175), (int)(28));
        this.txtShuntB1.MaxLength = (int)(0);
        this.txtShuntB1.Name = "txtShuntB1";
        ((System.Windows.Forms.Control)this.txtShuntB1).Size = new System.Drawing.Size((int)(60), (int)(19));
        ((System.Windows.Forms.Control)this.txtShuntB1).TabIndex = (int)(5);
        this.txtShuntB1.Text = "B1";
        //
        //txtVersion
        //
        this.txtVersion.AcceptsReturn = true;
        this.txtVersion.Enabled = false;
        this.txtVersion.Font = new System.Drawing.Font("Tahoma", (float)(8.0f), System.Drawing.FontStyle.Regular);
        ((System.Windows.Forms.Control)this.txtVersion).Location = new System.Drawing.Point((int)(90), (int)(3));
        this.txtVersion.MaxLength = (int)(0);
        this.txtVersion.Name = "txtVersion";
        ((System.Windows.Forms.Control)this.txtVersion).Size = new System.Drawing.Size((int)(105), (int)(19));
        ((System.Windows.Forms.Control)this.txtVersion).TabIndex = (int)(4);
        this.txtVersion.Text = "txtVersion";
        //
        //Command1
        //
        ((System.Windows.Forms.Control)this.Command1).Location = new System.Drawing.Point((int)(242), (int)(225));
        this.Command1.Name = "Command1";
        ((System.Windows.Forms.Control)this.Command1).Size = new System.Drawing.Size((int)(73), (int)(19));
        ((System.Windows.Forms.Control)this.Command1).TabIndex = (int)(0);
        this.Command1.Text = "Exit";
        //
        //_Label2_3
        //
        this._Label2_3.Font = new System.Drawing.Font("Tahoma", (float)(8.0f), System.Drawing.FontStyle.Regular);
        ((System.Windows.Forms.Control)this._Label2_3).Location = new System.Drawing.Point((int)(3), (int)(135));
        this._Label2_3.Name = "_Label2_3";
        ((System.Windows.Forms.Control)this._Label2_3).Size = new System.Drawing.Size((int)(62), (int)(17));
        this._Label2_3.Text = "PCU Nr.";
        //
        //_Label2_2
        //
        this._Label2_2.Font = new System.Drawing.Font("Tahoma", (float)(8.0f), System.Drawing.FontStyle.Regular);
        ((System.Windows.Forms.Control)this._Label2_2).Location = new System.Drawing.Point((int)(201), (int)(113));
        this._Label2_2.Name = "_Label2_2";
        ((System.Windows.Forms.Control)this._Label2_2).Size = new System.Drawing.Size((int)(28), (int)(17));
        this._Label2_2.Text = "LSB";
        //
        //_Label1_7
        //
        this._Label1_7.Font = new System.Drawing.Font("Tahoma", (float)(8.0f), System.Drawing.FontStyle.Regular);
        ((System.Windows.Forms.Control)this._Label1_7).Location = new System.Drawing.Point((int)(3), (int)(113));
        this._Label1_7.Name = "_Label1_7";
        ((System.Windows.Forms.Control)this._Label1_7).Size = new System.Drawing.Size((int)(95), (int)(17));
        this._Label1_7.Text = "Temp Adj";
        //
        //lblVerPS
        //
        this.lblVerPS.Font = new System.Drawing.Font("Tahoma", (float)(8.0f), System.Drawing.FontStyle.Regular);
        ((System.Windows.Forms.Control)this.lblVerPS).Location = new System.Drawing.Point((int)(3), (int)(69));
        this.lblVerPS.Name = "lblVerPS";
        ((System.Windows.Forms.Control)this.lblVerPS).Size = new System.Drawing.Size((int)(113), (int)(17));
        this.lblVerPS.Text = "Power Supply";
        //
        //_Label1_5
        //
        this._Label1_5.Font = new System.Drawing.Font("Tahoma", (float)(8.0f), System.Drawing.FontStyle.Regular);
        ((System.Windows.Forms.Control)this._Label1_5).Location = new System.Drawing.Point((int)(3), (int)(47));
        this._Label1_5.Name = "_Label1_5";
        ((System.Windows.Forms.Control)this._Label1_5).Size = new System.Drawing.Size((int)(75), (int)(17));
        this._Label1_5.Text = "SN WRxx";
        //
        //_Label1_3
        //
        this._Label1_3.Font = new System.Drawing.Font("Tahoma", (float)(8.0f), System.Drawing.FontStyle.Regular);
        ((System.Windows.Forms.Control)this._Label1_3).Location = new System.Drawing.Point((int)(3), (int)(25));
        this._Label1_3.Name = "_Label1_3";
        ((System.Windows.Forms.Control)this._Label1_3).Size = new System.Drawing.Size((int)(81), (int)(17));
        this._Label1_3.Text = "Version PCU";
        //
        //_Label1_2
        //
        this._Label1_2.Font = new System.Drawing.Font("Tahoma", (float)(8.0f), System.Drawing.FontStyle.Regular);
        ((System.Windows.Forms.Control)this._Label1_2).Location = new System.Drawing.Point((int)(5), (int)(55));
        this._Label1_2.Name = "_Label1_2";
        ((System.Windows.Forms.Control)this._Label1_2).Size = new System.Drawing.Size((int)(32), (int)(17));
        this._Label1_2.Text = "Adj";
        //
        //lblA1
        //
        this.lblA1.ForeColor = System.Drawing.Color.Black;
        ((System.Windows.Forms.Control)this.lblA1).Location = new System.Drawing.Point((int)(43), (int)(9));
        this.lblA1.Name = "lblA1";
        ((System.Windows.Forms.Control)this.lblA1).Size = new System.Drawing.Size((int)(60), (int)(17));
        this.lblA1.Text = "... 1A  ...";
        //
        //_Label1_4
        //
        this._Label1_4.Font = new System.Drawing.Font("Tahoma", (float)(8.0f), System.Drawing.FontStyle.Regular);
        ((System.Windows.Forms.Control)this._Label1_4).Location = new System.Drawing.Point((int)(3), (int)(91));
        this._Label1_4.Name = "_Label1_4";
        ((System.Windows.Forms.Control)this._Label1_4).Size = new System.Drawing.Size((int)(113), (int)(17));
        this._Label1_4.Text = "Remark PS";
        //
        //_Label1_1
        //
        this._Label1_1.Font = new System.Drawing.Font("Tahoma", (float)(8.0f), System.Drawing.FontStyle.Regular);
        ((System.Windows.Forms.Control)this._Label1_1).Location = new System.Drawing.Point((int)(4), (int)(31));
        this._Label1_1.Name = "_Label1_1";
        ((System.Windows.Forms.Control)this._Label1_1).Size = new System.Drawing.Size((int)(33), (int)(17));
        this._Label1_1.Text = "Value";
        //
        //_Label1_0
        //
        this._Label1_0.Font = new System.Drawing.Font("Tahoma", (float)(8.0f), System.Drawing.FontStyle.Regular);
        ((System.Windows.Forms.Control)this._Label1_0).Location = new System.Drawing.Point((int)(3), (int)(3));
        this._Label1_0.Name = "_Label1_0";
        ((System.Windows.Forms.Control)this._Label1_0).Size = new System.Drawing.Size((int)(81), (int)(17));
        this._Label1_0.Text = "Version";
        //
        //Label1
        //
        this.Label1.Font = new System.Drawing.Font("Tahoma", (float)(8.0f), System.Drawing.FontStyle.Regular);
        ((System.Windows.Forms.Control)this.Label1).Location = new System.Drawing.Point((int)(4), (int)(9));
        this.Label1.Name = "Label1";
        ((System.Windows.Forms.Control)this.Label1).Size = new System.Drawing.Size((int)(41), (int)(17));
        this.Label1.Text = "Shunt";
        //
        //txtShuntA2c
        //
        this.txtShuntA2c.AcceptsReturn = true;
        this.txtShuntA2c.Font = new System.Drawing.Font("Tahoma", (float)(8.0f), System.Drawing.FontStyle.Regular);
        this.txtShuntA2c.ForeColor = System.Drawing.Color.Blue;
        ((System.Windows.Forms.Control)this.txtShuntA2c).Location = new System.Drawing.Point((int)(109), (int)(53));
        this.txtShuntA2c.MaxLength = (int)(0);
        this.txtShuntA2c.Name = "txtShuntA2c";
        ((System.Windows.Forms.Control)this.txtShuntA2c).Size = new System.Drawing.Size((int)(60), (int)(19));
        ((System.Windows.Forms.Control)this.txtShuntA2c).TabIndex = (int)(40);
        this.txtShuntA2c.Text = "A2c";
        //
        //txtShuntA2
        //
        this.txtShuntA2.AcceptsReturn = true;
        this.txtShuntA2.Enabled = false;
        this.txtShuntA2.Font = new System.Drawing.Font("Tahoma", (float)(8.0f), System.Drawing.FontStyle.Regular);
        this.txtShuntA2.ForeColor = System.Drawing.Color.Blue;
        ((System.Windows.Forms.Control)this.txtShuntA2).Location = new System.Drawing.Point((int)(109), (int)(28));
        this.txtShuntA2.MaxLength = (int)(0);
        this.txtShuntA2.Name = "txtShuntA2";
        ((System.Windows.Forms.Control)this.txtShuntA2).Size = new System.Drawing.Size((int)(60), (int)(19));
        ((System.Windows.Forms.Control)this.txtShuntA2).TabIndex = (int)(41);
        this.txtShuntA2.Text = "A2";
        //
        //lblB1
        //
        this.lblB1.ForeColor = System.Drawing.Color.Black;
        ((System.Windows.Forms.Control)this.lblB1).Location = new System.Drawing.Point((int)(175), (int)(8));
        this.lblB1.Name = "lblB1";
        ((System.Windows.Forms.Control)this.lblB1).Size = new System.Drawing.Size((int)(60), (int)(17));
        this.lblB1.Text = "... 20.5A ...";
        //
        //txtShuntB2
        //
        this.txtShuntB2.AcceptsReturn = true;
        this.txtShuntB2.Enabled = false;
        this.txtShuntB2.Font = new System.Drawing.Font("Tahoma", (float)(8.0f), System.Drawing.FontStyle.Regular);
        this.txtShuntB2.ForeColor = System.Drawing.Color.Blue;
        ((System.Windows.Forms.Control)this.txtShuntB2).Location = new System.Drawing.Point((int)(243), (int)(28));
        this.txtShuntB2.MaxLength = (int)(0);
        this.txtShuntB2.Name = "txtShuntB2";
        ((System.Windows.Forms.Control)this.txtShuntB2).Size = new System.Drawing.Size((int)(60), (int)(19));
        ((System.Windows.Forms.Control)this.txtShuntB2).TabIndex = (int)(55);
        this.txtShuntB2.Text = "B2";
        //
        //txtShuntB2c
        //
        this.txtShuntB2c.AcceptsReturn = true;
        this.txtShuntB2c.Font = new System.Drawing.Font("Tahoma", (float)(8.0f), System.Drawing.FontStyle.Regular);
        this.txtShuntB2c.ForeColor = System.Drawing.Color.Blue;
        ((System.Windows.Forms.Control)this.txtShuntB2c).Location = new System.Drawing.Point((int)(243), (int)(53));
        this.txtShuntB2c.MaxLength = (int)(0);
        this.txtShuntB2c.Name = "txtShuntB2c";
        ((System.Windows.Forms.Control)this.txtShuntB2c).Size = new System.Drawing.Size((int)(61), (int)(19));
        ((System.Windows.Forms.Control)this.txtShuntB2c).TabIndex = (int)(56);
        this.txtShuntB2c.Text = "B2c";
        //
        //lblA2
        //
        this.lblA2.ForeColor = System.Drawing.Color.Black;
        ((System.Windows.Forms.Control)this.lblA2).Location = new System.Drawing.Point((int)(109), (int)(9));
        this.lblA2.Name = "lblA2";
        ((System.Windows.Forms.Control)this.lblA2).Size = new System.Drawing.Size((int)(67), (int)(17));
        this.lblA2.Text = "...20.5A ...";
        //
        //cbxWRType
        //
        this.cbxWRType.Font = new System.Drawing.Font("Tahoma", (float)(8.0f), System.Drawing.FontStyle.Regular);
        ((System.Windows.Forms.Control)this.cbxWRType).Location = new System.Drawing.Point((int)(201), (int)(3));
        this.cbxWRType.Name = "cbxWRType";
        ((System.Windows.Forms.Control)this.cbxWRType).Size = new System.Drawing.Size((int)(88), (int)(19));
        ((System.Windows.Forms.Control)this.cbxWRType).TabIndex = (int)(71);
        //
        //lblB2
        //
        this.lblB2.ForeColor = System.Drawing.Color.Black;
        ((System.Windows.Forms.Control)this.lblB2).Location = new System.Drawing.Point((int)(241), (int)(9));
        this.lblB2.Name = "lblB2";
        ((System.Windows.Forms.Control)this.lblB2).Size = new System.Drawing.Size((int)(60), (int)(17));
        this.lblB2.Text = "... 20.5A ...";
        //
        //TabControl1
        //
        this.TabControl1.Controls.Add(this.TabPage1);
        this.TabControl1.Controls.Add(this.TabPage2);
        this.TabControl1.Font = new System.Drawing.Font("Tahoma", (float)(8.0f), System.Drawing.FontStyle.Regular);
        ((System.Windows.Forms.Control)this.TabControl1).Location = new System.Drawing.Point((int)(3), (int)(3));
        this.TabControl1.Name = "TabControl1";
        this.TabControl1.SelectedIndex = (int)(0);
        ((System.Windows.Forms.Control)this.TabControl1).Size = new System.Drawing.Size((int)(312), (int)(216));
        ((System.Windows.Forms.Control)this.TabControl1).TabIndex = (int)(87);
        //
        //TabPage1
        //
        this.TabPage1.Controls.Add(this.lblmV);
        this.TabPage1.Controls.Add(this.txtUofs27);
        this.TabPage1.Controls.Add(this.lblUofs);
        this.TabPage1.Controls.Add(this._Label1_0);
        this.TabPage1.Controls.Add(this.txtPCU);
        this.TabPage1.Controls.Add(this.txtTempCorr);
        this.TabPage1.Controls.Add(this.cbxWRType);
        this.TabPage1.Controls.Add(this._Label2_3);
        this.TabPage1.Controls.Add(this.txtPSVers);
        this.TabPage1.Controls.Add(this.txtVersion);
        this.TabPage1.Controls.Add(this._Label1_3);
        this.TabPage1.Controls.Add(this._Label2_2);
        this.TabPage1.Controls.Add(this.txtPSRem);
        this.TabPage1.Controls.Add(this.txtSN);
        this.TabPage1.Controls.Add(this.txtVersBoard);
        this.TabPage1.Controls.Add(this._Label1_7);
        this.TabPage1.Controls.Add(this._Label1_5);
        this.TabPage1.Controls.Add(this.lblVerPS);
        this.TabPage1.Controls.Add(this._Label1_4);
        ((System.Windows.Forms.Control)this.TabPage1).Location = new System.Drawing.Point((int)(4), (int)(22));
        this.TabPage1.Name = "TabPage1";
        ((System.Windows.Forms.Control)this.TabPage1).Size = new System.Drawing.Size((int)(304), (int)(190));
        this.TabPage1.Text = "Version";
        //
        //lblmV
        //
        this.lblmV.Font = new System.Drawing.Font("Tahoma", (float)(8.0f), System.Drawing.FontStyle.Regular);
        ((System.Windows.Forms.Control)this.lblmV).Location = new System.Drawing.Point((int)(201), (int)(156));
        this.lblmV.Name = "lblmV";
        ((System.Windows.Forms.Control)this.lblmV).Size = new System.Drawing.Size((int)(28), (int)(17));
        this.lblmV.Text = "mV";
        //
        //txtUofs27
        //
        this.txtUofs27.AcceptsReturn = true;
        this.txtUofs27.Enabled = false;
        this.txtUofs27.Font = new System.Drawing.Font("Tahoma", (float)(8.0f), System.Drawing.FontStyle.Regular);
        ((System.Windows.Forms.Control)this.txtUofs27).Location = new System.Drawing.Point((int)(90), (int)(154));
        this.txtUofs27.MaxLength = (int)(0);
        this.txtUofs27.Name = "txtUofs27";
        ((System.Windows.Forms.Control)this.txtUofs27).Size = new System.Drawing.Size((int)(105), (int)(19));
        ((System.Windows.Forms.Control)this.txtUofs27).TabIndex = (int)(89);
        this.txtUofs27.Text = "TextBox1";
        //
        //lblUofs
        //
        this.lblUofs.Font = new System.Drawing.Font("Tahoma", (float)(8.0f), System.Drawing.FontStyle.Regular);
        ((System.Windows.Forms.Control)this.lblUofs).Location = new System.Drawing.Point((int)(3), (int)(156));
        this.lblUofs.Name = "lblUofs";
        ((System.Windows.Forms.Control)this.lblUofs).Size = new System.Drawing.Size((int)(62), (int)(17));
        this.lblUofs.Text = "Uofs IC27";
        //
        //TabPage2
        //
        this.TabPage2.Controls.Add(this.lblA1);
        this.TabPage2.Controls.Add(this.lblB2);
        this.TabPage2.Controls.Add(this._Label1_1);
        this.TabPage2.Controls.Add(this._Label1_2);
        this.TabPage2.Controls.Add(this.lblA2);
        this.TabPage2.Controls.Add(this.txtShuntB1);
        this.TabPage2.Controls.Add(this.txtShuntB2c);
        this.TabPage2.Controls.Add(this.txtShuntB1c);
        this.TabPage2.Controls.Add(this.txtShuntB2);
        this.TabPage2.Controls.Add(this.txtShuntA1);
        this.TabPage2.Controls.Add(this.lblB1);
        this.TabPage2.Controls.Add(this.txtShuntA1c);
        this.TabPage2.Controls.Add(this.txtShuntA2);
        this.TabPage2.Controls.Add(this.Label1);
        this.TabPage2.Controls.Add(this.txtShuntA2c);
        ((System.Windows.Forms.Control)this.TabPage2).Location = new System.Drawing.Point((int)(4), (int)(22));
        this.TabPage2.Name = "TabPage2";
        ((System.Windows.Forms.Control)this.TabPage2).Size = new System.Drawing.Size((int)(304), (int)(190));
        this.TabPage2.Text = "Gains";
        //
        //FrmSetupIU
        //
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
        this.ClientSize = new System.Drawing.Size((int)(318), (int)(247));
        this.ControlBox = false;
        this.Controls.Add(this.TabControl1);
        this.Controls.Add(this.Command3);
        this.Controls.Add(this.Command2);
        this.Controls.Add(this.Command1);
        this.Font = new System.Drawing.Font("Arial", (float)(8.0f), System.Drawing.FontStyle.Regular);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "FrmSetupIU";
        this.Text = "Setup IU";
        this.TabControl1.ResumeLayout(false);
        this.TabPage1.ResumeLayout(false);
        this.TabPage2.ResumeLayout(false);
        this.ResumeLayout(false);

    }
    public virtual System.Windows.Forms.TextBox txtShuntA1c
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        get
        {
            return _txtShuntA1c;
        }
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            System.ComponentModel.CancelEventHandler handler = this.Text2_Validating;
            if (_txtShuntA1c != null)
            {
                _txtShuntA1c.Validating -= handler;
            }
            _txtShuntA1c = value;
            if (_txtShuntA1c != null)
            {
                _txtShuntA1c.Validating += handler;
            }
        }
    }

    public virtual System.Windows.Forms.TextBox txtShuntA1
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        get
        {
            return _txtShuntA1;
        }
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            _txtShuntA1 = value;
        }
    }

    public virtual System.Windows.Forms.TextBox txtTempCorr
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        get
        {
            return _txtTempCorr;
        }
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            _txtTempCorr = value;
        }
    }

    public virtual System.Windows.Forms.TextBox txtPSVers
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        get
        {
            return _txtPSVers;
        }
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            _txtPSVers = value;
        }
    }

    public virtual System.Windows.Forms.TextBox txtPCU
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        get
        {
            return _txtPCU;
        }
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            _txtPCU = value;
        }
    }

    public virtual System.Windows.Forms.TextBox txtSN
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        get
        {
            return _txtSN;
        }
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            _txtSN = value;
        }
    }

    public virtual System.Windows.Forms.TextBox txtVersBoard
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        get
        {
            return _txtVersBoard;
        }
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            _txtVersBoard = value;
        }
    }

    public virtual System.Windows.Forms.TextBox txtShuntB1c
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        get
        {
            return _txtShuntB1c;
        }
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            System.ComponentModel.CancelEventHandler handler = this.Text2_Validating;
            if (_txtShuntB1c != null)
            {
                _txtShuntB1c.Validating -= handler;
            }
            _txtShuntB1c = value;
            if (_txtShuntB1c != null)
            {
                _txtShuntB1c.Validating += handler;
            }
        }
    }

    public virtual System.Windows.Forms.Button Command3
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        get
        {
            return _Command3;
        }
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            System.EventHandler handler = this.Command3_Click;
            if (_Command3 != null)
            {
                _Command3.Click -= handler;
            }
            _Command3 = value;
            if (_Command3 != null)
            {
                _Command3.Click += handler;
            }
        }
    }

    public virtual System.Windows.Forms.Button Command2
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        get
        {
            return _Command2;
        }
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            System.EventHandler handler = this.Command2_Click;
            if (_Command2 != null)
            {
                _Command2.Click -= handler;
            }
            _Command2 = value;
            if (_Command2 != null)
            {
                _Command2.Click += handler;
            }
        }
    }

    public virtual System.Windows.Forms.TextBox txtPSRem
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        get
        {
            return _txtPSRem;
        }
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            _txtPSRem = value;
        }
    }

    public virtual System.Windows.Forms.TextBox txtShuntB1
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        get
        {
            return _txtShuntB1;
        }
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            _txtShuntB1 = value;
        }
    }

    public virtual System.Windows.Forms.TextBox txtVersion
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        get
        {
            return _txtVersion;
        }
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            _txtVersion = value;
        }
    }

    public virtual System.Windows.Forms.Button Command1
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        get
        {
            return _Command1;
        }
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            System.EventHandler handler = this.Command1_Click;
            if (_Command1 != null)
            {
                _Command1.Click -= handler;
            }
            _Command1 = value;
            if (_Command1 != null)
            {
                _Command1.Click += handler;
            }
        }
    }

    public virtual System.Windows.Forms.Label _Label2_3
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        get
        {
            return __Label2_3;
        }
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            __Label2_3 = value;
        }
    }

    public virtual System.Windows.Forms.Label _Label2_2
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        get
        {
            return __Label2_2;
        }
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            __Label2_2 = value;
        }
    }

    public virtual System.Windows.Forms.Label _Label1_7
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        get
        {
            return __Label1_7;
        }
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            __Label1_7 = value;
        }
    }

    public virtual System.Windows.Forms.Label lblVerPS
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        get
        {
            return _lblVerPS;
        }
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            _lblVerPS = value;
        }
    }

    public virtual System.Windows.Forms.Label _Label1_5
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        get
        {
            return __Label1_5;
        }
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            __Label1_5 = value;
        }
    }

    public virtual System.Windows.Forms.Label _Label1_3
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        get
        {
            return __Label1_3;
        }
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            __Label1_3 = value;
        }
    }

    public virtual System.Windows.Forms.Label _Label1_2
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        get
        {
            return __Label1_2;
        }
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            __Label1_2 = value;
        }
    }

    public virtual System.Windows.Forms.Label lblA1
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        get
        {
            return _lblA1;
        }
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            _lblA1 = value;
        }
    }

    public virtual System.Windows.Forms.Label _Label1_4
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        get
        {
            return __Label1_4;
        }
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            __Label1_4 = value;
        }
    }

    public virtual System.Windows.Forms.Label _Label1_1
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        get
        {
            return __Label1_1;
        }
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            __Label1_1 = value;
        }
    }

    public virtual System.Windows.Forms.Label _Label1_0
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        get
        {
            return __Label1_0;
        }
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            __Label1_0 = value;
        }
    }

    public virtual System.Windows.Forms.Label Label1
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        get
        {
            return _Label1;
        }
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            _Label1 = value;
        }
    }

    public virtual System.Windows.Forms.TextBox txtShuntA2c
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        get
        {
            return _txtShuntA2c;
        }
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            _txtShuntA2c = value;
        }
    }

    public virtual System.Windows.Forms.TextBox txtShuntA2
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        get
        {
            return _txtShuntA2;
        }
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            _txtShuntA2 = value;
        }
    }

    public virtual System.Windows.Forms.Label lblB1
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        get
        {
            return _lblB1;
        }
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            System.EventHandler handler = this.Label2_ParentChanged;
            if (_lblB1 != null)
            {
                _lblB1.ParentChanged -= handler;
            }
            _lblB1 = value;
            if (_lblB1 != null)
            {
                _lblB1.ParentChanged += handler;
            }
        }
    }

    public virtual System.Windows.Forms.TextBox txtShuntB2
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        get
        {
            return _txtShuntB2;
        }
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            _txtShuntB2 = value;
        }
    }

    public virtual System.Windows.Forms.TextBox txtShuntB2c
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        get
        {
            return _txtShuntB2c;
        }
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            _txtShuntB2c = value;
        }
    }

    public virtual System.Windows.Forms.Label lblA2
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        get
        {
            return _lblA2;
        }
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            _lblA2 = value;
        }
    }

    internal virtual System.Windows.Forms.ComboBox cbxWRType
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        get
        {
            return _cbxWRType;
        }
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            _cbxWRType = value;
        }
    }

    public virtual System.Windows.Forms.Label lblB2
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        get
        {
            return _lblB2;
        }
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            _lblB2 = value;
        }
    }

    internal virtual System.Windows.Forms.TabControl TabControl1
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        get
        {
            return _TabControl1;
        }
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            _TabControl1 = value;
        }
    }

    internal virtual System.Windows.Forms.TabPage TabPage1
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        get
        {
            return _TabPage1;
        }
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            _TabPage1 = value;
        }
    }

    internal virtual System.Windows.Forms.TabPage TabPage2
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        get
        {
            return _TabPage2;
        }
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            _TabPage2 = value;
        }
    }

    public virtual System.Windows.Forms.Label lblmV
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        get
        {
            return _lblmV;
        }
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            _lblmV = value;
        }
    }

    public virtual System.Windows.Forms.TextBox txtUofs27
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        get
        {
            return _txtUofs27;
        }
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            _txtUofs27 = value;
        }
    }

    public virtual System.Windows.Forms.Label lblUofs
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        get
        {
            return _lblUofs;
        }
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            _lblUofs = value;
        }
    }
}
