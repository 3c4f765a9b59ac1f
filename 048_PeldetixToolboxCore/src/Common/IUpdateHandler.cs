/*
 * Declares the update sequence: load the online update data first, then check for a newer
 * application build, start its updater, or look for other downloads.
 */
namespace Peldetix.Toolbox.Core.Common
{
    internal interface IUpdateHandler
    {
        #region Methods

        bool CheckForApplicationUpdates(bool autoStart, UpdateType updateType, bool checkOtherUpdatesOnCancel);

        string ErrorMessage { get; }

        void CheckOtherUpdates();

        void StartApplicationUpdate(string serverFilename, string fileUrl);

        bool LoadOnlineUpdateData();

        #endregion Methods

        #region Properties

        bool IsApplicationUpdateCanceled { get; }

        #endregion Properties
    }
}
