using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Peldetix.Library.CE.SIP;

namespace Peldetix.Library.CE.Forms
{
    /// <summary>
    /// Basis der Formulare der Geräte: Vollbild, Zentrieren, Tastenbehandlung für das ganze
    /// Formular (KeyPressHdl), Prüfung von Textfeldern und Hilfen für verschachtelte Controls.
    /// </summary>
    public class ExtendedForm : Form
    {
        /// <summary>
        /// Prüfregel eines Textfeldes (RegisterTextBoxValidator).
        /// </summary>
        public enum Validator
        {
            None,
            Float,
            Integer
        }

        /// <summary>
        /// Tastendruck im Formular oder in einem seiner Controls, solange EnableKeyHandler gesetzt ist.
        /// </summary>
        public event KeyPressEventHandler KeyPressHdl;

        private bool _fullScreen;
        private FormBorderStyle _borderStyle;
        private readonly Dictionary<TextBox, string> _lastValid = new Dictionary<TextBox, string>();

        public ExtendedForm()
        {
            _borderStyle = FormBorderStyle;
        }

        /// <summary>
        /// Grösse des ganzen Bildschirms.
        /// </summary>
        public static Size FullScreenSize
        {
            get { return Screen.PrimaryScreen.Bounds.Size; }
        }

        /// <summary>
        /// Formular ohne Rahmen über den ganzen Bildschirm; false stellt den Rahmen wieder her.
        /// </summary>
        public bool FullScreen
        {
            get { return _fullScreen; }
            set
            {
                if (value == _fullScreen)
                    return;
                _fullScreen = value;
                if (value)
                {
                    _borderStyle = FormBorderStyle;
                    FormBorderStyle = FormBorderStyle.None;
                    Location = Point.Empty;
                    Size = FullScreenSize;
                }
                else
                {
                    FormBorderStyle = _borderStyle;
                }
            }
        }

        /// <summary>
        /// Leitet Tastendrücke aller Controls an KeyPressHdl.
        /// </summary>
        public bool EnableKeyHandler
        {
            get { return KeyPreview; }
            set { KeyPreview = value; }
        }

        /// <summary>
        /// Breite des linken Rahmens.
        /// </summary>
        public int BorderWidth
        {
            get { return (Width - ClientSize.Width) / 2; }
        }

        /// <summary>
        /// Höhe der Titelleiste (mit oberem Rahmen).
        /// </summary>
        public int CaptionHeight
        {
            get { return Height - ClientSize.Height - BorderWidth; }
        }

        /// <summary>
        /// Setzt das Formular in die Mitte des Bildschirms.
        /// </summary>
        public void CenterForm()
        {
            StartPosition = FormStartPosition.Manual;
            Size screen = FullScreenSize;
            Location = new Point(Math.Max(0, (screen.Width - Width) / 2), Math.Max(0, (screen.Height - Height) / 2));
        }

        /// <summary>
        /// Hält das Formular vor allen anderen.
        /// </summary>
        public void SetAlwaysOnTop()
        {
            TopMost = true;
            BringToFront();
        }

        /// <summary>
        /// Vergrössert die Client-Fläche, bis das Control mit gleichem Abstand rechts und unten wie
        /// links und oben hineinpasst; die entworfene Grösse und die Controls daneben (z. B. die
        /// Befehlsleiste unter dem Tab-Control) bleiben.
        /// </summary>
        public void WrapControl(Control control)
        {
            ClientSize = new Size(Math.Max(ClientSize.Width, control.Right + control.Left), Math.Max(ClientSize.Height, control.Bottom + control.Top));
        }

        /// <summary>
        /// Alle Controls unterhalb von parent, auch verschachtelte.
        /// </summary>
        public static List<Control> GetAllChildControls(Control parent)
        {
            List<Control> list = new List<Control>();
            foreach (Control c in parent.Controls)
            {
                list.Add(c);
                list.AddRange(GetAllChildControls(c));
            }
            return list;
        }

        /// <summary>
        /// Klick auf ein Label des Formulars (nach RegisterEvents).
        /// </summary>
        public delegate void LabelClickEventHandler(Label sender, MouseEventArgs e);
        public event LabelClickEventHandler LabelClick;

        /// <summary>
        /// Meldet Klicks auf alle Labels des Formulars, auch verschachtelte, über LabelClick.
        /// </summary>
        protected void RegisterEvents()
        {
            foreach (Control c in GetAllChildControls(this))
            {
                Label label = c as Label;
                if (label != null)
                    label.MouseUp += (s, e) => { if (LabelClick != null) LabelClick(label, e); };
            }
        }

        public void RegisterTextBoxValidator(TextBox textBox, Validator validator)
        {
            _lastValid[textBox] = textBox.Text;
            textBox.Validating += delegate(object sender, System.ComponentModel.CancelEventArgs e)
            {
                if (IsValid(textBox.Text, validator))
                    _lastValid[textBox] = textBox.Text;
                else
                    textBox.Text = _lastValid[textBox];
            };
        }

        /// <summary>
        /// Wie RegisterTextBoxValidator; zusätzlich erscheint beim Betreten des Feldes die
        /// Eingabehilfe (SIP) der Art mode.
        /// </summary>
        public void RegisterTextBoxValidator(TextBox textBox, Validator validator, SIPControl.SIPMode mode)
        {
            RegisterTextBoxValidator(textBox, validator);
            textBox.GotFocus += delegate { SIPControl.ShowSIP(textBox, mode); };
            textBox.LostFocus += delegate { SIPControl.HideSIP(); };
        }

        /// <summary>
        /// True, wenn text der Regel entspricht (leer gilt nicht als Zahl).
        /// </summary>
        public static bool IsValid(string text, Validator validator)
        {
            switch (validator)
            {
                case Validator.Float:
                    float f;
                    return float.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out f);
                case Validator.Integer:
                    int i;
                    return int.TryParse(text, NumberStyles.Integer, CultureInfo.CurrentCulture, out i);
                default:
                    return true;
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (KeyPressHdl != null)
                KeyPressHdl(this, e);
        }
    }
}
