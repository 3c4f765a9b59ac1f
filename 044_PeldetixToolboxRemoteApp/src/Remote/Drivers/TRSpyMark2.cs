/*
 * Adapts a TR Mark II turn-ratio driver to the remote application: the class holds one driver
 * instance in drv and forwards connect, setup, measurement and clock calls to it. It also reads
 * the device's stored database into transformer records. Connect copies port and simulation
 * settings from the driver settings, opens the port, and accepts the device only when its firmware
 * version lies between MinVersion and MaxVersion. Run, the add-in entry point, releases the passed
 * driver, replaces drv with a fresh instance, collects each reported result in _ResultList and
 * opens the remote main window. The nested structs only gather the driver's ref outputs during
 * LoadStruct before the values are copied into the data adapter.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Peldetix.DataAdapter;
using Peldetix.Toolbox.Library.Driver;
using Peldetix.Toolbox.Device.TRSpyMark2.Driver;
using Peldetix.Toolbox.Library.Communication;
using Peldetix.Toolbox.RemoteApp.Remote.Drivers.Base;
using Peldetix.Toolbox.RemoteApp.Remote.DataAdapters;
using Peldetix.Toolbox.Library.AddIn;
using Peldetix.Toolbox.Library.Driver.DriverEventHandling;

namespace Peldetix.Toolbox.RemoteApp.Remote.Drivers
{
    /// <summary>
    /// The override members fill in ITurnRatio base members by forwarding to drv, while the IAddIn
    /// members mostly report fixed values.
    /// </summary>
    public class TRSpyMark2 : ITurnRatio, IDevice, IAddIn
    {
        /// <summary>
        /// Run replaces this instance, so open ports and result subscriptions belong to whichever
        /// instance is current when a call is made.
        /// </summary>
        protected Peldetix.Toolbox.Device.TRSpyMark2.Driver.TRSpyMark2 drv = new Peldetix.Toolbox.Device.TRSpyMark2.Driver.TRSpyMark2();

        /// <summary>
        /// Each field is passed by ref to the matching drv.GetDatabase call in LoadStruct, which
        /// fills it for one database record.
        /// </summary>
        public struct GetDatabaseGeneralInfo
        {
            public Boolean Deleted;
            public DateTime DateTime;
            public String Standard;
        }

        public struct GetDatabaseAddInfo
        {
            public String DeviceType;
            public String SerialNumber;
            public String Operator;
            public String Location;
            public String Remarks;
        }

        public struct GetDatabaseTrafoType
        {
            public string PrimaryGroup;
            public string PrimaryUnit;
            public string SecondaryGroup;
            public string SecondaryUnit;
            public string VectorGroup;
            public int Voltage;
            public int Taps;
            public int FirstTap;
        }

        public struct GetDatabaseRefInfo
        {
            public DriverParams.REF_INFO_RETURN_TYPE ReturnType;
            public float TurnRatio;
            public float VoltageRatio;
            public Single PrimaryVoltage;
            public Single SecondaryVoltage;
        }

        public struct GetDatabaseRefInfo2
        {
            public DriverParams.REF_INFO_RETURN_TYPE ReturnType;
            public float TurnRatio;
            public float VoltageRatio;
            public float PrimaryVoltage;
            public float SecondaryVoltage;
            public DriverParams.TAP_CHANGER_SIDE TapChangerSide;
            public short RefTap;
            public float TapStep1;
            public short RefTapStep2LowerLimit;
            public short RefTapStep2UpperLimit;
            public float TapStep2;
        }

        public struct GetDatabaseTrafoRelaisConfig
        {
            public string RelaisConfig_PhA;
            public string RelaisConfig_PhB;
            public string RelaisConfig_PhC;
            public short WindingSystem;
        }

        /// <summary>
        /// Parallel arrays for one record, each read at index n for n below RecordCount; A, B and C
        /// hold ratio, phase angle and current per phase.
        /// </summary>
        public struct GetDatabaseTrafoData
        {
            public int RecordCount;
            public int[] Tap;
            public float[] RatioA;
            public float[] PhaseA;
            public float[] CurrentA;
            public float[] RatioB;
            public float[] PhaseB;
            public float[] CurrentB;
            public float[] RatioC;
            public float[] PhaseC;
            public float[] CurrentC;
        }

        public struct GetDatabaseTrafoNominalDataTapChanger
        {
            public int RecordCount;
            public int[] Tap;
            public float[] PrimVolt;
            public float[] SecVolt;
            public float[] NomTurnRatio;
            public float[] NomVoltRatio;
        }

        /// <summary>
        /// Bundles the header reads so one value per database record collects all of them.
        /// </summary>
        public struct DataBaseHeader
        {
            public GetDatabaseGeneralInfo DataBaseGeneralInfo;
            public GetDatabaseAddInfo DatabaseAddInfo;
            public GetDatabaseTrafoType DatabaseTrafoType;
            public GetDatabaseRefInfo2 DatabaseRefInfo;
            public GetDatabaseTrafoRelaisConfig DatabaseTrafoRelaisConfig;
        }
        public struct DataBaseResults
        {
            public GetDatabaseTrafoData DatabaseTrafoData;
            public GetDatabaseTrafoNominalDataTapChanger DatabaseTrafoNominalDataTapChanger;
        }

        /// <summary>
        /// Bounds are inclusive, so a firmware version of 2.99 is accepted and 3.0 is rejected;
        /// both properties are virtual, so a subclass can change the range.
        /// </summary>
        protected virtual Version MinVersion
        {
            get { return new Version(2, 42); }
        }

        protected virtual Version MaxVersion
        {
            get { return new Version(2, 99); }
        }

        /// <summary>
        /// While not connected this returns an empty string instead of querying the device.
        /// </summary>
        public override string Serial
        {
            get
            {
                if (this.Connected)
                {
                    return drv.GetSerialNumber();
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Stores the transformer on the instance because the three-argument NewMeasurement
        /// overload adds its row to this stored transformer.
        /// </summary>
        public DataRow NewMeasurement(TrafoProfilStructure.TrafoCheckRow TrafoCheck, Transformer Transformer)
        {
            this.Transformer = Transformer;
            return Transformer.AddMeasurementTR(TrafoCheck);
        }

        public void DeleteMeasurement(DataRow Measurement)
        {

        }

        /// <summary>
        /// A failure while disconnecting the old settings is swallowed, so the new settings are
        /// still assigned.
        /// </summary>
        public void SetPort(IDriver Driver)
        {
            try
            {
                try
                {
                    if (_driverSettings.CheckConnectivity()) _driverSettings.Disconnect();
                }
                catch
                {
                }

                _driverSettings = Driver;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Measurement must be a TRHeaderRow; otherwise the cast throws InvalidCastException.
        /// </summary>
        public void SelectMeasurement(DataRow Measurement, Transformer Transformer)
        {
            this.Transformer = Transformer;
            SelectMeasurement((TrafoProfilStructure.TRHeaderRow)Measurement);
        }

        public void SetTime(DateTime Date)
        {
            // When not connected, the clock request is dropped without notice.
            if (!this.Connected) return;
            drv.SetClock(Date);
        }

        /// <summary>
        /// Writes one data set to the device per vector group: type, standard, additional info and
        /// reference voltages, then StoreDataSet. The tap count and the first tap name both come
        /// from the primary side. There is no connected check, and both tap arrays must be
        /// non-empty or the [0] index throws.
        /// </summary>
        public void SetTemplate(Transformer Transformer)
        {
            foreach (var VecGrp in Transformer.VectorGroups)
            {
                var tapsPrim = Transformer.GetTaps(VecGrp.WSPrimary);
                var tapsSec = Transformer.GetTaps(VecGrp.WSSecondary);

                drv.SetTrafoType(VecGrp.WSPrimary.WindingStruct.PrimId, VecGrp.WSSecondary.WindingStruct.SecId, VecGrp.Kennzahl.Bez, VecGrp.TRUtest, tapsPrim.Length.ToString(), tapsPrim[0].Bezeichnung);
                drv.SetTrafoStandard((DriverParams.STANDARDS)Transformer.Profil.Standard);
                drv.SetAddInfo(Transformer.Profil.AddInfoTrafoType, Transformer.Profil.AddInfoTrafoSN, string.Empty, Transformer.Profil.AddInfoTrafoLocation, Transformer.Profil.AddInfoTrafoRemarks);

                double zwPrim = Convert.ToDouble(tapsPrim[0].Unom);
                double zwSec = Convert.ToDouble(tapsSec[0].Unom);

                // The nominal voltages are copied to locals because the driver takes them by ref,
                // and this leaves the tap rows untouched.
                drv.SetReferenceRefVoltages(ref zwPrim, ref zwSec);
                drv.StoreDataSet();
            }
        }

        /// <summary>
        /// Reads every stored record and turns each one into a transformer with one check, one
        /// turn-ratio measurement, and results per tap and phase. StructAdapter is taken by ref
        /// because it may be replaced with a new adapter.
        /// </summary>
        public void LoadStruct(ref DataAdapter.DataAdapter StructAdapter)
        {
            if (!this.Connected) return;
            // The importer hands in no adapter; the records go into a new one.
            if (StructAdapter == null) StructAdapter = new DataAdapters.Remote();

            // With a count of 0 the loop never runs and the adapter gains no transformers; the
            // serial number and long version are read once and stamped on every header.
            int count = drv.GetDatabaseRecordCount();
            String serialnr = drv.GetSerialNumber();
            String devicename = drv.GetLongVersion();

            for (int i = 0; i < count; i++)
            {
                TRSpyMark2.DataBaseHeader DataBaseHeader = new TRSpyMark2.DataBaseHeader();

                drv.GetDatabaseGeneralInfo(i, ref DataBaseHeader.DataBaseGeneralInfo.Deleted, ref DataBaseHeader.DataBaseGeneralInfo.DateTime, ref DataBaseHeader.DataBaseGeneralInfo.Standard);
                drv.GetDatabaseAddInfo(i, ref DataBaseHeader.DatabaseAddInfo.DeviceType, ref DataBaseHeader.DatabaseAddInfo.SerialNumber, ref DataBaseHeader.DatabaseAddInfo.Operator, ref DataBaseHeader.DatabaseAddInfo.Location, ref DataBaseHeader.DatabaseAddInfo.Remarks);
                drv.GetDatabaseTrafoType(i, ref DataBaseHeader.DatabaseTrafoType.PrimaryGroup, ref DataBaseHeader.DatabaseTrafoType.PrimaryUnit, ref DataBaseHeader.DatabaseTrafoType.SecondaryGroup, ref DataBaseHeader.DatabaseTrafoType.SecondaryUnit, ref DataBaseHeader.DatabaseTrafoType.VectorGroup, ref DataBaseHeader.DatabaseTrafoType.Voltage, ref DataBaseHeader.DatabaseTrafoType.Taps, ref DataBaseHeader.DatabaseTrafoType.FirstTap);

                #region Get trafo measurement
                drv.GetDatabaseRefInfo2(i,
                    ref DataBaseHeader.DatabaseRefInfo.ReturnType,
                    ref DataBaseHeader.DatabaseRefInfo.TurnRatio,
                    ref DataBaseHeader.DatabaseRefInfo.VoltageRatio,
                    ref DataBaseHeader.DatabaseRefInfo.PrimaryVoltage,
                    ref DataBaseHeader.DatabaseRefInfo.SecondaryVoltage,
                    ref DataBaseHeader.DatabaseRefInfo.TapChangerSide,
                    ref DataBaseHeader.DatabaseRefInfo.RefTap,
                    ref DataBaseHeader.DatabaseRefInfo.TapStep1,
                    ref DataBaseHeader.DatabaseRefInfo.RefTapStep2LowerLimit,
                    ref DataBaseHeader.DatabaseRefInfo.RefTapStep2UpperLimit,
                    ref DataBaseHeader.DatabaseRefInfo.TapStep2
                );
                drv.GetDatabaseTrafoRelaisConfig(
                    i,
                    ref DataBaseHeader.DatabaseTrafoRelaisConfig.RelaisConfig_PhA,
                    ref DataBaseHeader.DatabaseTrafoRelaisConfig.RelaisConfig_PhB,
                    ref DataBaseHeader.DatabaseTrafoRelaisConfig.RelaisConfig_PhC,
                    ref DataBaseHeader.DatabaseTrafoRelaisConfig.WindingSystem
                );

                // The record index i becomes the transformer's name, and the standard is always
                // IEC here. LastTap is FirstTap plus the tap count, so FirstTap 1 with 17 taps gives
                // LastTap 18.
                Transformer objTransformer = StructAdapter.AddTransformer(
                    Name: i.ToString(),
                    Standard: DataAdapter.DataAdapter.Standards.IEC,
                    SN: string.Empty,
                    Location: DataBaseHeader.DatabaseAddInfo.Location,
                    Schaltgruppe1: DataBaseHeader.DatabaseTrafoType.PrimaryGroup,
                    Schaltgruppe2: DataBaseHeader.DatabaseTrafoType.SecondaryGroup,
                    VectorGroup: ProfilTypes.VectorGroups.Get(DataBaseHeader.DatabaseTrafoType.VectorGroup),
                    FirstTap: DataBaseHeader.DatabaseTrafoType.FirstTap,
                    LastTap: DataBaseHeader.DatabaseTrafoType.FirstTap + DataBaseHeader.DatabaseTrafoType.Taps
                );

                // Only the stored serial number goes into the profile here; location is already
                // passed to AddTransformer.
                Peldetix.DataAdapter.TrafoProfilStructure.ProfilesRow objProfilesRow = objTransformer.Profil;
                {
                    objProfilesRow.AddInfoTrafoSN = DataBaseHeader.DatabaseAddInfo.SerialNumber;
                }

                // The record's operator becomes the check's operator, while the header gets the
                // connected device's serial number and name rather than any stored device info.
                Peldetix.DataAdapter.TrafoProfilStructure.TrafoCheckRow objTrafoCheck = objTransformer.AddTrafoCheck(DataBaseHeader.DatabaseAddInfo.Operator);
                Peldetix.DataAdapter.TrafoProfilStructure.TRHeaderRow objTrafoHeader = objTransformer.AddMeasurementTR(objTrafoCheck);
                {
                    objTrafoHeader.DeviceSerial = serialnr;
                    objTrafoHeader.DeviceName = devicename;
                }

                TRSpyMark2.DataBaseResults DataBaseResults = new TRSpyMark2.DataBaseResults();

                drv.GetDatabaseTrafoData(i,
                    ref DataBaseResults.DatabaseTrafoData.RecordCount,
                    ref DataBaseResults.DatabaseTrafoData.Tap,
                    ref DataBaseResults.DatabaseTrafoData.RatioA,
                    ref DataBaseResults.DatabaseTrafoData.PhaseA,
                    ref DataBaseResults.DatabaseTrafoData.CurrentA,
                    ref DataBaseResults.DatabaseTrafoData.RatioB,
                    ref DataBaseResults.DatabaseTrafoData.PhaseB,
                    ref DataBaseResults.DatabaseTrafoData.CurrentB,
                    ref DataBaseResults.DatabaseTrafoData.RatioC,
                    ref DataBaseResults.DatabaseTrafoData.PhaseC,
                    ref DataBaseResults.DatabaseTrafoData.CurrentC
                );

                drv.GetDatabaseTrafoNominalDataTapChanger(i,
                    ref DataBaseResults.DatabaseTrafoNominalDataTapChanger.RecordCount,
                    ref DataBaseResults.DatabaseTrafoNominalDataTapChanger.Tap,
                    ref DataBaseResults.DatabaseTrafoNominalDataTapChanger.PrimVolt,
                    ref DataBaseResults.DatabaseTrafoNominalDataTapChanger.SecVolt,
                    ref DataBaseResults.DatabaseTrafoNominalDataTapChanger.NomTurnRatio,
                    ref DataBaseResults.DatabaseTrafoNominalDataTapChanger.NomVoltRatio
                );

                for (int n = 0; n < DataBaseResults.DatabaseTrafoData.RecordCount; n++)
                {
                    // Record n maps to tap number n + FirstTap, looked up by name on the primary
                    // side (positive taps are named "+1", "+2"...); the secondary stays on its first
                    // tap. Every phase array must hold at least RecordCount entries, or GetValue throws.
                    int tapNo = n + DataBaseHeader.DatabaseTrafoType.FirstTap;
                    // With FirstTap -2, records 0 to 4 look up the taps "-2", "-1", "0", "+1" and
                    // "+2"; zero gets no sign.
                    var tap = objTransformer.GetTap(DataAdapter.DataAdapter.WS.Primary, tapNo <= 0 ? Convert.ToString(tapNo) : "+" + tapNo);
                    // This value does not depend on n, so every result of the record uses the same
                    // secondary tap id.
                    int tapSec = objTransformer.GetTaps(objTransformer.GetWindingSystem(DataAdapter.DataAdapter.WS.Secondary))[0].SetupTapsId;
                    // GetResultTR supplies a result row for this header, tap pair and phase
                    // letter; the three blocks fill phases A, B and C in turn.
                    var res = objTransformer.GetResultTR(objTrafoHeader, tap.SetupTapsId, tapSec, 'A');
                    {
                        // GetValue returns object, so Convert.ToSingle turns each stored element
                        // into the row's float value.
                        res.RatioMeasValue = Convert.ToSingle(DataBaseResults.DatabaseTrafoData.RatioA.GetValue(n));
                        res.AngleValue = Convert.ToSingle(DataBaseResults.DatabaseTrafoData.PhaseA.GetValue(n));
                        res.CurrentValue = Convert.ToSingle(DataBaseResults.DatabaseTrafoData.CurrentA.GetValue(n));
                    }

                    res = objTransformer.GetResultTR(objTrafoHeader, tap.SetupTapsId, tapSec, 'B');
                    {
                        res.RatioMeasValue = Convert.ToSingle(DataBaseResults.DatabaseTrafoData.RatioB.GetValue(n));
                        res.AngleValue = Convert.ToSingle(DataBaseResults.DatabaseTrafoData.PhaseB.GetValue(n));
                        res.CurrentValue = Convert.ToSingle(DataBaseResults.DatabaseTrafoData.CurrentB.GetValue(n));
                    }

                    res = objTransformer.GetResultTR(objTrafoHeader, tap.SetupTapsId, tapSec, 'C');
                    {
                        res.RatioMeasValue = Convert.ToSingle(DataBaseResults.DatabaseTrafoData.RatioC.GetValue(n));
                        res.AngleValue = Convert.ToSingle(DataBaseResults.DatabaseTrafoData.PhaseC.GetValue(n));
                        res.CurrentValue = Convert.ToSingle(DataBaseResults.DatabaseTrafoData.CurrentC.GetValue(n));
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// Opens the importer modally with the archive and this instance; ShowDialog blocks until
        /// the dialog closes.
        /// </summary>
        public void ImportTransformers(Archiv Archiv)
        {
            System.Windows.Forms.Form f = new Importer(Archiv, this);
            f.ShowDialog();
        }

        /// <summary>
        /// Convert.ToInt16 throws OverflowException for ids outside -32768 to 32767.
        /// </summary>
        public void EraseMeasurement(int MeasurementId)
        {
            drv.DeleteMeasurement(Convert.ToInt16(MeasurementId));
        }

        public void GetTransformers()
        {

        }

        #region IAddIn Members

        public bool Available
        {
            get { return true; }
        }

        public bool CloseConnectionAfterExecution
        {
            get { return true; }
        }

        /// <summary>
        /// SpecialUsb is the only communication type offered.
        /// </summary>
        public CommunicationTypes[] ComTypes
        {
            get { return new[] { CommunicationTypes.SpecialUsb }; }
        }

        public string Description
        {
            get { return "Winding Resistance & Turn Ratio Remote Application"; }
        }

        public Type DriverType
        {
            get { return typeof(Peldetix.Toolbox.Device.TRSpyMark2.Driver.TRSpyMark2); }
        }

        public virtual string GroupName
        {
            get { return "TR Mark II"; }
        }

        /// <summary>
        /// Each read loads a new Icon from the embedded resource stream.
        /// </summary>
        public System.Drawing.Icon Icon
        {
            get
            {
                Assembly a = Assembly.GetExecutingAssembly();
                return new System.Drawing.Icon(a.GetManifestResourceStream("Peldetix.Toolbox.RemoteApp.Resources.DataExport.ico"));
            }
        }

        /// <summary>
        /// Releases the host's driver first, then builds a new drv and opens its port directly, so
        /// Connect and its firmware check are not run here. Run returns true once the modal main
        /// window closes.
        /// </summary>
        public bool Run(IDriver driver, IWin32Window owner)
        {
            driver.Disconnect();
            drv = new Peldetix.Toolbox.Device.TRSpyMark2.Driver.TRSpyMark2();
            drv.OpenPort();
            try
            {
                drv.OnResultReceived += (sender, e) =>
                {
                    // Phase, Ratio, Angle and Current are each picked by key. A missing key falls
                    // back to FirstOrDefault's default, which Convert.ToSingle turns into 0 when
                    // it is null.
                    var row = new ITurnRatio.ResultStruct(
                        e.Results.Where(k => k.Key.Equals("Phase")).Select(v => v.Value).FirstOrDefault(),
                        Convert.ToSingle(e.Results.Where(k => k.Key.Equals("Ratio")).Select(v => v.Value).FirstOrDefault()),
                        Convert.ToSingle(e.Results.Where(k => k.Key.Equals("Angle")).Select(v => v.Value).FirstOrDefault()),
                        Convert.ToSingle(e.Results.Where(k => k.Key.Equals("Current")).Select(v => v.Value).FirstOrDefault())
                    );
                    // This is the same list that MeasurePhase fills with samples in simulation.
                    _ResultList.Add(row);
                };
            }
            catch
            {
            }
            var f = new Remote.Main(driver, this);
            f.ShowDialog();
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

        #region ITurnRatio Members

        public bool Available2
        {
            get { return true; }
        }

        /// <summary>
        /// Closes and reopens the port instead of sending the measurement abort that Stop uses.
        /// </summary>
        protected override void Abort()
        {
            drv.ClosePort();
            drv.OpenPort();
        }

        /// <summary>
        /// Relies on Transformer having been set earlier by the two-argument NewMeasurement or by
        /// SelectMeasurement; the new row is also kept in CurrentMeasurement.
        /// </summary>
        public override DataRow NewMeasurement(TrafoProfilStructure.TrafoCheckRow TrafoCheck, string Operator, string SerialDevice)
        {
            CurrentMeasurement = Transformer.AddMeasurementTR(TrafoCheck, SerialDevice);
            return CurrentMeasurement;
        }

        /// <summary>
        /// Disconnect calls this before closing the port.
        /// </summary>
        protected override void Stop()
        {
            drv.MeasureAbort();
        }

        #endregion

        #region IInstrument Members

        /// <summary>
        /// In simulation the port is not opened and status stays OPS_OK, while a failed open
        /// returns without raising OnDeviceConnected. Outside simulation, a version out of range
        /// closes the port and shows a message; in simulation the range is ignored. Any exception
        /// is swallowed and leaves no connected event.
        /// </summary>
        public override void Connect()
        {
            try
            {
                drv.ComPort = _driverSettings.PortName;
                drv.Simulation = _driverSettings.Simulation;
                DriverParams.OPEN_STATUS status = DriverParams.OPEN_STATUS.OPS_OK;

                if (!drv.Simulation) status = drv.OpenPort();

                if (status != DriverParams.OPEN_STATUS.OPS_OK) return;
                // The firmware text is parsed by Version: "2.50" gives minor 50 and is accepted,
                // but "2.5" gives minor 5, which is below 2.42.
                Version version = new Version(drv.GetFirmwareVersion().ToString());

                if (version < this.MinVersion || version > this.MaxVersion)
                {
                    if (!drv.Simulation)
                    {
                        drv.ClosePort();
                        DevExpress.XtraEditors.XtraMessageBox.Show(string.Format(MainRes.Device_InvalidVersion_Message, version, this.MinVersion, this.MaxVersion),
                            MainRes.Device_InvalidVersion_Title, MessageBoxButtons.OK);
                        return;
                    }
                }

                OnDeviceConnected(null);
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
                    // An exception while checking availability counts as not connected.
                    return drv.Simulation || drv.FirmwareAvailable;
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Order matters: abort any measurement, close the port, then raise the disconnected event.
        /// </summary>
        public override void Disconnect()
        {
            Stop();
            drv.ClosePort();
            OnDeviceDisconnected(null);
        }

        protected override void SetRemote()
        {
            drv.SetRemote();
        }

        protected override void SetStandard(DataAdapter.DataAdapter.Standards standard)
        {
            drv.SetTrafoStandard((DriverParams.STANDARDS)standard);
        }

        protected override string GetSerial()
        {
            return drv.GetSerialNumber();
        }

        /// <summary>
        /// Keeps the text before the last "by" and trims it, so "Meter 2.50 by Vendor" gives "Meter
        /// 2.50". Without "by", LastIndexOf returns -1 and Substring throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        protected override string GetDeviceName()
        {
            String dver = drv.GetLongVersion();
            dver = dver.Substring(0, dver.LastIndexOf("by"));
            dver = dver.Trim();

            return dver;
        }

        /// <summary>
        /// The driver receives LastTap in the argument slot before FirstTap.
        /// </summary>
        protected override void SetTrafo(string PrimSetup, string SecSetup, string Vector, string Testvoltage, string FirstTap, string LastTap)
        {
            drv.SetTrafoType(PrimSetup, SecSetup, Vector, Testvoltage, LastTap, FirstTap);
        }

        /// <summary>
        /// Starts measuring one phase on the device. In simulation it adds one fixed sample for the
        /// upper-cased phase with ratio 140.043, angle 0.1 and current 10, blocking the calling
        /// thread for 1.6 seconds in total.
        /// </summary>
        protected override void MeasurePhase(char Phase)
        {
            drv.MeasurePhase(Phase.ToString(), 1);

            if (drv.Simulation)
            {
                System.Threading.Thread.Sleep(100);
                ITurnRatio.ResultStruct sample = new ITurnRatio.ResultStruct(Phase.ToString().ToUpper(), Convert.ToSingle(140.043), Convert.ToSingle(0.1), Convert.ToSingle(10));
                this._ResultList.Add(sample);
                System.Threading.Thread.Sleep(1500);
            }
        }

        /// <summary>
        /// Returns the driver's tap-input flag, which stays false if the driver leaves it unset.
        /// </summary>
        protected override bool PrimaryTapInput()
        {
            bool intap = false;
            drv.GetTapInput(ref intap);
            return intap;
        }

        protected override void SetTapRelais(bool enable)
        {
            drv.SetTapRelais(enable);
        }

        /// <summary>
        /// Uses ref locals that start empty, because out parameters cannot be passed as ref before
        /// they are assigned; every out value is set even if the driver writes none.
        /// </summary>
        protected override void GetRelaisConf(out string PrimSetup, out string SecSetup, out string VectorGroup, out string RelaisConfig_PhA, out string RelaisConfig_PhB, out string RelaisConfig_PhC)
        {
            String _PrimSetup = string.Empty;
            String _SecSetup = String.Empty;
            String _VectorGroup = String.Empty;
            String _RelaisConfig_PhA = String.Empty;
            String _RelaisConfig_PhB = String.Empty;
            String _RelaisConfig_PhC = String.Empty;

            drv.GetActualRelaisConf(ref _PrimSetup, ref _SecSetup, ref _VectorGroup, ref _RelaisConfig_PhA, ref _RelaisConfig_PhB, ref _RelaisConfig_PhC);

            PrimSetup = _PrimSetup;
            SecSetup = _SecSetup;
            VectorGroup = _VectorGroup;
            RelaisConfig_PhA = _RelaisConfig_PhA;
            RelaisConfig_PhB = _RelaisConfig_PhB;
            RelaisConfig_PhC = _RelaisConfig_PhC;
        }

        /// <summary>
        /// The ref parameters go straight through, so the caller's starting values reach the driver
        /// and its results come back in place.
        /// </summary>
        protected override void GetTrafoType(ref string PrimSetup, ref string SecSetup, ref string VectorGroup, ref string Testvoltage, ref short TapCount, ref short FirstTap)
        {
            drv.GetActualTrafoType(ref PrimSetup, ref SecSetup, ref VectorGroup, ref Testvoltage, ref TapCount, ref FirstTap);
        }
        #endregion
    }
}
