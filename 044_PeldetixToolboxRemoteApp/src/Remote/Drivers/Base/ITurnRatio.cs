/*
 * Drives a turn-ratio measurement on a connected device from a WinForms control. Button handlers
 * call MeasureStart, which checks the connection and license, prepares the device through the
 * abstract driver methods and starts a worker thread. The worker configures the transformer and
 * checks the configuration the device reports back. It then measures one phase, all three, or
 * every tap in turn, and after each phase sends Main_LimbFinished back to the control's thread.
 * That handler copies the latest reading for the phase from _ResultList into the current result
 * row, saves it, and moves the selection on; Stop aborts the device and re-enables the controls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Threading;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using Peldetix.DataAdapter;
using Peldetix.Toolbox.Library.Driver;

namespace Peldetix.Toolbox.RemoteApp.Remote.Drivers.Base
{
    /// <summary>
    /// Abstract base for turn-ratio drivers: subclasses supply the device protocol through the
    /// abstract members, and this class runs the measurement sequence, the grid updates and the
    /// events.
    /// </summary>
    public abstract class ITurnRatio : ITurnRatioControl
    {
        /// <summary>
        /// Backing delegate for DeviceConnected; add and remove are Synchronized, so they lock on
        /// this instance while the delegate is combined or removed.
        /// </summary>
        private EventHandler m_DeviceConnected;

        /// <summary>
        /// Device connected event.
        /// </summary>
        public event EventHandler DeviceConnected
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_DeviceConnected += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_DeviceConnected -= value;
            }
        }

        /// <summary>
        /// Raises the DeviceConnected event
        /// </summary>
        protected virtual void OnDeviceConnected(EventArgs e)
        {
            // The null check skips raising when no handler is attached, because invoking a null
            // delegate would throw.
            if (m_DeviceConnected != null)
            {
                m_DeviceConnected(this, e);
            }
        }

        /// <summary>
        /// Backing delegate for DeviceDisconnected, kept with the same locking add and remove as
        /// the other events.
        /// </summary>
        private EventHandler m_DeviceDisconnected;

        /// <summary>
        /// Device disconnected event.
        /// </summary>
        public event EventHandler DeviceDisconnected
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_DeviceDisconnected += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_DeviceDisconnected -= value;
            }
        }

        /// <summary>
        /// Raises the DeviceDisconnected event
        /// </summary>
        protected virtual void OnDeviceDisconnected(EventArgs e)
        {
            if (m_DeviceDisconnected != null)
            {
                m_DeviceDisconnected(this, e);
            }
        }

        /// <summary>
        /// Backing delegate for MeasureStarted; MeasureStart raises it with null EventArgs, so
        /// handlers must not dereference the argument.
        /// </summary>
        private EventHandler m_MeasureStarted;

        /// <summary>
        /// Measure started event.
        /// </summary>
        public event EventHandler MeasureStarted
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_MeasureStarted += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_MeasureStarted -= value;
            }
        }

        /// <summary>
        /// Raises the MeasureStarted event
        /// </summary>
        protected virtual void OnMeasureStarted(EventArgs e)
        {
            if (m_MeasureStarted != null)
            {
                m_MeasureStarted(this, e);
            }
        }

        /// <summary>
        /// Backing delegate for MeasureEnded, raised from Main_MeasurementFinished with null
        /// EventArgs.
        /// </summary>
        private EventHandler m_MeasureEnded;

        /// <summary>
        /// Measure ended event.
        /// </summary>
        public event EventHandler MeasureEnded
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_MeasureEnded += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_MeasureEnded -= value;
            }
        }

        /// <summary>
        /// Raises the MeasureEnded event
        /// </summary>
        protected virtual void OnMeasureEnded(EventArgs e)
        {
            if (m_MeasureEnded != null)
            {
                m_MeasureEnded(this, e);
            }
        }

        /// <summary>
        /// Hides the base Control with a typed view; the cast throws InvalidCastException if the
        /// base object is not an IControl.
        /// </summary>
        public new IControl Control
        {
            get { return (IControl)base.Control; }
        }

        /// <summary>
        /// One device reading for a phase; getResultData looks entries up by Phase, matching the
        /// result row's phase character turned into a string.
        /// </summary>
        protected struct ResultStruct
        {
            public string Phase;
            public float Ratio;
            public float Angle;
            public float Current;

            public ResultStruct(string Phase, float Ratio, float Angle, float Current)
            {
                this.Phase = Phase;
                this.Ratio = Ratio;
                this.Angle = Angle;
                this.Current = Current;
            }
        }

        /// <summary>
        /// Set by the Stop button and read by the TAP loop only after a whole tap is done, so a tap
        /// already in progress still finishes.
        /// </summary>
        protected bool threadMeasureAbort = false;
        private System.Threading.Thread threadMeasure;
        /// <summary>
        /// True while the worker is inside the measurement switch; Main_LimbFinished advances the
        /// selection only while it is set.
        /// </summary>
        private bool IsMeasuring;

        /// <summary>
        /// Readings for the current run. This class only clears and reads the list; being
        /// protected, derived drivers can add to it. It is cleared at start, after each tap and on
        /// stop, so a lookup never finds an older run's value.
        /// </summary>
        protected List<ResultStruct> _ResultList = new List<ResultStruct>();

        /// <summary>
        /// Device settings
        /// </summary>
        protected IDriver _driverSettings;

        /// <summary>
        /// Stores the driver settings that Measure reads for the Simulation flag, so it must be
        /// called before a measurement runs; if it is not, Measure throws and the run ends through
        /// its catch.
        /// </summary>
        public void SetPort(IDriver Driver)
        {
            _driverSettings = Driver;
        }

        /// <summary>
        /// Finds the latest result of the given phase.
        /// </summary>
        private bool getResultData(List<ResultStruct> list, string phase, ref ResultStruct result)
        {
            // Scans from the end so the newest entry wins. For example, with [A r1, B, A r2] and
            // phase "A", index 2 (r2) is returned. An empty list returns false and leaves result
            // unchanged.
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (list[i].Phase == phase)
                {
                    result = list[i];
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Creates the measurement row for a transformer check, operator and device serial; the
        /// implementation is left to each driver.
        /// </summary>
        public abstract DataRow NewMeasurement(Peldetix.DataAdapter.TrafoProfilStructure.TrafoCheckRow TrafoCheck, string Operator, string SerialDevice);

        public abstract void Connect();
        public abstract bool Connected { get; }
        public abstract void Disconnect();

        protected abstract void SetRemote();

        protected abstract string GetSerial();
        protected abstract string GetDeviceName();
        protected abstract void SetStandard(Peldetix.DataAdapter.DataAdapter.Standards Standard);
        protected abstract void SetTrafo(string PrimSetup, string SecSetup, string Vector, string Testvoltage, string FirstTap, string LastTap);
        /// <summary>
        /// Called with lowercase 'a', 'b', 'c' in the single-phase and ABC cases, while the result
        /// rows use uppercase phase letters.
        /// </summary>
        protected abstract void MeasurePhase(char Phase);
        protected abstract void Stop();
        /// <summary>
        /// Polled in the TAP loop; returning true ends the wait for the tap changer, just as the
        /// dialog's Go does.
        /// </summary>
        protected abstract bool PrimaryTapInput();
        /// <summary>
        /// Switched on, then off one second later, to pulse the tap changer to the next position.
        /// </summary>
        protected abstract void SetTapRelais(bool enable);

        /// <summary>
        /// Reports the device's relay setup. ResultEvaluate stores the per-phase string in the
        /// result row and uses the vector group when the row has none.
        /// </summary>
        protected abstract void GetRelaisConf(out string PrimSetup, out string SecSetup, out string VectorGroup, out string RelaisConfig_PhA, out string RelaisConfig_PhB, out string RelaisConfig_PhC);
        /// <summary>
        /// Reads back the transformer setup stored in the device. Measure compares it with what it
        /// sent, and ResultEvaluate uses only the test voltage field.
        /// </summary>
        protected abstract void GetTrafoType(ref string PrimSetup, ref string SecSetup, ref string VectorGroup, ref string Testvoltage, ref short TapCount, ref short FirstTap);

        public abstract string Serial { get; }
        protected abstract void Abort();

        /// <summary>
        /// Copies the relay configuration and the latest reading into the result row, then saves
        /// the measurement. Any exception is shown to the user, and a failed evaluation never stops the run.
        /// </summary>
        private void ResultEvaluate(Peldetix.DataAdapter.TrafoProfilStructure.TRResultsRow Result, Transformer Transformer)
        {
            try
            {
                string PrimRelaisConfig;
                string SecRelaisConfig;
                string VectorGroupRelais;
                string RelaisConfigPhaseA;
                string RelaisConfigPhaseB;
                string RelaisConfigPhaseC;

                GetRelaisConf(out PrimRelaisConfig, out SecRelaisConfig, out VectorGroupRelais, out RelaisConfigPhaseA, out RelaisConfigPhaseB, out RelaisConfigPhaseC);

                string VectorGroup = Result.VectorGroupsRow.VectorGroup;

                // A "?" vector group is replaced by the one the relays report, but only when the
                // device gives a non-empty value; otherwise the "?" stays.
                if (VectorGroup == "?")
                {
                    if (!string.IsNullOrEmpty(VectorGroupRelais))
                    {
                        Result.VectorGroupsRow.VectorGroup = VectorGroupRelais;
                        Transformer.UpdateVectorGroupRelais(Result.VectorGroupsRow);
                    }
                }

                // Only phases 'A', 'B' and 'C' set a relay configuration; any other phase leaves
                // RelaisConfig as it was.
                switch (Result.Phase)
                {
                    case 'A': // Phase A
                        Result.RelaisConfig = RelaisConfigPhaseA;
                        break;
                    case 'B': // Phase B
                        Result.RelaisConfig = RelaisConfigPhaseB;
                        break;
                    case 'C': // Phase C
                        Result.RelaisConfig = RelaisConfigPhaseC;
                        break;
                }

                ResultStruct Dummy = new ResultStruct();

                // When no reading for this phase is in the list, the row's values and formatting
                // are left alone, but the voltage check and the save below still run.
                if (getResultData(this._ResultList, Result.Phase.ToString(), ref Dummy))
                {
                    Transformer.UpdateResultTurnRatio(Result, Dummy.Angle, Dummy.Current, Dummy.Ratio);
                    
                    // The stored values are turned into display strings through CurrentDevice, so
                    // SetCurrentDevice in MeasureStart must already have run.
                    Result.UTestNom = (string) CurrentVoltage.TRMk2Code;
                    Result.Current = CurrentDevice.FormatCurrent(Result.CurrentValue);
                    Result.Angle = CurrentDevice.FormatAngle(Result.AngleValue);
                    Result.RatioMeas = CurrentDevice.FormatTurnRatio(Result.RatioMeasValue, Result.Voltage);

                    _oldColumnRow = null;
                    this.dGMeasurement.Refresh();
                }

                // With automatic voltage, the voltage the device chose is read back and becomes
                // CurrentVoltage; PrimDummy takes all three winding outputs because they are
                // thrown away.
                if (CurrentVoltage == Peldetix.DataAdapter.ProfilTypes.VoltageType.Voltage_Auto)
                {
                    string PrimDummy = string.Empty;
                    string VoltageString = string.Empty;
                    short ShortDummy = 0;

                    GetTrafoType(ref PrimDummy, ref PrimDummy, ref PrimDummy, ref VoltageString, ref ShortDummy, ref ShortDummy);

                    CurrentVoltage = Peldetix.DataAdapter.ProfilTypes.VoltageType.GetVoltageType(VoltageString.Trim());
                }
                Transformer.SaveMeasurement(CurrentMeasurement);
                this.dGMeasurement.RefreshDataSource();
                this.dGMeasurement.Update();
            }
            catch (Exception ex)
            {
                // Because the handler runs through Invoke, the message box appears on the
                // control's thread, and the worker waits until it is closed.
                XtraMessageBox.Show(ex.Message);
            }
        }

        private void Main_TapFinished(object sender, EventArgs e)
        {
            // Runs after each tap, so readings from one tap are not found when the next tap's
            // phases are evaluated.
            _ResultList.Clear();
        }

        private void Main_ResultChanged(object sender, EventArgs e)
        {
            // After the tap changer steps, the current result moves to phase A of the new primary
            // and secondary tap pair.
            this.CurrentResult = Transformer.GetResultTR(this.CurrentMeasurement, tapChangerExtended.TapPrim.SetupTapsId, tapChangerExtended.TapSec.SetupTapsId, 'A');
        }

        private void Main_LimbFinished(object sender, EventArgs e)
        {
            Peldetix.DataAdapter.TrafoProfilStructure.TRResultsRow Result = CurrentResult;

            // Evaluation runs whether or not a measurement is active; its own catch keeps a
            // failure from stopping the advance below.
            ResultEvaluate(Result, Transformer);

            try
            {
                if (IsMeasuring)
                {
                    char Phase = Result.Phase;

                    // The last phase the configuration measures ends the row, so the grid moves to
                    // the next row; for example, with Limbs = 3 it compares against Phases[2].
                    if (Peldetix.DataAdapter.ProfilTypes.Phases[CurrentCombi.Limbs - 1] == Phase)
                    {
                        GridView MainView = (GridView)dGMeasurement.FocusedView;
                        MainView.MoveNext();
                    }
                    else
                    {
                        // Otherwise the next phase is the next character code, e.g. 'A' (65) + 1
                        // gives 'B' (66), at the same tap pair as the current row.
                        char PhaseNext = Convert.ToChar(Convert.ToInt32(Phase) + 1);
                        this.CurrentResult = Transformer.GetResultTR(this.CurrentMeasurement, Result.SetupTapsRowBySetupTaps_TRResults1.SetupTapsId, Result.SetupTapsRowBySetupTaps_TRResults2.SetupTapsId, PhaseNext);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void actualisizeMeasurements()
        {
        }

        private void Main_MeasurementFinished(object sender, EventArgs e)
        {
            // Runs on the control's thread. It raises MeasureEnded, re-enables the controls, keeps
            // the voltage box disabled and stops the progress bar.
            OnMeasureEnded(null);
            actualisizeMeasurements();
            EnableControls(true, true);
            this.cBVoltages.Enabled = false;
            EndMeasuring();
        }

        private void MeasureStart(string OptionX)
        {
            // Records whether controls were disabled here, so the catch re-enables them only when
            // this call disabled them.
            bool ControlsDisabled = false;
            try
            {
                if (Connected)
                {
                    // The license is checked against the device serial before any control or
                    // device state is changed, so a refused license leaves everything as it was.
                    if (!Config.getInstance().CheckLicense(Serial))
                    {
                        XtraMessageBox.Show(MainRes.Device_InvalidLicense_Message, MainRes.Device_InvalidLicense_Title, MessageBoxButtons.OK);
                        return;
                    }

                    EnableControls(false, true);
                    ControlsDisabled = true;
                    this.cBVoltages.Enabled = false;
                    OnMeasureStarted(null);
                    SetRemote();
                    SetStandard(Transformer.Profil.Standard);

                    // A local copy is used so the serial and name are written into the header row
                    // that this run measures.
                    Peldetix.DataAdapter.TrafoProfilStructure.TRHeaderRow CurrentMeasurement = this.CurrentMeasurement;
                    CurrentMeasurement.DeviceSerial = GetSerial();
                    CurrentMeasurement.DeviceName = GetDeviceName();
                    
                    SetCurrentDevice();

                    // Stale readings are cleared, and threadMeasureAbort is reset before the
                    // thread starts, so an earlier Stop does not end the new TAP run.
                    this._ResultList.Clear();
                    MeasureControlEnable(false);
                    this.threadMeasure = new System.Threading.Thread(Measure);
                    this.threadMeasure.Name = "MeasureThread";
                    this.threadMeasureAbort = false;
                    this.threadMeasure.Start(OptionX);

                    this.StartMeasuring();
                }
                else
                {
                    XtraMessageBox.Show("Connection Failed");
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message);
                // If the thread never started or has already ended, nothing else will call the
                // finish handler, so it is called here to restore the controls.
                if (ControlsDisabled && (this.threadMeasure == null || !this.threadMeasure.IsAlive))
                {
                    Main_MeasurementFinished(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Thread entry point: the start argument arrives as object and is turned into the option
        /// string. A ThreadAbortException is caught so an aborted thread ends without an unhandled
        /// exception.
        /// </summary>
        private void Measure(object Option)
        {
            try
            {
                Measure(Option.ToString());
            }
            catch (ThreadAbortException)
            {
            }
        }

        private void Measure(string Option)
        {
            EventHandler EventMeasureFinished = new EventHandler(Main_MeasurementFinished);
            EventHandler EventLimbFinished = new EventHandler(Main_LimbFinished);
            EventHandler EventTapFinished = new EventHandler(Main_TapFinished);
            EventHandler EventResultChanged = new EventHandler(Main_ResultChanged);

            // The winding codes, vector group and voltage code are read once from the current
            // selection before the device is configured.
            string PrimWinding = Peldetix.DataAdapter.ProfilTypes.GetWinding(CurrentPrimWinding.Schaltgruppe).PrimId;
            string SecWinding = Peldetix.DataAdapter.ProfilTypes.GetWinding(CurrentSecWinding.Schaltgruppe).SecId;
            string VectorGroup = CurrentVectorGroup.VectorGroup;
            string TestVoltage = ((Peldetix.DataAdapter.ProfilTypes.VoltageType)this.cBVoltages.EditValue).TRMk2Code;

            try
            {
                //Configure trafo
                SetTrafo(PrimWinding, SecWinding, VectorGroup, TestVoltage, "0" /*FirstTap*/, "1" /*LastTap*/);

                string PrimWindingDevice = string.Empty;
                string SecWindingDevice = string.Empty;
                string VectorGroupDevice = string.Empty;
                string TestVoltageDevice = string.Empty;
                short ShortDummy = 0;

                GetTrafoType(ref PrimWindingDevice, ref SecWindingDevice, ref VectorGroupDevice, ref TestVoltageDevice, ref ShortDummy, ref ShortDummy);

                // In simulation the read-back check is skipped. Otherwise the secondary winding is
                // lowercased and the voltage trimmed before each of the four values must equal
                // what was sent.
                if (!this._driverSettings.Simulation)
                {
                    if (PrimWindingDevice != PrimWinding || SecWindingDevice.ToLower() != SecWinding || VectorGroupDevice != VectorGroup || TestVoltageDevice.Trim() != TestVoltage)
                    {
                        XtraMessageBox.Show(MainRes.TurnRatio_ConfigurationError_Message, MainRes.TurnRatio_ConfigurationError_Title, MessageBoxButtons.OK);
                        // Invoke runs the finish handler on the control's thread and waits, so the
                        // controls are restored before the worker returns.
                        this.Invoke(EventMeasureFinished);
                        return;
                    }
                }

                this.IsMeasuring = true;

                // Each phase measurement is followed by a blocking Invoke of Main_LimbFinished, so
                // a reading is evaluated and saved before the next phase starts. An option not
                // listed measures nothing and only finishes.
                switch (Option)
                {
                    case "A":
                        MeasurePhase('a');
                        this.Invoke(EventLimbFinished);
                        break;
                    case "B":
                        MeasurePhase('b');
                        this.Invoke(EventLimbFinished);
                        break;
                    case "C":
                        MeasurePhase('c');
                        this.Invoke(EventLimbFinished);
                        break;
                    case "ABC":
                        MeasurePhase('a');
                        this.Invoke(EventLimbFinished);
                        MeasurePhase('b');
                        this.Invoke(EventLimbFinished);
                        MeasurePhase('c');
                        this.Invoke(EventLimbFinished);
                        break;
                    case "TAP":
                        bool isLastTap = false;
                        int PhaseCount = 3;
                        char[] Phases = Peldetix.DataAdapter.ProfilTypes.Phases;

                        //PrimaryTap Solution
                        Peldetix.DataAdapter.TrafoProfilStructure.SetupTapsRow LastTap = tapChangerExtended.LastTap;

                        TapControl TapDialog = new TapControl();
                        do
                        {
                            TapDialog.Reset();

                            TapDialog.Show();
                            
                            // Compared before measuring, so the tap being measured now decides
                            // whether another tap follows.
                            isLastTap = (LastTap == tapChangerExtended.GetResultTapChanges(this.CurrentResult));
                            bool TapInputError = false;

                            // Waits until PrimaryTapInput reports the tap or the user presses Go;
                            // DoEvents and a 1 ms sleep keep the dialog responsive while polling.
                            do
                            {
                                TapDialog.State = "Waiting on Tap Changer";
                                TapInputError = PrimaryTapInput();

                                Application.DoEvents();

                                System.Threading.Thread.Sleep(1);

                                if (TapDialog.Stop == true)
                                {
                                    // The user's Stop leaves through the general catch below,
                                    // which calls SetRemote and finishes the run.
                                    throw new Exception("User Stop Exception");
                                }
                            } while (!TapInputError && (!TapDialog.Go && !TapDialog.Stop));

                            TapDialog.Hide();

                            // Always measures three phases per tap, whatever the configuration's
                            // limb count.
                            for (int i = 0; i < PhaseCount; i++)
                            {
                                MeasurePhase(Phases[i]);
                                this.Invoke(EventLimbFinished);
                            }

                            // After the last tap the relays are not pulsed, so the tap changer
                            // stays where it is.
                            if (!isLastTap)
                            {
                                tapChangerExtended.SetNextTap();
                                this.Invoke(EventResultChanged);
                            
                                TapDialog.State = "Setting Tap Changer Relais";
                                TapDialog.Show();
                                Application.DoEvents();

                                SetTapRelais(true);

                                System.Threading.Thread.Sleep(1000);

                                SetTapRelais(false);
                                                                
                                TapDialog.Hide();
                            }

                            this.Invoke(EventTapFinished);
                        } while (!isLastTap && !threadMeasureAbort);
                        break;
                }
            }
            catch (ThreadAbortException abortException)
            {
                throw abortException;
            }
            catch (Exception)
            {
                SetRemote();
                this.Invoke(EventMeasureFinished);
            }
            this.IsMeasuring = false;
            this.Invoke(EventMeasureFinished);
        }

        protected void MeasureControlEnable(bool enable)
        {
            // Passes the connection state along, so controls that need a device stay disabled
            // while it is disconnected.
            EnableControls(enable, Connected);
        }

        private void selectFirstLimb()
        {
            try
            {
                GridView MainView = (GridView)dGMeasurement.FocusedView;
                // Steps the grid up until the focused result is phase A; DoEvents lets the focus
                // change update CurrentResult between steps. Errors are ignored.
                while (CurrentResult.Phase != 'A')
                {
                    MainView.MovePrev();
                    Application.DoEvents();
                }
            }
            catch
            {
            }
        }

        protected override void btnGo_Click(object sender, EventArgs e)
        {
            // Measures only the phase of the focused result; with nothing focused, nothing
            // happens.
            if (this.CurrentResult != null)
            {
                MeasureStart(CurrentResult.Phase.ToString());
            }
        }

        protected override void btnGoABC_Click(object sender, EventArgs e)
        {
            // The selection moves to phase A first, so the three limb callbacks fill A, B and C of
            // the same row.
            selectFirstLimb();
            MeasureStart("ABC");
        }

        protected override void btnGoTap_Click(object sender, EventArgs e)
        {
            // The run starts only if the tap selection dialog returns OK, beginning at phase A of
            // the chosen tap pair.
            if (tapChangerExtended.SetTaps(this.CurrentResult) == System.Windows.Forms.DialogResult.OK)
            {
                this.CurrentResult = Transformer.GetResultTR(this.CurrentMeasurement, tapChangerExtended.TapPrim.SetupTapsId, tapChangerExtended.TapSec.SetupTapsId, 'A');
                MeasureStart("TAP");
            }
        }

        protected override void btnStop_Click(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    // The flag is set before Abort so the TAP loop ends even if Abort throws,
                    // since that exception is ignored.
                    threadMeasureAbort = true;
                    Abort();
                }
                catch
                {
                }
            }
            finally
            {
                // Runs in finally, so the device is stopped, readings dropped and controls
                // re-enabled even after a failed abort.
                Stop();
                this._ResultList.Clear();
                MeasureControlEnable(true);
            }
        }

        private void StartMeasuring()
        {
            // Starts the marquee animation and shows the selected test voltage as the bar's title
            // for the duration of the run.
            pBarMeasure.Properties.MarqueeAnimationSpeed = 100;
            this.pBarMeasure.Enabled = true;
            this.pBarMeasure.Properties.ShowTitle = true;
            this.pBarMeasure.Text = this.cBVoltages.EditValue.ToString();            
        }

        private void EndMeasuring()
        {
            // Stops the progress bar; only Main_MeasurementFinished calls this.
            this.pBarMeasure.Enabled = false;
        }
    }
}
