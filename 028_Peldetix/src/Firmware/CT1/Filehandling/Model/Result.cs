/*
 * Result extends a Profile with one measurement series, an operator name, notes and a timestamp.
 * It is built from an existing profile through the Profile copy constructor, so the template and
 * serial number come along. MeasurementSeries and GetData both read the one stored series field.
 */
using System;
using Peldetix.Library.CT1.MeasurementData;

namespace Peldetix.Firmware.CT1.Filehandling.Model
{
    public class Result : Profile
    {
        /// <summary>
        /// Left unassigned by the parameterless constructor until MeasurementSeries is set.
        /// </summary>
        private MeasurementResultValuesSeries _Series;
        private string _Operator = "";
        /// <summary>
        /// new DateTime() equals DateTime.MinValue, which is what GetDateTime reports until
        /// SetDateTime is called.
        /// </summary>
        private DateTime _DateTime = new DateTime();
        private string _Notes = "";

        public Result()
        {
        }

        public Result(Profile profile, MeasurementResultValuesSeries series) :
            base(profile)
        {
            this._Series = series;
        }
        public string Operator
        {
            get
            {
                return _Operator;
            }
            set
            {
                _Operator = value;
            }
        }
        public void SetDateTime(DateTime value)
        {
            _DateTime = value;
        }
        public DateTime GetDateTime()
        {
            return _DateTime;
        }
        public string Notes
        {
            get
            {
                return _Notes;
            }
            set
            {
                _Notes = value;
            }
        }
        public MeasurementResultValuesSeries  MeasurementSeries
        {
            get { return _Series; }
            set { _Series = value; }
        }

        /// <summary>
        /// Returns the same field as the MeasurementSeries getter.
        /// </summary>
        public MeasurementResultValuesSeries  GetData()
        {
            return _Series;
        }

    }
}
