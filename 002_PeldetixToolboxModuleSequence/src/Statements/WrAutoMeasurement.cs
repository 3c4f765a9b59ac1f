/*
 * Defines a workflow activity that runs a measurement sequence built from a per-tap selection
 * matrix. Setting WsSelection rebuilds the matrix DataTable from the database: one row per setup
 * tap and one bool column per configuration. The two XML string properties save and restore that
 * table, and the loadedFromXml flag stops the next WsSelection assignment from overwriting the
 * restored rows. CacheMetadata checks the parent, settles the IsMaster and SyncMessenger roles
 * among parallel branches, and builds Body through MeasurementStrategyBuilder. Execute then
 * schedules Body, and edits to the matrix rebuild Body through the ColumnChanged handler.
 */
using GalaSoft.MvvmLight.Messaging;
using Peldetix.Toolbox.Database;
using Peldetix.Toolbox.Library;
using Peldetix.Toolbox.Library.Extensions;
using Peldetix.Toolbox.Library.MVVM;
using Peldetix.Toolbox.Module.Profile.ViewModel.Extended;
using Peldetix.Toolbox.Module.Sequence.Editors;
using Peldetix.Toolbox.Module.Sequence.MeasurementStrategy;
using Peldetix.Toolbox.Module.Sequence.Statements.TypeConverters;
using System;
using System.Activities;
using System.Activities.Presentation.PropertyEditing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Entity;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;

namespace Peldetix.Toolbox.Module.Sequence.Statements
{
    [ToolboxBitmap(typeof(WrAutoMeasurement), "WrAutoMeasurement.png")]
    public sealed class WrAutoMeasurement : NativeActivity, IExtendedActivity
    {
        /// <summary>
        /// Captions of the first two matrix columns; SetParameter skips both when it copies a row's
        /// Selected value into the configuration columns.
        /// </summary>
        private const string SELECTED = "Selected";
        private const string TAP = "Tap";
        private string wsselection;
        /// <summary>
        /// Set by either XML setter and cleared by the next WsSelection assignment, so it
        /// suppresses exactly one matrix refill.
        /// </summary>
        private bool loadedFromXml;
        /// <summary>
        /// Captured on the first metadata pass whose environment root is a GlobalSettings;
        /// Data_ColumnChanged reuses it to rebuild Body outside CacheMetadata.
        /// </summary>
        private GlobalSettings root;
        private bool isAsync;
        private bool isMaster;

        public event EventHandler Changed;

        public WrAutoMeasurement()
        {
            this.DisplayName = "WR Automeasurement";
            MeasurementStrategy = MeasurementStrategyConverter.STRAT_1;
            // Data must exist before WsSelection is assigned, because that setter clears Data
            // through FillMatrixDataTable.
            Data = new DataTable("Matrix");
            WsSelection = "OFF";
            Range = "5.0";
            // -1 means no profile is bound yet; CacheMetadata replaces it with the current profile
            // id.
            this.TempProfileId = -1;
            loadedFromXml = false;
        }

        #region Properties

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Activity Body { get; set; }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsAsync
        {
            get
            {
                return isAsync;
            }
            set
            {
                if (isAsync != value)
                {
                    isAsync = value;
                }
            }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsMaster
        {
            get
            {
                return isMaster;
            }
            set
            {
                if (isMaster != value)
                {
                    isMaster = value;
                }
            }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IMessenger SyncMessenger { get; private set; }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsBusy { get; private set; }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int TempProfileId { get; set; }

        /// <summary>
        /// Table schema as an invariant-culture XML string; the setter reads it into the existing
        /// Data and arms loadedFromXml.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string SeralizableMatrixXmlShema
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                using (StringWriter writer = new StringWriter(sb, CultureInfo.InvariantCulture))
                {
                    Data.WriteXmlSchema(writer);
                }
                return sb.ToString();
            }
            set
            {
                using (StringReader reader = new StringReader(value))
                {
                    Data.ReadXmlSchema(reader);
                }

                loadedFromXml = true;
            }
        }

