/*
 * Shows the turn-ratio results of one transformer measurement in a grid, filtered by the vector
 * group chosen in a combo, and gives subclasses a base whose virtual button handlers start and
 * stop measurements. SelectMeasurement stores the transformer and header row, picks the device by
 * name, fills the vector-group combo and subscribes to column changes in the setup-tap and profile
 * tables. Choosing a vector group loads its results into the grid, fills the voltage combo and
 * sets the tap column captions. The unbound grid columns are computed on demand from a per-row
 * calculation cached in private fields, which the column-change handlers invalidate.
 */
using System;
using System.Data;
using System.Windows.Forms;
using DevExpress.Utils;
using Peldetix.DataAdapter;
using Peldetix.Library.TR.Devices;
using Peldetix.Toolbox.RemoteApp.Library;
using Peldetix.Toolbox.RemoteApp.Remote.DataAdapters;

namespace Peldetix.Toolbox.RemoteApp.Remote.Drivers.Base
{
    public partial class ITurnRatioControl : UserControl, IControl
    {
        /// <summary>
        /// The unbound-data and draw handlers are attached after InitializeComponent, because they
        /// read columns that InitializeComponent creates.
        /// </summary>
        public ITurnRatioControl()
        {
            InitializeComponent();
            gridView1.CustomUnboundColumnData += new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler(gridView1_CustomUnboundColumnData);
            gridView1.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(gridView1_CustomDrawCell);
        }

        #region IControl Members

        public Control Control
        {
            get { return this; }
        }

        public DataAdapter.DataAdapter.DeviceType DeviceType
        {
            get { return DataAdapter.DataAdapter.DeviceType.TurnRatio; }
        }

        /// <summary>
        /// The handlers are removed from the previous transformer's tables before it is replaced,
        /// so edits to an old transformer no longer refresh this grid. A new TapChangerExt is built
        /// for each transformer. A row that is not a TRHeaderRow throws on the cast; a null row
        /// reaches the disabled branch.
        /// </summary>
        public virtual void SelectMeasurement(DataRow Measurement, Transformer Transformer)
        {
            if (this.Transformer != null)
            {
                this.Transformer._structure.SetupTaps.ColumnChanged -= new DataColumnChangeEventHandler(SetupTaps_ColumnChanged);
                this.Transformer._structure.Profiles.ColumnChanged -= new DataColumnChangeEventHandler(Profiles_ColumnChanged);
            }
            this.Transformer = Transformer;
            tapChangerExtended = new TapChangerExt(Transformer);
            this.SelectMeasurement((TrafoProfilStructure.TRHeaderRow)Measurement);
        }

        /// <summary>
        /// With a null measurement the control is disabled and the results view is filtered on
        /// header id -1, which still requires Transformer to be set. Otherwise the grid is cleared,
        /// the device is picked, and the combo is refilled from the transformer's vector groups.
        /// </summary>
        public virtual void SelectMeasurement(TrafoProfilStructure.TRHeaderRow Measurement)
        {
            CurrentMeasurement = Measurement;
            cBVector.Properties.Items.Clear();
            if (Measurement != null)
            {
                Enabled = true;
                dGMeasurement.DataSource = null;
                SetCurrentDevice();
                foreach (TrafoProfilStructure.VectorGroupsRow vectorGroup in Transformer.VectorGroups)
                {
                    cBVector.Properties.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem(vectorGroup.Caption, vectorGroup));
                }
                cBVector.SelectedIndex = 0;
                // Removing before adding keeps exactly one subscription each, even when the same
                // transformer is selected again; removing a handler that was never added does
                // nothing.
                Transformer._structure.SetupTaps.ColumnChanged -= new DataColumnChangeEventHandler(SetupTaps_ColumnChanged);
                Transformer._structure.Profiles.ColumnChanged -= new DataColumnChangeEventHandler(Profiles_ColumnChanged);
                Transformer._structure.SetupTaps.ColumnChanged += new DataColumnChangeEventHandler(SetupTaps_ColumnChanged);
                Transformer._structure.Profiles.ColumnChanged += new DataColumnChangeEventHandler(Profiles_ColumnChanged);
                // Called directly so the grid loads even if setting index 0 left the edit value
                // unchanged and raised no event.
                cBVector_EditValueChanged(this, null);
            }
            else
            {
                Enabled = false;
                //reset filter to default (no data...)
                Transformer._structure.TRResults.DefaultView.RowFilter = Transformer.Select(Transformer._structure.TRResults.HeaderIdColumn, -1);
            }
        }

