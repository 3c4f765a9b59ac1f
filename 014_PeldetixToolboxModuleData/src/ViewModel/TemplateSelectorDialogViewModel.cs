/*
 * Backs a dialog where the user picks a template profile and enters a name and serial number. The
 * constructor starts an asynchronous load of every profile whose IsTemplate is true and exposes
 * the result as the default collection view. OK is enabled only while that view has a current item
 * and both Name and Serial are non-empty. Each setter and the finished load re-evaluate OK, so the
 * button follows the input.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Windows.Data;
using Peldetix.Toolbox.Database;
using Peldetix.Toolbox.Database.Entities;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace Peldetix.Toolbox.Module.Data.ViewModel
{
    /// <summary>
    /// View Model for custom TemplateSelectorDialog
    /// </summary>
    public class TemplateSelectorDialogViewModel : ViewModelBase
    {
        private string name;

        private bool openAfterSave;

        private string serial;

        private List<Profile> source;

        public TemplateSelectorDialogViewModel()
        {
            // This async void method returns at its first await, so the constructor goes on and
            // assigns OkCommand before the load ends. That is why the load uses a null-conditional
            // on OkCommand.
            FillCollectionViewSourceAsync();
            OpenAfterSave = true;
            OkCommand = new RelayCommand(() =>
            {
                return;
            }, 
            () =>
            {
                // Example: with a template current, Name "T1" and Serial "", this returns false.
                // Before the load finishes TemplateViewSource is null, so OK stays disabled.
                var templateIsSelected = false;
                if (TemplateViewSource != null)
                {
                    templateIsSelected = TemplateViewSource.CurrentItem != null;
                }
                var nameNotEmpty = !string.IsNullOrEmpty(Name);
                var serialNotEmpty = !string.IsNullOrEmpty(Serial);
                return templateIsSelected && nameNotEmpty && serialNotEmpty;
            });
        }

        public string Name
        {
            get => name;
            set
            {
                try
                {
                    // On null or empty input, the finally block still stores the value, raises the
                    // change notices and refreshes OK. The FormatException then propagates to the
                    // caller.
                    if (string.IsNullOrEmpty(value))
                    {
                        throw new FormatException(Resources.StaticUi.PROFILE_NAME_EMPTY_ERROR);
                    }
                }
                finally
                {
                    name = value;
                    RaisePropertyChanged("Name");
                    OkCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public RelayCommand OkCommand { get; }

        public bool OpenAfterSave
        {
            get => openAfterSave;
            set
            {
                openAfterSave = value;
                RaisePropertyChanged("OpenAfterSave");
            }
        }

        public string Serial
        {
            get => serial;
            set
            {
                try
                {
                    if (string.IsNullOrEmpty(value))
                    {
                        throw new FormatException(Resources.StaticUi.SERIAL_NUMBER_EMTY_ERROR);
                    }
                }
                finally
                {
                    serial = value;
                    RaisePropertyChanged("Serial");
                    OkCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public ICollectionView TemplateViewSource { get; private set; }

        /// <summary>
        /// Method then fill the CollectionViewSource
        /// </summary>
        private async void FillCollectionViewSourceAsync()
        {
            using (var context = new ToolboxDatabaseEntities())
            {
                // A profile whose IsTemplate is null counts as not a template.
                var someList = await context.Profiles
                    .Where(p => p.IsTemplate.HasValue && p.IsTemplate.Value).ToListAsync();
                source = someList;
            }
            // The list was materialised before the context was disposed, so the view works on
            // in-memory entities. A default view normally places its current item on the first
            // template.
            TemplateViewSource = CollectionViewSource.GetDefaultView(source);
            // The view is bound before the query ends, so the list is announced once it is there.
            RaisePropertyChanged(nameof(TemplateViewSource));
            // CurrentItem may just have become non-null, so OK is re-checked here.
            OkCommand?.RaiseCanExecuteChanged();
        }
    }
}
