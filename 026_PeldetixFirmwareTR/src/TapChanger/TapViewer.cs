/*
 * Shows and edits the tap rows of one transformer winding in a pop-up dialog. TapViewer hosts a
 * TapsViewTR, sets its ShowTR flag before calling SetWinding (which reads that flag to pick a
 * display mode), and commits pending grid edits when OK or Enter closes the dialog. TapsViewTR
 * shows a single tap as a bound text box and several taps as a grid. In the grid, Unom appears
 * either divided by 1000 or as a ratio against a reference tap scaled by FakVRTR. The custom-edit
 * handlers turn what the user types back into the stored value with the inverse formula.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Peldetix.DataAdapter;
using Peldetix.Firmware;
using Peldetix.Library.TR.Devices;
using Peldetix.Library.CE.Controls;
using Peldetix.Library.TR;
using Peldetix.Firmware.TR.Res;
using Peldetix.Library.CE.Forms;


namespace Peldetix.Firmware.TR.TapChanger
{
  internal class TapViewer : PopUpForm
  {
    System.ComponentModel.IContainer components;
    TapsViewTR tapsView1;
    Button btnOK;
    Button btnWizzard;
    /// <summary>
    /// Kept with _winding so the wizard button can fetch the same tap rows that the view shows.
    /// </summary>
    Transformer _trafo;
    TrafoProfilStructure.WindingSystemRow _winding;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null)) {
        components.Dispose(); 
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.btnWizzard = new System.Windows.Forms.Button();
      this.btnOK = new System.Windows.Forms.Button();
      this.tapsView1 = new Peldetix.Firmware.TR.TapChanger.TapsViewTR();
      this.SuspendLayout();
      // 
      // btnWizzard
      // 
      this.btnWizzard.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
      this.btnWizzard.Location = new System.Drawing.Point(3, 164);
      this.btnWizzard.Name = "btnWizzard";
      this.btnWizzard.Size = new System.Drawing.Size(72, 25);
      this.btnWizzard.TabIndex = 2;
      this.btnWizzard.Text = "Wizzard";
      this.btnWizzard.Click += new System.EventHandler(this.btnWizzard_Click);
      // 
      // btnOK
      // 
      this.btnOK.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
      this.btnOK.Location = new System.Drawing.Point(157, 164);
      this.btnOK.Name = "btnOK";
      this.btnOK.Size = new System.Drawing.Size(72, 25);
      this.btnOK.TabIndex = 1;
      this.btnOK.Text = "OK";
      this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
      // 
      // tapsView1
      // 
      this.tapsView1.Location = new System.Drawing.Point(0, 0);
      this.tapsView1.Name = "tapsView1";
      this.tapsView1.Size = new System.Drawing.Size(236, 160);
      this.tapsView1.TabIndex = 0;
      // 
      // TapViewer
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.ClientSize = new System.Drawing.Size(234, 193);
      this.ControlBox = false;
      this.Controls.Add(this.btnWizzard);
      this.Controls.Add(this.btnOK);
      this.Controls.Add(this.tapsView1);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "TapViewer";
      this.Text = "Edit Taps Unom";
      this.ResumeLayout(false);

    }

    /// <summary>
    /// ShowTR must be assigned before SetWinding, because SetWinding reads it to choose between
    /// plain Unom and ratio display.
    /// </summary>
    public TapViewer(
      Transformer Transformer,
      TrafoProfilStructure.WindingSystemRow Winding,
      bool AllowEdit, bool ShowTR
      )
	  {
      InitializeComponent();
      this.tapsView1.ShowTR    = ShowTR;
      this._trafo              = Transformer;
      this._winding            = Winding;
      // Binds the tap rows and picks the display mode; the title and wizard state below depend on
      // the ShowTR value set just before.
      this.tapsView1.SetWinding(Transformer, Winding);
      this.BackColor = Config.GetInstance.ColorPanel.Value;
      this.tapsView1.BackColor = this.BackColor;


      base.CenterForm();
      this.btnOK.Text         = MainRes.MB_btnOK;
      this.btnWizzard.Text    = MainRes.MB_btnWizard;
      // In ratio mode the winding name is left out of the title, since the ratio covers both
      // windings.
      this.Text = string.Format(MainRes.TapChangerSetup_Title, this.tapsView1.ShowTR ? "" : Winding.WindingSystem.ToString());
      // Assigned after SetWinding; the setter only switches the grid columns' edit type, so the
      // order is not critical.
      this.tapsView1.AllowEdit = AllowEdit;
      EnableKeyHandler         = true;
      KeyPressHdl             += new KeyPressEventHandler(c_KeyPress);
      // The wizard is offered only in editable, non-ratio mode, and only when the winding has more
      // than one tap row to work on.
      this.btnWizzard.Enabled  = AllowEdit && !this.tapsView1.ShowTR && (Winding.GetSetupTapsRows().Length > 1);
    }

    protected override void OnClosing(CancelEventArgs e)
    {
      base.OnClosing(e);
    
    }

    void c_KeyPress(object o, KeyPressEventArgs key)
    {
      // Enter acts like OK, so pending edits are committed; Escape (27) cancels without calling
      // EndEdit.
      if (key.KeyChar == '\r') {
        btnOK_Click(null, null);
      }
      else if (key.KeyChar == (char)27) {
        DialogResult = System.Windows.Forms.DialogResult.Cancel;
      }
    }

    private void btnOK_Click(object sender, EventArgs e)
    {

      // Ends any open grid edit first so a value still being typed is written to the row before
      // the dialog reports OK.
      tapsView1.EndEdit();
      DialogResult = System.Windows.Forms.DialogResult.OK;
      Close();
    }

    private void btnWizzard_Click(object sender, EventArgs e)
    {
      // Commits the open edit so the wizard works on current row values.
      this.tapsView1.GTaps.EndEdit();

      tapsViewReference refFrm = new tapsViewReference();
      // The grid is redrawn only when the wizard reports OK; otherwise the view is left as it was.
      if(refFrm.SetTapRef(_trafo.GetTaps(_winding)) == System.Windows.Forms.DialogResult.OK) {
        this.tapsView1.GTaps.Refresh();
      }
    }

  }

	/// <summary>
	/// Taps view User Control
	/// </summary>
	public class TapsViewTR : System.Windows.Forms.UserControl
	{

    private Resco.Controls.SmartGrid.SmartGrid sGTaps;
    private System.Windows.Forms.BindingSource setupTapsRowBindingSource;
    private Resco.Controls.SmartGrid.Column cBez;
    private Resco.Controls.SmartGrid.Column cUnom;
    private Resco.Controls.SmartGrid.Style sRatio;
    private Label lblUnom;
    private Label lblUnomUnit;
    private Resco.Controls.SmartGrid.Style sPass;
    private Label lblTaps;
    private Transformer Transformer;
    private TrafoProfilStructure.WindingSystemRow Winding;
    /// <summary>
    /// Rows returned by GetTaps for the current winding; in the single-tap layout its first element
    /// is bound to txtUnom.
    /// </summary>
    private TrafoProfilStructure.SetupTapsRow[] Taps;
    private Peldetix.Firmware.TR.Controls.TextBox2NomVoltage txtUnom;
    private IDevice TRDevice;

    /// <summary>
    /// Exposed so the hosting dialog can end edits and refresh the grid directly.
    /// </summary>
    public Resco.Controls.SmartGrid.SmartGrid GTaps 
    {
      get { return this.sGTaps; }
    }

    public bool ShowTR { get; set; }

    /// <summary>
    /// None shows Unom as entered; TC_Prim and TC_Sec show a ratio against ActTap, with the
    /// division direction set by the mode.
    /// </summary>
    public enum eShowTR 
    { 
      None, 
      TC_Prim,
      TC_Sec
    }

    /// <summary>
    /// Scale factor from the first vector group: the displayed ratio is divided by it, and entered
    /// ratios are multiplied by it.
    /// </summary>
    private float FakVRTR;
    private string UnitShort;
    private string UnitLong;

    public eShowTR ShowTRMode { get; private set; }
    /// <summary>
    /// Reference tap for ratio display, taken from the winding opposite the one with the tap
    /// changer.
    /// </summary>
    private TrafoProfilStructure.SetupTapsRow ActTap;

		/// <summary>
    /// Erstellt ein neues TapsView UserControl
		/// </summary>
		public TapsViewTR()
		{
			InitializeComponent();
      this.ShowTRMode = eShowTR.None;


      this.TRDevice = Config.GetInstance.TRDevice;

      // Both columns use plain TextBox editors; BeforeCustomEdit and AfterCustomEdit cast
      // e.Control to TextBox, so these must stay TextBox instances.
      this.sGTaps.Columns["cBez"].CellEditCustomControl = new System.Windows.Forms.TextBox();
      this.sGTaps.Columns["cUnom"].CellEditCustomControl = new System.Windows.Forms.TextBox();

      this.sGTaps.Columns["cBez"].Width = 80;
      this.sGTaps.Columns["cUnom"].Width = 123;
      this.sGTaps.ScrollBars = ScrollBars.Vertical;


      this.txtUnom.PosNeg = Peldetix.Library.CE.Controls.SipEnums.eNegPos.neg_pos;  

      this.cBez.HeaderText        = MainRes.ColTitle_TapBez;

    }

    public void SetWinding(Transformer transformer, TrafoProfilStructure.WindingSystemRow winding)
    {
      this.Transformer = transformer;
      this.Winding = winding;
      this.Taps = transformer.GetTaps(winding);
      
      // With one tap only a text box bound to that row's Unom column is shown; with several taps
      // the grid is shown and moved up to fill the space.
      if (Taps.Length <= 1)
      {
        this.txtUnom.DataSource = this.Taps[0];
        this.txtUnom.DataColumn = Transformer._structure.SetupTaps.UnomColumn.ColumnName; 
        this.txtUnom.Visible = true;
        this.lblUnom.Visible = true;
        this.lblUnomUnit.Visible = true;
        this.sGTaps.Visible = false;
        this.lblTaps.Visible = false;
      }
      else
      {
        this.sGTaps.DataSource = transformer.GetTaps(winding);
        this.txtUnom.Visible = false;
        this.lblUnom.Visible = false;
        this.lblTaps.Visible = false;
        this.lblUnomUnit.Visible = false;
        this.sGTaps.Visible = true;
        this.sGTaps.Location = new Point(3, 3);
        this.sGTaps.Size = new System.Drawing.Size(227, 153);

      }

      // FakVRTR is read once here; a later change to the vector group is not picked up until
      // SetWinding runs again.
      this.FakVRTR = this.Transformer.VectorGroups[0].FakVRTR;

      ProfilTypes.strWinding strWdg = ProfilTypes.GetWinding(winding.Schaltgruppe);



      if(this.ShowTR)
      {
        // A winding counts as having a tap changer when it has more than one tap row; primary
        // takes precedence when both do.
        bool prim = this.Transformer.GetTaps(this.Transformer.WindingSystems[0]).Length > 1;
        bool sec  = this.Transformer.GetTaps(this.Transformer.WindingSystems[1]).Length > 1;
        if(prim && sec == true)
        {
          ShowTRMode = eShowTR.TC_Prim;
          ActTap = this.Transformer.GetTaps(this.Transformer.WindingSystems[1])[0];
        }
        else if (prim)
        {
          ShowTRMode = eShowTR.TC_Prim;
          ActTap = this.Transformer.GetTaps(this.Transformer.WindingSystems[1])[0];
        }
        else if(sec)
        {
          ShowTRMode = eShowTR.TC_Sec;
          ActTap = this.Transformer.GetTaps(this.Transformer.WindingSystems[0])[0];
        }
        else
        {
          ShowTRMode = eShowTR.TC_Prim;
          ActTap = this.Transformer.GetTaps(this.Transformer.WindingSystems[1])[0];


        }

      }
      else
      {
        ShowTRMode = eShowTR.None;
      }

      // For a unit other than kV or A, the labels keep their designer defaults and UnitLong and
      // UnitShort stay unset.
      switch (ShowTRMode)
      {
        case eShowTR.None:
          {
            switch (strWdg.Unit)
            {
              case ProfilTypes.eUnit.kV:
                this.lblUnomUnit.Text = "kV";
                this.UnitLong         = MainRes.ColTitle_Unom;
                this.cUnom.HeaderText = this.UnitLong + " [kV]";
                this.UnitShort        = "kV";
                break; 
              case ProfilTypes.eUnit.A:
                this.lblUnomUnit.Text = "A";
                this.UnitLong         = MainRes.ColTitle_Inom;
                this.cUnom.HeaderText = this.UnitLong + " [A]";
                this.UnitShort        = "A";
                break;
            }
          }
          break;
        case eShowTR.TC_Prim:
        case eShowTR.TC_Sec:
          {
             // A zero reference Unom is replaced with 0.001 so the ratio division in
             // BeforeCustomEdit does not divide by zero.
             if (this.ActTap.Unom == 0)
              this.ActTap.Unom = 0.001f;

            this.lblUnomUnit.Text = "" ;
            this.UnitLong = MainRes.ColTitle_TR;
            this.cUnom.HeaderText = this.UnitLong;
            this.UnitShort = "";
          }
          break;
      }


    }


    public void SaveData() {
      this.sGTaps.EndEdit();
    }

    public void EndEdit() {
      this.sGTaps.EndEdit();
    }

    private delegate void delEndEdit();

    /// <summary>
    /// Opens a modal input dialog prefilled with the displayed value, writes the result into the
    /// grid's TextBox, and then ends the edit.
    /// </summary>
    private void sGTaps_BeforeCustomEdit(object sender, Resco.Controls.SmartGrid.CustomEditEventArgs e)
    {
       TextBox txtEditor = (TextBox)e.Control; 
       TrafoProfilStructure.SetupTapsRow tapRow = (TrafoProfilStructure.SetupTapsRow) e.Cell.Row.Data;

       if (e.Cell.Column == this.cBez)
       {
         txtEditor.Text = Peldetix.Library.CE.Controls.SIPTR.TextInput.Input(
           string.Format(MainRes.TapsView_TapDescription, e.Cell.Data),
           e.Cell.Data.ToString(),
           Peldetix.Library.CE.Controls.SipEnums.eLayout.AlphaNumeric);
         // BeginInvoke posts EndEdit to run after this handler has returned, so the edit is closed
         // once the input dialog's text is in the editor.
         BeginInvoke(new delEndEdit(EndEdit)); 
         return;
       }

      string Desc = string.Empty;

       switch (ShowTRMode)
       {
         case eShowTR.None:
           {
             Desc = string.Format("{0} {1} {2} {3} [{4}]", MainRes.TapsView_Taps, tapRow.Bezeichnung, this.Winding.WindingSystem, this.UnitLong, this.UnitShort);
             // The editor works in thousandths of the stored value, for example stored 11000 is
             // offered as 11, and the range is 0 to 10000.
             txtEditor.Text = Peldetix.Library.CE.Controls.SIPTR.NumericInput.Input(Desc,
             ((float)e.Cell.Data / 1000).ToString(), 0, 10000);
             BeginInvoke(new delEndEdit(EndEdit));
             return;
               
           }  
         case eShowTR.TC_Prim:
         case eShowTR.TC_Sec:
           {
             Desc = string.Format("{0} {1} {3}", MainRes.TapsView_Taps, tapRow.Bezeichnung, this.Winding.WindingSystem, this.UnitLong, this.UnitShort);

             float val = (float)e.Cell.Data;
             float ratio = 0;

             // Example: primary mode with val 20000, ActTap.Unom 400 and FakVRTR 1 gives ratio 50;
             // in secondary mode ActTap.Unom 20000 and val 400 also gives 50.
             if (ShowTRMode == eShowTR.TC_Prim)
             {
                ratio = val / ActTap.Unom;
             }
             else { //sec

               // A zero secondary value leaves the ratio at 0 instead of dividing by it.
               if(val != 0)
                  ratio = ActTap.Unom / val;
             
             }

             txtEditor.Text = Peldetix.Library.CE.Controls.SIPTR.NumericInput.Input(Desc,
             (ratio / this.FakVRTR).ToString(), 0, 100000);
             BeginInvoke(new delEndEdit(EndEdit));
             return;

           }

       }


       return;
    }

    /// <summary>
    /// Reverses the scaling from BeforeCustomEdit before storing: in None mode 11.5 becomes 11500.
    /// </summary>
    private void sGTaps_AfterCustomEdit(object sender, Resco.Controls.SmartGrid.CustomEditEventArgs e)
    {
      //Just for Editor 
      TextBox txtEditor = (TextBox)e.Control; 
      if (e.Cell.Column == this.cBez)
      {
        e.Cell.Data = txtEditor.Text;
      }
      else
      {
        switch (ShowTRMode)
        {
          case eShowTR.None:
            // If the text cannot be converted, the exception is swallowed and the cell keeps its
            // previous value.
            try {
              e.Cell.Data = Convert.ToSingle(txtEditor.Text) * 1000;
            }
            catch { }
            break;
          default:

            // Unparsable text leaves val at 0, and a zero ratio is stored as 0 instead of being
            // divided.
            float val = 0;
            try {
              val = Convert.ToSingle(txtEditor.Text) * this.FakVRTR;
            }
            catch{ }
            if (val == 0)
            {
              e.Cell.Data = 0f;
              return;
            }
            // Example with FakVRTR 1: entering 50 stores 50 * 400 = 20000 in primary mode, or
            // 20000 / 50 = 400 in secondary mode, matching the display example.
            if(ShowTRMode == eShowTR.TC_Prim)
            {
              e.Cell.Data = val * ActTap.Unom;
            }    
            else
            {
              e.Cell.Data = this.ActTap.Unom / val;
            }
            break;

        }
        

      }
    }

    /// <summary>
    /// Formats cUnom cell text only; the stored float is unchanged. A zero value, or a zero
    /// reference Unom in ratio mode, is shown as "-".
    /// </summary>
    private void sGTaps_CustomizeCell(object sender, Resco.Controls.SmartGrid.CustomizeCellEventArgs e)
    {
    if (e.Cell.Header == true) return;

      if (e.Cell.Column == this.cUnom)
      {
        switch (ShowTRMode)
        {
          case eShowTR.None:
            {
              float value = (float)e.Cell.Data;
              if (value == 0)
              {
                e.Cell.Text = "-";
                return;
              }
              // Display is scaled by 1000, for example 11000 is shown as 11, consistent with the
              // editor.
              e.Cell.Text = (value / 1000).ToString();
              return;
            }

          case eShowTR.TC_Prim:
          case eShowTR.TC_Sec:
            {
              float val = (float)e.Cell.Data;
              if ((val == 0) || (ActTap.Unom == 0))
              {
                e.Cell.Text = "-";
                return;
              }

              float ratio;
              if (ShowTRMode == eShowTR.TC_Prim)
              {
                ratio = val / ActTap.Unom;
              }
              else
              {
                ratio = ActTap.Unom / val;
              }
              // Uses the same formula as BeforeCustomEdit, so the text shown and the value offered
              // for editing agree.
              e.Cell.Text = (ratio / this.FakVRTR).ToString();
              return;
            }
        }
      }

    }

    /// <summary>
    /// Switches both grid columns between editable and read-only; the single-tap text box is not
    /// affected.
    /// </summary>
    public bool AllowEdit
    {
      get { return bAllowEdit; }
      set
      {
        bAllowEdit = value;

        this.sGTaps.Columns["cBez"].CellEdit = value == true
          ? Resco.Controls.SmartGrid.CellEditType.BeginEdit
          : Resco.Controls.SmartGrid.CellEditType.None;
        this.sGTaps.Columns["cUnom"].CellEdit = value == true
          ? Resco.Controls.SmartGrid.CellEditType.BeginEdit
          : Resco.Controls.SmartGrid.CellEditType.None;
      }

    }
    private bool bAllowEdit;

		#region Vom Komponenten-Designer generierter Code
		/// <summary> 
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary> 
		/// Verwendete Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Vom Komponenten-Designer generierter Code
		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
      this.components = new System.ComponentModel.Container();
      this.lblTaps = new System.Windows.Forms.Label();
      this.sGTaps = new Resco.Controls.SmartGrid.SmartGrid();
      this.cBez = new Resco.Controls.SmartGrid.Column();
      this.cUnom = new Resco.Controls.SmartGrid.Column();
      this.setupTapsRowBindingSource = new System.Windows.Forms.BindingSource(this.components);
      this.sRatio = new Resco.Controls.SmartGrid.Style();
      this.sPass = new Resco.Controls.SmartGrid.Style();
      this.lblUnom = new System.Windows.Forms.Label();
      this.lblUnomUnit = new System.Windows.Forms.Label();
      this.txtUnom = new Peldetix.Firmware.TR.Controls.TextBox2NomVoltage();
      ((System.ComponentModel.ISupportInitialize)(this.setupTapsRowBindingSource)).BeginInit();
      this.SuspendLayout();
      // 
      // lblTaps
      // 
      this.lblTaps.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
      this.lblTaps.Location = new System.Drawing.Point(3, 7);
      this.lblTaps.Name = "lblTaps";
      this.lblTaps.Size = new System.Drawing.Size(100, 20);
      this.lblTaps.Text = "Taps";
      // 
      // sGTaps
      // 
      this.sGTaps.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.sGTaps.BackgroundColor = System.Drawing.Color.White;
      this.sGTaps.Columns.Add(this.cBez);
      this.sGTaps.Columns.Add(this.cUnom);
      this.sGTaps.DataSource = this.setupTapsRowBindingSource;
      this.sGTaps.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
      this.sGTaps.HeaderBackColor = System.Drawing.Color.Black;
      this.sGTaps.HeaderFont = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
      this.sGTaps.HeaderForeColor = System.Drawing.SystemColors.ControlLightLight;
      this.sGTaps.Location = new System.Drawing.Point(3, 30);
      this.sGTaps.Name = "sGTaps";
      this.sGTaps.RowHeight = 22;
      this.sGTaps.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this.sGTaps.ScrollWidth = 22;
      this.sGTaps.Size = new System.Drawing.Size(227, 123);
      this.sGTaps.Styles.Add(this.sRatio);
      this.sGTaps.Styles.Add(this.sPass);
      this.sGTaps.TabIndex = 51;
      this.sGTaps.CustomizeCell += new Resco.Controls.SmartGrid.CustomizeCellHandler(this.sGTaps_CustomizeCell);
      this.sGTaps.AfterCustomEdit += new Resco.Controls.SmartGrid.CustomEditHandler(this.sGTaps_AfterCustomEdit);
      this.sGTaps.BeforeCustomEdit += new Resco.Controls.SmartGrid.CustomEditHandler(this.sGTaps_BeforeCustomEdit);

      // 
      // cBez
      // 
      this.cBez.CellEdit = Resco.Controls.SmartGrid.CellEditType.BeginEdit;
      this.cBez.DataMember = "Bezeichnung";
      this.cBez.EditMode = Resco.Controls.SmartGrid.EditMode.OnClick; 
      this.cBez.HeaderText = "Name";
      this.cBez.Name = "cBez";
      // 
      // cUnom
      // 
      this.cUnom.CellEdit = Resco.Controls.SmartGrid.CellEditType.BeginEdit;
      this.cUnom.CustomizeCells = true;
      this.cUnom.DataMember = "Unom";
      this.cUnom.EditMode = Resco.Controls.SmartGrid.EditMode.OnClick; 
      this.cUnom.HeaderText = "Unom [kV]";
      this.cUnom.Name = "cUnom";
      this.cUnom.Width = 100;
      // 
      // setupTapsRowBindingSource
      // 
      this.setupTapsRowBindingSource.DataSource = typeof(Peldetix.DataAdapter.TrafoProfilStructure.SetupTapsRow);
      // 
      // sRatio
      // 
      this.sRatio.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
      this.sRatio.Name = "sRatio";
      // 
      // sPass
      // 
      this.sPass.ImageAlignment = Resco.Controls.SmartGrid.Alignment.TopLeft;
      this.sPass.Name = "sPass";
      this.sPass.TextAlignment = Resco.Controls.SmartGrid.Alignment.TopLeft;
      // 
      // lblUnom
      // 
      this.lblUnom.Location = new System.Drawing.Point(3, 7);
      this.lblUnom.Name = "lblUnom";
      this.lblUnom.Size = new System.Drawing.Size(56, 20);
      this.lblUnom.Text = "Unom";
      // 
      // lblUnomUnit
      // 
      this.lblUnomUnit.Location = new System.Drawing.Point(168, 7);
      this.lblUnomUnit.Name = "lblUnomUnit";
      this.lblUnomUnit.Size = new System.Drawing.Size(31, 20);
      this.lblUnomUnit.Text = "V";
      // 
      // txtUnom
      // 
      this.txtUnom.Location = new System.Drawing.Point(58, 7);
      this.txtUnom.Name = "txtUnom";
      this.txtUnom.Size = new System.Drawing.Size(104, 20);
      this.txtUnom.TabIndex = 78;
      // 
      // tapsView
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.BackColor = System.Drawing.Color.White;
      this.Controls.Add(this.txtUnom);
      this.Controls.Add(this.lblUnomUnit);
      this.Controls.Add(this.lblUnom);
      this.Controls.Add(this.lblTaps);
      this.Controls.Add(this.sGTaps);

      this.Name = "tapsView";
      this.Size = new System.Drawing.Size(236, 156);
      ((System.ComponentModel.ISupportInitialize)(this.setupTapsRowBindingSource)).EndInit();
      this.ResumeLayout(false);

		}
		#endregion

		#endregion

  }
}
