// Stand-in for OutlookStyleControls (an Outlook-style navigation bar), written from the calls of
// the old Toolbox (031). OutlookBar stacks its buttons from the top, each ButtonHeight high, fills
// them with the normal, hover or selected gradient and draws image and text. A click on a button
// selects it and raises Click.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace OutlookStyleControls
{
    public class OutlookBarButton
    {
        public bool Enabled { get; set; } = true;

        public Image Image { get; set; }

        public object Tag { get; set; }

        public string Text { get; set; } = string.Empty;
    }

    public class OutlookBarButtonCollection : IEnumerable<OutlookBarButton>
    {
        private readonly List<OutlookBarButton> _buttons = new List<OutlookBarButton>();
        private readonly OutlookBar _owner;

        internal OutlookBarButtonCollection(OutlookBar owner)
        {
            _owner = owner;
        }

        public int Count
        {
            get { return _buttons.Count; }
        }

        public OutlookBarButton this[int index]
        {
            get { return _buttons[index]; }
        }

        public void Add(OutlookBarButton button)
        {
            _buttons.Add(button);
            _owner.Invalidate();
        }

        public OutlookBarButton Add(string text)
        {
            return Add(text, null);
        }

        public OutlookBarButton Add(string text, Image image)
        {
            OutlookBarButton button = new OutlookBarButton { Text = text, Image = image };
            Add(button);
            return button;
        }

        public void Clear()
        {
            _buttons.Clear();
            _owner.SelectedButton = null;
            _owner.Invalidate();
        }

        internal int IndexOf(OutlookBarButton button)
        {
            return _buttons.IndexOf(button);
        }

        public IEnumerator<OutlookBarButton> GetEnumerator()
        {
            return _buttons.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class OutlookBar : Control
    {
        private OutlookBarButton _selected;
        private int _hover = -1;

        public OutlookBar()
        {
            Buttons = new OutlookBarButtonCollection(this);
            DoubleBuffered = true;
        }

        public delegate void ButtonClickEventHandler(object sender, ButtonClickEventArgs e);

        public class ButtonClickEventArgs : MouseEventArgs
        {
            public ButtonClickEventArgs(OutlookBarButton button, MouseEventArgs e)
                : base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
            {
            }
        }

        public new event ButtonClickEventHandler Click;

        public OutlookBarButtonCollection Buttons { get; }

        public int ButtonHeight { get; set; } = 30;

        public Color GradientButtonHoverDark { get; set; } = Color.Orange;

        public Color GradientButtonHoverLight { get; set; } = Color.LightYellow;

        public Color GradientButtonNormalDark { get; set; } = Color.Silver;

        public Color GradientButtonNormalLight { get; set; } = Color.White;

        public Color GradientButtonSelectedDark { get; set; } = Color.DarkOrange;

        public Color GradientButtonSelectedLight { get; set; } = Color.Moccasin;

        public OutlookBarButton SelectedButton
        {
            get { return _selected; }
            set
            {
                _selected = value;
                Invalidate();
            }
        }

        private int IndexAt(int y)
        {
            int index = ButtonHeight > 0 ? y / ButtonHeight : -1;
            return index >= 0 && index < Buttons.Count ? index : -1;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            int index = IndexAt(e.Y);
            if (index != _hover)
            {
                _hover = index;
                Invalidate();
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            _hover = -1;
            Invalidate();
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            int index = IndexAt(e.Y);
            if (index < 0 || !Buttons[index].Enabled)
                return;
            SelectedButton = Buttons[index];
            Click?.Invoke(this, new ButtonClickEventArgs(Buttons[index], e));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            for (int i = 0; i < Buttons.Count; i++)
            {
                OutlookBarButton button = Buttons[i];
                Rectangle r = new Rectangle(0, i * ButtonHeight, Width - 1, ButtonHeight - 1);
                if (r.Width <= 0 || r.Height <= 0)
                    continue;
                Color light = button == _selected ? GradientButtonSelectedLight : i == _hover ? GradientButtonHoverLight : GradientButtonNormalLight;
                Color dark = button == _selected ? GradientButtonSelectedDark : i == _hover ? GradientButtonHoverDark : GradientButtonNormalDark;
                using (LinearGradientBrush brush = new LinearGradientBrush(r, light, dark, LinearGradientMode.Vertical))
                    e.Graphics.FillRectangle(brush, r);
                e.Graphics.DrawRectangle(SystemPens.ControlDark, r);
                int x = 4;
                if (button.Image != null)
                {
                    int size = Math.Min(button.Image.Height, ButtonHeight - 4);
                    e.Graphics.DrawImage(button.Image, new Rectangle(x, r.Top + (ButtonHeight - size) / 2, size, size));
                    x += size + 4;
                }
                TextRenderer.DrawText(e.Graphics, button.Text, Font, new Rectangle(x, r.Top, r.Width - x, r.Height),
                    button.Enabled ? ForeColor : SystemColors.GrayText, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
            }
        }
    }
}
