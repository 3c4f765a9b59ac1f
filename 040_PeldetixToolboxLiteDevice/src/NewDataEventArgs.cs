using System;

namespace Peldetix.Toolbox.Lite.Device
{
  public class NewDataEventArgs : EventArgs
  {
    /// <summary>
    /// Profile Xml data of new measurements
    /// </summary>
    /// <param name="deviceName">Source of the profile (eg. TTR1)</param>
    public NewDataEventArgs(string deviceName, DateTime trafoCheckId, string[] args)
    {
      // The trafo check id is a timestamp and is exposed as the measurement date.
      MeasurementDate = trafoCheckId;
      ProfileXmlData = args;
      DeviceName = deviceName;
    }
    public string DeviceName { get; }
    public DateTime MeasurementDate { get; private set; }
    public string[] ProfileXmlData { get; }
  }
}
