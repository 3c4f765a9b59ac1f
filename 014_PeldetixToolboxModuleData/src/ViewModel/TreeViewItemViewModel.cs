using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

using GalaSoft.MvvmLight;

using Peldetix.Toolbox.Library.MVVM;
using Peldetix.Toolbox.Module.Data.Common;

namespace Peldetix.Toolbox.Module.Data.ViewModel
{
    /// <summary>
    /// Base for tree nodes. A lazy node holds one shared placeholder child until its first expand,
    /// so the tree shows an expander before any data is loaded.
    /// </summary>
    public class TreeViewItemViewModel : ViewModelBase
    {
        /// <summary>
        /// One placeholder instance is shared by every node and is always found by reference, never
        /// by value.
        /// </summary>
        private static readonly TreeViewItemViewModel dummyChild = new TreeViewItemViewModel();

        protected readonly object syncRoot;

        private string detailTextContent;

        private readonly bool isDummy;

        private bool isExpanded;

        private bool isSelected;

        private readonly bool lazyLoadChildren;

        public TreeViewItemViewModel(TreeViewItemViewModel root, TreeViewItemViewModel parent, bool lazyLoadChildren)
        {
            // In design mode the constructor stops here, so Children and Controller stay null;
            // HasDummyChild tolerates a null Children for that reason.
            if (IsInDesignMode)
            {
                return;
            }

            this.lazyLoadChildren = lazyLoadChildren;
            Controller = DataModuleController.Instance;
            Root = root ?? this;
            Parent = parent;
            Children = new ObservableCollection<TreeViewItemViewModel>();
            // The collection's own SyncRoot is the lock, so AddDummyChild and the recursive walks
            // below all share one lock per node.
            syncRoot = ((ICollection) Children).SyncRoot;

            if (lazyLoadChildren)
            {
                AddDummyChild();
            }
        }

        private TreeViewItemViewModel()
        {
            isDummy = true;
        }

        public object ActualObject { get; set; }

        /// <summary>
        ///     Gets the collection of child items.
        /// </summary>
        public ObservableCollection<TreeViewItemViewModel> Children { get; }

        public DataModuleController Controller { get; }

        public string Description
        {
            get => detailTextContent;

            set
            {
                detailTextContent = value;
                RaisePropertyChanged("Description");
            }
        }

        /// <summary>
        /// Compares with true so that a null Children reads as false instead of null.
        /// </summary>
        public bool HasDummyChild =>
            Children?.Any(c => ReferenceEquals(c, dummyChild)) == true;

        /// <summary>
        ///     Gets/sets whether the TreeViewItem associated with this object is expanded.
        /// </summary>
        public bool IsExpanded
        {
            get => isExpanded;

            set
            {
                // Without this guard every set would rerun HandleExpansion and reload or clear the
                // children again.
                if (value == isExpanded)
                {
                    return;
                }

                isExpanded = value;
                RaisePropertyChanged("IsExpanded");
                HandleExpansion();
            }
        }

        /// <summary>
        ///     Gets/sets whether the TreeViewItem associated with this object is selected.
        /// </summary>
        public bool IsSelected
        {
            get => isSelected;

            set
            {
                if (value == isSelected)
                {
                    return;
                }

                isSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }

        /// <summary>
        ///     Gets additional description.
        /// </summary>
        public string OptionalDescription { get; protected set; }

        /// <summary>
        ///     Gets the parent of this object.
        /// </summary>
        public TreeViewItemViewModel Parent { get; }

        /// <summary>
        ///     Gets the root item this object.
        /// </summary>
        public TreeViewItemViewModel Root { get; }

        #region Public Methods

        /// <summary>
        ///     Adds a dummy item to the collection of child items if it is empty.
        /// </summary>
        public void AddDummyChild()
        {
            ExtendedDispatcher.CheckBeginInvokeOnUI(() =>
            {
                lock (syncRoot)
                {
                    // The placeholder only goes into an empty list, so it never sits beside real
                    // children.
                    if (Children.Count < 1 && !Children.Contains(dummyChild))
                    {
                        Children.Add(dummyChild);
                    }
                }
            });
        }

        public void CollapseAll()
        {
            // The placeholder is built by the private constructor and has no Children or syncRoot,
            // so recursing into it would lock on null and throw.
            if (isDummy)
            {
                return;
            }

            IsExpanded = false;

            lock (syncRoot)
            {
                foreach (var c in Children)
                {
                    c.CollapseAll();
                }
            }
        }

        public void ExpandAll()
        {
            if (isDummy)
            {
                return;
            }

            IsExpanded = true;

            lock (syncRoot)
            {
                foreach (var c in Children)
                {
                    c.ExpandAll();
                }
            }
        }

        public void RemoveChildren()
        {
            if (isDummy)
            {
                return;
            }

            lock (syncRoot)
            {
                foreach (var c in Children)
                {
                    c.RemoveChildren();
                }

                Children.Clear();
            }
        }

        #endregion

        #region Protected Methods

        protected virtual void LoadChildren()
        {
        }

        /// <summary>
        ///     Refreshes the data underlying this view model
        /// </summary>
        protected virtual void Refresh()
        {
        }

        #endregion

        #region Private Methods

        private async void HandleExpansion()
        {
            // Expanding a node sets the parent's IsExpanded, which repeats upward until an
            // ancestor is already expanded.
            if (isExpanded && Parent != null)
            {
                Parent.IsExpanded = isExpanded;
            }

            if (IsExpanded && HasDummyChild)
            {
                // The placeholder is removed before loading so LoadChildren starts from an empty
                // list. LoadChildren runs on a thread pool thread, so overrides must marshal
                // collection changes to the UI thread.
                Children.Remove(dummyChild);
                await Task.Run(LoadChildren).ConfigureAwait(false);
            }
            else if (lazyLoadChildren)
            {
                // Every other change of a lazy node, collapsing included, discards the loaded
                // subtree and puts the placeholder back so the next expand loads from the data
                // again. Other nodes keep their children, as nothing would load them again.
                RemoveChildren();
                Children.Add(dummyChild);
            }
        }

        #endregion
    }
}
