/*
 * Profile is a Template plus a serial number and a free type string. The copy constructor chains
 * through the Template-and-serial constructor, so the template part and the serial number are both
 * carried over.
 */
using System;

namespace Peldetix.Firmware.CT1.Filehandling.Model
{
    public class Profile : Template
    {
        /// <summary>
        /// Starts as an empty string, so a default-constructed profile reports "" rather than null.
        /// </summary>
        private string _SerialNumber = "";
        public Profile()
        {
        }
        public Profile(Template template, string serialnumber) :
            base(template)
        {
            SerialNumber = serialnumber;
        }

        public Profile(Profile profile) :this(profile,profile.SerialNumber)
        {
        }
        public string SerialNumber
        {
            get
            {
                return _SerialNumber;
            }
            set
            {
                _SerialNumber = value;
            }
        }
        public string Type
        {
            get;
            set;
        }
    }
}
