/*
 * Shows one winding's text on a VistaButton. Assigning Winding stores the value, copies its
 * PrimText or SecText into TextDefault depending on WindingType, and repaints. WindingType is read
 * only inside that setter, so set it before Winding; changing it later leaves the shown text
 * unchanged until Winding is assigned again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Peldetix.DataAdapter;
using static Peldetix.DataAdapter.ProfilTypes;
using Peldetix.Controls;

namespace Peldetix.Firmware.TR.MeasurementData
{
  public class WindingSymbol : VistaButton
  {
    #region Constructors
    public WindingSymbol() : base()
    {
      this.TextDefault = String.Empty;
      this.UseDefaultFont = false;
    }

    #endregion

    #region Properties

    private strWinding _Winding;

    private Peldetix.DataAdapter.DataAdapter.WS _WindingType;

    /// <summary>
    /// Typ der abzurufenden Daten
    /// </summary>
    public Peldetix.DataAdapter.DataAdapter.WS WindingType 
    {
        get { return _WindingType; } 
        set { _WindingType = value; }
    }

    /// <summary>
    /// Der gespeicherte Wert
    /// </summary>
    public strWinding Winding
    {
      get
      {
        return this._Winding ;
      }
      set
      {
          _Winding = value;
          // A null winding shows "-" and returns early, so Refresh is not called on this path.
          if (value == null)
          {
              this.TextDefault = "-";
              return;
          }
          else 
              if (this.WindingType == Peldetix.DataAdapter.DataAdapter.WS.Primary)
                  this.TextDefault = value.PrimText;
              else
                  this.TextDefault = value.SecText;

        this.Refresh();
      }
    }
    #endregion
    #region Designer support code
    private void InitializeComponent()
    {
        ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
        this.SuspendLayout();
        // 
        // WindingSymbol
        // 
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
        this.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
        this.Name = "WindingSymbol";
        ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        this.ResumeLayout(false);

    }
    #endregion
  }
}
