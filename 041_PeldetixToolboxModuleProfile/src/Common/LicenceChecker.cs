/*
 * Validates licence information for a measurement controller and reports each problem over the
 * controller's messenger. Check and CheckAtos return false only for blocking faults, after writing
 * an ERROR console line and showing a modal error box. Licences close to expiry instead log a
 * WARNING line, and once seven or fewer days remain they also get a warning popup.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using Peldetix.Device.Driver.InformationHandling;
using Peldetix.Toolbox.Library.MessageHandling;
using System.Text;
using GalaSoft.MvvmLight.Messaging;

namespace Peldetix.Toolbox.Module.Profile.Common
{
    internal static class LicenceChecker
    {
       /// <summary>
       /// Returns false only when the info is null or RemoteToolbox is missing or false. Every
       /// firmware outcome, including an expired one, still returns true after its message is sent.
       /// </summary>
       public static bool Check(IMeasurementController controller, ILicenseInfo licenceInfoObject)
        {
            var messenger = controller.ControllerMessenger;
            #region General licence check
            if (licenceInfoObject == null || !licenceInfoObject.RemoteToolbox.HasValue)
            {
                SendToolboxLicenceExpired(messenger);
                return false;
            }


            if (!licenceInfoObject.RemoteToolbox.Value)
            {
                SendToolboxLicenceExpired(messenger);
                return false;
            }
            
            // The firmware branches below chain onto this if, so they run only when more than 14
            // remote days remain. For example, RemoteRemaining 10 with FirmwareRemaining 0 yields
            // only the remote warning.
            if (licenceInfoObject.RemoteRemaining <= 14)
            {
                SendToolboxLicenceExpireWarning(messenger, licenceInfoObject.RemoteRemaining);
            }
            #endregion

            #region Firmware licence check
            else if (!licenceInfoObject.Fimware.HasValue)
            {
                SendFirmwareLicenceExpired(messenger);
            }
            else if (licenceInfoObject.FirmwareRemaining.HasValue && licenceInfoObject.FirmwareRemaining.Value < 1)
            {
                // A FirmwareRemaining of zero or less counts as expired. A null FirmwareRemaining
                // skips both this branch and the warning branch.
                SendFirmwareLicenceExpired(messenger);
            }
            else if (licenceInfoObject.FirmwareRemaining.HasValue && licenceInfoObject.FirmwareRemaining.Value <= 14)
            {
                SendFirmwareLicenceExpireWarning(messenger, licenceInfoObject.FirmwareRemaining.Value);
            }
            #endregion

            return true;
        }


       /// <summary>
       /// Fails on the first null entry or the first entry with no Atos value. Otherwise it warns
       /// once per licence with 14 or fewer days left, so one call can send several warnings.
       /// </summary>
       public static bool CheckAtos(IMeasurementController controller, Collection<ILicenseInfo> licenceInfoCollection)
       {
           var messenger = controller.ControllerMessenger;
           #region Atos licence check

           var list = new List<ILicenseInfo>(licenceInfoCollection);

           if (!list.TrueForAll(d => d != null))
           {
               SendAtosLicenceExpired(messenger);
               return false;
           }

           foreach (var license in list)
           {
               if (license.Atos == null || license.Atos.HasValue == false)
               {
                   SendAtosLicenceExpired(messenger);
                   return false;
               }
               
               // AtosRemaining is nullable, and a null compares as false here, so no warning is
               // sent and .Value below is reached only when a value exists.
               if (license.AtosRemaining <= 14)
               {

                   SendAtosLicenceExpireWarning(messenger, license.AtosRemaining.Value);
               }

           }

           #endregion

           return true;
       }

        #region Private methods

        /// <summary>
        /// Always logs the day count, and adds a popup only at 7 days or fewer: 10 gives only a
        /// console line, while 5 gives both, with the popup reusing the console text.
        /// </summary>
        private static void SendToolboxLicenceExpireWarning(IMessenger messenger, int dayCount)
       {
            var message = string.Format(CultureInfo.InvariantCulture, "WARNING: remote license {0} days left", dayCount);
            messenger.Send(new ConsoleMessage(message));

            if (dayCount <= 7)
            {
                StringBuilder popupMessage = new StringBuilder();

                popupMessage.AppendFormat(CultureInfo.InvariantCulture, Resources.StaticUi.REMOTE_LIZENZ_EXPIRE_WARNING, dayCount);
                messenger.Send(new PopupMessage(MessageType.Warning, message));
            }

        }

        /// <summary>
        /// Unlike the warnings, the error box is shown directly through MessageBoxFactory instead
        /// of being sent on the messenger.
        /// </summary>
        private static void SendToolboxLicenceExpired(IMessenger messenger)
        {
            messenger.Send(new ConsoleMessage("ERROR: invalid license"));
            MessageBoxFactory.ShowError(Resources.StaticUi.REMOTE_LIZENZ_EXPIRED);
        }

        private static void SendAtosLicenceExpireWarning(IMessenger messenger, int dayCount)
        {
            var message = string.Format(CultureInfo.InvariantCulture, "WARNING: atos license {0} days left", dayCount);
            messenger.Send(new ConsoleMessage(message));


            if (dayCount <= 7)
            {
                StringBuilder popupMessage = new StringBuilder();

                popupMessage.AppendFormat(CultureInfo.InvariantCulture, Resources.StaticUi.REMOTE_ATOS_LICENCE_EXPIRE_WARNING, dayCount);
                messenger.Send(new PopupMessage(MessageType.Warning, message));
            }

        }

        private static void SendAtosLicenceExpired(IMessenger messenger)
        {
            messenger.Send(new ConsoleMessage("ERROR: one or more invalid licenses"));
            MessageBoxFactory.ShowError(Resources.StaticUi.REMOTE_ATOS_LICENCE_EXPIRED);
        }

        /// <summary>
        /// Writes the same console text as the toolbox expiry, so only the error box tells the two
        /// cases apart.
        /// </summary>
        private static void SendFirmwareLicenceExpired(IMessenger messenger)
        {
            messenger.Send(new ConsoleMessage("ERROR: invalid license"));
            MessageBoxFactory.ShowError(Resources.StaticUi.FIRMWARE_LICENCE_EXPIRED);
        }

        private static void SendFirmwareLicenceExpireWarning(IMessenger messenger, int dayCount)
        {
            var message = string.Format(CultureInfo.InvariantCulture, "WARNING: firmware license {0} days left", dayCount);

            messenger.Send(new ConsoleMessage(message));

            if (dayCount <= 7)
            {
                StringBuilder popupMessage = new StringBuilder();

                popupMessage.AppendFormat(CultureInfo.InvariantCulture, Resources.StaticUi.FIRMWARE_LICENCE_EXPIRE_WARNING, dayCount);

                messenger.Send(new PopupMessage(MessageType.Warning, message));
            }

        }
        #endregion
    }
}
