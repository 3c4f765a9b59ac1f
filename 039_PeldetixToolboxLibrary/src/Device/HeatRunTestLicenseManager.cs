/*
 * Stores heat-run-test licenses in the current user's registry under REG_KEY, one binary value per
 * license. Each value is named by the encrypted serial text and holds the BinaryFormatter bytes of
 * the license. Reads go through DeserializeLicense, whose binder accepts only the
 * HeatRunTestLicense type. GetLicense discards any record whose Id is not this machine's and
 * user's LicenseId. Add and Remove build on GetLicense, so only records that pass that check count
 * as present, and the class is reached through the lazily created Instance singleton.
 */
namespace Peldetix.Toolbox.Library.Device
{
    #region Type definitions

    using Data;
    using log4net;
    using Microsoft.Win32;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.Security.Principal;

    public class HeatRunTestLicenseManager : IHeatRunTestLicenseManager
    {
        #region Fields

        private static readonly object mLock = new object();
        private static readonly ILog log = LogManager.GetLogger(typeof(HeatRunTestLicenseManager));
        /// <summary>
        /// Marked volatile so the unlocked first check in Instance sees a fully published object,
        /// while mLock guards its creation.
        /// </summary>
        private static volatile IHeatRunTestLicenseManager instance;
        public const string REG_KEY = @"Software\Peldetix\T-BasePro\HRT";

        #endregion

        #region Properties

        public static string LicenseId { get; private set; }

        #endregion

        #region Type constructors

        static HeatRunTestLicenseManager()
        {
            // Combines the machine name with the current Windows user's SID, e.g.
            // PC01{S-1-5-21-...}, so a stored license only matches on the same machine and
            // account.
            LicenseId = Environment.MachineName + "{" + WindowsIdentity.GetCurrent().User + "}";
        }
        #endregion

        #region Instance constructors
        private HeatRunTestLicenseManager()
        { }
        #endregion

        #region Factory properties

        public static IHeatRunTestLicenseManager Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (mLock)
                    {
                        if (instance == null)
                        {
                            instance = new HeatRunTestLicenseManager();
                        }
                    }
                }

                return instance;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns every stored value, not only this machine's, because it skips the LicenseId
        /// check. An entry that fails to deserialize shows up as null.
        /// </summary>
        public ICollection<IHeatRunTestLicense> GetLicenseCollection()
        {
            return (from license in ReadValues()
                    select DeserializeLicense(license.Value)).ToList();
        }

        public IHeatRunTestLicense GetLicense(int serial)
        {
            IHeatRunTestLicense license;

            // CreateSubKey opens the key and creates it if absent, so lookups work before any
            // license has been written.
            using (var subKey = Registry.CurrentUser.CreateSubKey(REG_KEY))
            {
                var encryptedSerial = Security.Encrypt(serial.ToString(CultureInfo.InvariantCulture));
                var buffer = (byte[])subKey.GetValue(encryptedSerial);

                license = null;
                if (buffer != null)
                {
                    license = DeserializeLicense(buffer);
                }
            }

            // Null comes back when no value exists, when the bytes fail to deserialize, or when
            // the Id belongs to another machine or user.
            if (license != null && license.Id.Equals(LicenseId, StringComparison.Ordinal))
            {
                return license;
            }

            return null;
        }

        public IHeatRunTestLicense GetLicense(string serial)
        {
            var buffer = new System.Text.StringBuilder();
            // Keeps only numeric characters, so "HRT-12 34" becomes 1234. No digits, or a number
            // past int range, gives null, and a null serial makes Where throw.
            buffer.Append(serial.Where(c => char.IsNumber(c)).ToArray());

            IHeatRunTestLicense license = null;
            if (buffer.Length > 0 && int.TryParse(buffer.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var number))
            {
                license = GetLicense(number);
            }

            return license;
        }

        public void Add(IHeatRunTestLicense license)
        {
            if (license != null)
            {
                // Only an existing license that passes GetLicense's Id check can block or be
                // replaced. A value under the same name that fails the check is simply overwritten
                // by SetValue.
                var licenceAlreadyPresent = GetLicense(license.Serial);
                if (licenceAlreadyPresent != null)
                {
                    if (licenceAlreadyPresent.IsPermanent)
                    {
                        // Cannot override a permanent license
                        return;
                    }
                    else
                    {
                        // Override license
                        Remove(licenceAlreadyPresent.Serial);
                    }
                }

                var encryptedSerial = Security.Encrypt(license.Serial.ToString(CultureInfo.InvariantCulture));
                byte[] buffer = SerializeLicense(license);
                WriteValue(encryptedSerial, buffer);
                // The log entry is written only after the write, so a blocked permanent license
                // leaves no log entry.
                log.Info($"New HRT license(S/N: {license.Serial} |duration: {license.Duration})");
            }
        }

        public void Remove(int serial)
        {
            // Deletes only a license visible through GetLicense, so values with another LicenseId
            // or unreadable bytes stay in place. The second lookup confirms the deletion before
            // anything is logged.
            if (GetLicense(serial) != null)
            {
                using (var subKey = Registry.CurrentUser.CreateSubKey(REG_KEY))
                {
                    var encryptedSerial = Security.Encrypt(serial.ToString(CultureInfo.InvariantCulture));
                    subKey.DeleteValue(encryptedSerial);
                    if (GetLicense(serial) == null)
                    {
                        log.Info($"Removed HRT licence, S/N: {serial}");
                    }
                }
            }
        }

        private static void WriteValue(string name, byte[] buffer)
        {
            using (var subKey = Registry.CurrentUser.CreateSubKey(REG_KEY))
            {
                subKey.SetValue(name, buffer, RegistryValueKind.Binary);
            }
        }

        private static IDictionary<string, byte[]> ReadValues()
        {
            var values = new Dictionary<string, byte[]>();

            using (var subKey = Registry.CurrentUser.CreateSubKey(REG_KEY))
            {
                foreach (var valueName in subKey.GetValueNames())
                {
                    var buffer = (byte[])subKey.GetValue(valueName);
                    // Value names are decrypted into dictionary keys; if two names decrypt to the
                    // same text, Add throws ArgumentException.
                    var decryptedSerial = Security.Decrypt(valueName);

                    values.Add(decryptedSerial, buffer);
                }
            }
            return values;
        }

        private static byte[] SerializeLicense(IHeatRunTestLicense licence)
        {
            byte[] buffer = null;
            var serializer = new BinaryFormatter();

            using (var stream = new MemoryStream())
            {
                serializer.Serialize(stream, licence);
                buffer = stream.GetBuffer();
            }

            return buffer;
        }

        private static IHeatRunTestLicense DeserializeLicense(byte[] buffer)
        {
            IHeatRunTestLicense license = null;
            // The binder refuses every type name except HeatRunTestLicense's full name. The
            // resulting SerializationException is caught below, logged and turned into a null
            // result.
            var serializer = new BinaryFormatter { Binder = new LicenseSerializationBinder() };

            using (var stream = new MemoryStream(buffer))
            {
                try
                {
                    license = (HeatRunTestLicense)serializer.Deserialize(stream);
                }
                catch (SerializationException sex)
                {
                    log.Error(sex.Message, sex);
                }
            }

            return license;
        }

        private sealed class LicenseSerializationBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (typeName == typeof(HeatRunTestLicense).FullName)
                {
                    return typeof(HeatRunTestLicense);
                }

                throw new SerializationException("Unexpected type in license data: " + typeName);
            }
        }
        #endregion
    }
    #endregion
}
