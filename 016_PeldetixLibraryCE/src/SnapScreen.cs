using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Peldetix.Library.CE
{
    /// <summary>
    /// Bildschirmfoto in eine Datei (Service-Funktion "Snap Screen").
    /// </summary>
    public class SnapScreen
    {
        /// <summary>
        /// Bild des ganzen Bildschirms.
        /// </summary>
        public Bitmap Snap()
        {
            Rectangle r = Screen.PrimaryScreen.Bounds;
            Bitmap bmp = new Bitmap(r.Width, r.Height, PixelFormat.Format32bppArgb);
            try
            {
                using (Graphics g = Graphics.FromImage(bmp))
                    g.CopyFromScreen(r.Location, Point.Empty, r.Size);
            }
            catch
            {
                // Kein Zugriff auf den Bildschirm: das aktive Formular zeichnet sich selbst.
                Form f = Form.ActiveForm;
                if (f != null)
                    f.DrawToBitmap(bmp, new Rectangle(f.Left - r.Left, f.Top - r.Top, f.Width, f.Height));
            }
            return bmp;
        }

        /// <summary>
        /// Titel des Fensters im Vordergrund ("" ohne aktives Fenster).
        /// </summary>
        public string SnapScreenText()
        {
            Form f = Form.ActiveForm;
            return f != null ? (f.Text ?? string.Empty) : string.Empty;
        }

        /// <summary>
        /// Speichert das Bildschirmfoto als fileName im Format format (über einen FileStream, damit
        /// Gerätepfade mit "\" auch unter Mono/MONO_IOMAP gelten; Bitmap.Save(Pfad) umgeht das).
        /// </summary>
        public void SnapScreenFile(string fileName, ImageFormat format)
        {
            using (Bitmap bmp = Snap())
            using (System.IO.FileStream fs = System.IO.File.Create(fileName))
                bmp.Save(fs, format);
        }
    }
}
