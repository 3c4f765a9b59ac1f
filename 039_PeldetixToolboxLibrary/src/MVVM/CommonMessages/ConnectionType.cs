namespace Peldetix.Toolbox.Library.MVVM.CommonMessages
{
    /// <summary>
    /// Interface of a device connection; Usb/UsbType and SerialType are names of USB and Serial.
    /// </summary>
    public enum ConnectionType
    {
        None,
        USB,
        Usb = USB,
        UsbType = USB,
        Serial,
        SerialType = Serial
    }
 
}
