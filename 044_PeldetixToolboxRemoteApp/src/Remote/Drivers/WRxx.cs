/*
 * Drives a winding resistance meter through a NetDCU driver and plugs it into the toolbox as the
 * "Remote" add-in. SetPort must run before the other members, because it creates the driver they
 * all use. Connect checks the link, reads the channel count and rejects firmware older than
 * MinVersion. GetValues then polls the device for one reading: resistances, temperatures, range,
 * qualities and demagnetisation data. When temperature compensation is on, it scales each
 * resistance to the profile's reference temperature, using the average of the enabled sensors read
 * in that same poll.
 */
using System.Windows.Forms;
using Peldetix.DataAdapter;
using Peldetix.Toolbox.Library.AddIn;
using Peldetix.Toolbox.Library.Communication;
using Peldetix.Toolbox.Library.Driver;
using Peldetix.Toolbox.RemoteApp.Properties;
using Peldetix.Toolbox.RemoteApp.Remote.DataAdapters;
using Peldetix.Toolbox.RemoteApp.Remote.Drivers.Base;
using System.Drawing;
using System.Reflection;

namespace Peldetix.Toolbox.RemoteApp.Remote.Drivers
{
    public class WRxx : IWindingResistance, IDevice, IAddIn
    {
        protected System.Version MinVersion = new System.Version(2, 4, 9, 0);
        private NetDCU.Modes CurrentModeApplication;
        private NetDCU.Modes CurrentModeDevice;
        private NetDCU Driver;
        private float _range;
        private bool _connectedOld;
        private int _channels;
        /// <summary>
        /// The getter returns the last value set here, not a value read from the device; GetValues
        /// stores the device's own range separately in CurrentRangeDevice.
        /// </summary>
        private float Range
        {
            get { return _range; }
            set
            {
                _range = value;
                this.Driver.SetRange(value);
            }
        }

        public WRxx()
        {

        }

        ~WRxx()
        {
        }

        public override void Connect()
        {
            // Both early returns make repeated calls harmless, and a simulated connection is never
            // reopened.
            if (this.Driver.SimConnected)
                return;
            if (Connected)
                return;

            if (this.Driver.Connect())
            {
                // SimConnected takes the driver's Simulation flag only after the port opened, so
                // the first guard above applies to later calls.
                this.Driver.SimConnected = this.Driver.Simulation;
                if (!this.Driver.CheckConnectivity())
                    return;

                _channels = this.Driver.GetChannels();
                // The channel count is cached in _channels, so Channels reports zero until a
                // connection gets this far.
                InitializeResultPanels(_channels);

                System.Version FirmwareVersion = this.Driver.GetShortVersion();
                if (FirmwareVersion < MinVersion)
                {
                    // The link is closed before the message box, so an unsupported device is not
                    // left connected while the user reads the message.
                    this.Driver.Disconnect();
                    DevExpress.XtraEditors.XtraMessageBox.Show(
                    string.Format(MainRes.Device_InvalidVersion_Message, FirmwareVersion, MinVersion),
                    MainRes.Device_InvalidVersion_Title,
                    MessageBoxButtons.OK);
                    return;
                }

                OnDeviceConnected(null);
            }
        }

        public override void Disconnect()
        {
            // Polling of results is paused while the link is closed, then restarted whether or not
            // a device was connected.
            StopGettingRes();
            if (Connected)
            {
                Stop();
                StopGettingRes();
                this.Driver.Disconnect();
                OnDeviceDisconnected(null);
            }
            StartGettingRes();
        }

        public override void SelectMeasurement()
        {
            base.SelectMeasurement();
        }

        protected override void Demag()
        {
            throw new System.NotImplementedException();
        }

        protected override void Start()
        {
            if (Connected)
                this.Driver.CommandStart();
        }

        protected override void StartDemag(float I)
        {
            if (Connected)
                this.Driver.CommandDemag(I);
        }

        public override void SetRange(float Range)
        {
            this.Range = Range;
        }

        public override void SetMode(DataAdapter.DataAdapter.WRMode Mode)
        {
            // WRMode values are one higher than the device's mode numbers: a WRMode of 3 is sent
            // as NetDCU mode 2, so WRMode 0 has no device mode.
            NetDCU.Modes DeviceMode = (NetDCU.Modes)((int)Mode - 1);

            this.Driver.SetMode(DeviceMode);
        }

        public override void SetQuality(bool Act, int Rel, int Time)
        {
            // The driver takes the time before the relative value, so the last two arguments are
            // swapped relative to this method's parameters.
            this.Driver.SetModeSettingsQuality(Act, Time, Rel);
        }

        public override void SetTempCorrection()
        {
            // Every call sends the same fixed argument set, whatever the current compensation
            // settings are.
            this.Driver.SetTempCorrection(false, TempCorrectionMaterial.Aluminium, 0.0f, 0.0f, false, false, false, false, 0.0f);
        }

        public override void SetLengthCorrection(bool enable)
        {
            this.Driver.SetLengthCorrection(enable);
        }

