/*
 * Turns the driver's XML profile listing into profile guids and per-profile datasets through
 * extension methods on IDriverBase. GetProfileElements parses the GetProfiles output and returns
 * the root's Profiles children. GetProfileGuids yields their non-empty Guid values. ReadAll
 * exports each profile's XML with ExportData and loads it into a TrafoProfilStructure restricted
 * to the table names in tables. Both public methods are iterators, so nothing is read from the
 * device until enumeration, and each enumeration queries the device again.
 */
using log4net;
using Peldetix.DataAdapter;
using Peldetix.Device.Driver.Common;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace Peldetix.Toolbox.Lite.Device
{
    internal static class DeviceDataReader
    {
        #region Fields

        public const string CAPO_HEADER = "CAPOHeader";
        public const string CAPO_RESULTS = "CAPOResult";
        public const string CT_HEADER = "CTHeader";
        public const string CT_RESULTS = "CTResults";
        public const string PROFILES = "Profiles";
        public const string SETUP_TAPS = "SetupTaps";
        public const string TR_HEADER = "TRHeader";
        public const string TR_RESULTS = "TRResults";
        public const string TRAFO_CHECK = "TrafoCheck";
        public const string VECTOR_GROUPS = "VectorGroups";
        public const string VG_RELAIS_CONFIGS = "VGRelaisConfs";
        public const string WINDING_SYSTEM = "WindingSystem";
        public const string WR_HEADER = "WRHeader";
        public const string WR_RESULTS = "WRResults";

        private const string GUID_ELEMENT_NAME = "Guid";

        /// <summary>
        /// Same text as PROFILES, but used to select elements of the profile listing, not dataset
        /// tables.
        /// </summary>
        private const string PROFILE_ELEMENT_NAME = "Profiles";

        private const string PROFILEID_ELEMENT_NAME = "ProfilId";

        private const string TRAFOCHECKID_ELEMENT_NAME = "TrafoCheckId";

        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// All fourteen table names above, passed to XMLParser for every profile.
        /// </summary>
        private static readonly string[] tables = {
            PROFILES,
            WINDING_SYSTEM,
            VECTOR_GROUPS,
            VG_RELAIS_CONFIGS,
            SETUP_TAPS,
            TRAFO_CHECK,
            TR_HEADER,
            TR_RESULTS,
            WR_HEADER,
            WR_RESULTS,
            CT_HEADER,
            CT_RESULTS,
            CAPO_HEADER,
            CAPO_RESULTS
        };

        #endregion Fields

        #region Methods

        /// <summary>
        /// Liste alle Profilguids auf dem Bitti auf
        /// </summary>
        /// <param name="driver">Treiber</param>
        /// <returns>Enumeration aller vorhandenen Profilegids</returns>
        public static IEnumerable<string> GetProfileGuids(this IDriverBase driver)
        {
            var profiles = GetProfileElements(driver);
            foreach (var profileElement in profiles)
            {
                // Elements without a Guid, or with an empty one, are skipped silently here, while
                // ReadAll logs a warning for them.
                string guid = profileElement.Element(GUID_ELEMENT_NAME)?.Value;
                if (!string.IsNullOrEmpty(guid))
                {
                    yield return guid;
                }
            }
        }

        /// <summary>
        /// List all availabel profiles on device and read data to datasets
        /// </summary>
        /// <param name="driver">The driver.</param>
        /// <returns>Enumeration of messung datasets</returns>
        public static IEnumerable<TrafoProfilStructure> ReadAll(this IDriverBase driver)
        {
            log.Info("Reading all data from device " + driver.DeviceName);

            var profiles = GetProfileElements(driver);
            // Count enumerates the already parsed elements; the device is not queried again.
            log.Debug($"Found {profiles.Count()} elements");

            foreach (var profileElement in profiles)
            {
                string guid = profileElement.Element(GUID_ELEMENT_NAME)?.Value;
                log.Debug("Reading element with guid " + guid);

                if (!string.IsNullOrEmpty(guid))
                {
                    string content = null;
                    try
                    {
                        // One export call per profile guid.
                        content = driver.ExportData(guid);
                        if (log.IsDebugEnabled)
                        {
                            log.Debug("guid: " + guid + ", data: " + Environment.NewLine + content);
                        }
                    }
                    catch (XmlException ex)
                    {
                        log.Error(ex);
                        // A failed export ends the whole read: profiles after this one are not
                        // returned, while those already yielded stay with the caller.
                        break;
                    }
                    // An empty export yields nothing for this profile.
                    if (!string.IsNullOrEmpty(content))
                    {
                        log.Info("Reading profile with guid: " + guid + " to dataset...");
                        //Deserialize xml string to dataset
                        byte[] buffer = Encoding.UTF8.GetBytes(content);

                        TrafoProfilStructure ds = new TrafoProfilStructure();

                        using (var mem = new MemoryStream(buffer))
                        {
                            XMLParser.LoadXML(mem, tables, ds);
                        }

                        log.Debug($"Read data to dataset result:{Environment.NewLine} Profiles: {ds.Profiles.Count}");

                        // The full dataset is serialized only when debug logging is on.
                        if (log.IsDebugEnabled)
                        {
                            var sb = new StringBuilder();
                            using (var stringWriter = new StringWriter(sb))
                            {
                                ds.WriteXml(stringWriter);
                            }
                            log.Debug($"Dataset content:{Environment.NewLine}{sb}");
                        }
                        yield return ds;
                    }
                }
                else
                {
                    log.Warn("No profile guid found");
                }
            }
        }

        private static IEnumerable<XElement> GetProfileElements(IDriverBase driver)
        {
            log.Info("Reading data from device: " + driver.DeviceName);

            string profileQuery = driver.GetProfiles();
            log.Debug("Profile query result: " + Environment.NewLine + profileQuery);

            // A malformed listing throws XmlException here, outside the try in ReadAll, so it
            // reaches the caller.
            var root = XDocument.Parse(profileQuery).Root;

            // Only direct children of the root named Profiles are taken.
            return root.Elements(PROFILE_ELEMENT_NAME);
        }

        #endregion Methods
    }
}
