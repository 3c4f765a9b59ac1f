using System;
using System.Collections.Generic;
using Peldetix.Library.SerialDriver;
using Peldetix.Library.CT1.Devices;
using Peldetix.Library.CT1.DeviceControl;

namespace Peldetix.Library.CT1
{
    /// <summary>
    /// Is called, when a result is available
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public delegate void GotResultEventHandler(object sender, GotResultEventArgs e);


    /// <summary>
    /// General Methode witch are mandatory for Controller object's interface
    /// </summary>
    public interface IDeviceControl
    {


        /// <summary>
        /// The link to the actual serial port
        /// </summary>
        GALDAVIK_SerialDriver _sp { get; }

        /// <summary>Starts a measurement, which is controlled by a list of conditions.</summary>
        /// <param name="parameter">The <see cref="MeasureParameter"/> object to start the measurement.</param>
        void StartMeasurement(MeasureParameter parameter, bool IncludeTR);

        /// <summary>
        /// Starts a measurement, which is controlled by a list of conditions.
        /// </summary>
        /// <param name="parameter">A generic List of MeasureParameter objects to start the measurement.</param>
        void StartMeasurement(List<MeasureParameter> parameter);


        /// <summary>
        /// Function sends a Selftest command to the device.
        /// </summary>
        void StartSelftest(object para);

        /// <summary>
        /// Function sends a Terminate command to the device.
        /// </summary>
        void Stop();         //Hört auf zu Messen

        /// <summary>
        /// Startes logging the output / input if parameters and response of the device.
        /// </summary>
        /// <param name="LogPath">Storage location of the logging file.</param>
        /// <param name="LogDirectory">Directory where the logging file should be stored (locale type).</param>
        /// <param name="LogDirectoryRoot">Directory or drive where the Directory parameter is included.</param>
        void StartLogging(string LogPath, string LogDirectory, string LogDirectoryRoot);

        /// <summary>
        /// Stops the logging that was previously started with StartLogging
        /// </summary>
        void StopLogging();

        /// <summary>
        /// Write-only; the configuration cannot be read back through this interface.
        /// </summary>
        DeviceConfig Config
        {
            set;
        }

        /// <summary>
        /// Read-only parameters of the connected device.
        /// </summary>
        DeviceParameter Device
        {
            get;
        }

        /// <summary>
        /// The actual state of the device.
        /// </summary>
        Status ActState { get; }

        /// <summary>
        /// Gets the Message interface to the device
        /// </summary>
        /// <value>The message.</value>
        CT1Message MsgHandler { get; }

        /// <summary>
        /// Occurs when [measure ended].
        /// </summary>
        event EventHandler MeasureEnded;

        /// <summary>
        /// Occurs when [measure started].
        /// </summary>
        event EventHandler MeasureStarted;

        /// <summary>
        /// Occurs when a result is available
        /// </summary>
        event EventHandler<GotResultEventArgs> GotResult;

        /// <summary>
        /// event is triggert when an information is send from the device
        /// </summary>
        event EventHandler<NotificationEventArgs> Notification;


        /// <summary>
        /// Gets the async command.
        /// </summary>
        /// <value>The async command.</value>
        Queue<string> AsyncCommand { get; }
         



        /// <summary>
        /// To be sure to measure with the right value, use first the ActualParameter to verify the actual measurement
        /// </summary>
        /// <value>The new parameter.</value>
        [System.Obsolete("These information can be found in Instrument")]
        Queue<CT1Command> NewParameter { get; }

        /// <summary>
        /// actual Parameters for calculations
        /// </summary>
        /// <value>The actual parameter.</value>
        [Obsolete("Calculation should be in MeasurementData, this calculation are moved")]
        MeasureParameter ActualParameter { get; }

    }





}
