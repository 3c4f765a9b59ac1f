/*
 * Event arguments for a USB plug change. The first constructor keeps the LibUsbDotNet device and
 * leaves the name, serial and id properties at their defaults. The second sets those five
 * properties directly and leaves the device field null.
 */
using System;
using LibUsbDotNet.Main;

namespace Peldetix.Device.Driver.Usb
{
    /// <summary>
    /// Angaben zum USB Ger?t
    /// </summary>
    public class UsbEventArgs : EventArgs
    {
        private readonly LibUsbDotNet.IUsbDevice device;
        public UsbEventArgs(LibUsbDotNet.IUsbDevice device)
        {
            this.device = device;
        }
        public UsbEventArgs(string fullName, string name, string serial, int vendorID, int productID)
        {
            this.FullName = fullName;
            this.Name = name;
            this.Serial = serial;
            this.VendorID = vendorID;
            this.ProductID = productID;
        }

        public string FullName { get; private set; }
        public string Name { get; private set; }
        public string Serial { get; private set; }
        public int VendorID { get; private set; }
        public int ProductID { get; private set; }
    }
}
