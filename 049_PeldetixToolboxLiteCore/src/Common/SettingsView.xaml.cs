/*
 * Code-behind for the settings window. It creates its own SettingViewModel as data context and
 * shows each error message sent on the settings token as a modal message box, then passes the
 * user's answer back through the message callback.
 */
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using MahApps.Metro.Controls;
using Microsoft.Win32;
using Peldetix.Toolbox.Library.MVVM.Extended;
using Peldetix.Toolbox.Lite.Core.Properties;

namespace Peldetix.Toolbox.Lite.Core.Common
{
	public partial class SettingsView : MetroWindow
	{
		public SettingsView()
		{
			InitializeComponent();

			DataContext = new SettingViewModel();
			Messenger.Default.Register<ErrorDialogMessage>(this, SettingViewModel.MessengerToken, OnDialogMessageReceived);
		}

		private void OnDialogMessageReceived(ErrorDialogMessage messageArgs)
		{
			var result = MessageBox.Show(this, messageArgs.Content, Properties.Resources.TBASE_LITE, messageArgs.Button, MessageBoxImage.Hand);
			messageArgs.ProcessCallback(result);
		}
	}
}
