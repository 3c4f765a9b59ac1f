// Stand-in for DevExpress.XtraBars (DevExpress bars and menus), written from the calls of the old
// Toolbox (031) and the RemoteApp (044). A bar item holds its caption, state and links and raises
// ItemClick (check buttons first change their state, list items raise ListItemClick with the
// chosen index). The ribbon and menus in Ribbon.cs show the items as WinForms tool strip items.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item, BarItemLink link)
        {
            Item = item;
            Link = link;
        }

        public BarItem Item { get; }

        public BarItemLink Link { get; }
    }

    public delegate void ListItemClickEventHandler(object sender, ListItemClickEventArgs e);

    public class ListItemClickEventArgs : EventArgs
    {
        public ListItemClickEventArgs(BarListItem item, int index)
        {
            Item = item;
            Index = index;
        }

        public BarListItem Item { get; }

        public int Index { get; }
    }

    public enum BarButtonStyle
    {
        Default,
        DropDown,
        Check,
        CheckDropDown
    }

    public enum BarItemVisibility
    {
        Always,
        Never,
        OnlyInCustomizing,
        OnlyInRuntime
    }

    public class BarShortcut
    {
        public BarShortcut(Keys key)
        {
            Key = key;
        }

        public Keys Key { get; }
    }

    /// <summary>
    /// An item of a ribbon, bar or menu. Changed tells the views showing the item to update.
    /// </summary>
    public abstract class BarItem : Component
    {
        private string _caption = string.Empty;
        private bool _enabled = true;
        private BarItemVisibility _visibility = BarItemVisibility.Always;
        private Image _glyph, _largeGlyph;

        public event ItemClickEventHandler ItemClick;

        internal event EventHandler Changed;

        public string Name { get; set; } = string.Empty;

        public int Id { get; set; }

        public string Caption { get { return _caption; } set { _caption = value ?? string.Empty; OnChanged(); } }

        public string Description { get; set; } = string.Empty;

        public bool Enabled { get { return _enabled; } set { _enabled = value; OnChanged(); } }

        public BarItemVisibility Visibility { get { return _visibility; } set { _visibility = value; OnChanged(); } }

        public Image Glyph { get { return _glyph; } set { _glyph = value; OnChanged(); } }

        public Image LargeGlyph { get { return _largeGlyph; } set { _largeGlyph = value; OnChanged(); } }

        public int LargeWidth { get; set; }

        public RibbonItemStyles RibbonStyle { get; set; }

        public BarShortcut ItemShortcut { get; set; }

        /// <summary>
        /// The ribbon whose Items hold this item; check buttons of one group index are found there.
        /// </summary>
        internal RibbonControl Ribbon { get; set; }

        /// <summary>
        /// Clicks the item as the user would: the item's own state changes first, then ItemClick.
        /// </summary>
        public virtual void PerformClick()
        {
            PerformClick(null);
        }

        internal virtual void PerformClick(BarItemLink link)
        {
            if (!Enabled)
                return;
            OnClick(link);
        }

        protected virtual void OnClick(BarItemLink link)
        {
            ItemClick?.Invoke(this, new ItemClickEventArgs(this, link));
        }

        protected void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }

        internal bool IsVisible
        {
            get { return Visibility == BarItemVisibility.Always || Visibility == BarItemVisibility.OnlyInRuntime; }
        }
    }

    /// <summary>
    /// A button; with ButtonStyle Check a click toggles Down. Check buttons with the same
    /// GroupIndex (not 0) act as radio buttons: a click puts this one down and the others up.
    /// </summary>
    public class BarButtonItem : BarItem
    {
        private bool _down;

        public BarButtonStyle ButtonStyle { get; set; }

        public int GroupIndex { get; set; }

        public bool Down
        {
            get { return _down; }
            set
            {
                if (_down == value)
                    return;
                _down = value;
                if (value && GroupIndex != 0 && Ribbon != null)
                {
                    foreach (BarItem other in Ribbon.Items)
                    {
                        BarButtonItem button = other as BarButtonItem;
                        if (button != null && button != this && button.GroupIndex == GroupIndex)
                            button.Down = false;
                    }
                }
                OnChanged();
            }
        }

        protected override void OnClick(BarItemLink link)
        {
            if (ButtonStyle == BarButtonStyle.Check || ButtonStyle == BarButtonStyle.CheckDropDown)
                Down = GroupIndex != 0 ? true : !Down;
            base.OnClick(link);
        }
    }

    /// <summary>
    /// A check box item: a click toggles Checked and raises CheckedChanged, then ItemClick.
    /// </summary>
    public class BarCheckItem : BarItem
    {
        private bool _checked;

        public event ItemClickEventHandler CheckedChanged;

        public bool Checked
        {
            get { return _checked; }
            set
            {
                if (_checked == value)
                    return;
                _checked = value;
                OnChanged();
                CheckedChanged?.Invoke(this, new ItemClickEventArgs(this, null));
            }
        }

        protected override void OnClick(BarItemLink link)
        {
            Checked = !Checked;
            base.OnClick(link);
        }
    }

    public class BarStaticItem : BarItem
    {
        public StringAlignment TextAlignment { get; set; }
    }

    /// <summary>
    /// The texts of a list item.
    /// </summary>
    public class BarStrings : Collection<string>
    {
        public void AddRange(object[] items)
        {
            foreach (object o in items) Add(Convert.ToString(o));
        }
    }

    /// <summary>
    /// A drop-down list of texts. Choosing one sets DataIndex and ItemIndex to its position and
    /// raises ListItemClick.
    /// </summary>
    public class BarListItem : BarItem
    {
        public event ListItemClickEventHandler ListItemClick;

        public BarStrings Strings { get; } = new BarStrings();

        public int DataIndex { get; set; } = -1;

        public int ItemIndex
        {
            get { return DataIndex; }
            set { DataIndex = value; }
        }

        /// <summary>
        /// Chooses the text at the position as the user would.
        /// </summary>
        public void PerformListItemClick(int index)
        {
            if (!Enabled)
                return;
            DataIndex = index;
            ListItemClick?.Invoke(this, new ListItemClickEventArgs(this, index));
        }
    }

    public class BarEditItem : BarItem
    {
        public RepositoryItem Edit { get; set; }

        public object EditValue { get; set; }
    }

    /// <summary>
    /// A link of an item into a ribbon group, menu or status bar.
    /// </summary>
    public class BarItemLink
    {
        internal BarItemLink(BarItem item, bool beginGroup)
        {
            Item = item;
            BeginGroup = beginGroup;
        }

        public BarItem Item { get; }

        public bool BeginGroup { get; set; }
    }

    public class BarItemLinkCollection : Collection<BarItemLink>
    {
        internal event EventHandler Changed;

        public BarItemLink Add(BarItem item)
        {
            return Add(item, false);
        }

        public BarItemLink Add(BarItem item, bool beginGroup)
        {
            BarItemLink link = new BarItemLink(item, beginGroup);
            Add(link);
            return link;
        }

        protected override void InsertItem(int index, BarItemLink item)
        {
            base.InsertItem(index, item);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// How the designer stores a link of a sub menu.
    /// </summary>
    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item)
            : this(item, false)
        {
        }

        public LinkPersistInfo(BarItem item, bool beginGroup)
        {
            Item = item;
            BeginGroup = beginGroup;
        }

        public BarItem Item { get; }

        public bool BeginGroup { get; }
    }

    public class LinksInfo : Collection<LinkPersistInfo>
    {
        private readonly BarCustomContainerItem _owner;

        internal LinksInfo(BarCustomContainerItem owner)
        {
            _owner = owner;
        }

        public void AddRange(LinkPersistInfo[] links)
        {
            foreach (LinkPersistInfo info in links)
            {
                Add(info);
                _owner.ItemLinks.Add(info.Item, info.BeginGroup);
            }
        }
    }

    /// <summary>
    /// An item holding other items (a sub menu); it opens them as a drop-down menu.
    /// </summary>
    public abstract class BarCustomContainerItem : BarItem
    {
        protected BarCustomContainerItem()
        {
            ItemLinks.Changed += delegate { OnChanged(); };
            LinksPersistInfo = new LinksInfo(this);
        }

        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();

        public LinksInfo LinksPersistInfo { get; }

        public BarItemLink AddItem(BarItem item)
        {
            return ItemLinks.Add(item);
        }
    }

    public class BarSubItem : BarCustomContainerItem
    {
    }

    public class BarLinkContainerItem : BarCustomContainerItem
    {
    }

    public class BarButtonGroup : BarCustomContainerItem
    {
    }

    /// <summary>
    /// A container for a custom pane of the application menu; shown as a panel.
    /// </summary>
    public class PopupControlContainer : Panel
    {
    }

    /// <summary>
    /// A context menu of item links, opened by ShowPopup at a screen point.
    /// </summary>
    public class PopupMenu : Component, ISupportInitialize
    {
        public PopupMenu()
        {
        }

        public PopupMenu(IContainer container)
        {
            container?.Add(this);
        }

        public string Name { get; set; } = string.Empty;

        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();

        public RibbonControl Ribbon { get; set; }

        public void ShowPopup(Point screenPoint)
        {
            ContextMenuStrip menu = new ContextMenuStrip();
            BarItemViews.FillMenu(menu.Items, ItemLinks);
            menu.Closed += delegate { menu.BeginInvoke(new MethodInvoker(menu.Dispose)); };
            menu.Show(screenPoint);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>
    /// Makes the tool strip items that show bar items and keeps them in step with the items.
    /// </summary>
    internal static class BarItemViews
    {
        public static void FillMenu(ToolStripItemCollection target, IEnumerable<BarItemLink> links)
        {
            foreach (BarItemLink link in links)
            {
                if (link.BeginGroup && target.Count > 0)
                    target.Add(new ToolStripSeparator());
                target.Add(Create(link, true));
            }
        }

        public static ToolStripItem Create(BarItemLink link, bool inMenu)
        {
            BarItem item = link.Item;
            ToolStripItem view;
            BarListItem list = item as BarListItem;
            BarCustomContainerItem container = item as BarCustomContainerItem;
            if (list != null)
            {
                ToolStripDropDownItem dd = inMenu ? (ToolStripDropDownItem)new ToolStripMenuItem() : new ToolStripDropDownButton();
                dd.DropDownItems.Add(new ToolStripMenuItem());
                dd.DropDownOpening += delegate
                {
                    dd.DropDownItems.Clear();
                    for (int i = 0; i < list.Strings.Count; i++)
                    {
                        int index = i;
                        ToolStripMenuItem entry = new ToolStripMenuItem(list.Strings[i]);
                        entry.Click += delegate { list.PerformListItemClick(index); };
                        dd.DropDownItems.Add(entry);
                    }
                };
                view = dd;
            }
            else if (container != null)
            {
                ToolStripDropDownItem dd = inMenu ? (ToolStripDropDownItem)new ToolStripMenuItem() : new ToolStripDropDownButton();
                dd.DropDownItems.Add(new ToolStripMenuItem());
                dd.DropDownOpening += delegate
                {
                    dd.DropDownItems.Clear();
                    FillMenu(dd.DropDownItems, container.ItemLinks);
                };
                view = dd;
            }
            else if (item is BarStaticItem || item is BarEditItem)
            {
                view = new ToolStripLabel();
            }
            else
            {
                view = inMenu ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripButton();
                view.Click += delegate { item.PerformClick(link); };
            }
            view.Tag = link;
            EventHandler update = delegate { Update(view, item); };
            item.Changed += update;
            view.Disposed += delegate { item.Changed -= update; };
            Update(view, item);
            return view;
        }

        private static void Update(ToolStripItem view, BarItem item)
        {
            view.Text = item.Caption;
            view.Enabled = item.Enabled;
            view.Visible = item.IsVisible;
            view.ToolTipText = item.Caption;
            Image image = item.LargeGlyph ?? item.Glyph;
            if (!(view is ToolStripMenuItem) && image != null)
            {
                view.Image = image;
                view.ImageScaling = ToolStripItemImageScaling.None;
                view.TextImageRelation = TextImageRelation.ImageAboveText;
            }
            BarButtonItem button = item as BarButtonItem;
            BarCheckItem check = item as BarCheckItem;
            bool isChecked = (button != null && (button.ButtonStyle == BarButtonStyle.Check || button.ButtonStyle == BarButtonStyle.CheckDropDown) && button.Down)
                || (check != null && check.Checked);
            ToolStripButton tsb = view as ToolStripButton;
            if (tsb != null) tsb.Checked = isChecked;
            ToolStripMenuItem tsm = view as ToolStripMenuItem;
            if (tsm != null && (check != null || button != null)) tsm.Checked = isChecked;
        }
    }
}
