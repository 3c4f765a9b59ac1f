using System;
using System.Drawing;
using System.Windows.Forms;

using Peldetix.DataAdapter;

namespace Peldetix.Firmware.WR50.Controls
{
    /// <summary>
    /// Stufenwahl eines Messkanals im Hauptfenster: zeigt die aktuelle Stufe des Stufenschalters
    /// der zugeordneten Wicklung ("&lt; 5 &gt;"); ein Druck links geht eine Stufe zurück, rechts
    /// eine Stufe weiter (Tapchanger.IncDec, alle Kanäle derselben Wicklung folgen).
    /// </summary>
    public class ctrTapSelect : System.Windows.Forms.Control
    {
        private Tapchanger _TapChanger = Tapchanger.AllTapChangerPos[0];

        /// <summary>Messkanal 0..2</summary>
        public int Ch { get; set; }

        public ctrTapSelect()
        {
            this.Font = new Font("Tahoma", 9F, FontStyle.Bold);
        }

        /// <summary>
        /// Der Stufenschalter der Wicklung, die dem Kanal zugeordnet ist.
        /// </summary>
        public Tapchanger ActualTapChanger
        {
            get { return _TapChanger; }
        }

        /// <summary>
        /// Ordnet dem Kanal die Wicklung des Transformators zu und lädt deren Stufen.
        /// </summary>
        public void AssignTapChanger(Transformer Trafo, Peldetix.DataAdapter.DataAdapter.WS Ws)
        {
            int i = Math.Max(0, Math.Min(Tapchanger.AllTapChangerPos.Length - 1, (int)Ws));
            _TapChanger = Tapchanger.AllTapChangerPos[i];
            if (Trafo != null) _TapChanger.Load(Trafo);
            Invalidate();
        }

        /// <summary>
        /// Schriftgröße der Anzeige (in Pixeln Zeilenhöhe).
        /// </summary>
        public void ResizeCtr(int Height)
        {
            this.Font = new Font(this.Font.FontFamily, Math.Max(6f, Height * 0.55f), this.Font.Style);
            Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (!Enabled || _TapChanger.Taps == null || _TapChanger.Taps.Length < 2) return;
            if (e.X < Width / 3) _TapChanger.IncDec(-1);
            else if (e.X > Width * 2 / 3) _TapChanger.IncDec(1);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            string tap = string.Empty;
            if (_TapChanger.Taps != null && _TapChanger.Taps.Length > 0)
                tap = _TapChanger.Get.Bezeichnung;
            Color c = Enabled ? ForeColor : SystemColors.GrayText;
            using (Brush b = new SolidBrush(c))
            {
                StringFormat sf = new StringFormat();
                sf.LineAlignment = StringAlignment.Center;
                sf.Alignment = StringAlignment.Near;
                e.Graphics.DrawString("<", Font, b, new RectangleF(0, 0, Width, Height), sf);
                sf.Alignment = StringAlignment.Far;
                e.Graphics.DrawString(">", Font, b, new RectangleF(0, 0, Width, Height), sf);
                sf.Alignment = StringAlignment.Center;
                e.Graphics.DrawString(tap, Font, b, new RectangleF(0, 0, Width, Height), sf);
            }
        }
    }
}
