using System;
using Peldetix.Firmware.WR50.BaseDrivers;

namespace Peldetix.Firmware.WR50.Drivers
{
    #region Digital I/O interface definition
    /// <summary>
    /// Wrapper over the base digital IO driver. One instance is shared through GetInstance.
    /// </summary>
    public class DigitalIO
    {
        #region internals
        // Driver Reference:
        private Peldetix.Firmware.WR50.BaseDrivers.DigitalIO _driver;
        // This Class:
        private static DigitalIO _this = null;
        #endregion

        #region constructors
        private DigitalIO()
        {
            _driver = new Peldetix.Firmware.WR50.BaseDrivers.DigitalIO();
        }
        ~DigitalIO()
        {
            _driver = null;
        }

        #endregion

        /// <summary>
        /// Reads the three board pins: all high gives 1.0, Board1 and Board2 high with Board3 low
        /// gives 2.0, any other combination gives 0.0.
        /// </summary>
        public Version GetBaseBoardVersion()
        {
            bool Board1 = GetPort(DigitalIOPort.Board1);
            bool Board2 = GetPort(DigitalIOPort.Board2);
            bool Board3 = GetPort(DigitalIOPort.Board3);
            if (Board1)
                if (Board2)
                    if (Board3)
                        return new Version(1, 0);
            if (Board1)
                if (Board2)
                    if (Board3 == false)
                        return new Version(2, 0);
            return new Version(0, 0);
        }

        /// <summary>
        /// returns the driver instance for the digital io board
        /// </summary>
        /// <returns></returns>
        public static DigitalIO GetInstance()
        {
            // Created on first use; there is no locking, so the first call should come from a
            // single thread.
            if (_this == null) _this = new DigitalIO();

            return _this;
        }

        /// <summary>
        /// reads a port value and return the pin value
        /// </summary>
        /// <param name="Port">Port to read</param>
        /// <returns>return the pin value</returns>
        public bool GetPort(DigitalIOPort Port)
        {
            byte P = _driver.ReadPort(GetPortIndex(Port));
            return ((P & (byte)GetPortValue(Port)) > 0);
        }

        /// <summary>
        /// returns the portindex of the DigitalIOPort
        /// </summary>
        /// <param name="Port">Port to query</param>
        /// <returns>Byte-pos</returns>
        private int GetPortIndex(DigitalIOPort Port)
        {
            if ((UInt32)Port <= (UInt32)255)
                return 0;
            if ((UInt32)Port <= (UInt32)65535)
                return 1;
            return 2;
        }

        /// <summary>
        /// converts the DigitalIOPort to its byte value
        /// </summary>
        /// <param name="Port">Port</param>
        /// <returns>Value</returns>
        private byte GetPortValue(DigitalIOPort Port)
        {
            int Index = GetPortIndex(Port);

            // Shifts the port's bit into its own byte, for example Board1 0x040000 has index 2 and
            // gives mask 0x04.
            return (byte)((UInt32)Port >> (Index * 8));
        }

        /// <summary>
        /// Width output pin Backlight
        /// Backlight on, if corr. Pin Low
        /// </summary>
        /// <param name="On">ON/OFF</param>
        public void SetBacklight(bool On)
        {
            // The backlight pin is active low, so On writes false.
            SetPort(DigitalIOPort.Backlight, !On);
        }
        public void SetBacklightOff()
        {
            SetPort(DigitalIOPort.Backlight, true);
        }
        public void SetBacklightOn()
        {
            SetPort(DigitalIOPort.Backlight, false);
        }

        /// <summary>
        /// Width output pin flash
        /// high power flash 15ms, if corr. PIN high
        /// for flash, Interface-pin have to be high also
        /// </summary>
        /// <param name="On">On/off</param>
        public void SetFlash(bool On)
        {
            SetPort(DigitalIOPort.Flash, On);
        }
        public void SetFlashOff()
        {
            SetPort(DigitalIOPort.Flash, false);
        }
        public void SetFlashOn()
        {
            SetPort(DigitalIOPort.Flash, true);
        }

        /// <summary>
        /// Width Pin Interface
        /// measurement inputs enabled, if corr. LOW
        /// (interface measurement via photocell and prespont)
        /// </summary>
        /// <param name="On">set on or off</param>
        public void SetInterface(bool On)
        {
            SetPort(DigitalIOPort.Interface, On);
        }
        public void SetInterfaceOff()
        {
            SetPort(DigitalIOPort.Interface, false);
        }
        public void SetInterfaceOn()
        {
            SetPort(DigitalIOPort.Interface, true);
        }

        /// <summary>
        /// sets on output port to the specific value
        /// </summary>
        /// <param name="Port">the port to use here</param>
        /// <param name="Value">and the value</param>
        public void SetPort(DigitalIOPort Port, bool Value)
        {
            byte V;
            int i = GetPortIndex(Port);
            // Read-modify-write so the other pins sharing this byte keep their state.
            byte P = _driver.ReadPort(i);

            if (Value)
                V = (byte)(P | GetPortValue(Port));
            else
                V = (byte)(P & (0xFF ^ GetPortValue(Port)));

            _driver.WritePort(i, V);
        }
    }
    #endregion

    /// <summary>
    /// Each value is a single bit placed in the byte of the driver port it belongs to; see
    /// GetPortIndex.
    /// </summary>
    public enum DigitalIOPort : uint
    { 
        Backlight   = 0x000080, 
        Interface   = 0x000001, 
        Flash       = 0x000002, 
        Board3      = 0x010000,
        Board2      = 0x020000,
        Board1      = 0x040000 
    }
}