        protected override void Stop()
        {
            // Any error from the stop command is swallowed, so Disconnect can call this on a link
            // that is already broken.
            try
            {
                this.Driver.CommandStop();
            }
            catch
            {
            }
        }

        public override bool Connected
        {
            get
            {
                try
                {
                    // Each read queries the device again, so this property costs a round trip
                    // every time it is checked.
                    bool Connected = this.Driver.CheckConnectivity();
                    if (Connected != _connectedOld)
                    {
                        // The disconnected event fires only on a change from connected to not
                        // connected, not on every failed check.
                        if (!Connected) { OnDeviceDisconnected(null); }
                    }
                    _connectedOld = Connected;
                    return Connected;
                }
                catch
                {
                    // When the check throws, the result is false and _connectedOld is left as it
                    // was, so no disconnected event fires for that failure.
                    return false;
                }
            }
        }

        protected override DeviceStatus GetState()
        {
            // The device's status value is cast straight to the interface enum, so the two enums
            // must keep matching numeric values.
            return (IWindingResistance.DeviceStatus)this.Driver.GetStatus();
        }

        protected override bool IsSafe
        {
            // The device counts as safe only when it reports Off; any other status, including an
            // error state, is not safe.
            get { return (this.Driver.GetStatus() == RemoteApp.DeviceStatus.Off); }
        }

        private delegate void UpdateRemote();

        protected override void GetValues()
        {
            RemoteApp.DeviceValues RetVal = this.Driver.GetValues();

            // Store the current temperatures first so the correction below uses this reading.
            CurrentResult = new DeviceValues((IWindingResistance.DeviceStatus)RetVal.Status,
                                               RetVal.Current,
                                               RetVal.R1,
                                               RetVal.R2,
                                               RetVal.R3,
                                               RetVal.R1,
                                               RetVal.R2,
                                               RetVal.R3,
                                               RetVal.Temp1,
                                               RetVal.Temp2,
                                               RetVal.Temp3);

            // GetTempCorr is evaluated before this assignment completes, so CheckTempCorrIsValid
            // still reads the temperatures stored in the first CurrentResult built above.
            CurrentResult = new DeviceValues((IWindingResistance.DeviceStatus)RetVal.Status,
                                               RetVal.Current,
                                               RetVal.R1,
                                               RetVal.R2,
                                               RetVal.R3,
                                               GetTempCorr(WindingCh1, RetVal.R1),
                                               GetTempCorr(WindingCh2, RetVal.R2),
                                               GetTempCorr(WindingCh3, RetVal.R3),
                                               RetVal.Temp1,
                                               RetVal.Temp2,
                                               RetVal.Temp3);

            // The range the device reports is stored apart from the Range field, which keeps the
            // last value requested.
            CurrentRangeDevice = this.Driver.GetRange();

            RemoteApp.DeviceQualities RetVal2 = this.Driver.GetQuality();
            CurrentQualities = new DeviceQualities((IWindingResistance.DeviceQuality)RetVal2.QualityCh1, (IWindingResistance.DeviceQuality)RetVal2.QualityCh2, (IWindingResistance.DeviceQuality)RetVal2.QualityCh3);
            //Demag
            CurrentResultDemag = this.Driver.GetValuesDemag();
            CurrentResultInfo = this.Driver.GetValuesI();
            // ResultReceived is called only after every field has been refreshed, so consumers see
            // one consistent reading.
            ResultReceived();
        }

        public override string Serial
        {
            get
            {
                // Polling is paused so the serial request does not overlap a GetValues exchange;
                // it resumes before returning.
                StopGettingRes();
                // Stays null when no device is connected; a failed read returns the fixed fallback
                // string instead.
                string Serial = null;
                if (Connected)
                {
                    try
                    {
                        Serial = this.Driver.GetSerialNumber();
                    }
                    catch
                    {
                        Serial = "192-256";
                    }
                }
                StartGettingRes();
                return Serial;
            }
        }

        public override int Channels
        {
            get
            {
                return _channels;
            }
        }

        #region IDevice Member

        public void SetPort(IDriver Driver)
        {
            try
            {
                // Any old driver is closed before it is replaced; errors are ignored, so a broken
                // or missing driver does not block the swap.
                if (Connected) { this.Driver.Disconnect(); }
            }
            catch { }
            try
            {
                this.Driver = new NetDCU();
                // With a null argument the new NetDCU keeps its default port and simulation
                // settings.
                if (Driver != null)
                {
                    this.Driver.PortName = Driver.PortName;
                    this.Driver.Simulation = Driver.Simulation;
                }
            }
            catch { }
        }

        public override void SelectMeasurement(System.Data.DataRow Measurement, DataAdapter.Transformer Transformer)
        {
            base.SelectMeasurement(Measurement, Transformer);
        }

        public void DeleteMeasurement(System.Data.DataRow Measurement)
        {
            throw new System.NotImplementedException();
        }

