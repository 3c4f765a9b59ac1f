/*
 * Flat row for one WRHeaders entry, filled by CommonQuerys. It has no TestVoltage, and its Voltage
 * is never set there.
 */
namespace Peldetix.Toolbox.Database.QueryHelpers
{
    using System;

    public class WrHeaderQueryHelper
    {
        public DateTime Date { get; set; }

        public string Description { get; set; }

        public string DeviceName { get; set; }

        public string SNDevice { get; set; }

        public string Voltage { get; set; }
    }
}
