/*
 * Holds descriptive strings for a device record (company, station, manufacturer, model, device
 * name and serial number), with a copy constructor.
 */
namespace Peldetix.Firmware.CT1.Filehandling.Model
{
    public class Template
    {
        public Template()
        { }

        /// <summary>
        /// Copies only Company, Station, Manufacturer and Model; DeviceName and DeviceSN stay null.
        /// A null argument throws NullReferenceException.
        /// </summary>
        public Template(Template template)
        {
            Company = template.Company;
            Station = template.Station;
            Manufacturer = template.Manufacturer;
            Model = template.Model;
        }


        private string _Company = "";

        public string Company
        {
            get { return _Company; }
            set { _Company = value; }
        }


        private string _Station = "";

        public string Station
        {
            get { return _Station; }
            set { _Station = value; }
        }

        private string _Manufacturer = "";

        public string Manufacturer
        {
            get { return _Manufacturer; }
            set { _Manufacturer = value; }
        }
        public string DeviceName { get; set; }
        public string DeviceSN { get; set; }

        private string _Model = "";
        public string Model
        {
            get { return _Model; }
            set { _Model = value; }
        }
        /// <summary>
        /// Second accessor over _Model, so setting Name or Model changes both.
        /// </summary>
        public string Name
        {
            get { return _Model; }
            set { _Model = value; }
        }

    }
}
