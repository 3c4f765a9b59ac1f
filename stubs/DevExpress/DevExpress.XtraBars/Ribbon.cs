// Stand-in for DevExpress.XtraBars.Ribbon (DevExpress ribbon), written from the calls of the old
// Toolbox (031) and the RemoteApp (044). The ribbon is a control docked at the top: an application
// button opening the application menu, and one tab per page with a tool strip holding the item
// links of its groups (groups apart by separators). The status bar is a tool strip docked at the
// bottom. Items are shown as tool strip buttons, drop-downs and labels; nothing special is drawn.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars.Ribbon
{
    [Flags]
    public enum RibbonItemStyles
    {
        Default = 0,
        Large = 1,
        SmallWithText = 2,
        SmallWithoutText = 4,
        All = 7
    }

    public enum ShowPageHeadersMode
    {
        Default,
        Show,
        ShowOnMultiplePages,
        Hide
    }

    public delegate void RibbonCustomizationMenuEventHandler(object sender, RibbonCustomizationMenuEventArgs e);

    public class RibbonCustomizationMenuEventArgs : EventArgs
    {
        public bool ShowCustomizationMenu { get; set; } = true;
    }

    public class RibbonQuickAccessToolbar
    {
        public bool ShowCustomizeItem { get; set; } = true;
    }

    public class RibbonPageGroup : Component
    {
        private string _text = string.Empty;

        public RibbonPageGroup()
        {
            ItemLinks.Changed += delegate { Page?.OnChanged(); };
        }

        public string Name { get; set; } = string.Empty;

        public string Text { get { return _text; } set { _text = value ?? string.Empty; Page?.OnChanged(); } }

        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();

        public bool AllowMinimize { get; set; } = true;

        public bool ShowCaptionButton { get; set; } = true;

        public bool AllowTextClipping { get; set; } = true;

        internal RibbonPage Page { get; set; }
    }

    public class RibbonPageGroupCollection : Collection<RibbonPageGroup>
    {
        private readonly RibbonPage _page;

        internal RibbonPageGroupCollection(RibbonPage page)
        {
            _page = page;
        }

        public void AddRange(RibbonPageGroup[] groups)
        {
            foreach (RibbonPageGroup g in groups) Add(g);
        }

        protected override void InsertItem(int index, RibbonPageGroup item)
        {
            item.Page = _page;
            base.InsertItem(index, item);
            _page.OnChanged();
        }
    }

    public class RibbonPage : Component
    {
        private string _text = string.Empty;

        public RibbonPage()
        {
            Groups = new RibbonPageGroupCollection(this);
        }

        public string Name { get; set; } = string.Empty;

        public string Text { get { return _text; } set { _text = value ?? string.Empty; OnChanged(); } }

        public int MergeOrder { get; set; }

        public RibbonPageGroupCollection Groups { get; }

        internal RibbonControl Ribbon { get; set; }

        internal void OnChanged()
        {
            Ribbon?.Rebuild();
        }
    }

    public class RibbonPageCollection : Collection<RibbonPage>
    {
        private readonly RibbonControl _ribbon;

        internal RibbonPageCollection(RibbonControl ribbon)
        {
            _ribbon = ribbon;
        }

        public void AddRange(RibbonPage[] pages)
        {
            foreach (RibbonPage p in pages) Add(p);
        }

        protected override void InsertItem(int index, RibbonPage item)
        {
            item.Ribbon = _ribbon;
            base.InsertItem(index, item);
            _ribbon.Rebuild();
        }
    }

    public class RibbonBarItems : Collection<BarItem>
    {
        private readonly RibbonControl _ribbon;

        internal RibbonBarItems(RibbonControl ribbon)
        {
            _ribbon = ribbon;
        }

        public void AddRange(BarItem[] items)
        {
            foreach (BarItem i in items) Add(i);
        }

        protected override void InsertItem(int index, BarItem item)
        {
            item.Ribbon = _ribbon;
            base.InsertItem(index, item);
        }
    }

    public class RepositoryItemCollection : Collection<RepositoryItem>
    {
        public void AddRange(RepositoryItem[] items)
        {
            foreach (RepositoryItem i in items) Add(i);
        }
    }

    /// <summary>
    /// The ribbon: pages of groups of item links, an application menu and a status bar.
    /// </summary>
    public class RibbonControl : Control, ISupportInitialize
    {
        private readonly TabControl _tabs = new TabControl();
        private readonly Button _applicationButton = new Button();
        private bool _initializing;
        private RibbonPage _selectedPage;

        public RibbonControl()
        {
            Items = new RibbonBarItems(this);
            Pages = new RibbonPageCollection(this);
            Dock = DockStyle.Top;
            Height = 120;
            _applicationButton.Text = "\u2261";
            _applicationButton.Dock = DockStyle.Left;
            _applicationButton.Width = 40;
            _applicationButton.Visible = false;
            _applicationButton.Click += delegate
            {
                PopupMenu menu = ApplicationButtonDropDownControl as PopupMenu;
                if (menu != null)
                    menu.ShowPopup(_applicationButton.PointToScreen(new Point(0, _applicationButton.Height)));
            };
            _tabs.Dock = DockStyle.Fill;
            _tabs.SelectedIndexChanged += delegate
            {
                if (_tabs.SelectedIndex >= 0 && _tabs.SelectedIndex < Pages.Count)
                    _selectedPage = Pages[_tabs.SelectedIndex];
            };
            Controls.Add(_tabs);
            Controls.Add(_applicationButton);
        }

        public event RibbonCustomizationMenuEventHandler ShowCustomizationMenu;

        public RibbonBarItems Items { get; }

        public RibbonPageCollection Pages { get; }

        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();

        public RibbonQuickAccessToolbar Toolbar { get; } = new RibbonQuickAccessToolbar();

        public object ApplicationButtonDropDownControl
        {
            get { return _applicationButtonDropDownControl; }
            set
            {
                _applicationButtonDropDownControl = value;
                _applicationButton.Visible = value != null;
            }
        }
        private object _applicationButtonDropDownControl;

        public Image ApplicationIcon { get; set; }

        public int MaxItemId { get; set; }

        /// <summary>
        /// This stub keeps the mode but ignores it, so page tabs are always shown. In DevExpress,
        /// Hide removes the page headers.
        /// </summary>
        public ShowPageHeadersMode ShowPageHeadersMode { get; set; }

        public bool ShowToolbarCustomizeItem { get; set; } = true;

        public RibbonStatusBar StatusBar { get; set; }

        public RibbonPage SelectedPage
        {
            get { return _selectedPage; }
            set
            {
                _selectedPage = value;
                int index = Pages.IndexOf(value);
                if (index >= 0 && index < _tabs.TabPages.Count)
                    _tabs.SelectedIndex = index;
            }
        }

        public void BeginInit()
        {
            _initializing = true;
        }

        public void EndInit()
        {
            _initializing = false;
            Rebuild();
        }

        /// <summary>
        /// Raised when the user asks for the customization menu (right click on the ribbon); the
        /// handler may forbid it.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // In this stub the handler's ShowCustomizationMenu answer is never read and no menu
            // opens. DevExpress instead shows its customization menu unless the handler turns it
            // off.
            if (e.Button == MouseButtons.Right)
                ShowCustomizationMenu?.Invoke(this, new RibbonCustomizationMenuEventArgs());
        }

        /// <summary>
        /// Clicks the enabled item whose shortcut is the key; true if there is one.
        /// </summary>
        internal bool ProcessShortcut(Keys keyData)
        {
            foreach (BarItem item in Items)
            {
                if (item.ItemShortcut != null && item.ItemShortcut.Key == keyData && item.Enabled)
                {
                    item.PerformClick();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Lays the pages out again as tabs.
        /// </summary>
        internal void Rebuild()
        {
            if (_initializing)
                return;
            RibbonPage selected = _selectedPage;
            _tabs.SuspendLayout();
            foreach (TabPage old in _tabs.TabPages)
            {
                foreach (Control c in old.Controls)
                {
                    ToolStrip strip = c as ToolStrip;
                    if (strip != null)
                    {
                        foreach (ToolStripItem i in new List<ToolStripItem>(CastItems(strip.Items)))
                            i.Dispose();
                    }
                }
            }
            _tabs.TabPages.Clear();
            foreach (RibbonPage page in Pages)
            {
                TabPage tab = new TabPage(page.Text);
                ToolStrip strip = new ToolStrip { Dock = DockStyle.Fill, GripStyle = ToolStripGripStyle.Hidden, ImageScalingSize = new Size(32, 32) };
                // This stub draws no group captions; a group shows only as a separator before its
                // item links. In DevExpress, each group's Text appears as a caption under its
                // items.
                foreach (RibbonPageGroup group in page.Groups)
                {
                    if (strip.Items.Count > 0)
                        strip.Items.Add(new ToolStripSeparator());
                    foreach (BarItemLink link in group.ItemLinks)
                    {
                        if (link.BeginGroup && strip.Items.Count > 0)
                            strip.Items.Add(new ToolStripSeparator());
                        // Every link becomes a plain tool strip item here, so RibbonStyle,
                        // LargeWidth and the ribbon's own sizes are ignored. DevExpress lays items
                        // out large or small according to RibbonStyle.
                        strip.Items.Add(BarItemViews.Create(link, false));
                    }
                }
                tab.Controls.Add(strip);
                _tabs.TabPages.Add(tab);
            }
            _tabs.ResumeLayout();
            _selectedPage = selected;
            if (selected != null)
                SelectedPage = selected;
        }

        private static IEnumerable<ToolStripItem> CastItems(ToolStripItemCollection items)
        {
            foreach (ToolStripItem i in items) yield return i;
        }
    }

    /// <summary>
    /// The status bar of a ribbon form: a tool strip of item links docked at the bottom.
    /// </summary>
    public class RibbonStatusBar : Control
    {
        private readonly ToolStrip _strip = new ToolStrip { Dock = DockStyle.Fill, GripStyle = ToolStripGripStyle.Hidden };

        public RibbonStatusBar()
        {
            Dock = DockStyle.Bottom;
            Height = 27;
            Controls.Add(_strip);
            ItemLinks.Changed += delegate { Rebuild(); };
        }

        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();

        public RibbonControl Ribbon { get; set; }

        private void Rebuild()
        {
            foreach (ToolStripItem i in new List<ToolStripItem>(Items()))
                i.Dispose();
            _strip.Items.Clear();
            foreach (BarItemLink link in ItemLinks)
                _strip.Items.Add(BarItemViews.Create(link, false));
        }

        private IEnumerable<ToolStripItem> Items()
        {
            foreach (ToolStripItem i in _strip.Items) yield return i;
        }
    }

    /// <summary>
    /// The menu behind the application button.
    /// </summary>
    public class ApplicationMenu : PopupMenu
    {
        public ApplicationMenu()
        {
        }

        public ApplicationMenu(IContainer container)
            : base(container)
        {
        }

        public PopupControlContainer BottomPaneControlContainer { get; set; }

        public PopupControlContainer RightPaneControlContainer { get; set; }
    }

    /// <summary>
    /// A form with a ribbon: the shortcuts of the ribbon's items work in it.
    /// </summary>
    public class RibbonForm : DevExpress.XtraEditors.XtraForm
    {
        public RibbonControl Ribbon { get; set; }

        public RibbonStatusBar StatusBar { get; set; }

        public DefaultBoolean AllowFormGlass { get; set; } = DefaultBoolean.Default;

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (Ribbon != null && Ribbon.ProcessShortcut(keyData))
                return true;
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
