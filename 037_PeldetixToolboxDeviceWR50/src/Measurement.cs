using System;
using System.Collections.Generic;

namespace Peldetix.Toolbox.Device.WR50
{
    public struct Measurement
    {
        private MeasurementHeader _Header;
        private List<MeasurementDetail> _Details;

        #region Constructor
        public Measurement(string measurementData)
        {
            _Header = new MeasurementHeader();
            _Details = new List<MeasurementDetail>();

            string[] data = measurementData.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            if (data.Length >= 2)
            {
                _Header = new MeasurementHeader(data[0], data[1]);
            }

            for (int n = 3; n < data.Length; n++)
            {
                _Details.Add(new MeasurementDetail(data[2], data[n]));
            }
        }
        #endregion

        #region Public properties
        public MeasurementHeader Header
        {
            get { return _Header; }
        }

        public List<MeasurementDetail> Details
        {
            get { return _Details; }
        }
        #endregion
    }
}
