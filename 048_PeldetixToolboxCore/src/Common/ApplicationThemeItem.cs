/*
 * Wraps one selectable theme as a bindable view-model item. It holds the theme's resource
 * dictionaries, a display name, and a command that passes the item back to a caller-supplied
 * callback. IsActive raises change notification so views can mark the current theme.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace Peldetix.Toolbox.Core.Common
{
    internal class ApplicationThemeItem : ViewModelBase
    {
        private readonly List<ResourceDictionary> resources;
        private bool isActive;

        public ApplicationThemeItem(List<ResourceDictionary> resources, string name, Action<ApplicationThemeItem> activateFunc)
        {
            this.resources = resources;
            Name = name;
            // The command ignores its parameter, and a null activateFunc makes it a no-op.
            ActivateCommand = new RelayCommand<object>(o =>
            {
                if (activateFunc != null)
                {
                    activateFunc(this);
                }
            });
        }

        public RelayCommand<object> ActivateCommand { get; private set; }

        public string Name { get; private set; }

        internal IEnumerable<ResourceDictionary> Resources
        {
            get { return resources; }
        }

        public bool IsActive
        {
            get { return isActive; }
            set
            {
                isActive = value;
                RaisePropertyChanged("IsActive");
            }
        }
    }
}
