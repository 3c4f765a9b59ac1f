/*
 * Describes one connection target for the profile module: a mode, communication type and
 * identifier, plus an optional COM port, USB device or ATOS name. Every constructor forwards to
 * Set, which derives Key, DisplayName, the USB vendor and product IDs and, for ATOS, a new
 * messenger. The Key setter builds DisplayName from the current Mode, so Mode has to be assigned
 * before any Key. SequenceController looks up the sequence module on each read using id and
 * Controller, and Controller is assigned by callers after construction.
 */
using System;
using GalaSoft.MvvmLight.Messaging;
using Peldetix.Device.Driver.Common;
using LibUsbDotNet;
using Peldetix.Toolbox.Library.Sequence;
using Peldetix.Toolbox.Extensibility;
using Peldetix.Toolbox.Module.Profile.Resources;
using Peldetix.Toolbox.Database.Entities;
using System.Globalization;

namespace Peldetix.Toolbox.Module.Profile.Common
{
    public class ConfigurationParameter : IConfigurationParameter
    {
        /// <summary>
        /// Stored privately and passed to the sequence module in SequenceController; it has no
        /// public getter.
        /// </summary>
        private string id;
        private string key;
        public ConfigurationParameter(ConfigurationMode mode, CommunicationTypes comType, string id, string comPortName, string atosName)
        {
            Set(mode, comType, id, null, comPortName, atosName);
        }

        public ConfigurationParameter(ConfigurationMode mode, CommunicationTypes comType, string id, string comPortName)
        {
            Set(mode, comType, id, null, comPortName, null);
        }

        public ConfigurationParameter(ConfigurationMode mode, CommunicationTypes comType, string id, IUsbDevice usbDeviceInstance, string atosName)
        {
            Set(mode, comType, id, usbDeviceInstance, null, atosName);
        }

        public ConfigurationParameter(ConfigurationMode mode, CommunicationTypes comType, string id, IUsbDevice usbDeviceInstance)
        {
            Set(mode, comType, id, usbDeviceInstance, null, null);
        }

        public ConfigurationParameter(ConfigurationMode mode, CommunicationTypes comType, string id)
        {
            Set(mode, comType, id, null, null, null);
        }

        private void Set(ConfigurationMode mode, CommunicationTypes comType, string id, IUsbDevice usbDeviceInstance, string comPortName, string atosName)
        {
            this.id = id;
            ComPortName = comPortName;
            // NoConnection returns once id and ComPortName are stored, so Mode and
            // CommunicationType keep their default values and only Key and DisplayName get set,
            // from the resource text.
            if (mode == ConfigurationMode.NoConnection)
            {
                Key = StaticUi.NO_CONNECTED_DEVICES;
                return;
            }

            // Only Sequence mode is checked here; a USB device given with it throws before Mode,
            // Key or any device field is set.
            if (mode == ConfigurationMode.Sequence && usbDeviceInstance != null)
            {
                throw new ArgumentException("ATOS or Demo mode cannot contain single usb device");
            }

            // Mode must be set before Key below, because the Key setter reads Mode to decide
            // whether DisplayName gets the ATOS prefix.
            Mode = mode;
            CommunicationType = comType;

            switch (mode)
            {
                case ConfigurationMode.ATOS:
                    Key = atosName;
                    AtosMessengerInstance = new Messenger();
                    break;
                case ConfigurationMode.Sequence:
                    Key = Enum.GetName(typeof(ConfigurationMode), mode);
                    DisplayName = Key;
                    break;
                default:
                    break;

            }

            // A USB device replaces any Key chosen above with its product string; in ATOS mode
            // DisplayName then still carries the prefix.
            if (usbDeviceInstance != null)
            {
                Key = usbDeviceInstance.Info.ProductString;
                VendorId = usbDeviceInstance.Info.Descriptor.VendorID;
                ProductId = usbDeviceInstance.Info.Descriptor.ProductID;
            }

            UsbDeviceInstance = usbDeviceInstance;
        }
        public TrafoCheck TrafoCheckObject { get; set; }
        public string Key
        {
            get
            {
                return key;
            }
            set
            {
                key = value;
                // For an ATOS target with Key "Rig A", DisplayName becomes "[ATOS] Rig A"; every
                // other mode shows Key unchanged.
                if (Mode == ConfigurationMode.ATOS)
                {
                    DisplayName = string.Format(CultureInfo.InvariantCulture, "[ATOS] {0}", Key);
                }
                else
                {
                    DisplayName = value;
                }
            }
        }


        public string DisplayName { get; private set; }

        public string DriverModuleKey { get; set; }

        public ConfigurationMode Mode { get; private set; }
        public CommunicationTypes CommunicationType { get; set; }

        public ISequence SequenceController
        {
            get
            {
                var sequenceModule = Extensibility.ModuleController.Instance.GetModule("sequence");
                // Each read looks the module up again and returns the first element of the object
                // array it gives for id and Controller.
                return (ISequence)((object[])sequenceModule.Value.GetValues(id, Controller))[0];

            }
        }

        public string ComPortName { get; set; }

        public string DeviceName { get; private set; }

        public int VendorId { get; private set; }

        public int ProductId { get; private set; }

        public IUsbDevice UsbDeviceInstance { get; private set; }

        public bool IsAtosSlave { get; set; }

        public string AtosSetupName { get; set; }

        public IMessenger AtosMessengerInstance { get; set; }

        public IModuleController Controller { get; set; }
    }
}
