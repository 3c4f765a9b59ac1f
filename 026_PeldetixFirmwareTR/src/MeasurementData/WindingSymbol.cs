/*
 * A button that shows one side of a winding: the primary text when WindingType is Primary,
 * otherwise the secondary text, or "-" when no winding is assigned.
 */
using Peldetix.Firmware.TR.Controls;
using System.Windows.Forms;
using System.ComponentModel;

namespace Peldetix.Firmware.TR.MeasurementData
{
    public class WindingSymbol : VistaButton
    {
        private Peldetix.DataAdapter.ProfilTypes.strWinding _Winding;

        private Peldetix.DataAdapter.DataAdapter.WS _WindingType;

        /// <summary>
        /// Starts with empty text and its own font rather than the default one.
        /// </summary>
        public WindingSymbol()
        {
            TextDefault = string.Empty;
            UseDefaultFont = false;

        }

        public Peldetix.DataAdapter.DataAdapter.WS WindingType
        {
            get
            {
                return _WindingType;
            }
            set
            {
                _WindingType = value;
            }
        }

        /// <summary>
        /// The text is chosen at assignment time, so WindingType must be set first; changing
        /// WindingType later does not update the text. Assigning null shows "-" and returns without
        /// calling Refresh.
        /// </summary>
        public Peldetix.DataAdapter.ProfilTypes.strWinding Winding
        {
            get
            {
                return _Winding;
            }
            set
            {
                _Winding = value;
                if (value == null)
                {
                    TextDefault = "-";
                    return;
                }
                // Every type other than Primary uses SecText.
                if (WindingType == Peldetix.DataAdapter.DataAdapter.WS.Primary)
                {
                    TextDefault = value.PrimText;
                }
                else
                {
                    TextDefault = value.SecText;
                }
                Refresh();
            }
        }


        #region Vom Designer generierter Code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Font = new System.Drawing.Font(@"Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.Name = "WindingSymbol";
            ((System.ComponentModel.ISupportInitialize)this).EndInit();
            this.ResumeLayout(false);
        }



        #endregion
    }
}
