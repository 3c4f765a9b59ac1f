/*
 * Backs a closable tab. Its CloseCommand cleans up this view model and then sends a PluginMessage
 * carrying the tab's id and the Close action on the default messenger, even when a custom
 * messenger was injected.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Peldetix.Toolbox.Library.MVVM;
using Peldetix.Toolbox.Library.MVVM.CommonMessages;

namespace Peldetix.Toolbox.Module.Sequence.ViewModel
{
    internal class MainTabViewModel : ViewModelBase
    {
        #region [ Field ]

        private readonly string id;

        #endregion [ Field ]

        #region [ .Ctor ]

        public MainTabViewModel(string id)
        {
            this.id = id;
            InitializeCommands();
        }

        public MainTabViewModel(string id, IMessenger messenger) : base(messenger)
        {
            this.id = id;
            InitializeCommands();
        }

        #endregion [ .Ctor ]

        #region [ Property ]

        public RelayCommand CloseCommand { get; private set; }

        #endregion [ Property ]

        #region [ Method ]

        #region [ Initialization ]

        private void InitializeCommands()
        {
            // Cleanup runs first, so this instance's messenger registrations are removed before
            // the close message goes out.
            CloseCommand = new RelayCommand(() =>
            {
                Cleanup();
                Messenger.Default.Send(new PluginMessage(id, PluginAction.Close));
            });
        }

        #endregion [ Initialization ]

        #endregion [ Method ]
    }
}