        /// <summary>
        /// Row data as XML; like the schema setter, it arms loadedFromXml so a following
        /// WsSelection assignment keeps these rows.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string SerializableMatrixXmlData
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                using (StringWriter writer = new StringWriter(sb, CultureInfo.InvariantCulture))
                {
                    Data.WriteXml(writer);
                }
                return sb.ToString();
            }
            set
            {
                using (StringReader reader = new StringReader(value))
                {
                    Data.ReadXml(reader);
                }

                loadedFromXml = true;
            }
        }

        [DisplayName("1. Winding System")]
        [Category("Setup")]
        [Editor(typeof(WsSelectionEditor), typeof(PropertyValueEditor))]
        public string WsSelection
        {
            get
            {
                return wsselection;
            }

            set
            {
                // The finally clears the flag even when the value is unchanged or the refill
                // throws, so a stale flag cannot block a later real selection change.
                try
                {
                    if (wsselection != value)
                    {
                        wsselection = value;
                        if (!loadedFromXml)
                        {
                            FillMatrixDataTable();
                        }
                    }
                }
                finally
                {
                    loadedFromXml = false;
                }
            }
        }

        [DisplayName("2. Range [A]")]
        [Category("Setup")]
        [Editor(typeof(WrRangeEditor), typeof(PropertyValueEditor))]
        public string Range { get; set; }

        [DisplayName("3. Meas. strategy")]
        [Category("Setup")]
        [TypeConverter(typeof(MeasurementStrategyConverter))]
        public string MeasurementStrategy { get; set; }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataTable Data { get; set; }

        #endregion

        /// <summary>
        /// Body is built during CacheMetadata, so Execute only schedules that prepared child.
        /// </summary>
        protected override void Execute(NativeActivityContext context)
        {  
            context?.ScheduleActivity(Body);
        }

        protected override void CacheMetadata(NativeActivityMetadata metadata)
        {
            base.CacheMetadata(metadata);
            // Body is cleared before each pass so that a pass ending in a validation error does
            // not keep a sequence from an earlier pass.
            Body = null;

            var parent = GetParent();

            // A plain Parallel parent is rejected; only an AutomatedParallelMeasurements parent
            // gets the master and messenger handling.
            if (parent is System.Activities.Statements.Parallel)
            {
                metadata.AddValidationError("AutomatedParallelActivity must be used for parallel operations.");
                return;
            }

            CheckIsParallelExecutionAndSetMaster(parent);

            if (root == null && metadata.Environment.Root != null)
            {
                root = metadata.Environment.Root as GlobalSettings;
            }

            if (root != null)
            {
                // The profile id is taken only once; later passes keep it unless it is reset to
                // -1.
                if (this.TempProfileId == -1)
                {
                    this.TempProfileId = root.ProfileController.CurrentProfile.Id;
                }

                // The error is recorded, but the build below still runs, so a null Body can add a
                // second error.
                if (WsSelection == "OFF")
                {
                    metadata.AddValidationError("Winding System must be selected");
                }

                Body = MeasurementStrategyBuilder.BuildMeasurementSequence(this, root, MeasurementStrategy, Data, WsSelection);
                if (Body == null)
                {
                    metadata.AddValidationError("Invalid measurement settings");
                    return;
                }

                // Registering Body as an implementation child is what lets Execute schedule it.
                metadata.AddImplementationChild(Body);
            }
        }

        /// <summary>
        /// Master election: a branch becomes master only if no other branch already is. Example:
        /// branches A, B and C processed in that order with no master; A finds none and becomes
        /// master, then B and C find A and stay non-master. Outside a parallel parent the flag is
        /// cleared.
        /// </summary>
        private void CheckIsParallelExecutionAndSetMaster(object parent)
        {
            var parallelParent = parent as AutomatedParallelMeasurements;
            isAsync = parallelParent != null;
            if (isAsync && !IsMaster)
            {
                // Equals(this) excludes this branch, so its own stale IsMaster value cannot block
                // the election.
                bool isMasterInCollection = parallelParent.Branches.OfType<IExtendedActivity>().Where(b => !b.Equals(this)).Any(b => b.IsMaster);

                IsMaster = !isMasterInCollection;
            }
            else if (!isAsync)
            {
                IsMaster = false;
            }

            HandleSyncMessenger(parallelParent);
        }

        private object GetParent()
        {
            // Reads the non-public instance property "Parent" by reflection.
            var parentProperty = this.GetType().GetProperty("Parent", System.Reflection.BindingFlags.NonPublic
                | System.Reflection.BindingFlags.Instance);
            var parentObject = parentProperty.GetValue(this, null);
            return parentObject;
        }

        private void HandleSyncMessenger(AutomatedParallelMeasurements parallelParent)
        {
            // The master creates one messenger and keeps it on later passes. A non-master copies
            // the master's messenger, and Single requires exactly one master among the branches.
            if (IsMaster && SyncMessenger == null)
            {
                SyncMessenger = new Messenger();
            }
            else if (IsAsync && !IsMaster)
            {
                SyncMessenger = parallelParent.Branches.OfType<IExtendedActivity>().Single(m => m.IsMaster).SyncMessenger;
            }
            else if (!IsAsync)
            {
                SyncMessenger = null;
            }
        }

        private void FillMatrixDataTable()
        {
            // The handler is detached while the table is rebuilt. Otherwise every Clear and
            // Rows.Add would run SetParameter and rebuild Body on a half-built matrix.
            Data.ColumnChanged -= Data_ColumnChanged;

            // Both early returns below leave the table empty, without the ColumnChanged handler
            // and without raising Changed.
            Data.Clear();
            Data.Columns.Clear();

            if (WsSelection == "OFF")
            {
                return;
            }

            using (var db = new ToolboxDatabaseEntities())
            {
                // The winding-system number is the first non-blank character of the selection,
                // parsed as a digit: "2 ..." gives 2. Only single-digit numbers fit, and a
                // non-digit makes Parse throw.
                int wsid = int.Parse(WsSelection.Trim()[0].ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                // Include loads SetupTaps in the same query, so the foreach below can read them
                // from the materialized entity.
                var ws = db.WindingSystems.Include(x => x.SetupTaps).Where(w => w.ProfileId == TempProfileId).FirstOrDefault(w => w.WS == wsid);
                if (ws == null)
                {
                    return;
                }

                // Columns must exist before rows are added, because each row array is matched to
                // them by position.
                GetColumnes(ws);

                foreach (var tap in ws.SetupTaps)
                {
                    var row = new List<object>();

                    // Row layout: Selected = true, the tap description, then true for each
                    // configuration column. With 5 columns, Count - 2 adds 3 values, giving 5 in
                    // total.
                    row.Add(true);
                    row.Add(tap.Description);
                    for (int i = 0; i < Data.Columns.Count - 2; i++)
                    {
                        row.Add(true);
                    }

                    Data.Rows.Add(row.ToArray());
                }
            }

            // The handler is reattached only after the fill, so only later edits run it.
            Data.ColumnChanged += Data_ColumnChanged;

            FireChanged();
        }

        /// <summary>
        /// SetParameter's SetField calls raise ColumnChanged again for each configuration column.
        /// Those re-entries do nothing in SetParameter but rebuild Body once more each time.
        /// </summary>
        private void Data_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            SetParameter(e);
            // Body is rebuilt from the edited matrix with the settings captured during the last
            // metadata pass.
            if (root != null)
            {
                Body = MeasurementStrategyBuilder.BuildMeasurementSequence(this, root, MeasurementStrategy, Data, WsSelection);
            }
        }

        private void SetParameter(DataColumnChangeEventArgs e)
        {
            // Toggling Selected copies its value into every configuration column of that row;
            // editing a configuration column leaves Selected unchanged.
            if (e.Column.Caption.Equals(SELECTED))
            {
                bool value = (bool)e.ProposedValue;
                foreach (DataColumn column in Data.Columns)
                {
                    if (!column.Caption.Equals(SELECTED) && !column.Caption.Equals(TAP))
                    {
                        e.Row.SetField(column, value);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the columns Selected and Tap, then one bool column per configuration. The
        /// configurations come from the grid's ConfigurationCollection when WRConfigs is empty;
        /// otherwise "x;y" gives two columns. Each caption is formatted by GetDisplayString, so two
        /// identical captions make Add throw.
        /// </summary>
        private void GetColumnes(Database.Entities.WindingSystem ws)
        {
            var muxGrid = new MuxSettingsGridViewModel(null, ws.TermNames) { ShowNeutrals = ws.HasNeutrals() };
            Data.Columns.Add(SELECTED, typeof(bool));
            Data.Columns.Add(TAP, typeof(string));
            if (string.IsNullOrEmpty(ws.WRConfigs))
            {
                foreach (var combination in muxGrid.ConfigurationCollection)
                {
                    Data.Columns.Add(muxGrid.GetDisplayString(combination.Configuration), typeof(bool));
                }
            }
            else
            {
                foreach (var combination in ws.WRConfigs.Split(';'))
                {
                    Data.Columns.Add(muxGrid.GetDisplayString(combination), typeof(bool));
                }
            }
        }

        private void FireChanged()
        {
            // Changed is raised inside the delegate passed to
            // ExtendedDispatcher.CheckBeginInvokeOnUI, not directly on the calling path.
            ExtendedDispatcher.CheckBeginInvokeOnUI(() =>
            {
                Changed?.Invoke(this, EventArgs.Empty);
            });
        }
    }
}
