// Stand-in for Resco.Controls.OutlookControls (Resco MobileForms Toolkit: image buttons and the
// Outlook-style shortcut bar for the .NET Compact Framework). Written from the calls in the CE
// firmware and control libraries: ImageButton is a button control that draws its gradient, image
// and text and raises Click; OutlookShortcutBar holds groups of shortcuts, draws the selected
// group's shortcuts as a list and raises SelectedShortcutIndexChanged when one is clicked.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Resco.Controls.OutlookControls
{
    public enum FillDirection
    {
        Horizontal,
        Vertical,
        ToRight,
        TopDown,
        TopToBottom,
        BottomToTop,
        DiagonalDown,
        /// <summary>Diagonal from bottom left to top right.</summary>
        BackDiagonal,

        LeftToRight = Horizontal,
        FilldirectionHorizontal = Horizontal
    }

    /// <summary>Text position; the values are those of System.Drawing.ContentAlignment.</summary>
    public enum Alignment
    {
        TopLeft = 1,
        TopCenter = 2,
        TopRight = 4,
        MiddleLeft = 16,
        MiddleCenter = 32,
        MiddleRight = 64,
        BottomLeft = 256,
        BottomCenter = 512,
        BottomRight = 1024
    }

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

        /// <summary>Fills rect with the gradient from StartColor to EndColor.</summary>
        public void DrawGradient(Graphics g, Rectangle rect)
        {
            if (rect.Width <= 0 || rect.Height <= 0)
                return;
            float angle;
            switch (FillDirection)
            {
                case FillDirection.Vertical:
                case FillDirection.TopDown:
                case FillDirection.TopToBottom:
                    angle = 90f; break;
                case FillDirection.BottomToTop:
                    angle = 270f; break;
                case FillDirection.DiagonalDown:
                    angle = 45f; break;
                case FillDirection.BackDiagonal:
                    angle = 315f; break;
                default:
                    angle = 0f; break;
            }
            using (System.Drawing.Drawing2D.LinearGradientBrush b = new System.Drawing.Drawing2D.LinearGradientBrush(rect, StartColor, EndColor, angle))
                g.FillRectangle(b, rect);
        }
    }

    public class ImageButton : UserControl, ISupportInitialize
    {
        public enum ButtonType
        {
            Normal,
            Button,
            Flat,
            Gradient,
            roundedGradient,
            RoundedRectangle,
            RaisedBorderLess,
            Vista,
            VistaButton,
            Locked,
            Toggle,
            ImageButtonComplex,
            CenterStretch,
            /// <summary>Second flat look (kept as Button).</summary>
            Button2,

            Standard = Normal
        }

        private bool _pressed;
        private bool _checked;

        public ImageButton()
        {
            ButtonStyle = ButtonType.Normal;
            BorderColor = Color.Black;
            BorderEnabled = true;
            AutoTransparent = true;
            TextAlignment = Alignment.MiddleCenter;
            GradientColors = new GradientColor(SystemColors.Control, SystemColors.Control, FillDirection.Vertical);
            GradientColorsPressed = new GradientColor(SystemColors.ControlDark, SystemColors.ControlDark, FillDirection.Vertical);
            TextDefault = string.Empty;
        }

        public ButtonType ButtonStyle { get; set; }
        public Image ImageDefault { get; set; }
        public Image ImagePressed { get; set; }
        public Image ImageVgaDefault { get; set; }
        public Image ImageVgaPressed { get; set; }
        public bool AutoTransparent { get; set; }
        public bool StretchImage { get; set; }
        public bool UseDefaultFont { get; set; }
        public Color BorderColor { get; set; }
        public bool BorderEnabled { get; set; }
        public Alignment TextAlignment { get; set; }
        public GradientColor GradientColors { get; set; }
        public GradientColor GradientColorsPressed { get; set; }

        /// <summary>Text shown on the button (Text is kept in step).</summary>
        public string TextDefault
        {
            get { return Text; }
            set { Text = value; }
        }

        /// <summary>State of a Toggle button; a click flips it.</summary>
        public bool Checked
        {
            get { return _checked; }
            set
            {
                _checked = value;
                Invalidate();
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            _pressed = true;
            Invalidate();
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            _pressed = false;
            Invalidate();
            base.OnMouseUp(e);
        }

        protected override void OnClick(EventArgs e)
        {
            if (ButtonStyle == ButtonType.Toggle)
                Checked = !Checked;
            base.OnClick(e);
        }

        /// <summary>
        /// ButtonStyle changes the look here only for Toggle, which stays drawn pressed while
        /// Checked. Every other style draws the same filled rectangle, and ImageVgaDefault,
        /// ImageVgaPressed, AutoTransparent, TextAlignment and UseDefaultFont are not used. In the
        /// Resco control, ButtonStyle selects the drawn shape, such as rounded or Vista.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            bool down = _pressed || (ButtonStyle == ButtonType.Toggle && _checked);
            Rectangle r = ClientRectangle;
            GradientColor gc = down ? GradientColorsPressed : GradientColors;
            if (gc != null)
            {
                if (Enabled)
                    gc.DrawGradient(e.Graphics, r);
                else
                    using (SolidBrush b = new SolidBrush(SystemColors.Control))
                        e.Graphics.FillRectangle(b, r);
            }
            Image img = down && ImagePressed != null ? ImagePressed : ImageDefault;
            if (img != null)
            {
                if (StretchImage)
                    e.Graphics.DrawImage(img, r);
                else
                    e.Graphics.DrawImage(img, (r.Width - img.Width) / 2, (r.Height - img.Height) / 2, img.Width, img.Height);
            }
            if (!string.IsNullOrEmpty(Text))
            {
                StringFormat sf = new StringFormat();
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;
                using (SolidBrush t = new SolidBrush(Enabled ? ForeColor : SystemColors.GrayText))
                    e.Graphics.DrawString(Text, Font, t, r, sf);
            }
            if (BorderEnabled)
            {
                using (Pen p = new Pen(BorderColor))
                    e.Graphics.DrawRectangle(p, 0, 0, r.Width - 1, r.Height - 1);
            }
            base.OnPaint(e);
        }
    }

    public class Shortcut
    {
        public Shortcut()
        {
            Text = string.Empty;
        }

        public string Name { get; set; }
        public string Text { get; set; }
        public Image Image { get; set; }
        /// <summary>Any object of the program (e.g. the control shown for the shortcut).</summary>
        public object Tag { get; set; }

        public override string ToString()
        {
            return Text;
        }
    }

    public class ShortcutsCollection : Collection<Shortcut>
    {
        public Shortcut this[string name]
        {
            get
            {
                foreach (Shortcut s in this)
                    if (s.Name == name) return s;
                return null;
            }
        }
    }

    public class Group
    {
        private int _selectedIndex = -1;

        public Group()
        {
            Shortcuts = new ShortcutsCollection();
            Text = string.Empty;
            ShortcutsBackColor = Color.White;
            ShortcutsWidth = 60;
        }

        internal OutlookShortcutBar Owner;

        public string Name { get; set; }
        public string Text { get; set; }
        public ShortcutsCollection Shortcuts { get; private set; }
        public Font ShortcutsFont { get; set; }
        public Color ShortcutsBackColor { get; set; }
        public int ShortcutsWidth { get; set; }
        public GradientColor GradientBackColor { get; set; }

        /// <summary>Selected shortcut of the group; setting it raises the bar's event.</summary>
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                if (_selectedIndex == value)
                    return;
                _selectedIndex = value;
                if (Owner != null)
                    Owner.OnShortcutSelected(this);
            }
        }
    }

    public class GroupsCollection : Collection<Group>
    {
        private readonly OutlookShortcutBar _owner;

        internal GroupsCollection(OutlookShortcutBar owner)
        {
            _owner = owner;
        }

        public Group this[string name]
        {
            get
            {
                foreach (Group g in this)
                    if (g.Name == name) return g;
                return null;
            }
        }

        protected override void InsertItem(int index, Group item)
        {
            item.Owner = _owner;
            base.InsertItem(index, item);
            _owner.Invalidate();
        }
    }

    public class SelectedIndexChangedEventArgs : EventArgs
    {
        public SelectedIndexChangedEventArgs(int groupIndex, int shortcutIndex)
        {
            GroupIndex = groupIndex;
            ShortcutIndex = shortcutIndex;
        }

        public int GroupIndex { get; private set; }
        public int ShortcutIndex { get; private set; }
    }

    public delegate void SelectedIndexChangedEventHandler(object sender, SelectedIndexChangedEventArgs e);

    public class OutlookShortcutBar : Control
    {
        private int _selectedIndex = -1;

        public OutlookShortcutBar()
        {
            Groups = new GroupsCollection(this);
            GroupHeight = 20;
            GroupsBackColor = SystemColors.Control;
            SelGroupsBackColor = SystemColors.Highlight;
            ShowGroups = true;
        }

        public GroupsCollection Groups { get; private set; }
        public int GroupHeight { get; set; }
        public Color GroupsBackColor { get; set; }
        public Color SelGroupsBackColor { get; set; }
        public Font GroupsFont { get; set; }
        public bool ShowGroups { get; set; }

        /// <summary>Shortcut of the group (sender: its ShortcutsCollection).</summary>
        public event SelectedIndexChangedEventHandler SelectedShortcutIndexChanged;
        /// <summary>Selected group (sender: the bar).</summary>
        public event SelectedIndexChangedEventHandler SelectedGroupIndexChanged;

        /// <summary>Selected group.</summary>
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                if (_selectedIndex == value)
                    return;
                _selectedIndex = value;
                Invalidate();
                if (SelectedGroupIndexChanged != null)
                    SelectedGroupIndexChanged(this, new SelectedIndexChangedEventArgs(value, SelectedGroup == null ? -1 : SelectedGroup.SelectedIndex));
            }
        }

        private Group SelectedGroup
        {
            get { return _selectedIndex >= 0 && _selectedIndex < Groups.Count ? Groups[_selectedIndex] : null; }
        }

        internal void OnShortcutSelected(Group g)
        {
            Invalidate();
            if (SelectedShortcutIndexChanged != null)
                SelectedShortcutIndexChanged(g.Shortcuts, new SelectedIndexChangedEventArgs(Groups.IndexOf(g), g.SelectedIndex));
        }

        private int Top0
        {
            get { return ShowGroups ? GroupHeight * Math.Max(Groups.Count, 1) : 0; }
        }

        private int ItemHeight(Group g)
        {
            Font f = g.ShortcutsFont ?? Font;
            return Math.Max(f.Height * 2, 24);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (ShowGroups && e.Y < Top0)
            {
                int gi = e.Y / Math.Max(GroupHeight, 1);
                if (gi < Groups.Count)
                    SelectedIndex = gi;
                return;
            }
            Group g = SelectedGroup;
            if (g == null)
                return;
            int i = (e.Y - Top0) / ItemHeight(g);
            if (i >= 0 && i < g.Shortcuts.Count)
                g.SelectedIndex = i;
        }

        /// <summary>
        /// The shortcuts are drawn here only as centred text rows stacked under the group headers.
        /// Shortcut.Image, Group.ShortcutsWidth and Group.GradientBackColor are never drawn,
        /// whereas the Resco shortcut bar shows each shortcut's image.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics gr = e.Graphics;
            if (ShowGroups)
            {
                for (int i = 0; i < Groups.Count; i++)
                {
                    Rectangle r = new Rectangle(0, i * GroupHeight, Width, GroupHeight);
                    using (SolidBrush b = new SolidBrush(i == _selectedIndex ? SelGroupsBackColor : GroupsBackColor))
                        gr.FillRectangle(b, r);
                    gr.DrawString(Groups[i].Text, GroupsFont ?? Font, Brushes.Black, r.X + 2, r.Y + 2);
                }
            }
            Group g = SelectedGroup;
            if (g == null)
                return;
            int h = ItemHeight(g);
            using (SolidBrush back = new SolidBrush(g.ShortcutsBackColor))
                gr.FillRectangle(back, 0, Top0, Width, Height - Top0);
            for (int i = 0; i < g.Shortcuts.Count; i++)
            {
                Rectangle r = new Rectangle(0, Top0 + i * h, Width - 1, h - 1);
                if (i == g.SelectedIndex)
                    gr.FillRectangle(SystemBrushes.Highlight, r);
                StringFormat sf = new StringFormat();
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;
                gr.DrawString(g.Shortcuts[i].Text, g.ShortcutsFont ?? Font, i == g.SelectedIndex ? SystemBrushes.HighlightText : Brushes.Black, r, sf);
                gr.DrawRectangle(Pens.Gray, r);
            }
        }
    }
}
