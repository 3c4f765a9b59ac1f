// Stand-in for Resco.Controls.Keyboard (Resco MobileForms Toolkit, on-screen keyboard for the .NET Compact Framework).
// Written from the calls in Peldetix.Library.CE (TextInput/NumericInput): a WinForms control that holds its
// layouts and keys, draws each key as a plain box with its text, raises KeyboardKeyUp on a click and, when the
// handler leaves the key unhandled, types the key into the focused text box of its form.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Resco.Controls.Keyboard
{
    /// <summary>Text position inside a key; the values are those of System.Drawing.ContentAlignment.</summary>
    public enum Alignment
    {
        TopLeft = 1,
        TopCenter = 2,
        TopRight = 4,
        MiddleLeft = 16,
        MiddleCenter = 32,
        Center = 32,
        MiddleRight = 64,
        BottomLeft = 256,
        BottomCenter = 512,
        BottomRight = 1024
    }

    public enum FillDirection
    {
        LeftToRight,
        TopToBottom,
        Horizontal,
        Vertical,
        VerticalToTop
    }

    public enum SkinType
    {
        NoBorder,
        Middle
    }

    /// <summary>Two-colour fill of a key.</summary>
    public class GradientColor
    {
        public GradientColor() : this(Color.LightGray, Color.DarkGray, FillDirection.Vertical) { }

        public GradientColor(Color startColor, Color endColor, FillDirection fillDirection)
        {
            StartColor = startColor;
            EndColor = endColor;
            FillDirection = fillDirection;
        }

        public Color StartColor { get; set; }
        public Color EndColor { get; set; }
        public FillDirection FillDirection { get; set; }
    }

    /// <summary>One key of a layout.</summary>
    public class KeyDescriptor
    {
        /// <summary>Which property gives the value the key sends.</summary>
        public enum KeyDataSource
        {
            KeyText,
            Text,
            PrintableChar,
            Key,
            Keys,
            KeyCode,
            KeyboardLayout,
            KeyAction,
            IsText
        }

        public KeyDescriptor()
        {
            GradientBackColor = new GradientColor();
            BorderColor = Color.Black;
            ForeColor = Color.Black;
            SelectedForeColor = Color.White;
            TextAlignment = Alignment.MiddleCenter;
            KeyValueSource = KeyDataSource.KeyText;
            Text = string.Empty;
            KeyText = string.Empty;
        }

        public string Name { get; set; }
        public Rectangle Bounds { get; set; }
        public Color BorderColor { get; set; }
        public Color ForeColor { get; set; }
        public Color SelectedForeColor { get; set; }
        public Font Font { get; set; }
        public GradientColor GradientBackColor { get; set; }
        public string Text { get; set; }
        public string KeyText { get; set; }
        public Keys Keys { get; set; }
        public KeyDataSource KeyValueSource { get; set; }
        public Alignment TextAlignment { get; set; }
    }

    /// <summary>One page of keys.</summary>
    public class Layout
    {
        public Layout()
        {
            KeyDescriptors = new List<KeyDescriptor>();
        }

        public string Name { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public Bitmap Skin { get; set; }
        public Bitmap SkinSelected { get; set; }
        public SkinType UseSkin { get; set; }
        public List<KeyDescriptor> KeyDescriptors { get; private set; }
    }

    public class KeyPressedEventArgs : EventArgs
    {
        public KeyPressedEventArgs(KeyDescriptor key)
        {
            Key = key;
        }

        public KeyDescriptor Key { get; private set; }

        /// <summary>Set by a handler to keep the keyboard from sending the key.</summary>
        public bool Handled { get; set; }
    }

    public delegate void KeyPressedEventHandler(object sender, KeyPressedEventArgs e);

    /// <summary>The keyboard control: shows the active layout and reports the clicked key.</summary>
    public class CustomKeyboard : Control
    {
        private int _activeLayoutIndex;
        private KeyDescriptor _pressed;

        public CustomKeyboard()
        {
            KeyboardLayouts = new List<Layout>();
            SetStyle(ControlStyles.Selectable, false);
        }

        public List<Layout> KeyboardLayouts { get; private set; }

        public event KeyPressedEventHandler KeyboardKeyUp;

        public int ActiveLayoutIndex
        {
            get { return _activeLayoutIndex; }
            set
            {
                _activeLayoutIndex = value;
                Invalidate();
            }
        }

        public Layout ActiveLayout
        {
            get
            {
                if (_activeLayoutIndex < 0 || _activeLayoutIndex >= KeyboardLayouts.Count)
                    return null;
                return KeyboardLayouts[_activeLayoutIndex];
            }
        }

        public KeyDescriptor KeyAt(Point p)
        {
            Layout l = ActiveLayout;
            if (l == null)
                return null;
            foreach (KeyDescriptor k in l.KeyDescriptors)
            {
                if (k.Bounds.Contains(p))
                    return k;
            }
            return null;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            _pressed = KeyAt(e.Location);
            Invalidate();
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            KeyDescriptor k = KeyAt(e.Location);
            if (k != null && k == _pressed)
                PressKey(k);
            _pressed = null;
            Invalidate();
            base.OnMouseUp(e);
        }

        /// <summary>Raises KeyboardKeyUp for the key and, unless a handler took it, sends its value.</summary>
        public void PressKey(KeyDescriptor key)
        {
            KeyPressedEventArgs args = new KeyPressedEventArgs(key);
            if (KeyboardKeyUp != null)
                KeyboardKeyUp(this, args);
            if (!args.Handled)
                SendKey(key);
        }

        /// <summary>
        /// This stub types only into a TextBox on its form: the active control if it is one,
        /// otherwise the first TextBox among the form's direct controls. It sends only
        /// single-character text, space and backspace, and does nothing when no TextBox is found.
        /// The Resco keyboard instead sends its keys as keyboard input to whichever control has
        /// focus.
        /// </summary>
        private void SendKey(KeyDescriptor key)
        {
            Form form = FindForm();
            TextBox box = form == null ? null : form.ActiveControl as TextBox;
            if (box == null && form != null)
            {
                foreach (Control c in form.Controls)
                {
                    if (c is TextBox) { box = (TextBox)c; break; }
                }
            }
            if (box == null)
                return;

            switch (key.KeyValueSource)
            {
                case KeyDescriptor.KeyDataSource.Keys:
                case KeyDescriptor.KeyDataSource.Key:
                case KeyDescriptor.KeyDataSource.KeyCode:
                    if (key.Keys == Keys.Space)
                        box.SelectedText = " ";
                    else if (key.Keys == Keys.Back)
                        Backspace(box);
                    break;
                case KeyDescriptor.KeyDataSource.KeyboardLayout:
                case KeyDescriptor.KeyDataSource.KeyAction:
                    break;
                default:
                    string s = key.KeyValueSource == KeyDescriptor.KeyDataSource.KeyText ? key.KeyText : key.Text;
                    if (s == "Backspace")
                        Backspace(box);
                    else if (!string.IsNullOrEmpty(s) && s.Length == 1)
                        box.SelectedText = s;
                    break;
            }
        }

        private static void Backspace(TextBox box)
        {
            if (box.SelectionLength > 0)
            {
                box.SelectedText = string.Empty;
            }
            else if (box.SelectionStart > 0)
            {
                int pos = box.SelectionStart;
                box.Text = box.Text.Remove(pos - 1, 1);
                box.SelectionStart = pos - 1;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Layout l = ActiveLayout;
            if (l == null)
                return;
            foreach (KeyDescriptor k in l.KeyDescriptors)
            {
                if (k.Bounds.Width <= 0 || k.Bounds.Height <= 0)
                    continue;
                // Each key is filled with one solid colour here: StartColor, or EndColor while the
                // key is pressed. The Layout's Skin, SkinSelected and UseSkin, and the key's
                // TextAlignment, are never drawn, whereas the Resco keyboard paints skins and
                // gradient fills.
                Color back = k == _pressed ? k.GradientBackColor.EndColor : k.GradientBackColor.StartColor;
                using (SolidBrush b = new SolidBrush(back))
                    e.Graphics.FillRectangle(b, k.Bounds);
                using (Pen p = new Pen(k.BorderColor))
                    e.Graphics.DrawRectangle(p, k.Bounds.X, k.Bounds.Y, k.Bounds.Width - 1, k.Bounds.Height - 1);
                StringFormat sf = new StringFormat();
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;
                using (SolidBrush t = new SolidBrush(k == _pressed ? k.SelectedForeColor : k.ForeColor))
                    e.Graphics.DrawString(k.Text ?? string.Empty, k.Font ?? Font, t, k.Bounds, sf);
            }
        }
    }
}