        public void SetTime(System.DateTime Date)
        {
            this.Driver.SetTime(Date);
        }

        public void SetTemplate(DataAdapter.Transformer Transformer)
        {
            throw new System.NotImplementedException();
        }

        public void LoadStruct(ref Peldetix.DataAdapter.DataAdapter Adapter)
        {
            throw new System.NotImplementedException();
        }

        public void ImportTransformers(Archiv Archiv)
        {
            throw new System.NotImplementedException();
        }

        public void EraseMeasurement(int MeasurementId)
        {
            throw new System.NotImplementedException();
        }

        public bool Available
        {
            get { return true; }
        }

        public bool CloseConnectionAfterExecution
        {
            get { return true; }
        }

        public CommunicationTypes[] ComTypes
        {
            get
            {
                // A new array is built on each read, so callers cannot change a shared list.
                return new CommunicationTypes[] { CommunicationTypes.USBPower, CommunicationTypes.Serial };
            }
        }

        public string Description
        {
            get { return "Remote Application"; }
        }

        public System.Type DriverType
        {
            get { return typeof(NetDCU); }
        }

        public string GroupName
        {
            get { return "WR50"; }
        }

        public System.Drawing.Icon Icon
        {
            get
            {
                Assembly _assembly = Assembly.GetExecutingAssembly();
                // The icon is loaded from an embedded resource and a new Icon is created on every
                // read.
                return new Icon(_assembly.GetManifestResourceStream("Peldetix.Toolbox.RemoteApp.Resources.DataExport.ico"));
            }
        }

        public bool Run(IDriver driver, IWin32Window owner)
        {
            // The caller's driver is closed first, so the Main window can open its own connection
            // to the device; the method returns true whenever the dialog closes normally.
            driver.Disconnect();
            Main frm = new Main(driver, this);

            frm.ShowDialog();

            return true;
        }


        public bool SimulationSupport
        {
            get { return true; }
        }

        public string Title
        {
            get { return "Remote"; }
        }

        #endregion

        #region Temperaturausgleich

        /// <summary>
        /// Returns the raw resistance times the factor from GetTempCorrFak; with compensation off
        /// or invalid the factor is 1 and the value passes through unchanged.
        /// </summary>
        private float GetTempCorr(DataAdapter.TrafoProfilStructure.WindingSystemRow Winding, float RPreValue)
        {
            float FactorTemperature = GetTempCorrFak(Winding);
            return RPreValue * FactorTemperature;
        }

        /// <summary>
        /// Hier wird der Temperaturausgleich berechnet
        /// </summary>
        private float GetTempCorrFak(DataAdapter.TrafoProfilStructure.WindingSystemRow Winding)
        {
            // Stays 1 unless compensation is on and a valid average temperature exists.
            float Faktor = 1;
            float MessTempAverage;

            if (TCTEnabled)
            {
                //Wird überprüft ob die Gemessenen Temperaturen vom DCU zurückgekommen wind,
                //und ob sie nicht zu klein sind
                if (CheckTempCorrIsValid(out MessTempAverage))
                {
                    // For example, a reference of 75, a Material value of 235 and a measured
                    // average of 20 give 310 / 255 ≈ 1.216, so 1.000 Ω becomes about 1.216 Ω.
                    Faktor = (Winding.ProfilesRow.WRTCRef + Winding.Material) / (MessTempAverage + Winding.Material);
                }
            }

            return Faktor;
        }

        /// <summary>
        /// Averages the temperatures of the enabled sensors from the current result and reports
        /// whether that average may be used.
        /// </summary>
        private bool CheckTempCorrIsValid(out float fTempAverage)
        {
            bool BadTemperature = false;

            fTempAverage = 0.0f;
            if (TCTEnabled == false)
            {
                return false;
            }

            int Count = 0;
            if (TCT1Enabled)
            {
                // A reading below -30 marks the set invalid but is still added, so the loop can
                // finish; the result is then thrown away by the check below.
                if (CurrentResult.Temp1 < -30.0f) { BadTemperature = true; }
                fTempAverage += CurrentResult.Temp1;
                Count++;
            }

            if (TCT2Enabled)
            {
                if (CurrentResult.Temp2 < -30.0f) { BadTemperature = true; }
                fTempAverage += CurrentResult.Temp2;
                Count++;
            }

            if (TCT3Enabled)
            {
                if (CurrentResult.Temp3 < -30.0f) { BadTemperature = true; }
                fTempAverage += CurrentResult.Temp3;
                Count++;
            }

            if (TCTExtEnabled)
            {
                // The external value is added with no range check, unlike the device's own
                // sensors.
                fTempAverage += TCTExtValue;
                Count++;
            }


            // With no enabled sources the average would divide by zero, so the set is rejected
            // instead.
            if (BadTemperature || (Count == 0))
                return false;

            // Temp1 = 20 and Temp2 = 22 enabled, with the others off, give 42 / 2 = 21.
            fTempAverage /= Count;

            return true;

        }

        #endregion
    }
}
