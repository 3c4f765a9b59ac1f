// Stand-in for the Fluent.Ribbon control library (namespace Fluent, assembly "Fluent").
// Only the types and members the Toolbox code and XAML use, built on WPF's own controls:
// the ribbon is a TabControl whose tabs are RibbonTabItems, the window a plain Window, the
// application-menu item a plain MenuItem. Nothing is drawn in ribbon style.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace Fluent
{
    /// <summary>Window that hosts a ribbon.</summary>
    public class RibbonWindow : Window
    {
    }

    /// <summary>The ribbon: holds the tabs, keeps the selection and tells when it changes.</summary>
    public class Ribbon : TabControl
    {
        public Ribbon()
        {
            ContextualGroups = new ObservableCollection<RibbonContextualTabGroup>();
        }

        public event SelectionChangedEventHandler SelectedTabChanged;

        public ItemCollection Tabs => Items;

        public ObservableCollection<RibbonContextualTabGroup> ContextualGroups { get; }

        public RibbonTabItem SelectedTabItem
        {
            get => SelectedItem as RibbonTabItem;
            set => SelectedItem = value;
        }

        public int SelectedTabIndex
        {
            get => SelectedIndex;
            set => SelectedIndex = value;
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            SelectedTabChanged?.Invoke(this, e);
        }
    }

    /// <summary>One tab of the ribbon; a tab may belong to a contextual group.</summary>
    public class RibbonTabItem : TabItem
    {
        public RibbonContextualTabGroup Group { get; set; }
    }

    /// <summary>A group of contextual tabs, shown with a common header.</summary>
    public class RibbonContextualTabGroup : Control
    {
    }

    /// <summary>Entry of the ribbon's application menu.</summary>
    public class MenuItem : System.Windows.Controls.MenuItem
    {
    }
}
