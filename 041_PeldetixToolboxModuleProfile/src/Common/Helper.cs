using Peldetix.Device.Driver.Helpers;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using LibUsbDotNet.LibUsb;
using Peldetix.Device.Driver.InformationHandling;
using Peldetix.Toolbox.Library.MVVM.CommonMessages;
using GalaSoft.MvvmLight.Messaging;
using LibUsbDotNet;
using Peldetix.Device.Driver.Common;

namespace Peldetix.Toolbox.Module.Profile.Common
{
    /// <summary>
    /// Static registry of open controllers plus input validation and USB lookup helpers. The state
    /// is shared process-wide.
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// Creates the main underlying objects for processing measurements.
        /// </summary>
        public static void Initialize()
        {
            // Initialize must run first. CreateControllerInstance and CanCloseControllers do not
            // check for null and would throw.
            if (ControllerObjectCollection == null)
            {
                ControllerObjectCollection = new List<IModuleController>();
            }
        }

        /// <summary>
        /// Gets or sets the collection of all opened measurement controllers.
        /// </summary>
        private static List<IModuleController> ControllerObjectCollection { get; set; }

        /// <summary>
        /// Creates a new measurement controller.
        /// </summary>
        /// <param name="profile">The current selected <see cref="Profile"/>.</param>
        /// <param name="id">The identifier.</param>
        /// <param name="mode">The <see cref="NavigationAction"/>.</param>
        public static void CreateControllerInstance(Database.Entities.Profile profile, string id,
                                                    NavigationAction mode)
        {
            // Nothing stops a second controller with the same id. Lookups then return the first
            // match.
            ControllerObjectCollection.Add(new ModuleController(profile, id, mode));
        }

        /// <summary>
        /// Removes a measurement controller.
        /// </summary>
        /// <param name="id">The id of the measurement controller.</param>
        public static void RemoveControllerInstance(string id)
        {
            if (InstanceExists(id))
            {
                // Removes only the first controller whose id matches.
                ControllerObjectCollection.Remove(GetControllerInstance(id));
            }
        }

        /// <summary>
        /// Checks if a controller instance exists.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>
        /// <c>True</c> if exists, <c>false</c> if not.
        /// </returns>
        public static bool InstanceExists(string id)
        {
            // Calls Equals on each CurrentId, so a controller whose id is null throws here.
            return ControllerObjectCollection != null && ControllerObjectCollection.Count(h => h.CurrentId.Equals(id)) > 0;
        }

        /// <summary>
        /// Gets an existing controller instance.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns></returns>
        public static IModuleController GetControllerInstance(string id)
        {
            return ControllerObjectCollection != null ? ControllerObjectCollection.FirstOrDefault(h => h.CurrentId.Equals(id)) : null;
        }

        /// <summary>
        /// Checks whether all controllers can be closed or not.
        /// </summary>
        /// <returns></returns>
        public static bool CanCloseControllers()
        {
            // With no open controllers this returns true.
            return ControllerObjectCollection.All(x => x.CanClose());
        }



        /// <summary>
        /// Checks the whether the provided string represents a valid integer.
        /// </summary>
        /// <param name="arg">The argument to test.</param>
        /// <returns>
        /// <c>True</c> if integer, <c>false</c> if not.
        /// </returns>
        public static bool IsInt(string arg)
        {
            return int.TryParse(arg, NumberStyles.Integer, CultureInfo.InvariantCulture, out _);
        }

