/*
 * Main window that uses a new MainWindowModel as its data context, opens the settings view as a
 * modal child dialog, and after closing awaits the model's cleanup of open connections and
 * dialogs.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Peldetix.Toolbox.Lite.Core.Common;
using MahApps.Metro.Controls;

namespace Peldetix.Toolbox.Lite.Core
{

public partial class MainWindow : MetroWindow
    {

    private MainWindowModel dataContext;

    public MainWindow()
        {
        InitializeComponent();
        dataContext = new MainWindowModel ();
        DataContext = dataContext;
        }

    private void btnOpenSettingsView_Click(object sender, RoutedEventArgs e)
        {
        var view = new SettingsView();
        // Setting Owner keeps the modal settings window tied to this one.
        view.Owner = this;
        view.ShowDialog();
        }

        protected override async void OnClosed(EventArgs e)
            {

        base.OnClosed(e);

        // Handle cancel, closing opened dialogs...
        await dataContext.CloseOpenConnectionsAndDialogsAsync();

        }

    }
}
