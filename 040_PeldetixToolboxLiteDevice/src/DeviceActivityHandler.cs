/*
 * Keeps a per-device record of imported entries and the last sync time, stored as XML under the
 * user's roaming application-data folder in Peldetix\TBL, with one file per product string.
 * Constructing with a product string either loads that file, copying its entries and sync time
 * into the new instance, or writes a fresh file from the empty state. GetInstanceAsync runs that
 * constructor, file I/O included, on the thread pool. The parameterless constructor touches no
 * file and leaves fileName null; XmlSerializer uses it when Load deserializes.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Xml.Serialization;

namespace Peldetix.Toolbox.Lite.Device
{
    [Serializable]
    public class DeviceActivityHandler : IDeviceData
    {
        #region Fields

        private const string PELDETIX = "Peldetix";

        private const string TBL = "TBL";

        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly string tblFolderPath;

        private readonly string fileName;

        /// <summary>
        /// Holds the object read by Load; only its ImportedData and LastSyncTime are copied into
        /// this instance.
        /// </summary>
        private DeviceActivityHandler deserializedInstance;

        #endregion Fields

        #region Constructors

        public DeviceActivityHandler()
        {
            var appdata = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            tblFolderPath = Path.Combine(appdata, PELDETIX, TBL);

            ImportedData = new List<ImportEntry>();
        }

        public DeviceActivityHandler(string productString)
            : this()
        {
            // With a null or empty product string, no file is loaded or written and fileName stays
            // null.
            if (!string.IsNullOrEmpty(productString))
            {
                log.Info("Creating activity handler for device: " + productString);
                ProductString = productString;

                // For example, product string P gives %AppData%\Peldetix\TBL\P.xml.
                fileName = Path.Combine(tblFolderPath, ProductString + ".xml");
                CheckFile();
            }
        }

        #endregion Constructors

        #region Methods

        public static Task<DeviceActivityHandler> GetInstanceAsync(string productString)
        {
            // Runs the constructor on the pool, so the load-or-create file access does not block
            // the caller.
            return Task.Run(() => new DeviceActivityHandler(productString));
        }

        public async Task WriteToFileAsync()
        {
            await Task.Run(() => WriteToFile());
        }

        public void WriteToFile()
        {
            log.Info("File not found. Creating new: " + fileName);
            // File.Create truncates an existing file, so each call replaces the whole XML with the
            // current ProductString, ImportedData and LastSyncTime.
            using (FileStream createFileStream = File.Create(fileName))
            {
                XmlSerializer formatter = new XmlSerializer(typeof(DeviceActivityHandler));
                formatter.Serialize(createFileStream, this);
            }
        }

        private void CheckFile()
        {
            if (File.Exists(fileName))
            {
                Load();
            }
            else
            {
                WriteToFile();
            }
        }

        private void Load()
        {
            log.Info("Loading existing file: " + fileName);
            XmlSerializer formatter = new XmlSerializer(typeof(DeviceActivityHandler));

            using (FileStream readFileStream = File.OpenRead(fileName))
            {
                // Deserializing builds a new instance through the parameterless constructor, so
                // reading causes no nested file access.
                deserializedInstance = (DeviceActivityHandler)formatter.Deserialize(readFileStream);
                if (deserializedInstance.ImportedData.Count > 0)
                {
                    // Appends to the list made by the constructor, which is still empty at this
                    // point.
                    ImportedData.AddRange(deserializedInstance.ImportedData);
                }
                // ProductString from the file is not copied; the value passed to the constructor
                // stays.
                LastSyncTime = deserializedInstance.LastSyncTime;
            }
        }

        #endregion Methods

        #region Properties

        public string ProductString { get; set; }

        public List<ImportEntry> ImportedData { get; }

        public DateTime LastSyncTime { get; set; }

        #endregion Properties
    }
}