        /// <summary>
        /// Checks whether the provided string is part of the range of the given
        /// minimal and maximal values.
        /// </summary>
        /// <param name="minimalValue">The minimal value.</param>
        /// <param name="maximalValue">The maximal value.</param>
        /// <param name="actual">The current value provided as string.</param>
        /// <returns>
        /// <c>True</c> if is part of range, <c>false</c> if not.
        /// </returns>
        public static bool CheckRange(int minimalValue, int maximalValue, string actual)
        {
            var result = true;

            // Both bounds are inclusive. NumberStyles.Integer allows a sign and surrounding
            // whitespace. With min 1 and max 33, "33" and " 1" pass, while "34" and "1.0" fail.
            if (!int.TryParse(actual, NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) || value > maximalValue || value < minimalValue)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Checks whether the correct inputs are made or not.
        /// </summary>
        /// <param name="valueFirst">The first value ("first" of the first and last value).</param>
        /// <param name="valueLast">The last value ("last" of the first and last value).</param>
        /// <returns>A descriptive string if an error occurs, <c>null</c> if no error has occured.</returns>
        public static string CheckFirstAndLastTapSummary(string valueFirst, string valueLast)
        {
            string result = null;

            // An unparsed value leaves its variable at 0. Later checks overwrite this message, so
            // only the last error is returned.
            if (!int.TryParse(valueFirst, NumberStyles.Integer, CultureInfo.InvariantCulture, out var first))
            {
                 result = string.Format("{0} cannot be represented as Int32", valueFirst);
            }
            if (!int.TryParse(valueLast, NumberStyles.Integer, CultureInfo.InvariantCulture, out var last))
            {
                result = string.Format("{0} cannot be represented as Int32", valueLast);
            }
            // The count is inclusive. For example, first 1 with last 99 gives 99 and passes, while
            // first 1 with last 100 gives 100 and is rejected.
            if (last - first + 1 >= 100)
            {
                result = "First and Last tap summary cannot exceed 100";
            }

            // The order rule is checked only when no earlier message was set.
            if (string.IsNullOrEmpty(result))
            {
                if (first > last)
                {
                    result = "First ≤ Last";
                }
            }

            return result;
        }

        /// <summary>
        /// Checks the summary.
        /// </summary>
        /// <param name="values">The array of values: Ph1 First, Ph1 Last, Ph2 First, Ph2 Last, Ph3 First, and Ph3 Last.</param>
        /// <returns>The error message</returns>
        /// <exception cref="System.ArgumentException">'values', Invalid parameter lenght</exception>
        /// <exception cref="System.FormatException"> not be represented as Int32</exception>
        public static string CheckSummary(params string[] values)
        {
            // Expected order is Ph1 First, Ph1 Last, Ph2 First, Ph2 Last, Ph3 First, Ph3 Last. Any
            // other count throws.
            if (values.Length != 6)
            {
                throw new ArgumentException("'values', Invalid parameter lenght", "values");
            }

            string summary = null;
            var intValues = new int[values.Length];

            for (var i = 0; i < values.Length; i++)
            {
                if (!int.TryParse(values[i], NumberStyles.Integer, CultureInfo.InvariantCulture, out var parsedNumber))
                {
                    throw new FormatException(string.Format("{0} cannot be represented as Int32", values[i]));
                }
                else intValues[i] = parsedNumber;
            }
            // Total combinations are the product of the three inclusive phase spans. For example,
            // 1..10, 1..10 and 1..6 give 10 × 10 × 6 = 600, which exceeds 500.
            if ((intValues[1] - intValues[0] + 1) * (intValues[3] - intValues[2] + 1) * (intValues[5] - intValues[4] + 1) > 500)
            {
                summary = "∑ all taps ≤ 500";
            }

            return summary;
        }

        /// <summary>
        /// Handler for the driver messages. Each message type is forwarded to the console
        /// and, where needed, shown as popup.
        /// </summary>
        /// <param name="messengerInstance">The messenger instance.</param>
        /// <param name="e">The driver message.</param>
        public static void DriverMessageHandler(IMessenger messengerInstance, DeviceMessageEventArgs e)
        {
            // Errors and warnings both reach the console with a STATUS prefix, and only errors add
            // a popup. The last four types, and any type not listed, produce nothing.
            switch (e.MessageType)
            {
                case DeviceMessageType.Error:
                    messengerInstance.Send(new ConsoleMessage(MessageCollection.FormatStatusMessage(e.Message)));
                    messengerInstance.Send(new PopupMessage(MessageType.Error, e.Message));
                    break;
                case DeviceMessageType.Warning:
                    messengerInstance.Send(new ConsoleMessage(MessageCollection.FormatStatusMessage(e.Message)));
                    break;
                case DeviceMessageType.Action:
                    messengerInstance.Send(new ConsoleMessage(MessageCollection.FormatActionMessage(e.Message)));
                    break;
                case DeviceMessageType.Store:
                    messengerInstance.Send(new ConsoleMessage(MessageCollection.FormatWarningMessage(e.Message)));
                    messengerInstance.Send(new PopupMessage(MessageType.Warning, e.Message));
                    break;
                case DeviceMessageType.User:
                    messengerInstance.Send(new ConsoleMessage(MessageCollection.FormatInformationMessage(e.Message)));
                    messengerInstance.Send(new PopupMessage(MessageType.Information, e.Message));
                    break;
                case DeviceMessageType.Information:
                case DeviceMessageType.Statistics:
                case DeviceMessageType.Channel:
                case DeviceMessageType.InfoSparks:
                    break;
            }
        }

        /// <summary>
        /// Gets the configuration mode the device is supporting.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <returns></returns>
        public static ConfigurationMode GetConfigurationModeForDevice(IUsbDevice device)
        {
            // Prefixes are matched case-insensitively, and the first match wins. A product name
            // with none of these prefixes yields None, and a null product name throws.
            var productName = device.Info.ProductString;
            ConfigurationMode configurationMode = ConfigurationMode.None;

            if (productName.StartsWith("tr", StringComparison.OrdinalIgnoreCase))
            {
                configurationMode = ConfigurationMode.TurnRatio;
            }
            else if (productName.StartsWith("wr", StringComparison.OrdinalIgnoreCase))
            {
                configurationMode = ConfigurationMode.WindingResistance;
            }
            else if (productName.StartsWith("ct", StringComparison.OrdinalIgnoreCase))
            {
                configurationMode = ConfigurationMode.CT;
            }
            else if(productName.StartsWith("capo", StringComparison.OrdinalIgnoreCase))
            {
                configurationMode = ConfigurationMode.CAPO;
            }

            return configurationMode;
        }

        /// <summary>
        /// Compares a string with a number.
        /// </summary>
        /// <param name="str">The string.</param>
        /// <param name="nr">The number.</param>
        /// <returns></returns>
        public static bool CompareStringAndInt(string str, int nr)
        {
            // Collects every digit wherever it appears and joins them. For example, "TR-1a2"
            // compares 12 against nr.
            var sb = new StringBuilder();
            foreach (var c in str)
            {
                if (char.IsNumber(c))
                {
                    sb.Append(c);
                }
            }

            var containingNumber = sb.ToString();

            // A string with no digits never matches, even when nr is 0.
            if (containingNumber.Length < 1)
            {
                return false;
            }

            return int.Parse(containingNumber, CultureInfo.InvariantCulture) == nr;
        }

        /// <summary>
        /// Gets the device with a matching serial number.
        /// </summary>
        /// <param name="serial">The serial.</param>
        /// <returns></returns>
        public static IUsbDevice GetDeviceWithSerial(string serial)
        {
            // Product strings must contain a comma, and the part after the first comma is taken as
            // the serial. A registered device without a comma throws IndexOutOfRangeException. The
            // first matching device is returned, or null if none matches.
            foreach (LibUsbRegistry registry in UsbDevice.AllDevices.OfType<LibUsbRegistry>().ToList())
            {
                var id = DriverHelper.GetValidSerialNumber(registry.Device.Info.ProductString.Split(',')[1].Trim());
                var nr = DriverHelper.GetValidSerialNumber(serial);

                if (id == nr)
                {
                    return (IUsbDevice)registry.Device;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the global settings.
        /// </summary>
        public static Properties.Settings SettingsObj
        {
            get
            {
                // Created lazily on first access and then shared by all callers.
                if (SharedSettingsObj == null)
                {
                    SharedSettingsObj = new Properties.Settings();
                }

                return SharedSettingsObj;
            }
        }

        private static Properties.Settings SharedSettingsObj { get; set; }

        /// <summary>
        /// Checks all all members for their free state (opened)
        /// </summary>
        /// <param name="memberCollection">The collection to check.</param>
        /// <returns></returns>
        public static bool AllAtosMemberAreFree(this ICollection<Toolbox.Database.Entities.AtosMember> memberCollection)
        {
            // Returns false if any member's device is already in use. Only the first busy member
            // is named in the error dialog.
            var ret = memberCollection.All(member => ConnectionManager.Instance.IsFree(member.Device.Serial));

            if (ret == false)
            {
                var firstConnected = memberCollection.First(a => ConnectionManager.Instance.IsFree(a.Device.Serial) == false);
                var msg = string.Format(CultureInfo.InvariantCulture, Resources.StaticUi.ERROR_CONNECTING_WITH_DEVICE_MESSAGE, firstConnected.Device.Type, firstConnected.Device.Name, firstConnected.Device.Serial);

                Messenger.Default.Send(new Library.MVVM.Extended.ErrorDialogMessage(msg, null));
            }

            return ret;
        }


    }
}
