/*
 * Shows a transformer profile's maximum ratio deviation in a data-bound text box and its standard
 * as a label; AllowEdit switches editing of the text box on or off.
 */
using Peldetix.DataAdapter;
using Peldetix.Library.CE.Controls;
using System;
using System.ComponentModel;
using System.Data;
using System.Resources;
using System.Windows.Forms;

namespace Peldetix.Firmware.TR.MeasurementData
{
  using Control = System.Windows.Forms.Control;

  public class TransformerViewSettings : UserControl
  {
    private IContainer components;
    private TextBox2 txtMaxRatioDev;
    private System.Windows.Forms.Label lblStandardValue;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Label lblStandardName;
    private System.Windows.Forms.Label lblMaxRatioDev;
    private bool bAllowEdit;

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// Layout is suspended while the five child controls are created and added, then resumed once
    /// at the end.
    /// </summary>
    private void InitializeComponent()
    {
      this.txtMaxRatioDev = new TextBox2();
      this.lblStandardValue = new System.Windows.Forms.Label();
      this.label3 = new System.Windows.Forms.Label();
      this.lblStandardName = new System.Windows.Forms.Label();
      this.lblMaxRatioDev = new System.Windows.Forms.Label();
      this.SuspendLayout();
      this.txtMaxRatioDev.Location = new System.Drawing.Point(102, 4);
      this.txtMaxRatioDev.Name = "txtMaxRatioDev";
      this.txtMaxRatioDev.Size = new System.Drawing.Size(75, 20);
      this.txtMaxRatioDev.TabIndex = 84;
      this.txtMaxRatioDev.Title = "Max. Ratio Deviation [%]";
      this.lblStandardValue.Location = new System.Drawing.Point(102, 34);
      this.lblStandardValue.Name = "lblStandardValue";
      this.lblStandardValue.Size = new System.Drawing.Size(98, 20);
      this.lblStandardValue.Text = "IEC";
      this.label3.Location = new System.Drawing.Point(180, 5);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(30, 20);
      this.label3.Text = "%";
      this.lblStandardName.Location = new System.Drawing.Point(6, 34);
      this.lblStandardName.Name = "lblStandardName";
      this.lblStandardName.Size = new System.Drawing.Size(91, 20);
      this.lblStandardName.Text = "Standard";
      this.lblMaxRatioDev.Location = new System.Drawing.Point(6, 4);
      this.lblMaxRatioDev.Name = "lblMaxRatioDev";
      this.lblMaxRatioDev.Size = new System.Drawing.Size(106, 20);
      this.lblMaxRatioDev.Text = "Max Ratio Dev.";
      this.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
      this.AutoScaleMode = AutoScaleMode.Dpi;
      this.Controls.Add((Control) this.txtMaxRatioDev);
      this.Controls.Add((Control) this.lblStandardValue);
      this.Controls.Add((Control) this.label3);
      this.Controls.Add((Control) this.lblStandardName);
      this.Controls.Add((Control) this.lblMaxRatioDev);
      this.Name = "TransformerViewSettings";
      this.Size = new System.Drawing.Size(238, 61);
      this.ResumeLayout(false);
    }

    public TransformerViewSettings()
    {
      this.InitializeComponent();
      // Entry is limited to positive numbers from 0 to 5 percent.
      this.txtMaxRatioDev.Validation = SipEnums.eValidation.Num;
      this.txtMaxRatioDev.SetLimits(0.0f, 5f);
      this.txtMaxRatioDev.PosNeg = SipEnums.eNegPos.Pos;
      this.txtMaxRatioDev.TextChangedSIP += new EventHandler(this.txtMaxRatioDev_TextChangedSIP);
    }

    private void txtMaxRatioDev_TextChangedSIP(object sender, EventArgs e)
    {
    }

    public void SetTrafoProfil(Transformer Trafo)
    {
      // Binds the text box to the MaxRatioDev column of the profile row; the standard label is
      // emptied when the profile is null.
      this.txtMaxRatioDev.DataSource = (DataRow) Trafo.Profil;
      this.txtMaxRatioDev.DataColumn = Trafo._structure.Profiles.MaxRatioDevColumn.ColumnName;
      this.lblStandardValue.Text = Trafo.Profil == null ? "" : ((object) Trafo.Profil.Standard).ToString();
    }

    public bool AllowEdit
    {
      get
      {
        return this.bAllowEdit;
      }
      set
      {
        this.bAllowEdit = value;
        foreach (Control control in this.Controls)
        {
          // The exact-type test enables or disables only TextBox2 controls, not subclasses of it,
          // and the labels stay enabled.
          if (typeof (TextBox2) == control.GetType())
            control.Enabled = value;
        }
      }
    }
  }
}
