/*
 * Holds the identity of the connected device. The serial number setter clamps the number to six
 * digits and keeps the printable form strSN in step with it.
 */
using System;
using Peldetix.Library.TR.Devices;

namespace Peldetix.Library.TR
{
    /// <summary>
    /// Class for the management of equipment data. Component of DeviceParameter
    /// </summary>
    public class Equipment
    {

        public TRTypes TRType;
        public string DeviceName;
        public float VersFW;
        private int _iSN;
        public string strSN;

        public Equipment()
        {
            this.TRType = TRTypes.NoDevice;
            this.VersFW = 0F;
            this.iSN = 999999;
            this.DeviceName = "No";
        }
        public int iSN 
        { 
            get
            {
                return _iSN;
            } 
            set
            {
                // Clamps to 100000..999999 before formatting. 42 becomes 100000, shown as
                // "100-000". The sim's 302099 is shown as "302-099".
                _iSN = Math.Min(Math.Max(value, 100000), 999999);
                this.strSN = iSN.ToString().Insert(3, "-");
            }
        }
    }
}
