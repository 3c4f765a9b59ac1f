using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Peldetix.Library.CE.Misc;
using Peldetix.Library.CTD.DeviceControl;
using Peldetix.Library.CTD.Devices;
using Peldetix.Device.Driver.CAPO.Format;

namespace Peldetix.Library.CTD
{
    /// <summary>
    /// Control surface measurement code uses to start and stop tests, calibration and measurements,
    /// log them and receive results through events.
    /// </summary>
    public interface IDeviceControl
    {

        void StartTestParameter(TestParameter N);
        void StartCalib(CalibParameter CalPara);
        
        /// <summary>
        ///  Start measurement with parameter 
        /// use *asynchron* method
        /// </summary>
        /// <param name="parameter"></param>
        void StartMeasurement(MeasureParameter parameter);

        void StartMeasurement(Collection<MeasureParameter> parameter);
        /// <summary>
        /// Stops the current measurement
        /// </summary>
        void StopMeasurement();

        /// <summary>
        /// noadjust
        /// </summary>
        bool Flag_NoAdjustment { get; set; }

        /// <summary>
        /// Filtert the Capacity measurement with a 2nd-Order pass
        /// Problems with Asynchron Behavior in Liste1 are solfed by:
		///	  NextProcessCtrl.DoMesSync(false, false, true, true);
        /// </summary>
        bool Filter2nd { get; set; }

        /// <summary>
        /// Property to enable or disable new commands for the capo-devices
        /// </summary>
        bool NewSettingsAllowed { get; set; }

        // Logging Functions (MeasurmentLog) Methods
        void StartLogging(string Logfile, string LogDirectory, string LogDirectoryRoot);
        void StartLogging(string Logfile, string LogDirectory, string LogDirectoryRoot, string Header);
        void StopLogging();

        DeviceConfig Config { get; }
        DeviceParameter Device { get; }

        /// <summary>
        /// holds the actual measument state (properties)
        /// changed:2012-06-11
        /// </summary>
        Status ActState { get; }
        CAPOMessage MsgHandler { get; }
        FanControl Fan { get; set; }

        /// <summary>
        /// changed:2012-08-06
        /// </summary>
        IOilCorrectionTable OilCorrTab { get; set; }

        #region Events

        /// <summary>
        /// occurs when a measurement is finished
        /// </summary>
        event EventHandler MeasureEnded;
        /// <summary>
        /// occurs when a measurement is starts
        /// </summary>
        event EventHandler MeasureStarted;
        /// <summary>
        /// occurs when the CAPO gets a result to a measurement command
        /// </summary>
        event EventHandler<GotResultEventArgs> GotResult;
        /// <summary>
        /// occurs when the Driver got a nonreturning command
        /// </summary>
        event EventHandler<NotificationEventArgs> Notification;

        event EventHandler<NewSettingsEventArgs> EventNewSettings;

        #endregion Events

        #region Queues

        /// <summary>
        /// Queues of pending commands; the shown code does not say which thread fills or drains
        /// them.
        /// </summary>
        Queue<string> AsyncCommand { get; }
        Queue<CapoCommand> NewParameter { get; }

        // filled from DCLoadList
        // readed from MeasureRun
        MeasureParameter ActualParameter { get; }
        #endregion Queues
        bool SilentBeep { get; set; }
    }   // Interface IDeviceControl

    /// <summary>
    /// Temperature correction table; GetFactor is meant for temperatures that isInRange accepts,
    /// after LoadTable.
    /// </summary>
    public interface IOilCorrectionTable
    {
        string Filename { get; }
        string Caption { get; }
        float GetFactor(float x);
        bool isInRange(float temp);
        bool isLoaded { get; }
        void LoadTable();
        string ToString();
    }   // Interface IOilCorrectionTable

}
