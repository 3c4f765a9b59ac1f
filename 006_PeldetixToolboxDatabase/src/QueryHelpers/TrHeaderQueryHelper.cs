/*
 * Flat row for one turn-ratio header, filled by CommonQuerys. Voltage is never set there.
 */
namespace Peldetix.Toolbox.Database.QueryHelpers
{
    using System;

    public class TrHeaderQueryHelper
    {
        public DateTime Date { get; set; }

        public string Description { get; set; }

        public string DeviceName { get; set; }

        public string SNDevice { get; set; }

        public string TestVoltage { get; set; }

        public string Voltage { get; set; }
    }
}
