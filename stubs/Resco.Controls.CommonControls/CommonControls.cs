// Stand-in for Resco.Controls.CommonControls (Resco MobileForms Toolkit: tab control for the .NET
// Compact Framework). Written from the calls in the CE firmware: TabControl holds its TabPages,
// shows the selected page below a row of tab buttons, selects a page on a click and raises
// SelectedIndexChanged; TabsPanel is a plain panel. TabPage.Visible says whether the page has its
// tab (the firmware hides the USB key's tab while no key is attached and reads it back); which
// page is shown is the TabControl's choice, kept apart from it.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Resco.Controls.CommonControls
{
    public enum Alignment
    {
        Left,
        Centered,
        Right
    }

    /// <summary>The tab button of a page.</summary>
    public class TabItem
    {
        public string Name { get; set; }
        public Image ImageDefault { get; set; }
        public Image ImagePressed { get; set; }
        public Font Font { get; set; }
        /// <summary>Size of the tab button; 0,0 takes the size from the toolbar.</summary>
        public Size CustomSize { get; set; }
    }

    public class TabPage : Panel
    {
        private bool _visible = true;

        public TabPage()
        {
            TabItem = new TabItem();
        }

        public TabItem TabItem { get; private set; }

        /// <summary>The page has its tab in the row (false: no tab, never shown).</summary>
        public new bool Visible
        {
            get { return _visible; }
            set
            {
                _visible = value;
                TabControl owner = Parent as TabControl;
                if (owner != null)
                    owner.ShowSelected();
            }
        }
    }

    public class TabsPanel : Panel
    {
    }

    public class TabPageCollection : Collection<TabPage>
    {
        private readonly TabControl _owner;

        internal TabPageCollection(TabControl owner)
        {
            _owner = owner;
        }

        protected override void InsertItem(int index, TabPage item)
        {
            base.InsertItem(index, item);
            _owner.PageAdded(item);
        }

        protected override void RemoveItem(int index)
        {
            TabPage p = this[index];
            base.RemoveItem(index);
            _owner.PageRemoved(p);
        }
    }

    public class TabControl : Control, ISupportInitialize
    {
        private int _selectedIndex = -1;

        public TabControl()
        {
            TabPages = new TabPageCollection(this);
            ToolbarSize = new Size(320, 30);
            ItemsAlignment = Alignment.Left;
        }

        public TabPageCollection TabPages { get; private set; }
        public Size ToolbarSize { get; set; }
        public Alignment ItemsAlignment { get; set; }

        public event EventHandler SelectedIndexChanged;

        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                if (value == _selectedIndex)
                    return;
                _selectedIndex = value;
                ShowSelected();
                if (SelectedIndexChanged != null)
                    SelectedIndexChanged(this, EventArgs.Empty);
            }
        }

        public TabPage SelectedTab
        {
            get { return _selectedIndex >= 0 && _selectedIndex < TabPages.Count ? TabPages[_selectedIndex] : null; }
            set { SelectedIndex = TabPages.IndexOf(value); }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            ShowSelected();
        }

        internal void PageAdded(TabPage page)
        {
            if (!Controls.Contains(page))
                Controls.Add(page);
            if (_selectedIndex < 0)
                _selectedIndex = 0;
            ShowSelected();
        }

        internal void PageRemoved(TabPage page)
        {
            Controls.Remove(page);
            if (_selectedIndex >= TabPages.Count)
                _selectedIndex = TabPages.Count - 1;
            ShowSelected();
        }

        internal void ShowSelected()
        {
            for (int i = 0; i < TabPages.Count; i++)
            {
                TabPage p = TabPages[i];
                p.SetBounds(0, ToolbarSize.Height, Width, Math.Max(Height - ToolbarSize.Height, 0));
                ((Control)p).Visible = i == _selectedIndex && p.Visible;
            }
            Invalidate();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            ShowSelected();
        }

        /// <summary>Place of page i's tab among the tabs of the pages that have one (empty: no tab).</summary>
        private Rectangle TabBounds(int i)
        {
            int n = 0, pos = 0;
            for (int j = 0; j < TabPages.Count; j++)
            {
                if (!TabPages[j].Visible) continue;
                if (j < i) pos++;
                n++;
            }
            if (!TabPages[i].Visible)
                return Rectangle.Empty;
            int w = Math.Max(Width / n, 1);
            return new Rectangle(pos * w, 0, w, ToolbarSize.Height);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            for (int i = 0; i < TabPages.Count; i++)
            {
                if (TabBounds(i).Contains(e.Location))
                {
                    SelectedIndex = i;
                    break;
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            for (int i = 0; i < TabPages.Count; i++)
            {
                Rectangle r = TabBounds(i);
                if (r.IsEmpty) continue;
                TabItem item = TabPages[i].TabItem;
                e.Graphics.FillRectangle(i == _selectedIndex ? SystemBrushes.ControlLightLight : SystemBrushes.Control, r);
                Image img = i == _selectedIndex && item.ImagePressed != null ? item.ImagePressed : item.ImageDefault;
                if (img != null && img.Width > 1)
                    e.Graphics.DrawImage(img, r.X + (r.Width - img.Width) / 2, r.Y + 2, img.Width, img.Height);
                StringFormat sf = new StringFormat();
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Far;
                e.Graphics.DrawString(TabPages[i].Text, item.Font ?? Font, Brushes.Black, r, sf);
                e.Graphics.DrawRectangle(Pens.Gray, r.X, r.Y, r.Width - 1, r.Height - 1);
            }
        }
    }
}