        /// <summary>
        /// Only the nominal voltage and the tap name affect the displayed values. Clearing
        /// _oldColumnRow makes the refresh recalculate the row that was cached last.
        /// </summary>
        void SetupTaps_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            if (e.Column == Transformer._structure.SetupTaps.UnomColumn || e.Column == Transformer._structure.SetupTaps.BezeichnungColumn)
            {
                _oldColumnRow = null;
                dGMeasurement.RefreshDataSource();
            }
        }

        /// <summary>
        /// The maximum ratio deviation decides the deviation and pass values, so changing it
        /// invalidates the cache in the same way.
        /// </summary>
        void Profiles_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            if (e.Column == Transformer._structure.Profiles.MaxRatioDevColumn)
            {
                _oldColumnRow = null;
                dGMeasurement.RefreshDataSource();
            }
        }

        /// <summary>
        /// Also sets CurrentMeasurement, so later grid work in this control uses this measurement.
        /// A custom layout file is loaded unless the config selects the standard report. The report
        /// is bound to the whole DataSet and narrowed by the header, profile and check id
        /// parameters.
        /// </summary>
        public void ShowReport(DataRow Measurement, Transformer Transformer)
        {
            CurrentMeasurement = (TrafoProfilStructure.TRHeaderRow)Measurement;
            ITurnRatioReport rep = new ITurnRatioReport(Transformer, CurrentMeasurement);
            if (!Config.getInstance().UseStandardReportTurnRatio)
            {
                rep.LoadLayout(Config.getInstance().AddReportTurnRatioFile);
            }
            rep.DataSource = CurrentMeasurement.Table.DataSet;
            rep.HeaderId.Value = CurrentMeasurement.HeaderId;
            rep.ProfilId.Value = Transformer.Profil.ProfilId;
            rep.TrafoCheckId.Value = CurrentMeasurement.TrafoCheckId;

            rep.PageHeaderMeasDate.Text = CurrentMeasurement.Date.ToShortDateString() + " " + CurrentMeasurement.Date.ToShortTimeString();
            rep.ReportDate.Text = DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString();
            new ReportShower().ShowNow(rep);
        }

        #endregion

        #region protected Methoden / Eigenschaften

        /// <summary>
        /// Starts as TRUnkn and compares the measurement's device name with three known devices.
        /// The last match wins, and with no match the device stays TRUnkn. CurrentMeasurement must
        /// not be null.
        /// </summary>
        protected void SetCurrentDevice()
        {
            CurrentDevice = new TRUnkn();
            Peldetix.Library.TR.Devices.IDevice iD = null;
            iD = new Peldetix.Library.TR.Devices.TRMark3();
            if (CurrentMeasurement.DeviceName == iD.DeviceName)
            {
                CurrentDevice = iD;
            }
            iD = new Peldetix.Library.TR.Devices.TRMark2();
            if (CurrentMeasurement.DeviceName == iD.DeviceName)
            {
                CurrentDevice = iD;
            }
            iD = new Peldetix.Library.TR.Devices.TR3();
            if (CurrentMeasurement.DeviceName == iD.DeviceName)
            {
                CurrentDevice = iD;
            }
        }

        /// <summary>
        /// The getter returns null on any exception, for example when the focused view is not a
        /// GridView or nothing is focused.
        /// </summary>
        protected TrafoProfilStructure.TRResultsRow CurrentResult
        {
            get
            {
                try
                {
                    DevExpress.XtraGrid.Views.Grid.GridView view = (DevExpress.XtraGrid.Views.Grid.GridView)dGMeasurement.FocusedView;
                    return (TrafoProfilStructure.TRResultsRow)view.GetRow(view.FocusedRowHandle);
                }
                catch (Exception)
                {
                    return null;
                }
            }
            // Searches the data rows 0 to DataRowCount-1 linearly and focuses the first one that
            // is the same object. If none matches, the focus is unchanged.
            set
            {
                DevExpress.XtraGrid.Views.Grid.GridView view = (DevExpress.XtraGrid.Views.Grid.GridView)dGMeasurement.FocusedView;
                for (int i = 0; i < view.DataRowCount; i++)
                {
                    TrafoProfilStructure.TRResultsRow r = (TrafoProfilStructure.TRResultsRow)view.GetRow(i);
                    if (r == value)
                    {
                        view.FocusedRowHandle = i;
                        break;
                    }
                }
            }
        }

        protected ProfilTypes.VoltageType CurrentVoltage
        {
            get { return (ProfilTypes.VoltageType)cBVoltages.EditValue; }
            set { cBVoltages.EditValue = value; }
        }

        protected TrafoProfilStructure.VectorGroupsRow CurrentVectorGroup
        {
            get { return (TrafoProfilStructure.VectorGroupsRow)cBVector.EditValue; }
        }

        protected int CurrentVector
        {
            get { return CurrentVectorGroup.VectorGroupId; }
        }

        /// <summary>
        /// Winding 1 is the primary and 2 the secondary; any other number gives null.
        /// </summary>
        protected TrafoProfilStructure.WindingSystemRow GetWinding(TrafoProfilStructure.VectorGroupsRow Vector, int Winding)
        {
            switch (Winding)
            {
                case 1:
                    return Vector.WSPrimary;
                case 2:
                    return Vector.WSSecondary;
                default:
                    return null;
            }
        }

        protected TrafoProfilStructure.WindingSystemRow CurrentPrimWinding
        {
            get { return GetWinding(CurrentVectorGroup, 1); }
        }

        protected TrafoProfilStructure.WindingSystemRow CurrentSecWinding
        {
            get { return GetWinding(CurrentVectorGroup, 2); }
        }

        /// <summary>
        /// Throws if no vector group is selected, since both winding lookups dereference
        /// CurrentVectorGroup.
        /// </summary>
        protected ProfilTypes.strWindingCombi CurrentCombi
        {
            get { return ProfilTypes.GetWindingCombination(CurrentPrimWinding.Schaltgruppe, CurrentSecWinding.Schaltgruppe); }
        }

        
        #endregion

        protected Peldetix.Library.TR.Devices.IDevice CurrentDevice = new TRUnkn();
        protected Transformer Transformer;
        protected TrafoProfilStructure.TRHeaderRow CurrentMeasurement;
        protected TapChangerExt tapChangerExtended;
        protected TrafoProfilStructure.TRResultsRow _oldColumnRow;

        /// <summary>
        /// Results of the last ratio calculation, valid for _oldColumnRow only. CalcRatioFailure
        /// starts true so nothing is shown as valid before the first calculation.
        /// </summary>
        private bool CalcRatioFailure = true;
        private float CalcRatio;
        private float RatioDev;
        private bool Passed;
        private bool IsMeasured;

        /// <summary>
        /// The voltage defaults to the group's TRUtest type and is replaced by the voltage of the
        /// first result that has UTestNom and a non-null Voltage. If assigning that value throws,
        /// the first combo item is chosen instead. Both tap captions are "Taps " followed by the
        /// standard's name for the winding system.
        /// </summary>
        private void cBVector_EditValueChanged(object sender, EventArgs e)
        {
            if (CurrentVectorGroup != null)
            {
                // select only suitable data
                TrafoProfilStructure.TRResultsRow[] results = Transformer.GetResultsTR(CurrentMeasurement, CurrentVectorGroup);
                dGMeasurement.DataSource = results;
                Archiv.FillTestVoltageCombo(this.cBVoltages, (TrafoProfilStructure.VectorGroupsRow)cBVector.EditValue);
                ProfilTypes.VoltageType selectedVoltageType = ProfilTypes.VoltageType.GetVoltageType(CurrentVectorGroup.TRUtest);
                foreach (TrafoProfilStructure.TRResultsRow r in results)
                {
                    if (!r.IsUTestNomNull() && r.Voltage != null)
                    {
                        selectedVoltageType = r.Voltage;
                        break;
                    }
                }
                cBVoltages.Enabled = true;
                try
                {
                    cBVoltages.EditValue = selectedVoltageType;
                }
                catch
                {
                    cBVoltages.SelectedIndex = 0;
                }
                colTap1.Caption = "Taps " + Peldetix.DataAdapter.clStandard.Get(Transformer.Profil.Standard).GetNameWs(CurrentVectorGroup.WSPrimary.WindingSystem);
                colTap2.Caption = "Taps " + Peldetix.DataAdapter.clStandard.Get(Transformer.Profil.Standard).GetNameWs(CurrentVectorGroup.WSSecondary.WindingSystem);
                this.tapChangerExtended.SetVector(CurrentVectorGroup);
            }
        }

        private void cBVoltages_EditValueChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// These four handlers do nothing in this class; subclasses override them to drive the
        /// device.
        /// </summary>
        protected virtual void btnGo_Click(object sender, EventArgs e)
        {
        }

        protected virtual void btnGoABC_Click(object sender, EventArgs e)
        {
        }

        protected virtual void btnGoTap_Click(object sender, EventArgs e)
        {
        }

        protected virtual void btnStop_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Go buttons are on only when enable and connected are both true; Stop is on only when
        /// enable is false and the device is connected. For example, enable=false and
        /// connected=true means a measurement is running: Go is off and Stop is on. Any exception
        /// is ignored.
        /// </summary>
        protected void EnableControls(bool enable, bool connected)
        {
            try
            {
                btnGo.Enabled = enable ? connected : false;
                btnGoABC.Enabled = enable ? connected : false;
                btnGoTap.Enabled = enable ? connected : false;
                btnStop.Enabled = enable ? false : connected;
                cBVector.Enabled = enable;
                dGMeasurement.Enabled = enable;
            }
            catch
            {
            }
        }

        void gridView1_CustomUnboundColumnData(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnDataEventArgs e)
        {
            // Any exception is swallowed, so the cell is left without a value instead of breaking
            // the grid.
            try
            {
                // The grid requests unbound values one column at a time, so the ratio calculation
                // runs only when the row changes and the results are cached in the fields below
                // for that row's remaining columns. A change to the data sets _oldColumnRow to null
                // before the grid is refreshed, so the cached row is calculated again.
                TrafoProfilStructure.TRResultsRow currentRow = (TrafoProfilStructure.TRResultsRow)dGMeasurement.DefaultView.GetRow(e.RowHandle);
                if (currentRow != _oldColumnRow)
                {
                    // Fills CalcRatio, RatioDev and Passed by reference for this row.
                    Transformer.GetResultCalcTR(currentRow, ref this.CalcRatio, ref this.RatioDev, ref this.Passed);
                    // A ratio that is NaN, infinite or exactly 0 counts as failed, which
                    // suppresses the calculated ratio, the deviation and the pass value.
                    CalcRatioFailure = (float.IsNaN(CalcRatio) || float.IsInfinity(CalcRatio) || CalcRatio == 0.0);
                    // A measured ratio of 0 means the row has not been measured, so its deviation
                    // and pass cells stay empty.
                    IsMeasured = (currentRow.RatioMeasValue != 0.0 ? true : false);
                }
                if (e.Column == colTap1)
                {
                    // The tap name comes from the setup-tap row linked through the first relation;
                    // colTap2 uses the second.
                    e.Value = currentRow.SetupTapsRowBySetupTaps_TRResults1.Bezeichnung;
                }
                else if (e.Column == colTap2)
                {
                    e.Value = currentRow.SetupTapsRowBySetupTaps_TRResults2.Bezeichnung;
                }
                else if (e.Column == colRatioCalc)
                {
                    if (!CalcRatioFailure)
                    {
                        // The current device formats the ratio, taking the row's voltage into
                        // account.
                        e.Value = CurrentDevice.FormatTurnRatio(CalcRatio, currentRow.Voltage);
                    }
                }
                else if (e.Column == colRatioDevValue || e.Column == colPassed)
                {
                    if (!IsMeasured)
                    {
                        // Returning here skips the _oldColumnRow update, so the next column
                        // request for this row runs the calculation again.
                        return;
                    }
                    if (e.Column == colPassed)
                    {
                        if (!CalcRatioFailure)
                        {
                            e.Value = Passed;
                        }
                        else
                        {
                            // A null value leaves the pass cell empty instead of showing false.
                            e.Value = null;
                        }
                    }
                    else if (!CalcRatioFailure)
                    {
                        e.Value = CurrentDevice.FormatDeviation(RatioDev);
                    }
                }
                // Remembers the row so the other columns of the same row reuse the cached results.
                _oldColumnRow = currentRow;
            }
            catch
            {
            }
        }

        void gridView1_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
        }
    }
}
