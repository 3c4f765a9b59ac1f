/*
 * Marks a driver class as an MEF export of IDriver. Through MetadataAttribute it also publishes
 * the public properties as export metadata keyed by property name, which DriverManager reads
 * through IDriverMetadata. Key is the value that the manager's lookups and duplicate check use;
 * the other properties only describe the driver.
 */
#region Using directives
using System;
using System.ComponentModel.Composition;
#endregion
namespace Peldetix.Device.Driver
{
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class DriverMetadataAttribute : ExportAttribute
    {
        #region Constructors
        /// <summary>
        /// Every argument is required and stored unchanged; nothing is validated, and Date and
        /// Version stay plain strings.
        /// </summary>
        public DriverMetadataAttribute(string name, string version, string date, string manufacturer, bool isSupportingSerialPort, bool isSupportingUSB, int vendorId, int productId, string remarks, string key)
            : base(typeof(IDriver))
        {
            Name = name;
            Version = version;
            Date = date;
            Manufacturer = manufacturer;
            IsSupportingSerialPort = isSupportingSerialPort;
            IsSupportingUSB = isSupportingUSB;
            VendorID = vendorId;
            ProductID = productId;
            Remarks = remarks;
            Key = key;
        }
        #endregion

        #region Properties
        public string Date { get; set; }
        public bool IsSupportingSerialPort { get; set; }
        public bool IsSupportingUSB { get; set; }
        public string Key { get; set; }
        public string Manufacturer { get; set; }
        public string Name { get; set; }
        public int ProductID { get; set; }
        public string Remarks { get; set; }
        public int VendorID { get; set; }
        public string Version { get; set; }
        #endregion
    }
}
