/*
 * Wraps one TRSpyMark2 driver object (drv) so that a device with firmware 3.0 to 3.99 works as a
 * turn-ratio device, and also serves as the add-in entry that opens Remote.Main. SetPort stores
 * the connection settings, and Connect reads them to open the port, check the firmware version and
 * raise the connected event. MeasurePhase sends a measurement command. Results come back through
 * drv's result event, which the constructor subscribes, and are parsed into ResultStruct entries
 * in _ResultList. In simulation a fixed result is fed to the handler directly. LoadStruct copies
 * transformer profiles and their tables from the device's internal store into a new Remote data
 * adapter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using Peldetix.DataAdapter;
using static Peldetix.DataAdapter.TrafoProfilStructure;
using Peldetix.Toolbox.Device.TRSpyMark2.Driver;
using Peldetix.Toolbox.Library;
using Peldetix.Toolbox.Library.Driver;
using Peldetix.Toolbox.RemoteApp.Remote.DataAdapters;
using Peldetix.Toolbox.RemoteApp.Remote.Drivers.Base;

using Type = System.Type;
using DevExpress.XtraEditors;
using System.Reflection;
using System.Drawing;
using Peldetix.Toolbox.Library.AddIn;
using Peldetix.Toolbox.Library.Communication;

namespace Peldetix.Toolbox.RemoteApp.Remote.Drivers
{
    public class TRSpyMark3 : ITurnRatio, IDevice, IAddIn
    {
        public const float MinVersion = 3.0F;
        public const float MaxVersion = 3.99F;
        /// <summary>
        /// A single driver instance is created with the device and shared by every call below.
        /// </summary>
        private Peldetix.Toolbox.Device.TRSpyMark2.Driver.TRSpyMark2 drv = new Peldetix.Toolbox.Device.TRSpyMark2.Driver.TRSpyMark2();

        public override string Serial
        {
            get 
            {
                // Returns an empty serial instead of querying the device while it is not
                // connected.
                if (Connected)
                    return drv.GetSerialNumber(); 
                else
                    return string.Empty;
            }
        }

        public DataRow NewMeasurement(TrafoCheckRow TrafoCheck, Transformer Transformer)
        {
            // The three-argument NewMeasurement overload reads this.Transformer, so this method or
            // SelectMeasurement must run before it.
            this.Transformer = Transformer;
            return Transformer.AddMeasurementTR(TrafoCheck, string.Empty, "");
        }

        public void DeleteMeasurement(DataRow Measurement)
        {
        }

        public void SetPort(IDriver Driver)
        {
            try
            {
                // Any exception while disconnecting the previous settings is swallowed, so the new
                // driver is still stored.
                try
                {
                    if (_driverSettings.CheckConnectivity())
                        _driverSettings.Disconnect();
                }
                catch { }

                _driverSettings = Driver;
            }
            catch { }
        }

        public void SelectMeasurement(DataRow Measurement, Transformer Transformer)
        {
            this.Transformer = Transformer;
            // Measurement must really be a TRHeaderRow, or the cast throws InvalidCastException.
            base.SelectMeasurement((TrafoProfilStructure.TRHeaderRow)Measurement);
        }

        public void SetTime(DateTime Date)
        {
            // While not connected the clock is not set, and no error is raised.
            if (Connected)
                drv.SetClock(Date);
        }

        public void SetTemplate(Transformer Transformer)
        {
            XtraMessageBox.Show("Not implemented on Mark III");
        }

        public void LoadStruct(ref Peldetix.DataAdapter.DataAdapter DARemote)
        {
            // Every read below targets the device's internal data source.
            DriverParams.E_DATA_EX_SOURCE source = DriverParams.E_DATA_EX_SOURCE.Internal;
            ArrayList transfList = new ArrayList();
            // Fills transfList with ProfilesRow entries, one per transformer stored on the device.
            drv.DataExGetTransformers(source, new Peldetix.DataAdapter.TrafoProfilStructure.ProfilesDataTable(), transfList);
            // Because DARemote is passed by ref, the caller's adapter is replaced by a new Remote
            // adapter rather than added to.
            DARemote = new Peldetix.Toolbox.RemoteApp.Remote.DataAdapters.Remote();
            foreach (ProfilesRow row in transfList)
                DARemote.AddTransformer(row);

            // For each transformer, ten tables keyed by its profile Guid are fetched into that
            // transformer's own structure, from winding setup through to the WR and TR results.
            foreach (Transformer t in DARemote.Transformers)
            {
                drv.DataExGetTable(source, t.Profil.Guid, t._structure.WindingSystem);
                drv.DataExGetTable(source, t.Profil.Guid, t._structure.WSPhase);
                drv.DataExGetTable(source, t.Profil.Guid, t._structure.SetupTaps);
                drv.DataExGetTable(source, t.Profil.Guid, t._structure.VectorGroups);
                drv.DataExGetTable(source, t.Profil.Guid, t._structure.VGRelaisConfs);
                drv.DataExGetTable(source, t.Profil.Guid, t._structure.TrafoCheck);
                drv.DataExGetTable(source, t.Profil.Guid, t._structure.WRHeader);
                drv.DataExGetTable(source, t.Profil.Guid, t._structure.TRHeader);
                drv.DataExGetTable(source, t.Profil.Guid, t._structure.WRResults);
                drv.DataExGetTable(source, t.Profil.Guid, t._structure.TRResults);
            }
        }

        public void ImportTransformers(DataAdapters.Archiv Archiv)
        {
            // The importer gets both the archive and this device, and is shown as a modal dialog.
            TRMark3Importer ti = new TRMark3Importer(Archiv, this);
            ti.ShowDialog();
        }

        public void EraseMeasurement(int MeasurementId)
        {
        }

        #region Overrides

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
            // Only serial COM connections are offered.
            get { return new CommunicationTypes[] { CommunicationTypes.COM }; }
        }

        public string Description
        {
            get { return "Winding Resistance & Turn Ratio Remote Application"; }
        }

        public Type DriverType
        {
            get { return typeof(Peldetix.Toolbox.Device.TRSpyMark2.Driver.TRSpyMark2); }
        }

        /// <summary>
        /// Virtual, so a derived device can report a different group name.
        /// </summary>
        public virtual string GroupName
        {
            get { return "TR Mark III"; }
        }

        public Icon Icon
        {
            get
            {
                Assembly myAssembly = Assembly.GetExecutingAssembly();
                return new Icon(myAssembly.GetManifestResourceStream("Peldetix.Toolbox.RemoteApp.Resources.DataExport.ico"));
            }
        }

        public bool Run(IDriver driver, IWin32Window owner)
        {
            // The host's driver is disconnected before Remote.Main opens and receives both that
            // driver and this device. The method returns true once the dialog closes.
            driver.Disconnect();

            Remote.Main fm = new Remote.Main(driver, this);
            fm.ShowDialog();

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

        public bool Available2
        {
            get { return true; }
        }

        #endregion

        #region IDevice Members

        public TRSpyMark3()
        {
            // Every result event raised by drv ends up as an entry in _ResultList.
            drv.OnResultReceived += new EventHandler<Peldetix.Toolbox.Library.Driver.DriverEventHandling.ResultEventArgs>(drv_OnResultReceived);
        }

        /// <summary>
        /// Abort resets the link by closing and reopening the port, while Stop only sends a
        /// measurement-abort command.
        /// </summary>
        protected override void Abort()
        {
            drv.ClosePort();
            drv.OpenPort();
        }

        public override DataRow NewMeasurement(TrafoCheckRow TrafoCheck, string Operator, string SerialDevice)
        {
            this.CurrentMeasurement = Transformer.AddMeasurementTR(TrafoCheck, SerialDevice, "");
            return this.CurrentMeasurement;
        }

        protected override void Stop()
        {
            drv.MeasureAbort();
        }

        public override void Connect()
        {
            try
            {
                // The port name and simulation flag come from the settings stored by SetPort, so
                // SetPort must be called first.
                drv.ComPort = _driverSettings.PortName;
                drv.Simulation = _driverSettings.Simulation;

                DriverParams.OPEN_STATUS status = DriverParams.OPEN_STATUS.OPS_OK;
                // In simulation no port is opened and status stays OPS_OK.
                if (!drv.Simulation)
                    status = drv.OpenPort();

                // If the port fails to open, the method returns with no message and no connected
                // event.
                if (status != DriverParams.OPEN_STATUS.OPS_OK)
                    return;

                // Get firmware version
                float version = drv.GetFirmwareVersion();
                // The version window is inclusive: 3.0 and 3.5 pass, while 2.9 or 4.0 close the
                // port and show a message. In simulation an out-of-range version is accepted and
                // the connection goes ahead.
                if (version < MinVersion || version > MaxVersion)
                {
                    if (!drv.Simulation)
                    {
                        drv.ClosePort();
                        XtraMessageBox.Show(string.Format(MainRes.Device_InvalidVersion_Message, version, MinVersion, MaxVersion), MainRes.Device_InvalidVersion_Title, MessageBoxButtons.OK);
                        return;
                    }
                }

                // The connected event is raised only after the port has opened and the version
                // check has passed.
                OnDeviceConnected(null);
            }
            catch { }
        }

        public override bool Connected
        {
            // Always true in simulation. Otherwise the value depends on drv.FirmwareAvailable.
            get { return (drv.Simulation || drv.FirmwareAvailable); }
        }

        public override void Disconnect()
        {
            // A running measurement is aborted before the port closes, and the disconnected event
            // is raised afterwards.
            Stop();
            drv.ClosePort();

            OnDeviceDisconnected(null);
        }

        protected override void SetRemote()
        {
            drv.SetRemote();
        }

        protected override void SetStandard(Peldetix.DataAdapter.DataAdapter.Standards standard)
        {
            // An enum-to-enum cast maps by numeric value, so both Standards enums must keep the
            // same numbering.
            drv.SetTrafoStandard((DriverParams.STANDARDS)standard);
        }

        protected override string GetSerial()
        {
            return drv.GetSerialNumber();
        }

        protected override string GetDeviceName()
        {
            string returnValue = drv.GetLongVersion();
            // Keeps the long version text up to its last "by" and trims it, for example "Device
            // 3.1 by Maker" becomes "Device 3.1". If the text has no "by", LastIndexOf gives -1
            // and Substring throws ArgumentOutOfRangeException.
            returnValue = returnValue.Substring(0, returnValue.LastIndexOf("by"));
            returnValue = returnValue.Trim();
            return returnValue;
        }

        protected override void SetTrafo(string PrimSetup, string SecSetup, string Vector, string Testvoltage, string FirstTap, string LastTap)
        {
            // The tap values reach drv.SetTrafoType in the order LastTap, then FirstTap.
            drv.SetTrafoType(PrimSetup, SecSetup, Vector, Testvoltage, LastTap, FirstTap);
        }

        protected override void MeasurePhase(char Phase)
        {
            // The phase letter is sent as a one-character string.
            drv.MeasurePhase(Phase.ToString(), (short)1);

            // In simulation a fixed result (ratio 140.043, angle 0.1, current 10) goes straight to
            // the result handler on this thread, between pauses of 100 ms and 1500 ms, so the call
            // blocks for about 1.6 s.
            if (drv.Simulation)
            {
                Thread.Sleep(100);
                drv_OnResultReceived(this, new Peldetix.Toolbox.Library.Driver.DriverEventHandling.ResultEventArgs(new Dictionary<string, string>()
                    {
                        { "Phase", Phase.ToString() },
                        { "Ratio", Convert.ToString(140.043) },
                        { "Angle", Convert.ToString(0.1) },
                        { "Current", Convert.ToString(10) }
                    }));
                Thread.Sleep(1500);
            }
        }

        protected override bool PrimaryTapInput()
        {
            bool primary = false;
            // The driver fills primary by ref; if it leaves the value untouched, the result is
            // false.
            drv.GetTapInput(ref primary);
            return primary;
        }

        protected override void SetTapRelais(bool enable)
        {
            drv.SetTapRelais(enable);
        }

        protected override void GetRelaisConf(out string PrimSetup, out string SecSetup, out string VectorGroup,
                                              out string RelaisConfig_PhA, out string RelaisConfig_PhB, out string RelaisConfig_PhC)
        {
            // The out parameters cannot be passed by ref until they are assigned, so the driver
            // fills these locals and the values are then copied out.
            string s_PrimSetup = string.Empty;
            string s_SecSetup = string.Empty;
            string s_VectorGroup = string.Empty;
            string s_RelaisConfig_PhA = string.Empty;
            string s_RelaisConfig_PhB = string.Empty;
            string s_RelaisConfig_PhC = string.Empty;

            drv.GetActualRelaisConf(ref s_PrimSetup, ref s_SecSetup, ref s_VectorGroup, ref s_RelaisConfig_PhA, ref s_RelaisConfig_PhB, ref s_RelaisConfig_PhC);

            PrimSetup = s_PrimSetup;
            SecSetup = s_SecSetup;
            VectorGroup = s_VectorGroup;
            RelaisConfig_PhA = s_RelaisConfig_PhA;
            RelaisConfig_PhB = s_RelaisConfig_PhB;
            RelaisConfig_PhC = s_RelaisConfig_PhC;
        }

        protected override void GetTrafoType(ref string PrimSetup, ref string SecSetup, ref string VectorGroup, ref string Testvoltage, ref short TapCount, ref short FirstTap)
        {
            // The caller's ref values pass straight through to the driver and come back updated.
            drv.GetActualTrafoType(ref PrimSetup, ref SecSetup, ref VectorGroup, ref Testvoltage, ref TapCount, ref FirstTap);
        }

        #endregion
        #region drv

        private void drv_OnResultReceived(object sender, Peldetix.Toolbox.Library.Driver.DriverEventHandling.ResultEventArgs e)
        {

            // Each field takes the first entry with a matching key. A missing "Phase" gives a null
            // phase, and a missing numeric key yields 0 because Convert.ToSingle returns 0 for a
            // null string. Parsing uses the current culture, like the Convert.ToString calls in
            // the simulated result, so "140.043" comes back as 140.043f.
            ResultStruct Result = new ResultStruct(
                    e.Results.Where(k => k.Key.Equals("Phase")).Select(v => v.Value).FirstOrDefault(),
                    Convert.ToSingle(e.Results.Where(k => k.Key.Equals("Ratio")).Select(v => v.Value).FirstOrDefault()),
                    Convert.ToSingle(e.Results.Where(k => k.Key.Equals("Angle")).Select(v => v.Value).FirstOrDefault()),
                    Convert.ToSingle(e.Results.Where(k => k.Key.Equals("Current")).Select(v => v.Value).FirstOrDefault())
                );

            // Results accumulate in _ResultList in the order their events arrive.
            _ResultList.Add(Result);
        }

        #endregion
    }
}
