/*
 * Runs the live current-transformer measurement screen and then, on the same reused form, the
 * results viewer for the measured windings. A run starts through ShowDialog with a winding
 * selection, or through Remote for one host-requested winding. StartMeasurement takes the first
 * winding of AllSelectedWindings, and each sample passed to ProcessData is routed by its
 * MeasurementState into the shared ExcGraph, the four result tiles and the button layout. When a
 * winding reports Ok it leaves the list and the next one starts; once the list is empty,
 * UpdateLiveFinish normalises, stores, optionally prints and reloads the form as a Remote-mode
 * results view. The static _mode, _sp and _ExcGraph outlive each dialog, and a Remote _mode makes
 * ProcessData drop every sample, so both start paths set _mode before measuring.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Peldetix.Firmware.CT1.Drivers.Export;
using Peldetix.Library.CT1;
using Peldetix.Library.CT1.Devices;
using Peldetix.Library.CT1.Controller;
using Peldetix.Library.CT1.MeasurementData;
using Peldetix.Firmware.CT1.MeasurementData;
using Peldetix.Firmware.CT1.Filehandling.Model;
using Peldetix.DataAdapter;
using static Peldetix.DataAdapter.TrafoProfilStructure;
using Peldetix.Firmware.CT1.DataAdapters;
using System.IO;
using Peldetix.Firmware.Drivers.Prt;
using Peldetix.Firmware.BaseBoards;
using System.Diagnostics;
using System.ComponentModel;
using Peldetix.Control.Controls.CT1.Model;
using Peldetix.Firmware.CT1.Measurement;
using Peldetix.Controls;
using Peldetix.Controls.Controls.CT1;
using Peldetix.Firmware.CT1.Res;
using Peldetix.Library.CT1.Serial;
using Peldetix.Firmware.CT1.Drivers.DrvHost;
using Peldetix.Firmware.CT1.Drivers.DrvHost.CMD;
using Peldetix.Control.Controls.CT1.View;
using Peldetix.Library.CT1.Calculate;
using Peldetix.Controls.CT1;
using Peldetix.Library.CE.Controls;
using Peldetix.Library.CE.Forms;
using MeasurementWinding = Peldetix.Library.CT1.MeasurementWinding;
using DeviceControl = Peldetix.Library.CT1.DeviceControl;
using BoolFlag = Peldetix.Library.CE.DeviceControl.BoolFlag;
using DCMessage = Peldetix.Library.CE.DeviceControl.DCMessage;

namespace Peldetix.Firmware.CT1
{
    public partial class frmMeasurementLive : ExtendedForm
    {
        /// <summary>
        /// Board whose Input1 is read as the surveillance switch state. Only GetInstance assigns
        /// it, so isSurveillanceSwitchReleased depends on the form having been obtained that way.
        /// </summary>
        static IBoard _baseBoard;
        /// <summary>
        /// The one shared form instance. GetInstance creates it on first use, and ClearInstance,
        /// called from OnClosing, drops it so the next GetInstance builds a new form.
        /// </summary>
        static frmMeasurementLive _frm = null;

        private Config _config = Config.GetInstance;
        /// <summary>
        /// Serial parser shared by every instance. Remote and both ShowDialog overloads replace it
        /// with the mode-specific GetInstance overload, and the isManual properties treat null as
        /// not manual.
        /// </summary>
        static SerialParser _sp = null;

        #region Instances

        /// <summary>
        /// Device control singleton. It supplies the error and working state, the message event
        /// used for connection checks, and the manual-mode command written by btnNext_Click.
        /// </summary>
        DeviceControlDev _dc;

        #region Graph

        /// <summary>
        /// InitDialog gives this size to the graph picture and to all three raw-data grids, and
        /// each new ExcGraph is built with it. Because it is static, every instance uses the same
        /// size.
        /// </summary>
        static Size szGraphSize = new Size(208, 209);
        /// <summary>
        /// Graph and grids share the same origin, so they sit on top of one another and
        /// ControllerButtons decides which of them is visible.
        /// </summary>
        Point GraphLocation = new Point(0, 0);
        Point GridLocation = new Point(0, 0);

        #endregion

        #endregion

        #region GesamtAnsatz

        #region Variablen

        /// <summary>
        /// Set when results were normalised or rows were deleted since the last store. SaveResults
        /// rewrites the results only while it is true, and StoreResult clears it.
        /// </summary>
        bool bACTValuesModified = false;

        #endregion

        #region Eigenschaften

        /// <summary>
        /// Transformer the screen reads from and prints from: the one passed to ShowDialog, or
        /// _config.CurrentTransformer in Remote. GetTRNom, ReloadShowDialog, PrintResult and the
        /// host export all use it.
        /// </summary>
        Transformer _transformerDA;

        /// <summary>
        /// Static, so it outlives a single dialog. InitDialog and Remote set it, and btnStop_Click
        /// switches it to Remote, after which ProcessData ignores every incoming sample.
        /// </summary>
        static LiveMeasurementControlMode _mode;

        /// <summary>
        /// Windings still to be measured. StartMeasurement always takes the first entry and the Ok
        /// state removes ActualWinding, so the list shrinks to empty by the end of a run. In the
        /// ShowDialog path this is the selection's own list object, so the caller's selection is
        /// emptied too.
        /// </summary>
        List<MeasurementWinding.Winding> AllSelectedWindings = null;
        /// <summary>
        /// Winding being measured now. StartMeasurement sets it, and the Ok state removes it from
        /// AllSelectedWindings.
        /// </summary>
        MeasurementWinding.Winding ActualWinding;

        /// <summary>
        /// Degauss samples of the current winding. It is cleared at every StartMeasurement.
        /// </summary>
        List<DeviceControl.GotResultEventArgs> DegaussResults = new List<DeviceControl.GotResultEventArgs>();
        /// <summary>
        /// Starts as an empty args object rather than null. That lets the first state comparison in
        /// ProcessData and the ControllerEncoderPicture call in ControllerButtons read MeasureState
        /// without a null check.
        /// </summary>
        DeviceControl.GotResultEventArgs LastResult = new DeviceControl.GotResultEventArgs();

        /// <summary>
        /// Graph and result store shared by all instances. It holds one series per winding, the
        /// active row, the safety limits and the cached safety-switch state. The constructor and
        /// Remote replace it, and InitDialog creates it only when it is null.
        /// </summary>
        static ExcGraph _ExcGraph;

        /// <summary>
        /// When true, Save and Profile stay hidden and UpdateDisplay skips the configured
        /// normalisation. Only the viewer ShowDialog overload can set it; the live ShowDialog and
        /// ReloadShowDialog reset it to false.
        /// </summary>
        bool _ViewOnlyMode = false;
        /// <summary>
        /// Time the last run finished, stamped by UpdateLiveFinish.
        /// </summary>
        static DateTime _DateTime;

        /// <summary>
        /// Measurement parameters from the host; only Remote sets them. When non-null, their limits
        /// feed SetConfigAll and their ACT/AVT values replace the configured normalisation in
        /// UpdateDisplay. Both ShowDialog overloads and ReloadShowDialog set this back to null.
        /// </summary>
        MeasureParameterH HostMeasParameter = null;

        public bool LongTermTesting { get; set; }

        /// <summary>
        /// True while degauss samples arrive. The first Excitation sample clears it and redraws the
        /// graph once with getGraph.
        /// </summary>
        bool Degaussing = false;

        /// <summary>
        /// Nominal ratio and the nominal current of the primary 'H1-H2' tap for the current
        /// winding. GetTRNom computes them at each winding start, and they are copied onto every
        /// Turnsratio sample. Both are NaN when the taps cannot be resolved.
        /// </summary>
        double _TRnom = Double.NaN;
        double _Isec = Double.NaN;

        /// <summary>
        /// The four result tiles in slot order. Slot i shows the result type chosen by
        /// _config.MeasResTypesDisp.Value[i].
        /// </summary>
        uCDisplayResults[] uCDisplayResultsList;

        /// <summary>
        /// View shown while idle. It defaults to Graph, the first ShowType member, until
        /// switchGraphRaw changes it.
        /// </summary>
        ShowType actShowType;

        /// <summary>
        /// True only for a manual-mode parser with Imp measure mode. It shows the Save Res button
        /// while running and makes a TR sample offer the Z step next.
        /// </summary>
        bool isManualImp
        {
            get { return _sp != null && _sp.GetMode() == LiveMeasurementControlMode.Manual && _config.MeasureMode.Value == Config.eMeasureMode.Imp; }
        }

        /// <summary>
        /// Manual TR: the Next button shows while running, and TR samples set it to Select.
        /// </summary>
        bool isManualTR
        {
            get { return _sp != null && _sp.GetMode() == LiveMeasurementControlMode.Manual && _config.MeasureMode.Value == Config.eMeasureMode.TR; }
        }

        /// <summary>
        /// ExciTR counts as excitation here, so manual ExciTR also shows the Next button while
        /// running.
        /// </summary>
        bool isManualExci
        {
            get { return _sp != null && _sp.GetMode() == LiveMeasurementControlMode.Manual && (_config.MeasureMode.Value == Config.eMeasureMode.Exci || _config.MeasureMode.Value == Config.eMeasureMode.ExciTR); }
        }

        #endregion

        #region Enums
        /// <summary>
        /// Step offered by btnNext. SetNextButton writes its caption and stores the value in the
        /// button Tag. btnNext_Click maps TR and Exci to start commands and every other value to
        /// Continue.
        /// </summary>
        public enum eNextType
        {
            Select,
            TR,
            Imp,
            Exci,
        }

        #endregion

        #endregion

        #region Events SP

        /// <summary>
        /// Runs the action on the UI thread and waits for it to finish; the handlers that arrive
        /// off the UI thread use this.
        /// </summary>
        private void invoke(Action a)
        { Invoke(new Action(() => { a.Invoke(); })); }
        /// <summary>
        /// Posts the action to the UI thread without waiting for it.
        /// </summary>
        private void begininvoke(Action a)
        { BeginInvoke(new Action(() => { a.Invoke(); })); }

        /// <summary>
        /// A wait status form to get a clean measurement connected with the calibration prcess.
        /// </summary>
        StatusForm statWaitTrigger;

        #endregion

        #region Local Vars
        /// <summary>
        /// Result-type names handed to DeleteCTResults when StoreResult runs in TR mode. LstExci
        /// and LstImp serve Exci and Imp mode the same way.
        /// </summary>
        string[] LstTR = new string[] {
                MeasurementState.Turnsratio.ToString(),
                MeasurementState.TRU0.ToString(),
                MeasurementState.TRI0.ToString()
            };
        string[] LstExci = new string[] {
                MeasurementState.Degauss.ToString(),
                MeasurementState.Excitation.ToString(),
                MeasurementState.KP.ToString(),
                MeasurementState.UkneeII.ToString(),
                MeasurementState.ResultASA1050.ToString(),
                MeasurementState.ResultIEEE30.ToString(),
                MeasurementState.ResultIEEE45.ToString(),
                MeasurementState.TRI0.ToString(),
                MeasurementState.UkneeRecalc.ToString()
                };
        string[] LstImp = new string[] {
                MeasurementState.Impedance.ToString()
            };

        List<object> RemovedExci = new List<object>();
        List<object> RemovedTR = new List<object>();
        #endregion

        #region Init

        /// <summary>
        /// Builds the form for one instance. It fetches the device and parser singletons, replaces
        /// the static graph, creates the calibration wait form and hooks the calibration and
        /// message events, which OnClosing unhooks. The tiles start hidden and each gets the KP
        /// toggle click. The Next button starts on Select, so its Tag already holds an eNextType.
        /// </summary>
        public frmMeasurementLive()
        {
            InitializeComponent();
            _dc = DeviceControlDev.GetInstance();
            uCStatus.ValueLarge = true;
            resetBackColors(_config.ColorBackground.Value);
            uCDisplayResultsList = new uCDisplayResults[] { uCRes1, uCRes2, uCRes3, uCRes4 };

            _ExcGraph = new ExcGraph(szGraphSize, false, _config.ExciGraphSize.Value);

            _sp = SerialParser.GetInstance();
            statWaitTrigger = new StatusForm();
            EventsConnect(true);

            // Both encoder pictures take the same spot, and ControllerEncoderPicture shows at most
            // one of them.
            picEncoderCCW.Location = picEncoder.Location;
            uCStatus.Visible = false;
            foreach (var disp in uCDisplayResultsList)
            { disp.Visible = false; disp.Click += uCRes_Click; }

            SetNextButton(eNextType.Select);
        }
        /// <summary>
        /// Flips the static bShowKP flag on ExcGraph, so the choice applies to every graph, then
        /// redraws.
        /// </summary>
        void uCRes_Click(object sender, EventArgs e)
        {
            ExcGraph.bShowKP = !ExcGraph.bShowKP;
            pbGraph.Image = _ExcGraph.getGraph();
        }

        /// <summary>
        /// Subscribes or unsubscribes the calibration-flag and message handlers. Call it with false
        /// before the form goes away, as OnClosing does; otherwise the static flag keeps a
        /// reference to this form's handler.
        /// </summary>
        void EventsConnect(bool Connect)
        {
            if (Connect)
            {
                DeviceControlDev.CTT1_Flags.Calibrating.OnChange += new BoolFlag.DelOnChange(CalibrationOnChange);
                _dc.MsgHandler.MessageHandler += MsgHandler_MessageHandler;
            }
            else
            {
                _dc.MsgHandler.MessageHandler -= MsgHandler_MessageHandler;
                DeviceControlDev.CTT1_Flags.Calibrating.OnChange -= CalibrationOnChange;
            }
        }
        /// <summary>
        /// Unhooks the events, lets the base class close, then clears the singleton so GetInstance
        /// creates a fresh form next time.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            EventsConnect(false);
            base.OnClosing(e);
            ClearInstance();
        }

        /// <summary>
        /// Calibration flag changes can arrive on another thread, so the handler re-enters itself
        /// on the UI thread through invoke. Only the change to not calibrating matters: it hides
        /// the wait form that PerformCalib showed.
        /// </summary>
        void CalibrationOnChange(BoolFlag bf)
        {
            if (this.InvokeRequired)
            {
                invoke(() => { CalibrationOnChange(bf); });
                return;
            }

            if (!DeviceControlDev.CTT1_Flags.Calibrating.Value)
            { statWaitTrigger.Hide(); }
        }

        bool isSurveillanceSwitchReleased
        {
            get { return _baseBoard.Input1; }
        }
        /// <summary>
        /// Only DataMissingConnection messages are handled. The first element of the object array
        /// carries the connection check, and the user's answer is written back into it. Ignore is
        /// the default button, and Abort closes this form before answering.
        /// </summary>
        void MsgHandler_MessageHandler(DCMessage.Data message)
        {
            if (this.InvokeRequired) { invoke(() => { MsgHandler_MessageHandler(message); }); return; }
            if (message.ErrorCode == DCMessage.DataMissingConnection)
            {
                DeviceControlDev.sConnectionCheck dcheck = ((object[])message.Obj)[0] as DeviceControlDev.sConnectionCheck;
                if (dcheck != null)
                {
                    // Each failed check appends its text; when both checks fail, the X text comes
                    // first.
                    string msg = "";
                    if (!dcheck.X_ok) { msg += string.Format("Connection Missing 'X{0}-X{1}'", dcheck.Outputs.High, dcheck.Outputs.Low); }
                    if (!dcheck.H_ok) { msg += string.Format("Connection Missing 'H'"); }
                    switch (MessageBox1.Show(msg, "Check Testsetup",
                        MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button3))
                    {
                        // Any dialog result other than the three leaves the check's Answer
                        // unchanged.
                        default: break;
                        case System.Windows.Forms.DialogResult.Abort: Close(); dcheck.Answer = DeviceControlDev.eConnectionCheckResult.Abort; break;
                        case System.Windows.Forms.DialogResult.Ignore: dcheck.Answer = DeviceControlDev.eConnectionCheckResult.Ignore; break;
                        case System.Windows.Forms.DialogResult.Retry: dcheck.Answer = DeviceControlDev.eConnectionCheckResult.Retry; break;
                    }
                }
            }
        }

        /// <summary>
        /// Paints the five tiles, the form and the panel in one colour. Every winding start calls
        /// this, which resets tiles turned red or orange during a run.
        /// </summary>
        void resetBackColors(Color color)
        {
            uCStatus.BackColor = uCRes4.BackColor = uCRes3.BackColor = uCRes2.BackColor = uCRes1.BackColor = color;
            BackColor = panel1.BackColor = color;
        }
        #endregion

        /// <summary>
        /// Returns the shared form, creating it on first use. Every call refreshes the board
        /// reference and resets LongTermTesting to false.
        /// </summary>
        public static frmMeasurementLive GetInstance()
        {
            if (_frm == null)
            { _frm = new frmMeasurementLive(); }
            _baseBoard = ActualBoard.GetBoard;
            _frm.LongTermTesting = false;
            return _frm;
        }

        public static bool isInstanceValid
        { get { return (_frm != null); } }

        /// <summary>
        /// Only drops the reference; the form is not disposed here.
        /// </summary>
        public static void ClearInstance()
        {
            _frm = null;
        }

        #region Online Measurement
        /// <summary>
        /// Starts a host-driven measurement of a single winding without showing the form modally.
        /// SetConfigAll writes to _sp, so the parser is first fetched in Instrument mode. The graph
        /// is rebuilt with the configured limits before StartMeasurement draws into it, and the
        /// winding starts with a connection check.
        /// </summary>
        public void Remote(MeasurementWinding.Winding wndg, MeasureParameterH MeasPara)
        {
            _transformerDA = _config.CurrentTransformer;

            AllSelectedWindings = new List<MeasurementWinding.Winding>();
            AllSelectedWindings.Add(wndg);

            HostMeasParameter = MeasPara;

            // _mode ist statisch: nach einer Ergebnisansicht steht es auf Remote (nur Ansicht), und
            // ProcessData verwürfe die Werte dieser Messung
            _mode = LiveMeasurementControlMode.Instrument;
            _sp = SerialParser.GetInstance(LiveMeasurementControlMode.Instrument);

            // Config aktualisieren.
            SetConfigAll(MeasPara);

            // initiiere Graph.
            _ExcGraph = new ExcGraph(szGraphSize, false, _config.ExciGraphSize.Value, _config.Ux_V_safety.Value, _config.Ux_V_max.Value, _config.Ix_A_max.Value);

            StartMeasurement(true);
        }
        #endregion
        /// <summary>
        /// Opens the live measurement for the selected windings and blocks until the dialog closes.
        /// The returned value is always OK, however the dialog was closed. InitDialog sets the
        /// static _mode first; then the parser for that mode receives the configured limits before
        /// the first winding starts with a connection check.
        /// </summary>
        public DialogResult ShowDialog(LiveMeasurementControlMode mode, MeasurementWinding.WindingSelection ws, Transformer transformer)
        {
            _transformerDA = transformer;

            HostMeasParameter = null;
            _ViewOnlyMode = false;
            InitDialog(mode);
            AllSelectedWindings = ws._WindingSelection;

            _sp = SerialParser.GetInstance(mode);

            // Config aktualisieren.
            SetConfigAll(mode);

            StartMeasurement(true);
            ShowDialog();
            return System.Windows.Forms.DialogResult.OK;
        }

        /// <summary>
        /// Pushes the configured voltage and current limits, a 0.2 start voltage, the timing and
        /// the go-to-limit choice into the parser. AlwaysGotoLimit true maps to eGotoLimits.Voltage
        /// and false maps to None.
        /// </summary>
        void SetConfigAll(LiveMeasurementControlMode modex)
        {
            _sp.SetLimitVoltageMax(_config.Ux_V_max.Value);
            _sp.SetLimitCurrentMax(_config.Ix_A_max.Value);
            _sp.SetStartVoltage(0.2f);
            if (_sp.GetMode() == LiveMeasurementControlMode.Manual)
            { _sp.SetTiming(3, 1.0f); }
            else { _sp.SetTiming(3, 1.0f); }
            _sp.SetAlwaysGotoLimit(_config.CurrentMeasurement.AlwaysGotoLimit ? SerialParser.eGotoLimits.Voltage : SerialParser.eGotoLimits.None);


        }

        /// <summary>
        /// Host variant. A null parameter set falls back to the configured limits; otherwise the
        /// host's ULimit and ILimit are narrowed to float. No timing is sent on this path.
        /// </summary>
        void SetConfigAll(MeasureParameterH MeasPara)
        {
            if (MeasPara == null) { SetConfigAll(LiveMeasurementControlMode.Instrument); return; };

            _sp.SetLimitVoltageMax((float)MeasPara.ULimit.Value);
            _sp.SetLimitCurrentMax((float)MeasPara.ILimit.Value);

            _sp.SetStartVoltage(0.2f);
            _sp.SetAlwaysGotoLimit(_config.CurrentMeasurement.AlwaysGotoLimit ? SerialParser.eGotoLimits.Voltage : SerialParser.eGotoLimits.None);
        }

        /// <summary>
        /// Opens stored results without measuring. Remote mode makes ProcessData ignore samples,
        /// ReadResults builds one graph row per tap that has results, and the requested winding
        /// becomes the active row. UpdateDisplay is called with calculateACT false, so stored
        /// values are shown without being normalised again.
        /// </summary>
        public DialogResult ShowDialog(Transformer trafo, bool showGraph, bool ViewOnlyMode, MeasurementWinding.Winding ActiveWinding)
        {
            _transformerDA = trafo;
            _ViewOnlyMode = ViewOnlyMode;

            HostMeasParameter = null;

            _sp = SerialParser.GetInstance(LiveMeasurementControlMode.Remote);

            InitDialog(LiveMeasurementControlMode.Remote);
            ReadResults(trafo);
            WindingButtonsController();
            if (showGraph)
            { switchGraphRaw(ShowType.Graph); }
            else { switchGraphRaw(ShowType.DataExci); }
            if (ActiveWinding != null)
            {
                MeasurementResultValuesSeries list = _ExcGraph.GetResults();
                // Windings are compared with ==. When several rows match, the last match becomes
                // active; with no match, the active row stays at 0 as ReadResults left it.
                for (int i = 0; i < list.Count(); i++)
                {
                    if (list[i]._Winding == ActiveWinding)
                        _ExcGraph.ActiveRowIndex = i;
                }
            }
            _ExcGraph.updateGrid(false, false);
            _ExcGraph.CursorValue = null;
            UpdateDisplay(_ExcGraph.GetActiveRow(), false);
            drawGraph();
            return ShowDialog();
        }

        /// <summary>
        /// Turns the live screen into the results view after a run. It remembers the active winding
        /// and clears the host parameters, so later redisplays use the configured normalisation. It
        /// then reinitialises in Remote mode and reads the results back from _transformerDA. The
        /// form is already shown, so nothing here is modal.
        /// </summary>
        void ReloadShowDialog()
        {
            MeasurementWinding.Winding ActiveWinding = null;
            if (_ExcGraph != null && _ExcGraph.ActiveSerie != null)
            { ActiveWinding = _ExcGraph.ActiveSerie._Winding; }


            _ViewOnlyMode = false;

            HostMeasParameter = null;

            InitDialog(LiveMeasurementControlMode.Remote);
            ReadResults(_transformerDA);
            WindingButtonsController();
            switchGraphRaw(ShowType.Graph);
            if (ActiveWinding != null)
            {
                MeasurementResultValuesSeries list = _ExcGraph.GetResults();
                for (int i = 0; i < list.Count(); i++)
                {
                    if (list[i]._Winding == ActiveWinding)
                        _ExcGraph.ActiveRowIndex = i;
                }
            }
            _ExcGraph.updateGrid(false, false);
            _ExcGraph.CursorValue = null;
            UpdateDisplay(_ExcGraph.GetActiveRow(), false);
            drawGraph();
        }


        #region Init / Clear Dialog
        /// <summary>
        /// Resets the screen for a mode. It stores the static _mode, stacks the graph and the three
        /// grids at the same origin and size, lays out the button groups, and refreshes the graph
        /// limits and knee-point curve flags from the config. It finishes with the buttons idle and
        /// the display cleared. drawGrid gets true for every mode except Remote.
        /// </summary>
        void InitDialog(LiveMeasurementControlMode mode)
        {
            _mode = mode;

            pbGraph.Size = szGraphSize;
            pbGraph.Location = GraphLocation;
            pbGraph.Visible = true;

            uCRawDataExci.Size = szGraphSize;
            uCRawDataExci.Location = GridLocation;
            uCRawDataExci.Visible = false;
            uCRawDataExci.InitComponent();

            uCRawDataTR.Size = szGraphSize;
            uCRawDataTR.Location = GridLocation;
            uCRawDataTR.Visible = false;
            uCRawDataTR.InitComponent();

            uCRawDataImp.Size = szGraphSize;
            uCRawDataImp.Location = GridLocation;
            uCRawDataImp.Visible = false;
            uCRawDataImp.InitComponent();

            // Grid backgrounds follow the configured colour. Multiselect lets btnDelete remove
            // several rows at once.
            uCRawDataExci.Grid.BackgroundColor = uCRawDataTR.Grid.BackgroundColor = uCRawDataImp.Grid.BackgroundColor = _config.ColorBackground.Value;

            uCRawDataExci.Grid.Multiselect = true;
            uCRawDataTR.Grid.Multiselect = true;
            uCRawDataImp.Grid.Multiselect = true;

            uCRawDataExci.OnRowClick += uCRaw_OnRowClick;
            uCRawDataTR.OnRowClick += uCRaw_OnRowClick;
            uCRawDataImp.OnRowClick += uCRaw_OnRowClick;

            // Each call hands CmdButton one group of five slots with their captions, and null
            // marks a slot the group leaves empty. btnStop sits in two groups.
            CmdButton.SetCmdButtons(pnlLive,
                new Button[] { btnGraph, btnInfo, btnSave, btnPrint, btnDiscard },
                new string[] { MainResCT.MB_btnGraph, MainResCT.MB_btnInfo, MainRes.MB_btnSave, MainResCT.MB_btnPrint, MainResCT.MB_btnBack });

            CmdButton.SetCmdButtons(pnlLive,
                new Button[] { btnDataExci, null, null, null, btnStop },
                new string[] { MainResCT.MB_btnData, null, null, null, MainResCT.MB_btnStop });

            CmdButton.SetCmdButtons(pnlLive,
                new Button[] { btnDataTR, btnDelete, btnStorePoint, btnNext, btnStop },
                new string[] { "Data TR", MainResMB.MB_btnDelete, MainResMB.MB_btnSave, MainResCT.MB_btnNext, MainResCT.MB_btnStop });
            CmdButton.SetCmdButtons(pnlLive,
                 new Button[] { btnDataImp, null, null, null, null },
                 new string[] { "Data Z", null, null, null, null });

            // Usually the constructor or Remote has already built the graph; this line only covers
            // a null static.
            if (_ExcGraph == null)
            { _ExcGraph = new ExcGraph(szGraphSize, false, _config.ExciGraphSize.Value, _config.Ux_V_safety.Value, _config.Ux_V_max.Value, _config.Ix_A_max.Value); }

            // UPdate Parameters
            _ExcGraph.UpdateLimits(_config.Ux_V_safety.Value, _config.Ux_V_max.Value, _config.Ix_A_max.Value);

            // The knee-point curves ASA 10/50, IEEE 30 and IEEE 45 are enabled only for the
            // measurement types selected in the config.
            _ExcGraph.bShowKP11 = _config.isMeasurementTypeSelected(Config.eMeasurementType.ASA1050);
            _ExcGraph.bShowKP30 = _config.isMeasurementTypeSelected(Config.eMeasurementType.IEEE30);
            _ExcGraph.bShowKP45 = _config.isMeasurementTypeSelected(Config.eMeasurementType.IEEE45);

            _ExcGraph.drawGrid(_mode != LiveMeasurementControlMode.Remote);

            ControllerButtons(false);

            ClearDialog();

        }

        /// <summary>
        /// Selecting any row shows Delete and hides Profile; clearing the selection restores the
        /// idle layout of the current view. The sender is cast to the grid itself.
        /// </summary>
        void uCRaw_OnRowClick(object sender, EventArgs e)
        {
            AdvSmartGrid cGrid = sender as AdvSmartGrid;
            if (cGrid.NumOfSelected > 0) { btnDelete.Visible = true; btnInfo.Visible = false; }
            else { ControllerButtons(false); }
        }

        /// <summary>
        /// Fills the graph from a stored Result. A null result or null series changes nothing, and
        /// an empty series reaches SetResult but nothing after it. Otherwise the first row's tiles
        /// are computed with normalisation, that row becomes active and is highlighted, and the
        /// arrows follow the row count.
        /// </summary>
        void LoadData(Result result)
        {
            if (result == null) { return; }
            if (result.MeasurementSeries == null) { return; }
            MeasurementResultValuesSeries testRows = result.MeasurementSeries;

            _ExcGraph.SetResult(testRows);

            MeasurementResultValuesSerie row = testRows.FirstOrDefault();
            if (row == null) { return; }
            UpdateLiveFinishResults(row);
            _ExcGraph.SetActiveRow(row._Winding);

            pbGraph.Image = _ExcGraph.HighlightActiveRow();

            WindingButtonsController();
        }

        void WindingButtonsController(bool Enable)
        {
            btnWindingPrevious.Visible = Enable;
            btnWindingNext.Visible = Enable;
        }
        /// <summary>
        /// The arrows appear only when the graph holds more than one winding row, since one row
        /// leaves nothing to cycle to.
        /// </summary>
        void WindingButtonsController()
        {
            WindingButtonsController(_ExcGraph.GetResults().Count > 1);
        }

        /// <summary>
        /// Idle state: full screen, arrows hidden, status tile set to 'Standby', all four result
        /// tiles hidden and emptied, graph cleared and redrawn.
        /// </summary>
        void ClearDialog()
        {
            FullScreen = true;

            WindingButtonsController(false);

            uCStatus.Title = "";
            uCStatus.Value = "Standby";
            uCStatus.Visible = true;
            foreach (var disp in uCDisplayResultsList)
            { disp.Visible = false; disp.Title = disp.Value = ""; }
            _ExcGraph.Clear();
            drawGraph();
        }

        /// <summary>
        /// Redraws at szGraphSize. Other paths use getGraph, getGraphLive or HighlightActiveRow for
        /// their own views.
        /// </summary>
        void drawGraph()
        {
            Image img = _ExcGraph.getGraph(szGraphSize);
            pbGraph.Image = img;
        }

        #endregion

        #region LiveMeasurement

        #region Process Data

        /// <summary>
        /// Entry point for each result sample. Samples are dropped in Remote mode, and the listed
        /// limit-type samples are dropped while the form is hidden. Otherwise the encoder picture
        /// follows state changes, the safety-switch state is refreshed, and the sample is
        /// dispatched by MeasurementState to the live tiles, the graph and the Next button.
        /// </summary>
        public void ProcessData(DeviceControl.GotResultEventArgs e)
        {
            if (_mode == LiveMeasurementControlMode.Remote) { return; }
            if (e.MeasureType != null)
            {
                if (this.Visible == false)
                {
                    switch (e.MeasureType.Value)
                    {
                        case eMeasureType.Imp_CurrentLimit:
                        case eMeasureType.Degauss_VoltageLimit:
                        case eMeasureType.Degauss_CurrentLimit:
                        case eMeasureType.Exci_VoltLimit_Flux:
                        case eMeasureType.Exci_Phase_Voltage_Limit:
                        case eMeasureType.Exci_CurrentLimit:
                        case eMeasureType.Exci_VoltageLimit:
                            return;

                    }
                }
            }
            // The comparison happens before LastResult is replaced, so the encoder picture changes
            // only when the state itself changes, for example from Degauss to Excitation.
            if (LastResult.MeasureState != e.MeasureState)
            { ControllerEncoderPicture(true, e); }
            LastResult = e;

            try
            {
                bool tempclosetheinstance = DeviceControlDev.CTT1_Flags.TrafoOverTemp.Value;
                bool b1 = _dc.ActState.isError();
                bool b2 = _dc.ActState.isWorking();


                MeasurementResultValues data = e.ResultValues;

                // Refreshes the graph's cached switch state from the board input before any IsSafe
                // call below, because IsSafe reads the cached value.
                if (_ExcGraph != null)
                {
                    if (_ExcGraph.SafetySwitchReleased != isSurveillanceSwitchReleased)
                    {
                        _ExcGraph.updateGrid(isSurveillanceSwitchReleased, _dc.ActState.isWorking());
                        pbGraph.Image = _ExcGraph.getGraphLive();
                    }
                }

                // Every state handler below runs inside the surrounding try. Any exception,
                // including a failed cast when data has an unexpected type, is shown as an error
                // and the sample is lost.
                switch (e.MeasureState)
                {
                    #region Degauss
                    case MeasurementState.Degauss:

                        // A Degauss sample can carry impedance data. The sample's own
                        // MeasurementResultMode decides which live view handles it.
                        DegaussResults.Add(e);
                        Degaussing = true;

                        if (data.MeasurementResultMode == MeasurementState.Impedance)
                        {

                            MeasurementResultValuesAsImpedance dimp = (data as MeasurementResultValuesAsImpedance);
                            IsSafe(dimp.MeasurementResultUx.ValueMeasurement);
                            UpdateLiveImpedance(dimp, e);
                        }
                        else
                        {
                            IsSafe(data.MeasurementResultUx.ValueMeasurement);
                            UpdateLiveDegauss((data as MeasurementResultValuesAsExcitation), e);
                        }

                        // After degauss, Next offers TR in TR mode and Exci in every other mode.
                        if (_config.MeasureMode.Value == Config.eMeasureMode.TR)
                        {
                            SetNextButton(eNextType.TR);
                        }
                        else
                        {
                            SetNextButton(eNextType.Exci);
                        }
                        break;
                    #endregion
                    #region Excitation
                    case MeasurementState.Excitation:
                        // The first excitation sample after degauss ends the degauss phase and
                        // redraws the graph once.
                        if (Degaussing) { Degaussing = false; pbGraph.Image = _ExcGraph.getGraph(); }
                        IsSafe((data as MeasurementResultValuesAsExcitation).MeasurementResultUx.ValueMeasurement);
                        UpdateLiveExcitation((data as MeasurementResultValuesAsExcitation), e);

                        // Only ExciTR has a TR step after excitation; other modes hide Next.
                        if (_config.MeasureMode.Value == Config.eMeasureMode.ExciTR)
                        {
                            SetNextButton(eNextType.TR);

                        }
                        else
                        {
                            btnNext.Visible = false;
                        }
                        break;
                    #endregion
                    #region TR
                    case MeasurementState.Turnsratio:
                        // The nominal ratio and Isec from GetTRNom are stamped onto the sample
                        // before display, so the ratio tile and the stored row can use them.
                        MeasurementResultValuesAsTurnsratio dtr = data as MeasurementResultValuesAsTurnsratio;
                        dtr.TRnom = _TRnom;
                        dtr.Isec = _Isec;

                        IsSafe(dtr.MeasurementResultUx.ValueMeasurement);
                        UpdateLiveTurnsratio(dtr, e);
                        // Manual TR offers Select and manual Imp offers Z; any other case shows no
                        // Next step.
                        if (isManualTR)
                        {
                            SetNextButton(eNextType.Select);

                        }
                        else if (isManualImp)
                        {
                            SetNextButton(eNextType.Imp);

                        }
                        else
                        {
                            btnNext.Visible = false;
                        }
                        break;
                    #endregion
                    #region KP / UkneeII
                    // Knee-point samples go into the graph only; no tile is updated for them.
                    case MeasurementState.KP:
                    case MeasurementState.UkneeII:
                        _ExcGraph.addValue(data);
                        break;
                    #endregion
                    #region MeasurementState.Finish
                    case MeasurementState.Ok:
                        // The finished winding leaves the queue first, so the count check below
                        // decides whether another winding follows.
                        AllSelectedWindings.Remove(ActualWinding);

                        // Adds the IEEE45, IEEE30 and ASA1050 knee results carried in ResultKP. A
                        // type with no matching entry passes null to addValue.
                        if (e.ResultKP != null)
                        {
                            Func<MeasurementState, MeasurementResultValues> cResMode = sel =>
                            {
                                // DefaultIfEmpty yields a single null for an empty list, so the
                                // Where clause tests kp for null.
                                CalcKnP knp = e.ResultKP.DefaultIfEmpty().Where(kp => kp != null && kp.MeasResAsExci != null && kp.MeasResAsExci.MeasurementResultMode == sel).FirstOrDefault();
                                if (knp == null) return null;
                                return knp.MeasResAsExci;
                            };
                            _ExcGraph.addValue(cResMode(MeasurementState.ResultIEEE45));
                            _ExcGraph.addValue(cResMode(MeasurementState.ResultIEEE30));
                            _ExcGraph.addValue(cResMode(MeasurementState.ResultASA1050));

                        }

                        // Further windings start with the configured limits reapplied and without
                        // a connection check, because StartMeasurement(false) passes null instead
                        // of the winding list.
                        if (AllSelectedWindings.Count() > 0)
                        {
                            SetConfigAll(LiveMeasurementControlMode.Instrument);
                            StartMeasurement(false);

                        }
                        else
                        {
                            // Last winding: UpdateLiveFinish stores the results and reloads the
                            // view. Then the active winding's results are written by
                            // ExportCSVCT1Host after the '@*R01,' prefix, and the text goes to the
                            // host only while UserLockOut.isActive.
                            UpdateLiveFinish();



                            StringBuilder builder = new StringBuilder();
                            TextWriter twriter = new StringWriter(builder);

                            using (twriter)
                            {
                                twriter.Write("@*R01,");
                                ExportCSVCT1Host cexpw = new ExportCSVCT1Host(";", ",", twriter);


                                cexpw.ExportWinding(_ExcGraph.GetActiveRow()._Winding, _transformerDA.GetCTResults());
                                if (UserLockOut.isActive)
                                {
                                    HostDrv.HostWriteLine(twriter.ToString());
                                }


                            }

                        }
                        break;
                    #endregion
                    #region Calib
                    case MeasurementState.Calibration:
                        // CalibState 99 hides the wait form here as well as in the
                        // calibrating-flag handler.
                        if (e.CalibState == 99) { statWaitTrigger.Hide(); };
                        break;
                    #endregion
                    #region Instrument Error
                    case MeasurementState.Error:
                        // An emergency stop halts the parser, warns the user and ends a modal
                        // dialog with Abort. In either case the run is finished below, so the
                        // results collected so far are stored.
                        if (DeviceControlDev.CTT1_Flags.Emer.Value) // Emergency Switch was triggered.
                        {
                            StopMeasurement();
                            MessageBox.Show(MainResCT.Msg_EmerSwitch_Text, MainResCT.MB_Title_Error, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                            DialogResult = System.Windows.Forms.DialogResult.Abort;
                        }
                        if (_ExcGraph != null) { _ExcGraph.CursorValue = null; }
                        UpdateLiveFinish();

                        break;
                    #endregion
                    #region Idle
                    case MeasurementState.Standby:
                        break;
                    #endregion
                    #region Default
                    default:
                        // Any other state marks the status tile red and finishes the run, storing
                        // what was collected.
                        uCStatus.BackColor = Color.Red;
                        _ExcGraph.CursorValue = null;
                        UpdateLiveFinish();
                        break;
                        #endregion
                }
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, MainResCT.MB_Title_Error); }

        }

        /// <summary>
        /// Stops the run when Ux is at or above the graph's SafetyLimit while the cached safety
        /// switch is released. Example with SafetyLimit 200: Ux 250 with the switch released stops
        /// the run and ends the dialog with Abort. Ux 250 with the switch not released, or Ux 150,
        /// continues. NaN readings are never checked.
        /// </summary>
        void IsSafe(double Ux)
        {
            if (double.IsNaN(Ux)) { return; }
            bool isSave = (_ExcGraph.SafetyLimit > Ux);
            bool isToBeSave = (isSave || !_ExcGraph.SafetySwitchReleased);
            if (!isToBeSave)
            {
                StopMeasurement();
                MessageBox.Show(MainResCT.Msg_Error_SurvSwitch);
                DialogResult = System.Windows.Forms.DialogResult.Abort;
            }
        }



        #endregion
        #region Functions

        /// <summary>
        /// A pending recalibration request is consumed here. Calibration starts with true, the flag
        /// is cleared, and the wait form shows until CalibrationOnChange or CalibState 99 hides it;
        /// the method then returns true. Otherwise calibration starts with false and the result is
        /// false.
        /// </summary>
        bool PerformCalib()
        {
            if (_config.Recalibration.Value)
            {
                _sp.StartCalibration(true);
                _config.Recalibration.Value = false;
                statWaitTrigger.Show(MainResCT.Calib_Menu_Title, MainResCT.MeasurementStartSoon, false);
                return true;
            }
            else
            {
                _sp.StartCalibration(false);
            }
            return false;
        }

        /// <summary>
        /// Starts the next winding. The graph grid is redrawn as working, calibration is handled
        /// and the degauss history is cleared. An empty winding list returns false before the
        /// buttons switch to the running layout. bFirst becomes the connection-check switch for the
        /// winding start.
        /// </summary>
        bool StartMeasurement(bool bFirst)
        {
            _ExcGraph.updateGrid(isSurveillanceSwitchReleased, true);


            PerformCalib();
            DegaussResults.Clear();

            // Check, if there is a Winding to measure.
            if (AllSelectedWindings.Count() == 0) { return false; }

            ControllerButtons(true);

            ActualWinding = AllSelectedWindings.First<MeasurementWinding.Winding>();
            return StartMeasurement(ActualWinding, bFirst);
        }

        /// <summary>
        /// Per-winding start: colours are reset, the nominal ratio is computed, a new graph row is
        /// opened for the winding, and the measure mode picks the parser call. The connection check
        /// receives all remaining windings only when MakeConnectionCheck is true. A measure mode
        /// outside the four returns false without starting.
        /// </summary>
        bool StartMeasurement(MeasurementWinding.Winding wndng, bool MakeConnectionCheck)
        {
            resetBackColors(_config.ColorBackground.Value);

            _TRnom = GetTRNom(wndng, ref _Isec);
            _ExcGraph.newRow(wndng);
            pbGraph.Image = _ExcGraph.getGraph();

            switch (_config.MeasureMode.Value)
            {
                #region Exci then TR
                case Config.eMeasureMode.ExciTR:

                    return _sp.StartMeasurement(wndng, MakeConnectionCheck ? AllSelectedWindings : null, true);

                #endregion
                #region Exci only
                case Config.eMeasureMode.Exci:

                    return _sp.StartMeasurement(wndng, MakeConnectionCheck ? AllSelectedWindings : null, false);

                #endregion
                #region TR only
                case Config.eMeasureMode.TR:

                    // TR-only runs pass the stored IEEE45 knee value of the active winding and the
                    // mean stored Uh; each is 0 when nothing is stored.
                    return _sp.StartMeasurementTRAuto(wndng, MakeConnectionCheck ? AllSelectedWindings : null, FindKP(), FindUh());

                #endregion
                #region Imp
                case Config.eMeasureMode.Imp:

                    return _sp.StartMeasurementManualImp(wndng, MakeConnectionCheck ? AllSelectedWindings : null);

                #endregion
            }
            return false;
        }

        /// <summary>
        /// Stops the parser if one exists and hides the four result tiles; the status tile stays.
        /// </summary>
        public void StopMeasurement()
        {
            if (_sp != null) { _sp.StopMeasurement(); }
            uCRes1.Visible = uCRes2.Visible = uCRes3.Visible = uCRes4.Visible = false;
        }


        /// <summary>
        /// A temperature above 70 turns tile 1 into an orange warning; 70 or below hides it and
        /// restores the background colour. Callers hide tile 1 first, so this method alone decides
        /// whether it shows.
        /// </summary>
        void UpdateLiveTemp(double temp)
        {
            if (temp > 70) // Overtemp
            {
                uCRes1.Visible = true;
                uCRes1.ValueLarge = true;
                uCRes1.Title = MainResCT.Status_Error;
                uCRes1.Value = MainResCT.Status_Warning_Temp;
                uCRes1.BackColor = Color.Orange;
            }
            else // Normal
            {
                uCRes1.Visible = false;
                uCRes1.BackColor = _config.ColorBackground.Value;
            }
        }

        /// <summary>
        /// Live degauss view: red status with the winding name, and Ux and Ix in tiles 2 and 3. In
        /// manual TR the status asks the user to select Ux and Save Res is hidden. The sample goes
        /// into the graph with both flags false.
        /// </summary>
        void UpdateLiveDegauss(MeasurementResultValuesAsExcitation data, DeviceControl.GotResultEventArgs results)
        {

            MeasurementWinding.Winding wndng = _sp.GetWinding();

            uCStatus.BackColor = Color.Red;
            if (wndng != null) { uCStatus.Title = wndng.ToString(); }
            if (_sp.GetMode() == LiveMeasurementControlMode.Manual && _config.MeasureMode.Value == Config.eMeasureMode.TR) // Select Ux
            {
                uCStatus.Value = MainResCT.Res_SelectUx;
                btnStorePoint.Visible = false;
            }
            else
            { uCStatus.Value = MainResCT.Res_Degauss; }
            uCStatus.Visible = true;
            uCRes1.Visible = uCRes4.Visible = false;
            uCRes2.ValueLarge = uCRes3.ValueLarge = true;

            double temp = SerialParser.PtTemp;
            UpdateLiveTemp(temp);



            uCRes2.Title = MainResCT.Res_ValUx;
            uCRes2.Value = data.MeasurementResultUx.ToString();
            uCRes3.Title = MainResCT.Res_ValIx;
            uCRes3.Value = data.MeasurementResultIx.ToString();
            uCRes2.Visible = uCRes3.Visible = true;

            bool isEquilibrium = results.EqualTestVoltage;
            _ExcGraph.addValue(data, false, false);
            pbGraph.Image = _ExcGraph.getGraphLive();
        }

        /// <summary>
        /// Same layout as degauss, plus tile 4 with the impedance, shown as Z/cosβ or Z alone
        /// depending on ShowZCosB. The sample's mode is forced to Impedance before it enters the
        /// graph, and StoreResult later writes that mode's name as the result type.
        /// </summary>
        void UpdateLiveImpedance(MeasurementResultValuesAsImpedance data, DeviceControl.GotResultEventArgs results)
        {
            MeasurementWinding.Winding wndng = _sp.GetWinding();

            uCStatus.BackColor = Color.Red;
            if (wndng != null) { uCStatus.Title = wndng.ToString(); }
            uCStatus.Value = "Impedance";
            uCStatus.Visible = true;
            uCRes1.Visible = uCRes4.Visible = false;
            uCRes2.ValueLarge = uCRes3.ValueLarge = true;

            double temp = SerialParser.PtTemp;
            UpdateLiveTemp(temp);



            uCRes2.Title = MainResCT.Res_ValUx;
            uCRes2.Value = data.MeasurementResultUx.ToString();
            uCRes3.Title = MainResCT.Res_ValIx;
            uCRes3.Value = data.MeasurementResultIx.ToString();
            uCRes2.Visible = uCRes3.Visible = true;
            if (_config.ShowZCosB)
            {
                uCRes4.Title = "Imp (Z /cosβ)";
                uCRes4.Value = data.ToString_ZcosB("{0}/{1}");
            }
            else
            {
                uCRes4.Title = "Imp (Z)";
                uCRes4.Value = data.ToString_ZcosB("{0}");
            }


            uCRes4.Visible = true;
            data.MeasurementResultMode = MeasurementState.Impedance;
            bool isEquilibrium = results.EqualTestVoltage;
            MeasurementState mstate = data.MeasurementResultMode;
            _ExcGraph.addValue(data, true, true);
            pbGraph.Image = _ExcGraph.getGraphLive();
        }

        /// <summary>
        /// Live excitation view. The result's EqualTestVoltage flag is passed to the graph together
        /// with the sample.
        /// </summary>
        void UpdateLiveExcitation(MeasurementResultValuesAsExcitation data, DeviceControl.GotResultEventArgs results)
        {
            MeasurementWinding.Winding wndng = _sp.GetWinding();

            uCStatus.BackColor = Color.OrangeRed;
            uCStatus.Value = MainResCT.Res_Excitation;
            uCStatus.Visible = true;
            if (wndng != null) { uCStatus.Title = wndng.ToString(); }

            uCRes1.Visible = uCRes4.Visible = false;
            uCRes2.ValueLarge = uCRes3.ValueLarge = true;

            double temp = SerialParser.PtTemp;
            UpdateLiveTemp(temp);



            uCRes2.Title = MainResCT.Res_ValUx;
            uCRes2.Value = data.MeasurementResultUx.ToString();
            uCRes3.Title = MainResCT.Res_ValIx;
            uCRes3.Value = data.MeasurementResultIx.ToString();
            uCRes2.Visible = uCRes3.Visible = true;

            bool isEquilibrium = results.EqualTestVoltage;
            _ExcGraph.addValue(data, true, isEquilibrium);
            pbGraph.Image = _ExcGraph.getGraphLive();

        }


        /// <summary>
        /// Live TR view: Ux and Uh in tiles 2 and 3, and the ratio in tile 4 with an orange
        /// background when out of phase. Only samples whose mode is Turnsratio enter the graph;
        /// samples with any other mode are shown but not plotted. In manual mode the first ratio
        /// shown makes Save Res visible.
        /// </summary>
        void UpdateLiveTurnsratio(MeasurementResultValuesAsTurnsratio data, DeviceControl.GotResultEventArgs results)
        {
            MeasurementWinding.Winding wndng = _sp.GetWinding();
            uCStatus.BackColor = Color.OrangeRed;
            uCStatus.Value = MainResCT.Res_TR;
            uCStatus.Visible = true;
            if (wndng != null) { uCStatus.Title = wndng.ToString(); }
            uCRes1.Visible = uCRes4.Visible = false;
            uCRes2.ValueLarge = uCRes3.ValueLarge = true;

            uCRes2.Title = MainResCT.Res_ValUx;
            uCRes2.Value = data.MeasurementResultUx.ToString();
            uCRes3.Title = MainResCT.Res_ValUh;
            uCRes3.Value = data.MeasurementResultUh.ToString();


            double allowederror = 10;
            bool Ok = PhaseValid(data.AngleValue, allowederror);
            Ok = true; // Angular Error of TR disabled
            if (Ok)
            {
                uCRes4.Title = MainResCT.Res_TR;
                uCRes4.Value = CreateResultValue(data);
                uCRes4.ValueLarge = false;

                if (data.InPhase)
                { uCRes4.BackColor = _config.ColorBackground.Value; }
                else
                { uCRes4.BackColor = Color.Orange; }
                uCRes2.Visible = uCRes3.Visible = uCRes4.Visible = true;

                if ((MeasurementState)data.MeasurementResultMode == MeasurementState.Turnsratio)
                {
                    bool isEquilibrium = results.EqualTestVoltage;
                    _ExcGraph.addValue(data, isEquilibrium);
                    pbGraph.Image = _ExcGraph.getGraphLive();
                }

                if (!btnStorePoint.Visible && _sp.GetMode() == LiveMeasurementControlMode.Manual)
                {
                    btnStorePoint.Visible = true;
                }
            }
        }

        /// <summary>
        /// An angle is valid when it lies within allowederror of 0, 180 or 360 degrees. With 10,
        /// the angles 5, 175, 185 and 355 are valid, while 90 and 200 are invalid. The band edges
        /// 10 and 170 count as valid, and angles below 0 or above 360 fall in no band and count as
        /// valid.
        /// </summary>
        bool PhaseValid(double angle, double allowederror)
        {
            bool invalid = (angle > allowederror && angle < (180 - allowederror));
            invalid |= (angle > (180 + allowederror) && angle < (360 - allowederror));
            return !invalid;
        }


        /// <summary>
        /// Ends a run: buttons go idle, the status shows Data in Remote mode or Success otherwise,
        /// and the grid returns to non-working. Every row is recomputed with normalisation and the
        /// first row becomes active. The results are then stored, optionally printed, and the form
        /// reloads as the results view.
        /// </summary>
        public void UpdateLiveFinish()
        {
            ControllerButtons(false);
            _DateTime = DateTime.Now;
            uCStatus.BackColor = _config.ColorBackground.Value;
            uCStatus.Value = _mode == LiveMeasurementControlMode.Remote ? MainResCT.MB_btnData : MainResCT.MB_btnSuccess;
            uCStatus.Visible = true;

            _ExcGraph.updateGrid(false, false);

            // Each row goes through UpdateDisplay with calculateACT true, so the host or
            // configured normalisation applies to every winding, not only the displayed one.
            foreach (MeasurementResultValuesSerie row in _ExcGraph.GetResults())
            { UpdateLiveFinishResults(row); }
            _ExcGraph.ActiveRowIndex = 0;
            WindingButtonsController();
            // With several windings the first is highlighted and its tiles are redrawn, because
            // the loop above left the last row's values on the tiles.
            if (_ExcGraph.GetResults().Count > 1)
            {
                pbGraph.Image = _ExcGraph.HighlightActiveRow();
                UpdateLiveFinishResults(_ExcGraph.GetActiveRow());
            }
            else
            {
                pbGraph.Image = _ExcGraph.getGraph();
            }
            if (_config.MeasureMode.Value == Config.eMeasureMode.ExciTR)
            {
                // In ExciTR mode, if every TR point of a winding is still SkipStore, its last TR
                // point is forced to be stored, so the ratio result is not lost. This must run
                // before StoreResult below.
                foreach (MeasurementResultValuesSerie row in _ExcGraph.GetResults())
                {
                    MeasurementResultValuesSerie series = row.GetValuesAll(MeasurementState.Turnsratio);
                    int storedCount = 0;
                    if (series.Count > 0)
                    {
                        foreach (MeasurementResultValues td in series) { if (!td.SkipStore) { storedCount += 1; } }
                        if (storedCount == 0)
                        { series.Last().SkipStore = false; };
                    }
                }
            }
            // StoreResult runs after normalisation and the SkipStore fix. It also stamps
            // MeasureDate, which PrintResult reads right after.
            StoreResult();
            if (Config.GetInstance.AutoPrintResults.Value) { PrintResult(true); }
            ReloadShowDialog();
        }

        /// <summary>
        /// Builds a printable result from the profile's transformer info and the newest CT header.
        /// It prints directly when Autoprint is true and shows the print dialog otherwise. The
        /// command panel is disabled while this runs and re-enabled in finally, including after the
        /// early returns.
        /// </summary>
        public void PrintResult(bool Autoprint)
        {
            try
            {
                pnlLive.Enabled = false;
                Result cprintr = new Result();
                cprintr.SetDateTime(_config.CurrentMeasurement.MeasureDate);
                cprintr.Name = _transformerDA.Profil.Name;
                cprintr.SerialNumber = _transformerDA.Profil.AddInfoTrafoSN;
                cprintr.Type = _transformerDA.Profil.AddInfoTrafoType;
                cprintr.Manufacturer = _transformerDA.Profil.AddInfoTrafoManufacturer;
                cprintr.Station = _transformerDA.Profil.AddInfoTrafoLocation;
                cprintr.Notes = _transformerDA.Profil.AddInfoTrafoRemarks;
                Peldetix.Firmware.Drivers.Prt.Printer pt = Printer.GetInstance;
                CTHeaderRow meashdr = _transformerDA.GetCTHeaders().LastOrDefault<CTHeaderRow>();
                cprintr.DeviceName = meashdr.DeviceName;
                cprintr.DeviceSN = meashdr.DeviceSerial;
                cprintr.Operator = meashdr.TrafoCheckRow.Operator;
                using (FormPrint dlgPrint = new FormPrint(meashdr, cprintr, new MeasurementResultValuesSeries(_ExcGraph.GetResults()), new MeasurementResultValuesSeries(_ExcGraph.ActiveSerie)))
                {
                    if (Autoprint) { dlgPrint.Print(); return; }
                    dlgPrint.ShowDialog(); return;
                }
            }
            finally { pnlLive.Enabled = true; }
        }

        /// <summary>
        /// Nominal ratio of a winding: Inom of the secondary tap named like the winding, divided by
        /// Inom of the primary 'H1-H2' tap, which is also returned as Isec. Example: 600 and 5 give
        /// 120, with Isec 5. A missing tap or any other failure is swallowed, and both values stay
        /// NaN.
        /// </summary>
        double GetTRNom(MeasurementWinding.Winding winding, ref double Isec)
        {
            double TRNom = double.NaN;
            Isec = double.NaN;
            try
            {

                WindingSystemRow wsHS = _transformerDA.GetWindingSystem(DataAdapter.DataAdapter.WS.Primary);
                WindingSystemRow wsLS = _transformerDA.GetWindingSystem(DataAdapter.DataAdapter.WS.Secondary);

                SetupTapsRow rHS;
                rHS = _transformerDA.GetTaps(wsHS).ToList<SetupTapsRow>().Where(r => r.Bezeichnung == "H1-H2").FirstOrDefault();
                List<SetupTapsRow> lst = _transformerDA.GetTaps(wsLS).ToList<SetupTapsRow>();
                SetupTapsRow rLS = lst.Where(r => r.Bezeichnung == winding.ToString()).FirstOrDefault();
                TRNom = rLS.Inom / rHS.Inom;
                Isec = rHS.Inom;
            }
            catch { }
            return TRNom;
        }

        void UpdateLiveFinishResults(MeasurementResultValuesSerie row)
        {
            UpdateDisplay(row, true);
        }

        /// <summary>
        /// Fills the status tile and the four result tiles for a row; a null row does nothing. With
        /// calculateACT, host ACT values take priority over host AVT values. Without host
        /// parameters and outside view-only mode, the configured NormalizeTo deletes the values or
        /// applies ACT or AVT, and the results are marked modified.
        /// </summary>
        void UpdateDisplay(MeasurementResultValuesSerie row, bool calculateACT)
        {
            if (row == null) { return; }
            if (calculateACT)
            {
                if (HostMeasParameter != null)
                {
                    if (HostMeasParameter.ACTVals != null)
                    {
                        row.GetACT(HostMeasParameter.ACTVals.Values, HostMeasParameter.ACTVals.Values.Count<float>());
                    }
                    else if (HostMeasParameter.AVTVals != null)
                    {
                        row.GetAVT(HostMeasParameter.AVTVals.Values, HostMeasParameter.AVTVals.Values.Count<float>());
                    }
                }
                else
                {
                    if (!_ViewOnlyMode)
                    {
                        switch (_config.NormalizeTo.Value)
                        {
                            case Config.eNormalizeType.No:
                                row.DeleteActualACTValues(); break;
                            case Config.eNormalizeType.Current:
                                row.GetACT(_config.ACTValues.Value, _config.ACTValues.Value.Count<float>()); break;
                            case Config.eNormalizeType.Voltage:
                                row.GetAVT(_config.AVTValues.Value, _config.AVTValues.Value.Count<float>()); break;
                        }
                        bACTValuesModified = true;
                    }
                }
            }
            uCStatus.Title = MainResCT.Lbl_Winding;
            uCStatus.Value = row._Winding.ToString();
            uCStatus.Visible = true;


            // Slot i takes its result type from MeasResTypesDisp.Value[i], which needs at least
            // four entries. Values 1 to 3 select the nearest ASA 10/50, IEEE 30 and IEEE 45 knee
            // points, 4 selects the optimal ratio, and any other value hides the tile. The title
            // is looked up by the slot index i.
            for (int i = 0; i < uCDisplayResultsList.Length; i++)
            {
                int idx = _config.MeasResTypesDisp.Value[i];
                MeasurementResultValues res = null;
                switch (idx)
                {
                    case 1: res = row.GetKneepoint(MeasurementState.ResultASA1050, MeasurementResultValuesSerie.eGetKneePoint.Nearest); break;
                    case 2: res = row.GetKneepoint(MeasurementState.ResultIEEE30, MeasurementResultValuesSerie.eGetKneePoint.Nearest); break;
                    case 3: res = row.GetKneepoint(MeasurementState.ResultIEEE45, MeasurementResultValuesSerie.eGetKneePoint.Nearest); break;
                    case 4: res = row.GetTurnsratioOptimal(false); break;
                }
                string title = _config.GetMeasurementTypeString(_config.GetMeasurementType(i));
                set_uCDisplayResults(uCDisplayResultsList[i], res, title);
            }
        }

        /// <summary>
        /// A null result hides the tile. Ratio results are reformatted by TRErrToString for the
        /// screen and turn orange when out of phase; other results keep the plain value on the
        /// background colour.
        /// </summary>
        void set_uCDisplayResults(uCDisplayResults disp, MeasurementResultValues res, string title)
        {
            if (res == null) { disp.Visible = false; return; }
            string Tit = title;
            string Value = CreateResultValue(res);
            disp.ValueLarge = false;
            disp.BackColor = _config.ColorBackground.Value;
            MeasurementResultValuesAsTurnsratio tr = res as MeasurementResultValuesAsTurnsratio;
            if (tr != null)
            {
                TRErrToString(tr, _transformerDA.Profil, ref Tit, ref Value, true);
                if (!tr.InPhase) { disp.BackColor = Color.Orange; }
            }

            disp.Title = Tit;
            disp.Value = Value;
            disp.Visible = true;
        }

        /// <summary>
        /// Without an error string, the value is just the ratio. With one, the ratio moves into the
        /// title, prefixed 'TR:' on screen, and the value becomes the error text. Pass or Fail is
        /// appended when the profile sets a MaxRatioDev, which is scaled by 0.01: with 0.5 the
        /// limit is 0.005, so TRErr 0.003 passes and 0.005 fails.
        /// </summary>
        public static void TRErrToString(MeasurementResultValuesAsTurnsratio tr, ProfilesRow profil, ref string Tit, ref string Value, bool Screen)
        {
            String TrErr = tr.ToStringErr();
            String Tratio = tr.ToString_TRAngle(Config.GetInstance.ShowTRAngle ? "{0} / {1}" : "{0}");
            if (string.IsNullOrEmpty(TrErr)) { Value = Tratio; }
            else
            {
                if (Screen)
                { Tit = "TR:" + Tratio; }
                else { Tit = Tratio; }
                double MaxRatioDev = profil.MaxRatioDev;
                Value = TrErr;
                if (MaxRatioDev != 0)
                {
                    if (Math.Abs(tr.TRErr) < (MaxRatioDev * 0.01))
                    {
                        Value = TrErr + " Pass";
                    }
                    else { Value = TrErr + " Fail"; }
                }
            }
        }

        /// <summary>
        /// Text for a tile: excitation values use ToStringScreen(16), and ratios include the angle
        /// with a degree sign when ShowTRAngle is set. A null value gives the not-available label,
        /// and a value of neither type gives an empty string.
        /// </summary>
        string CreateResultValue(MeasurementResultValues val)
        {
            if (val == null)
            { return MainResCT.Lbl_NotAvail; }

            string Value = "";
            MeasurementResultValuesAsExcitation de = val as MeasurementResultValuesAsExcitation;
            if (de != null) { Value = de.ToStringScreen(16); }
            MeasurementResultValuesAsTurnsratio tr = val as MeasurementResultValuesAsTurnsratio;
            if (tr != null)
            { Value = tr.ToString_TRAngle(_config.ShowTRAngle ? "{0} / {1}°" : "{0}"); }

            return Value;
        }


        #endregion
        #region Button Events

        /// <summary>
        /// Stops the run and ends the dialog with Cancel.
        /// </summary>
        void bxtnBack_Click(object sender, EventArgs e)
        {
            StopMeasurement();
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        void btnStore_Click(object sender, EventArgs e)
        {
            SaveResults();
        }

        /// <summary>
        /// The arrows are hidden while the next or previous row loads, then shown again. The tiles
        /// are recomputed with normalisation, so outside view-only mode and without host parameters
        /// this also marks the results modified for SaveResults.
        /// </summary>
        void btnWinding_Click(object sender, EventArgs e)
        {
            WindingButtonsController(false);
            bool Next = (sender == btnWindingNext);
            UpdateLiveFinishResults(_ExcGraph.CycleRow(Next));
            pbGraph.Image = _ExcGraph.HighlightActiveRow();
            updateGrid(_ExcGraph.GetActiveRow());
            WindingButtonsController(true);
        }

        /// <summary>
        /// Picks a data view for the active winding: excitation with ratio data opens the TR grid,
        /// excitation without ratio data opens the impedance grid, and no excitation opens the
        /// graph.
        /// </summary>
        void ShowAutoDisplay()

        {

            if (_ExcGraph.ActiveSerie.ValuesAvailable(MeasurementState.Excitation))
            {
                if (_ExcGraph.ActiveSerie.ValuesAvailable(MeasurementState.Turnsratio))
                {
                    switchGraphRaw(ShowType.DataTR);
                }
                else
                {
                    switchGraphRaw(ShowType.DataImp);
                }
            }
            else
            {
                switchGraphRaw(ShowType.Graph);
            }
        }

        /// <summary>
        /// Refreshes all three grids from one row. The excitation grid shows the recalculated knee
        /// values when the row has any, otherwise the excitation values. The other two grids show
        /// the Turnsratio and Impedance values.
        /// </summary>
        void updateGrid(MeasurementResultValuesSerie rows)
        {
            if (rows != null && rows.ValuesAvailable(MeasurementState.UkneeRecalc))
            {
                uCRawDataExci.SetData(rows, MeasurementState.UkneeRecalc);
            }
            else { uCRawDataExci.SetData(rows, MeasurementState.Excitation); }
            uCRawDataTR.SetData(rows, MeasurementState.Turnsratio);
            uCRawDataImp.SetData(rows, MeasurementState.Impedance);
        }

        public enum ShowType { Graph, DataExci, DataTR, DataImp }

        /// <summary>
        /// Rebuilds graph rows from stored results without clearing the graph first, so callers
        /// clear it beforehand: InitDialog does so through ClearDialog, and btnProfile_Click does
        /// so directly. Each secondary tap with stored results becomes one row named after the tap.
        /// </summary>
        void ReadResults(Transformer trafo)
        {
            // Regelwindung
            WindingSystemRow wsRw = trafo.GetWindingSystem(DataAdapter.DataAdapter.WS.Secondary);
            SetupTapsRow[] taps = trafo.GetTaps(wsRw);

            // HS
            WindingSystemRow wsHS = trafo.GetWindingSystem(DataAdapter.DataAdapter.WS.Primary);
            SetupTapsRow rHS = trafo.GetTaps(wsHS).ToList<SetupTapsRow>().Where(r => r.Bezeichnung == "H1-H2").FirstOrDefault();
            // Nominal current of the primary 'H1-H2' tap. It stays NaN when that tap is missing;
            // the ratio estimate below then stays 0 and no Inom label is set.
            double Ist = double.NaN;
            if (rHS != null) { Ist = rHS.Inom; }

            // Jede Wicklung feststellen.
            foreach (var tap in taps)
            {
                if (tap.GetCTResultsRows().Count() > 0)
                {

                    MeasurementWinding.Winding wndng = new MeasurementWinding.Winding(tap.Bezeichnung);
                    double Norm = tap.Inom;
                    double TREst = 0;
                    // Example: tap Inom 600 with Ist 5 gives the label '600A : 5A' and an
                    // estimated ratio of 120, which is stored on each ratio value as TRnom.
                    if (!double.IsNaN(Ist) && !double.IsNaN(Norm))
                    {
                        wndng.Inom = string.Format("{0}A : {1}A", Math.Round(Norm, 4), Math.Round(Ist, 4));
                        TREst = Norm / Ist;
                    }
                    _ExcGraph.newRow(wndng);

                    foreach (var ctres in tap.GetCTResultsRows())
                    {
                        try
                        {

                            // Case-sensitive parse of the stored type name. An unknown name
                            // throws, and the catch below skips only that row.
                            MeasurementState rt = (MeasurementState)Enum.Parse(typeof(MeasurementState), ctres.ResultType, false);
                            MeasurementResultValues mrv = new MeasurementResultValues(ctres.Value1, ctres.Value2, 0, rt, wndng);
                            // Each stored type is rebuilt as its value class, and ratio and
                            // impedance rows restore their angle from Value4. Control states are
                            // skipped. Any other type, such as TRI0 or Degauss, is added as a
                            // plain excitation value with both flags false.
                            switch (rt)
                            {
                                case MeasurementState.Turnsratio:
                                    MeasurementResultValuesAsTurnsratio mrr = new MeasurementResultValuesAsTurnsratio(mrv);
                                    mrr.TRnom = TREst;
                                    mrr.Isec = Ist;
                                    mrr.MeasurementResultMode = MeasurementState.Turnsratio;
                                    mrr.AngleValue = ctres.Value4;
                                    _ExcGraph.addValue(mrr, false); break;
                                case MeasurementState.TRU0:
                                    MeasurementResultValuesAsTurnsratio tru0 = new MeasurementResultValuesAsTurnsratio(mrv);
                                    tru0.TRnom = TREst;
                                    tru0.Isec = Ist;
                                    tru0.MeasurementResultMode = MeasurementState.TRU0;
                                    tru0.AngleValue = ctres.Value4;
                                    _ExcGraph.addValue(tru0, false); break;
                                case MeasurementState.Excitation:
                                    MeasurementResultValuesAsExcitation ex = new MeasurementResultValuesAsExcitation(mrv);
                                    _ExcGraph.addValue(ex, true, false); break;
                                case MeasurementState.Impedance:
                                    MeasurementResultValuesAsImpedance impr = new MeasurementResultValuesAsImpedance(mrv);
                                    impr.AngleValue = ctres.Value4;
                                    _ExcGraph.addValue(impr, true, false); break;
                                case MeasurementState.UkneeRecalc:
                                    MeasurementResultValuesAsExcitation uke = new MeasurementResultValuesAsExcitation(mrv);
                                    uke.MeasurementResultMode = MeasurementState.UkneeRecalc;
                                    _ExcGraph.addValue(uke, true, false); break;
                                case MeasurementState.ResultASA1050:
                                case MeasurementState.ResultIEEE30:
                                case MeasurementState.ResultIEEE45:
                                    MeasurementResultValuesAsExcitation ukne = new MeasurementResultValuesAsExcitation(mrv);
                                    ukne.MeasurementResultMode = rt;
                                    _ExcGraph.addValue(ukne, true, false); break;
                                case MeasurementState.Standby:
                                case MeasurementState.Ok:
                                case MeasurementState.Calibration:
                                case MeasurementState.KP:
                                case MeasurementState.UkneeII:
                                case MeasurementState.Error: break;

                                default:
                                    MeasurementResultValuesAsExcitation rslt = new MeasurementResultValuesAsExcitation(mrv);
                                    _ExcGraph.addValue(rslt, false, false);
                                    break;
                            }
                        }
                        catch { }
                    }
                    _ExcGraph.ActiveSerie.GetTurnsratioOptimal(true);
                }
            }
            // Row 0 becomes active. The graph drawn here is not used; callers draw again.
            _ExcGraph.ActiveRowIndex = 0;
            _ExcGraph.getGraph();
        }

        /// <summary>
        /// Writes the graph's results into the current transformer's CT result table. First the
        /// measurement header is stamped with mode 'Auto', the current date and the operators.
        /// Then, for each winding with a matching tap, the old results are deleted, the whole tap
        /// in Remote parser mode or by the mode's type list otherwise, and every value not marked
        /// SkipStore is added. Both tables accept changes and the archive is saved.
        /// </summary>
        void StoreResult()
        {
            DataAdapterMeasurement trafo = _config.CurrentTransformer;
            CTHeaderRow measResult = _config.CurrentMeasurement;
            measResult.MeasMode = "Auto";
            _config.CurrentMeasurement.MeasureDate = DateTime.Now;
            MeasurementData.Archive.UpdateOperators();
            // Taps are taken from WindingSystems[1], not looked up by WS.Secondary as in ReadResults.
            // Windings without a matching tap name are skipped and not stored.
            SetupTapsRow[] taps = trafo.GetTaps(trafo.WindingSystems[1]);
            SetupTapsRow t;

            // A null result set returns here, after the header was already stamped and without
            // saving.
            if (_ExcGraph.GetResults() == null) { return; }
            List<MeasurementWinding.Winding> wndgg = _ExcGraph.GetResults().GetWindingList();
            foreach (MeasurementWinding.Winding wndng in wndgg)
            {
                t = taps.ToList<SetupTapsRow>().Where(r => r.Bezeichnung == wndng.ToString()).FirstOrDefault();
                if (t != null)
                {
                    if (_sp.GetMode() == LiveMeasurementControlMode.Remote)
                    { trafo.DeleteCTResults(t); }
                    else
                    {
                        switch (_config.MeasureMode.Value)
                        {
                            case Config.eMeasureMode.ExciTR: trafo.DeleteCTResults(t, null); break;
                            case Config.eMeasureMode.Exci: trafo.DeleteCTResults(t, LstExci); break;
                            case Config.eMeasureMode.TR: trafo.DeleteCTResults(t, LstTR); break;
                            case Config.eMeasureMode.Imp: trafo.DeleteCTResults(t, LstImp); break;
                        }
                    }

                    MeasurementResultValuesSerie curvalues = _ExcGraph.GetResults().GetRow(wndng);
                    if (curvalues != null)
                    {
                        switch (_config.MeasureMode.Value)
                        {
                            // In TR and Imp modes, knee-point rows (ASA 10/50, IEEE 30/45) carried over
                            // from an earlier excitation run are removed, so they are not written
                            // again. Control then falls through to the common store path.
                            case Config.eMeasureMode.TR:
                            case Config.eMeasureMode.Imp:
                                List<MeasurementResultValues> imps = new List<MeasurementResultValues>();
                                foreach (MeasurementResultValues r in curvalues)
                                {
                                    if (r.MeasurementResultMode == MeasurementState.ResultASA1050)
                                    { imps.Add(r); }
                                    if (r.MeasurementResultMode == MeasurementState.ResultIEEE30)
                                    { imps.Add(r); }
                                    if (r.MeasurementResultMode == MeasurementState.ResultIEEE45)
                                    { imps.Add(r); }
                                }
                                foreach (MeasurementResultValues i in imps) { curvalues.Remove(i); }
                                goto default;
                            // Common store path: the optimal-ratio pass runs, and manual Imp
                            // values are sorted by Value1 before they are written.
                            default:
                                curvalues.GetTurnsratioOptimal(true);
                                if (_sp.GetMode() == LiveMeasurementControlMode.Manual && _config.MeasureMode.Value == Config.eMeasureMode.Imp)
                                { curvalues.SortValue1(true); }
                                foreach (MeasurementResultValues v in curvalues)
                                {
                                    if (!v.SkipStore)
                                    {
                                        // In manual Imp, degauss points are stored as Excitation.
                                        // This changes the value object itself, not only the
                                        // stored name.
                                        if (_sp.GetMode() == LiveMeasurementControlMode.Manual && _config.MeasureMode.Value == Config.eMeasureMode.Imp && v.MeasurementResultMode == MeasurementState.Degauss)
                                        { v.MeasurementResultMode = MeasurementState.Excitation; }
                                        String StateName = v.MeasurementResultMode.ToString();
                                        double Resval1 = v.MeasurementResultValue1.ValueMeasurement;
                                        String Resunit1 = v.MeasurementResultValue1.UnitMeasurement;
                                        double Resval2 = v.MeasurementResultValue2.ValueMeasurement;
                                        String Resunit2 = v.MeasurementResultValue2.UnitMeasurement;
                                        double UrEst = Double.NaN;
                                        String IsecString = null;
                                        double WindAngle = Double.NaN;
                                        String AngleUnit = null;
                                        // The type checks run in order, so for a value matching
                                        // more than one, the later assignments win. Ratio rows
                                        // store TRnom, Isec rounded to 4 places and the angle
                                        // rounded to 1 place with '°'. Impedance rows reuse the
                                        // same columns for Rx, its unit and the angle. Example:
                                        // 1.234567 is stored as 1.2346 in Value1.
                                        MeasurementResultValuesAsTurnsratio tr = v as MeasurementResultValuesAsTurnsratio;
                                        if (tr != null)
                                        {
                                            UrEst = tr.TRnom;
                                            IsecString = Math.Round(tr.Isec, 4).ToString();
                                            WindAngle = Math.Round(tr.MeasurementResultAngle.ValueMeasurement, 1);
                                            AngleUnit = "°";
                                        }
                                        MeasurementResultValuesAsExcitation exci = v as MeasurementResultValuesAsExcitation;
                                        if (exci != null)
                                        {
                                            Resval1 = Math.Round(Resval1, 4);
                                            Resval2 = Math.Round(Resval2, 6);
                                        }
                                        MeasurementResultValuesAsImpedance imp = v as MeasurementResultValuesAsImpedance;
                                        if (imp != null)
                                        {
                                            Resval1 = Math.Round(Resval1, 4);
                                            Resval2 = Math.Round(Resval2, 6);
                                            MeasurementValue z = imp.MeasurementResultRx;
                                            UrEst = Math.Round(z.ValueMeasurement, 6);
                                            IsecString = z.UnitMeasurement;
                                            WindAngle = Math.Round(imp.AngleValue, 1);
                                            AngleUnit = "";
                                        }
                                        trafo._structure.CTResults.AddCTResultsRow(measResult, t, StateName, Resval1, Resunit1, Resval2, Resunit2, UrEst, IsecString, WindAngle, AngleUnit);

                                    }
                                }

                                break;
                        }
                    }
                }
            }
            // AcceptChanges marks all rows of both tables as unchanged, and then SaveAll is
            // called.
            trafo._structure.CTHeader.AcceptChanges();
            trafo._structure.CTResults.AcceptChanges();
            trafo.SaveAll();
            bACTValuesModified = false;
        }

        void SaveResults()
        {
            // Results are rewritten only when normalisation or a deletion touched them since the
            // last store. The transformer archive is saved in both cases.
            if (bACTValuesModified)
            {
                StoreResult();
            }
            Archive.SaveCurrentTransformer();
        }

        /// <summary>
        /// Enables both arrow buttons again.
        /// </summary>
        void tDebounce_Tick(object sender, EventArgs e)
        {
            btnWindingPrevious.Enabled = true;
            btnWindingNext.Enabled = true;
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            PrintResult(false);
        }

        /// <summary>
        /// Discards the run: hides the wait form, stops the parser and ends a modal dialog with
        /// Cancel. Nothing is stored here.
        /// </summary>
        private void btnDiscard_Click(object sender, EventArgs e)
        {
            statWaitTrigger.Hide();
            if (_sp != null) { _sp.StopMeasurement(); }
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        private void btnGraphRaw_Click(object sender, EventArgs e)
        {
            switchGraphRaw(ShowType.Graph);
        }

        private void btnDataExci_Click(object sender, EventArgs e)
        {
            switchGraphRaw(ShowType.DataExci);
        }

        private void btnDataTR_Click(object sender, EventArgs e)
        {
            switchGraphRaw(ShowType.DataTR);
        }

        /// <summary>
        /// Stopping ends the run the same way a finish does. _mode becomes Remote so later samples
        /// are dropped, the cursor is cleared, and UpdateLiveFinish stores and reloads whatever was
        /// collected.
        /// </summary>
        private void btnStop_Click(object sender, EventArgs e)
        {
            statWaitTrigger.Hide();
            if (_sp != null) { _sp.StopMeasurement(); }
            _mode = LiveMeasurementControlMode.Remote;
            _ExcGraph.CursorValue = null;
            UpdateLiveFinish();
            ControllerButtons(false);
        }

        /// <summary>
        /// The grids are refreshed from the active row before the view changes; then
        /// ControllerButtons shows the matching control.
        /// </summary>
        void switchGraphRaw(ShowType showGraph)
        {
            updateGrid(_ExcGraph.GetActiveRow());
            actShowType = showGraph;
            ControllerButtons(false);
        }

        /// <summary>
        /// Set the Mode for the buttons when running or not running.
        /// </summary>
        void ControllerButtons(bool running)
        {
            // While running, view switching is hidden, and Save Res and Next depend on the manual
            // mode. When idle, each view shows one button leading to the next: Graph offers Data,
            // DataExci offers Data TR, DataTR offers Data Z, and DataImp offers Graph.
            btnStop.Visible = running;
            btnPrint.Visible = !running;
            btnDelete.Visible = false;
            if (_ViewOnlyMode)
            { btnSave.Visible = btnInfo.Visible = false; }
            else { btnSave.Visible = btnInfo.Visible = !running; }
            ControllerEncoderPicture(running, LastResult);
            if (running)
            {
                btnDataExci.Visible = false;
                btnGraph.Visible = false;
                btnDataImp.Visible = false;
                pbGraph.Visible = true;
                uCRawDataExci.Visible = false;
                uCRawDataTR.Visible = false;
                uCRawDataImp.Visible = false;
                btnStorePoint.Visible = isManualImp;
                btnNext.Visible = isManualTR || isManualExci;
            }
            else
            {
                btnStorePoint.Visible = btnNext.Visible = false;
                switch (actShowType)
                {
                    case ShowType.Graph:
                        btnDataExci.Visible = true;
                        btnDataTR.Visible = false;
                        btnGraph.Visible = false;
                        btnDataImp.Visible = false;
                        pbGraph.Visible = true;
                        uCRawDataExci.Visible = false;
                        uCRawDataTR.Visible = false;
                        uCRawDataImp.Visible = false;
                        break;
                    case ShowType.DataExci:
                        btnDataExci.Visible = false;
                        btnDataTR.Visible = true;
                        btnGraph.Visible = false;
                        pbGraph.Visible = false;
                        btnDataImp.Visible = false;
                        uCRawDataExci.Visible = true;
                        uCRawDataTR.Visible = false;
                        uCRawDataImp.Visible = false;
                        break;
                    case ShowType.DataTR:
                        btnDataExci.Visible = false;
                        btnDataTR.Visible = false;
                        btnGraph.Visible = false;
                        btnDataImp.Visible = true;
                        pbGraph.Visible = false;
                        uCRawDataExci.Visible = false;
                        uCRawDataTR.Visible = true;
                        uCRawDataImp.Visible = false;
                        break;
                    case ShowType.DataImp:
                        btnDataExci.Visible = false;
                        btnDataTR.Visible = false;
                        btnGraph.Visible = true;
                        btnDataImp.Visible = false;
                        pbGraph.Visible = true;
                        uCRawDataExci.Visible = false;
                        uCRawDataTR.Visible = false;
                        uCRawDataImp.Visible = true;
                        break;
                }

            }
        }

        /// <summary>
        /// Manual-mode runs show the counter-clockwise encoder picture during Excitation and the
        /// plain one in every other state. Non-manual runs and the idle state show neither picture.
        /// </summary>
        void ControllerEncoderPicture(bool running, DeviceControl.GotResultEventArgs result)
        {
            if (running)
            {
                if (_sp != null && _sp.GetMode() == LiveMeasurementControlMode.Manual)
                {
                    if (result.MeasureState == MeasurementState.Excitation)
                    { picEncoder.Visible = false; picEncoderCCW.Visible = true; }
                    else { picEncoder.Visible = true; picEncoderCCW.Visible = false; }
                }
                else { picEncoder.Visible = picEncoderCCW.Visible = false; }
            }
            else { picEncoder.Visible = picEncoderCCW.Visible = false; }
        }

        /// <summary>
        /// Opens the profile editor for the current transformer. If the profile changed, the graph
        /// is rebuilt from the stored results and the previous active row index is restored. The
        /// tiles are then recomputed with normalisation in either case.
        /// </summary>
        void btnProfile_Click(object sender, EventArgs e)
        {
            DataAdapterMeasurement trafo = DataAdapterMeasurement.GetInstance;
            Archive2.CheckTrafo(trafo, true);
            TransformerView frmTransfo = TransformerView.GetInstance;
            frmTransfo.ShowDialog(false);
            if (frmTransfo.ProfilChanged)
            {
                int Row = _ExcGraph.ActiveRowIndex;
                _ExcGraph.Clear();
                ReadResults(trafo);
                _ExcGraph.ActiveRowIndex = Row;
                UpdateDisplay(_ExcGraph.GetActiveRow(), false);
                drawGraph();
            }
            UpdateLiveFinishResults(_ExcGraph.GetActiveRow());
        }

        /// <summary>
        /// Deletes the rows selected in the visible grid from the active series; in Graph view it
        /// does nothing. After confirmation, each selected grid row's Src is removed when the
        /// series contains it. Each removal marks the results modified so SaveResults rewrites
        /// them.
        /// </summary>
        void btnDelete_Click(object sender, EventArgs e)
        {
            uCRawData curgrid;
            switch (actShowType)
            {
                case ShowType.DataExci: curgrid = uCRawDataExci; break;
                case ShowType.DataTR: curgrid = uCRawDataTR; break;
                case ShowType.DataImp: curgrid = uCRawDataImp; break;
                default: return;
            }
            DialogResult ret = MessageBox2.Show(MainRes.Status_PleaseConfirm,
                    MainResCT.SelectTrafo_DelSelResults,
                    MessageBoxButtons.YesNo);
            if (ret == System.Windows.Forms.DialogResult.No) { return; }

            MeasurementResultValuesSerie curvalues = _ExcGraph.GetActiveRow();

            foreach (DataRow selected in curgrid.Grid.SelectedRows)
            {
                dsIxUx.dtIxUxRow drw = selected as dsIxUx.dtIxUxRow;
                if (drw != null)
                {
                    MeasurementResultValues m = drw.Src as MeasurementResultValues;

                    if (curvalues.Contains(m)) { curvalues.Remove(m); bACTValuesModified = true; }
                }
            }
            updateGrid(curvalues);

            ControllerButtons(false);
        }

        /// <summary>
        /// Mean Value2 of every stored Turnsratio result of the current measurement, across all
        /// taps. Example: 1.0 and 1.2 give 1.1; with no such rows the result is 0.
        /// </summary>
        double FindUh()
        {
            List<double> uhs = new List<double>();

            double sum = 0;
            int Anz = 0;
            String TRState = MeasurementState.Turnsratio.ToString();
            foreach (CTResultsRow Res in _config.CurrentMeasurement.GetCTResultsRows())
            { if (Res.ResultType == TRState) { uhs.Add(Res.Value2); sum = sum + Res.Value2; Anz += 1; } }
            if (Anz > 0)
            { return sum / Anz; }
            return 0;
        }
        /// <summary>
        /// Returns Value1 of the first stored ResultIEEE45 result for the active winding, or 0 if none is
        /// stored.
        /// </summary>
        double FindKP()
        {
            MeasurementWinding.Winding curwinding = _ExcGraph.ActiveSerie._Winding;
            String KP = MeasurementState.ResultIEEE45.ToString();
            foreach (CTResultsRow Res in _config.CurrentMeasurement.GetCTResultsRows())
            {
                if (Res.ResultType == KP)
                { if (Res.SetupTapsRow.Bezeichnung == curwinding.ToString()) { return Res.Value1; } }
            }
            return 0;
        }

        /// <summary>
        /// Keeps the current point. The active value is first marked on the graph; then the newest
        /// value of the active series is flagged for storing, and a copy flagged SkipStore is
        /// appended after it. Ratio values are copied as ratio values. An empty series or any other
        /// failure is swallowed.
        /// </summary>
        private void btnStorePoint_Click(object sender, EventArgs e)
        {
            try
            {
                _ExcGraph.MarkActiveValueAsCross();

                MeasurementResultValues lastval = _ExcGraph.ActiveSerie.Last();
                if (lastval is MeasurementResultValuesAsTurnsratio)
                {
                    MeasurementResultValuesAsTurnsratio mr = new MeasurementResultValuesAsTurnsratio(lastval as MeasurementResultValuesAsTurnsratio);
                    mr.SkipStore = true;
                    _ExcGraph.ActiveSerie.Add(mr);
                }
                else
                {
                    MeasurementResultValues mr = new MeasurementResultValues(lastval);
                    mr.SkipStore = true;
                    _ExcGraph.ActiveSerie.Add(mr);
                }
                lastval.SkipStore = false;
            }
            catch { }
        }

        /// <summary>
        /// Sets the Next caption and stores the step in Tag, where btnNext_Click reads it back.
        /// </summary>
        private void SetNextButton(eNextType next)
        {
            switch (next)
            {
                case eNextType.Select:
                    btnNext.Text = "Select"; break;
                case eNextType.TR:
                    btnNext.Text = "TR"; break;
                case eNextType.Imp:
                    btnNext.Text = "Z"; break;
                case eNextType.Exci:
                    btnNext.Text = "Exci"; break;
            }
            btnNext.Tag = next;
        }

        /// <summary>
        /// TR and Exci send start commands, while Select and Z send Continue. A Tag that is not an
        /// eNextType sends nothing.
        /// </summary>
        private void btnNext_Click(object sender, EventArgs e)
        {
            if (btnNext.Tag is eNextType)
            {
                switch ((eNextType)btnNext.Tag)
                {
                    case eNextType.TR: _dc.CmdManualMode = DeviceControlDev.eCmdManualMode.StartTR; break;
                    case eNextType.Exci: _dc.CmdManualMode = DeviceControlDev.eCmdManualMode.StartExci; break;
                    default: _dc.CmdManualMode = DeviceControlDev.eCmdManualMode.Continue; break;
                }
            }
        }

        private void btnDataImp_Click(object sender, EventArgs e)
        {
            switchGraphRaw(ShowType.DataImp);
        }
    }
    #endregion
    #endregion
}
