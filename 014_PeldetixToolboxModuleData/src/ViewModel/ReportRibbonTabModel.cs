/*
 * Builds report options and report commands for the check currently selected in the shared
 * DataModuleController. Report options are kept in two places. The Include* graph and CT flags are
 * plain instance fields that the constructor resets. The data, graph and measurement choices are
 * saved in the module's user settings, and each button's visibility is read from the DataExport
 * settings. Whenever the controller raises SelectionChanged, ChangeExecutionState re-queries the
 * commands, recomputes which option sections show, loads a default title and refills the graph
 * view types from the database; each report command then calls GetParameterContainer to copy that
 * selection and these options into a container for CrystalReportHandler.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

using log4net;

using Peldetix.Toolbox.Database;
using Peldetix.Toolbox.DataExport;
using Peldetix.Toolbox.Grahics.Common;
using Peldetix.Toolbox.Library.Helpers;
using Peldetix.Toolbox.Module.Data.Common;
using Peldetix.Toolbox.Module.Data.View;

using ts = System.Threading.Tasks;

namespace Peldetix.Toolbox.Module.Data.ViewModel
{
    /// <summary>
    /// Both subscriptions made in the constructor are held by long-lived publishers, the controller
    /// singleton and the static settings object, so each instance keeps receiving their events for
    /// as long as those publishers live.
    /// </summary>
    public class ReportRibbonTabModel : ViewModelBase
    {
        #region Fields

        private static readonly ILog log = LogManager.GetLogger(typeof(ReportRibbonTabModel));
        /// <summary>
        /// Winding-system labels indexed by position. The winding-resistance loop starts at index 2
        /// and stops at the array length, so the entry at index 2 is the only one it can add.
        /// </summary>
        private static readonly string[] WS_SELECTION_SOURCE = { "Primary", "Secondary", "Tertiary" };
        /// <summary>
        /// Shared singleton that holds the current profile, check and selection type. Each method
        /// reads these at call time instead of caching them, so it works with the selection as it
        /// is at that moment.
        /// </summary>
        private readonly DataModuleController controller;

        /// <summary>
        /// Backing fields for section visibility and the per-graph include options. Unlike the
        /// settings-backed properties they are not saved, and every new instance starts from the
        /// constructor's defaults.
        /// </summary>
        private bool mCtDataSectionVisible;
        private bool mIncludeCtActData;
        private bool mIncludeCtExcitationData;
        private bool mIncludeCtSummaryData;
        private bool mIncludeCtTurnsratio;
        private bool mIncludeHeatRunTestGraph;
        private bool mIncludeTrActualGraph;
        private bool mIncludeTrAngleGraph;
        private bool mIncludeTrItestGraph;
        private bool mIncludeTrTurnRatioGraph;
        private bool mIncludeWrCaptionGraph;
        private bool mIncludeWrTapGraph;
        private bool mIncludeWrTimeGraph;
        private bool mIncludeCapoTimeGraph;
        private bool mIncludeCapoTandFreqGraph;
        private bool mIncludeCapoCxFreqGraph;
        private bool mIncludeCapoTempGraph;
        private bool mIncludeCapoCxUTestGraph;
        private bool mIncludeCapoTandUTestGraph;
        /// <summary>
        /// Current report title. Each selection change replaces it with a per-type default from the
        /// DataExport settings, and a confirmed editor dialog replaces it with the edited text.
        /// </summary>
        private string mReportTitel;
        /// <summary>
        /// Graph view type passed to turn-ratio and winding-resistance reports. It is reset to the
        /// first available entry whenever the view type list is rebuilt.
        /// </summary>
        private string mSeletectedViewTypeValue;
        private bool mTrGraphSectionVisible;
        private bool mWrGraphSectionVisible;
        private bool mCapoGraphSectionVisible;
        #endregion

        #region Constructor

        public ReportRibbonTabModel()
        {
            // Must be assigned before InitializeCommands and the SelectionChanged handler, because
            // the shared CanExecute predicate and ChangeExecutionState both read it.
            this.controller = DataModuleController.Instance;

            this.ViewTypeCollection = new ObservableCollection<string>();

            // All graph sections start hidden, and CtDataSectionVisible keeps its default of
            // false. They only change when SetGraphSectionsVisibility runs, on a selection change
            // or a change of IncludeGraphic.
            this.TrGraphSectionVisible = false;
            this.WrGraphSectionVisible = false;
            this.CapoGraphSectionVisible = false;

            this.IncludeTrActualGraph = true;
            this.IncludeTrAngleGraph = true;
            this.IncludeTrItestGraph = true;
            this.IncludeTrTurnRatioGraph = true;

            this.IncludeWrCaptionGraph = true;
            this.IncludeWrTapGraph = true;
            this.IncludeWrTimeGraph = true;
            // The heat-run graph starts off, while the other three winding-resistance graphs start
            // on.
            this.IncludeHeatRunTestGraph = false;

            this.IncludeCtSummaryData = true;
            this.IncludeCtActData = true;
            this.IncludeCtExcitationData = true;
            this.IncludeCtTurnratioData = true;

            // Only the two Tand graphs start enabled. The Cx, temperature and time graphs start
            // off.
            this.IncludeCapoTandUTestGraph = true;
            this.IncludeCapoTandFreqGraph = true;
            this.IncludeCapoCxUTestGraph = false;
            this.IncludeCapoCxFreqGraph = false;
            this.IncludeCapoTempGraph = false;
            this.IncludeCapoTimeGraph = false;

            // The commands must exist before the SelectionChanged handler can run.
            // ChangeExecutionState calls RaiseCanExecuteChanged on each of them and would hit null
            // references otherwise.
            this.InitializeCommands();
            this.controller.SelectionChanged += (s, e) =>
            {
                this.ChangeExecutionState();
            };
            // The button visibility properties read DataExport settings directly, so this handler
            // is what tells bindings to re-read them when one of those settings changes.
            DataExport.Properties.Settings.Default.PropertyChanged += DataExportDefaultSettingsPropertyChanged;
        }

        #endregion

        #region Properties

        /// <summary>
        /// AllMeasurements and SelectedMeasurements are two views of one saved flag,
        /// UserReportDataSelection, and act as a pair of mutually exclusive options. Only assigning
        /// true has an effect: it clears the flag, saves the settings and notifies both properties
        /// so the other option unchecks. Assigning false is ignored, because the partner option's
        /// true assignment does the work.
        /// </summary>
        public bool AllMeasurements
        {
            get
            {
                return !Properties.Settings.Default.UserReportDataSelection;
            }

            set
            {
                if (value == true)
                {
                    Properties.Settings.Default.UserReportDataSelection = !value;
                    Properties.Settings.Default.Save();
                    this.RaisePropertyChanged(() => this.AllMeasurements);
                    this.RaisePropertyChanged(() => this.SelectedMeasurements);
                }
            }
        }

        /// <summary>
        /// Each *ButtonVisible property is read-only and mirrors a DataExport direct-export setting
        /// on every get. DataExportDefaultSettingsPropertyChanged raises the matching change
        /// notification.
        /// </summary>
        public bool CrystaExportButtonVisible
        {
            get
            {
                return DataExport.Properties.Settings.Default.CrystalDirectExport;
            }
        }

        public bool CsvExportButtonVisible
        {
            get
            {
                return DataExport.Properties.Settings.Default.CsvDirectExport;
            }
        }

        /// <summary>
        /// Set only by SetGraphSectionsVisibility. It is true exactly when the current selection is
        /// a CT check and does not depend on IncludeGraphic.
        /// </summary>
        public bool CtDataSectionVisible
        {
            get
            {
                return mCtDataSectionVisible;
            }

            set
            {
                mCtDataSectionVisible = value;
                RaisePropertyChanged(() => this.CtDataSectionVisible);
            }
        }

        public bool ExcelExportButtonVisible
        {
            get
            {
                return DataExport.Properties.Settings.Default.ExcelDirectExport;
            }
        }

        /// <summary>
        /// The commands assigned in InitializeCommands all share
        /// GenerateOrPrintReportCommandCanExecute, so they enable and disable together.
        /// </summary>
        public RelayCommand ExportGroupLauncherCommand { get; private set; }

        public RelayCommand GenerateCrystalCommand { get; private set; }

        public RelayCommand GenerateCsvReportCommand { get; private set; }

        public RelayCommand GenerateExcelReportCommand { get; private set; }
        public RelayCommand GenerateHTMLReportCommand { get; private set; }

        public RelayCommand GeneratePdfReportCommand { get; private set; }

        public RelayCommand GenerateRtfReportCommand { get; private set; }

        public RelayCommand GenerateTextReportCommand { get; private set; }

        public RelayCommand GenerateWordReportCommand { get; private set; }

        public RelayCommand GenerateXmlReportCommand { get; private set; }

        public RelayCommand GenerateXpsReportCommand { get; }

        public bool HtmlExportButtonVisible
        {
            get
            {
                return DataExport.Properties.Settings.Default.HtmlDirectExport;
            }
        }

        /// <summary>
        /// The Include* properties below only store the flag and notify. They are read only when
        /// GetParameterContainer copies them into the container for the matching check type.
        /// </summary>
        public bool IncludeCtActData
        {
            get
            {
                return mIncludeCtActData;
            }

            set
            {
                mIncludeCtActData = value;
                this.RaisePropertyChanged(() => this.IncludeCtActData);
            }
        }
        public bool IncludeCtExcitationData
        {
            get
            {
                return mIncludeCtExcitationData;
            }

            set
            {
                mIncludeCtExcitationData = value;
                this.RaisePropertyChanged(() => this.IncludeCtExcitationData);
            }
        }
        public bool IncludeCtSummaryData
        {
            get
            {
                return mIncludeCtSummaryData;
            }

            set
            {
                mIncludeCtSummaryData = value;
                this.RaisePropertyChanged(() => this.IncludeCtSummaryData);
            }
        }
        /// <summary>
        /// Backed by mIncludeCtTurnsratio and copied to ShowCtTurnsratioData for CT reports.
        /// </summary>
        public bool IncludeCtTurnratioData
        {
            get
            {
                return mIncludeCtTurnsratio;
            }

            set
            {
                mIncludeCtTurnsratio = value;
                this.RaisePropertyChanged(() => this.IncludeCtTurnratioData);
            }
        }

        /// <summary>
        /// Saved in the module settings. The setter saves and notifies only when the value actually
        /// changes, so assigning the same value again does not call Save.
        /// </summary>
        public bool IncludeData
        {
            get
            {
                return Properties.Settings.Default.IncludeDataInReport;
            }

            set
            {
                if(Properties.Settings.Default.IncludeDataInReport != value)
                {
                    Properties.Settings.Default.IncludeDataInReport = value;
                    Properties.Settings.Default.Save();
                    this.RaisePropertyChanged(() => this.IncludeData);
                }
            }
        }

        /// <summary>
        /// Changing this also recomputes section visibility, because the turn-ratio,
        /// winding-resistance and capo graph sections only show while graphs are included.
        /// </summary>
        public bool IncludeGraphic
        {
            get
            {
                return Properties.Settings.Default.IncludeGraphInReport;
            }

            set
            {
                if (Properties.Settings.Default.IncludeGraphInReport != value)
                {
                    Properties.Settings.Default.IncludeGraphInReport = value;
                    Properties.Settings.Default.Save();
                    this.RaisePropertyChanged(() => this.IncludeGraphic);
                    this.SetGraphSectionsVisibility();
                }
            }
        }

        /// <summary>
        /// Sent as ShowHeatRunTestGraph only for winding-resistance reports that include graphs.
        /// </summary>
        public bool IncludeHeatRunTestGraph
        {
            get
            {
                return mIncludeHeatRunTestGraph;
            }

            set
            {
                mIncludeHeatRunTestGraph = value;
                this.RaisePropertyChanged(() => this.IncludeHeatRunTestGraph);
            }
        }

        public bool IncludeTrActualGraph
        {
            get
            {
                return mIncludeTrActualGraph;
            }

            set
            {
                mIncludeTrActualGraph = value;
                this.RaisePropertyChanged(() => this.IncludeTrActualGraph);
            }
        }

        public bool IncludeTrAngleGraph
        {
            get
            {
                return mIncludeTrAngleGraph;
            }

            set
            {
                mIncludeTrAngleGraph = value;
                this.RaisePropertyChanged(() => this.IncludeTrAngleGraph);
            }
        }

        public bool IncludeTrItestGraph
        {
            get
            {
                return mIncludeTrItestGraph;
            }

            set
            {
                mIncludeTrItestGraph = value;
                this.RaisePropertyChanged(() => this.IncludeTrItestGraph);
            }
        }

        public bool IncludeTrTurnRatioGraph
        {
            get
            {
                return mIncludeTrTurnRatioGraph;
            }

            set
            {
                mIncludeTrTurnRatioGraph = value;
                this.RaisePropertyChanged(() => this.IncludeTrTurnRatioGraph);
            }
        }

        public bool IncludeWrCaptionGraph
        {
            get
            {
                return mIncludeWrCaptionGraph;
            }

            set
            {
                mIncludeWrCaptionGraph = value;
                this.RaisePropertyChanged(() => this.IncludeWrCaptionGraph);
            }
        }

        public bool IncludeWrTapGraph
        {
            get
            {
                return mIncludeWrTapGraph;
            }

            set
            {
                mIncludeWrTapGraph = value;
                this.RaisePropertyChanged(() => this.IncludeWrTapGraph);
            }
        }

        public bool IncludeWrTimeGraph
        {
            get
            {
                return mIncludeWrTimeGraph;
            }

            set
            {
                mIncludeWrTimeGraph = value;
                this.RaisePropertyChanged(() => this.IncludeWrTimeGraph);
            }
        }

        public bool IncludeCapoTimeGraph
        {
            get
            {
                return mIncludeCapoTimeGraph;
            }

            set
            {
                mIncludeCapoTimeGraph = value;
                this.RaisePropertyChanged(() => this.IncludeCapoTimeGraph);
            }
        }

        public bool IncludeCapoTandFreqGraph
        {
            get
            {
                return mIncludeCapoTandFreqGraph;
            }

            set
            {
                mIncludeCapoTandFreqGraph = value;
                this.RaisePropertyChanged(() => this.IncludeCapoTandFreqGraph);
            }
        }

        public bool IncludeCapoCxFreqGraph
        {
            get
            {
                return mIncludeCapoCxFreqGraph;
            }

            set
            {
                mIncludeCapoCxFreqGraph = value;
                this.RaisePropertyChanged(() => this.IncludeCapoCxFreqGraph);
            }
        }

        public bool IncludeCapoTempGraph
        {
            get
            {
                return mIncludeCapoTempGraph;
            }

            set
            {
                mIncludeCapoTempGraph = value;
                this.RaisePropertyChanged(() => this.IncludeCapoTempGraph);
            }
        }

        public bool IncludeCapoCxUTestGraph
        {
            get
            {
                return mIncludeCapoCxUTestGraph;
            }

            set
            {
                mIncludeCapoCxUTestGraph = value;
                this.RaisePropertyChanged(() => this.IncludeCapoCxUTestGraph);
            }
        }

        public bool IncludeCapoTandUTestGraph
        {
            get
            {
                return mIncludeCapoTandUTestGraph;
            }

            set
            {
                mIncludeCapoTandUTestGraph = value;
                this.RaisePropertyChanged(() => this.IncludeCapoTandUTestGraph);
            }
        }

        public RelayCommand OpenReportCommand { get; private set; }

        public bool PdfExportButtonVisible
        {
            get
            {
                return DataExport.Properties.Settings.Default.PdfDirectExport;
            }
        }

        public RelayCommand PrintReportCommand { get; private set; }

        /// <summary>
        /// Copied into the container's ReportTitle. Any value, including null or empty, is stored
        /// as it is.
        /// </summary>
        public string ReportTitle
        {
            get
            {
                return this.mReportTitel;
            }

            set
            {
                this.mReportTitel = value;
                this.RaisePropertyChanged(() => this.ReportTitle);
            }
        }

        public bool RtfDExportButtonVisible
        {
            get
            {
                return DataExport.Properties.Settings.Default.RtfDirectExport;
            }
        }

        /// <summary>
        /// True limits the report to the header ids returned by GetHeaderSelectionIdList. As with
        /// AllMeasurements, only assigning true takes effect.
        /// </summary>
        public bool SelectedMeasurements
        {
            get
            {
                return Properties.Settings.Default.UserReportDataSelection;
            }
            set
            {
                if(value == true)
                {
                    Properties.Settings.Default.UserReportDataSelection = value;
                    Properties.Settings.Default.Save();
                    this.RaisePropertyChanged(() => this.SelectedMeasurements);
                    this.RaisePropertyChanged(() => this.AllMeasurements);
                }
            }
        }

        /// <summary>
        /// Plain value that is not checked against ViewTypeCollection. It is null when the list was
        /// empty at the last rebuild.
        /// </summary>
        public string SelectedViewTypeValue
        {
            get
            {
                return this.mSeletectedViewTypeValue;
            }

            set
            {
                this.mSeletectedViewTypeValue = value;
                this.RaisePropertyChanged(() => this.SelectedViewTypeValue);
            }
        }

        public bool TextExportButtonVisible
        {
            get
            {
                return DataExport.Properties.Settings.Default.TextDirectExport;
            }
        }

        public bool TrGraphSectionVisible
        {
            get
            {
                return mTrGraphSectionVisible;
            }

            set
            {
                mTrGraphSectionVisible = value;
                this.RaisePropertyChanged(() => this.TrGraphSectionVisible);
            }
        }

        /// <summary>
        /// Created once in the constructor, then cleared and refilled in place, so bindings to it
        /// keep working across selection changes.
        /// </summary>
        public ObservableCollection<string> ViewTypeCollection { get; }

        public bool WordExportButtonVisible
        {
            get
            {
                return DataExport.Properties.Settings.Default.WordDirectExport;
            }
        }

        public bool WrGraphSectionVisible
        {
            get
            {
                return mWrGraphSectionVisible;
            }

            set
            {
                mWrGraphSectionVisible = value;
                this.RaisePropertyChanged(() => this.WrGraphSectionVisible);
            }
        }

        public bool CapoGraphSectionVisible
        {
            get
            {
                return mCapoGraphSectionVisible;
            }

            set
            {
                mCapoGraphSectionVisible = value;
                this.RaisePropertyChanged(() => this.CapoGraphSectionVisible);
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Capacitance checks copy all six graph flags regardless of IncludeGraphic, unlike the
        /// turn-ratio and winding-resistance handlers.
        /// </summary>
        private void HandleCapoSourceArgs(IReportParameterContainer container)
        {
            container.Type = NavigationTarget.CAPO;

            container.IncludeCapoTandFreqGraph = this.IncludeCapoTandFreqGraph;
            container.IncludeCapoCxFreqGraph = this.IncludeCapoCxFreqGraph;
            container.IncludeCapoTempGraph = this.IncludeCapoTempGraph;
            container.IncludeCapoTimeGraph = this.IncludeCapoTimeGraph;
            container.IncludeCapoCxUTestGraph = this.IncludeCapoCxUTestGraph;
            container.IncludeCapoTandUTestGraph = this.IncludeCapoTandUTestGraph;
        }

        /// <summary>
        /// Runs on every controller SelectionChanged. Commands, sections and title are updated
        /// synchronously. The view-type refresh is started but not awaited, so ViewTypeCollection
        /// and SelectedViewTypeValue update later, once the database query finishes.
        /// </summary>
        private void ChangeExecutionState()
        {
            this.OpenReportCommand.RaiseCanExecuteChanged();
            this.PrintReportCommand.RaiseCanExecuteChanged();
            this.GenerateCrystalCommand.RaiseCanExecuteChanged();
            this.GenerateExcelReportCommand.RaiseCanExecuteChanged();
            this.GenerateHTMLReportCommand.RaiseCanExecuteChanged();
            this.GeneratePdfReportCommand.RaiseCanExecuteChanged();
            this.GenerateWordReportCommand.RaiseCanExecuteChanged();
            this.GenerateCsvReportCommand.RaiseCanExecuteChanged();
            this.GenerateXmlReportCommand.RaiseCanExecuteChanged();
            this.GenerateRtfReportCommand.RaiseCanExecuteChanged();
            this.GenerateTextReportCommand.RaiseCanExecuteChanged();
            this.ExportGroupLauncherCommand.RaiseCanExecuteChanged();
            this.SetGraphSectionsVisibility();

            // Overwrites any title edited through the dialog on every selection change.
            this.GetDefaultReportTitel();
            // Returns here at the first await inside, before the collection has been rebuilt.
            this.GetGraphViewTypeSelectionValuesAsync();
        }

        /// <summary>
        /// Selection types other than these four leave ReportTitle as the previous selection set
        /// it.
        /// </summary>
        private void GetDefaultReportTitel()
        {
            switch (this.controller.CurrentSelectionType)
            {
                case SelectionType.TRCheck:
                    this.ReportTitle = DataExport.Properties.Settings.Default.TrReportTitel;
                    break;
                case SelectionType.WRCheck:
                    this.ReportTitle = DataExport.Properties.Settings.Default.WrReportTitel;
                    break;
                case SelectionType.CTCheck:
                    this.ReportTitle = DataExport.Properties.Settings.Default.CtReportTitel;
                    break;
                case SelectionType.CAPOCheck:
                    this.ReportTitle = DataExport.Properties.Settings.Default.CapoReportTitel;
                    break;
            }
        }

        /// <summary>
        /// Maps raw setting names to the visibility properties, and ignores settings that are not
        /// listed. The strings must match the DataExport setting names exactly, or the matching
        /// button will not refresh.
        /// </summary>
        private void DataExportDefaultSettingsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "CrystalDirectExport":
                    this.RaisePropertyChanged(() => this.CrystaExportButtonVisible);
                    break;
                case "PdfDirectExport":
                    this.RaisePropertyChanged(() => this.PdfExportButtonVisible);
                    break;
                case "WordDirectExport":
                    this.RaisePropertyChanged(() => this.WordExportButtonVisible);
                    break;
                case "ExcelDirectExport":
                    this.RaisePropertyChanged(() => this.ExcelExportButtonVisible);
                    break;
                case "RtfDirectExport":
                    this.RaisePropertyChanged(() => this.RtfDExportButtonVisible);
                    break;
                case "TextDirectExport":
                    this.RaisePropertyChanged(() => this.TextExportButtonVisible);
                    break;
                case "HtmlDirectExport":
                    this.RaisePropertyChanged(() => this.HtmlExportButtonVisible);
                    break;
                case "CsvDirectExport":
                    this.RaisePropertyChanged(() => this.CsvExportButtonVisible);
                    break;
            }
        }

        /// <summary>
        /// Opens the modal title editor seeded with the current title. ShowDialog returns a
        /// nullable bool, and only an explicit true copies the edited title back; false or null
        /// keeps the old title.
        /// </summary>
        private void ExportGroupLauncherCommandExecuted()
        {
            ReportTitelEditor _window = new ReportTitelEditor(this.ReportTitle);
            bool? _dlgResult = _window.ShowDialog();
            if (_dlgResult.HasValue == true && _dlgResult.Value == true)
            {
                this.ReportTitle = _window.ReportTitel;
            }
        }

        /// <summary>
        /// Adds every const field of TrChartViewType as a view type, in the order reflection
        /// returns them. Each such field must be a string constant, because its raw value is cast
        /// to string. It does not clear the collection, so the caller clears it first.
        /// </summary>
        private void FillTurnRatioGraphTypeSelectionSource()
        {            
            FieldInfo[] _fieldInfos = typeof(TrChartViewType).GetFields();

            foreach (FieldInfo fi in _fieldInfos)
            {
                if (fi.IsLiteral)
                {
                    this.ViewTypeCollection.Add((string)fi.GetRawConstantValue());
                }
            }
        }

        /// <summary>
        /// Each export handler builds a fresh container when it executes, so the report uses the
        /// options and selection as they are when the button is pressed.
        /// </summary>
        private void GenerateCrystalCommandExecuted()
        {
            CrystalReportHandler.ExportCrystal(this.GetParameterContainer());
        }

        private void GenerateCsvReportCommandExecuted()
        {
            CrystalReportHandler.ExportCsv(this.GetParameterContainer());
        }

        private void GenerateExcelReportCommandExecuted()
        {            
            CrystalReportHandler.ExportExcel(this.GetParameterContainer());
        }

        private void GenerateHtmlReportCommandExecuted()
        {
            CrystalReportHandler.ExportHtml(this.GetParameterContainer());
        }

        /// <summary>
        /// Enabled only when there is a current profile and check and the selection is one of the
        /// four known types. For example, a null CurrentTrafoCheck disables every command that
        /// shares this predicate.
        /// </summary>
        private bool GenerateOrPrintReportCommandCanExecute()
        {
            bool _retVal = false;

            if (this.controller.CurrentProfile != null && this.controller.CurrentTrafoCheck != null)
            {
                _retVal = this.ValidateSelectionType();
            }

            return _retVal;
        }

        private void GeneratePdfReportCommandExecuted()
        {
            CrystalReportHandler.ExportPdf(this.GetParameterContainer());
        }

        private void GenerateRtfReportCommandExecuted()
        {
            CrystalReportHandler.ExportRtf(this.GetParameterContainer());
        }

        private void GenerateTextReportCommandExecuted()
        {
            CrystalReportHandler.ExportText(this.GetParameterContainer());
        }

        private void GenerateWordCommandExecuted()
        {
            CrystalReportHandler.ExportWord(this.GetParameterContainer());
        }

        private void GenerateXmlReportCommandExecuted()
        {
            CrystalReportHandler.ExportXml(this.GetParameterContainer());
        }

        /// <summary>
        /// Only turn-ratio and winding-resistance checks have graph view types. For any other
        /// selection, the collection and the selected value keep whatever the previous selection
        /// left.
        /// </summary>
        private async void GetGraphViewTypeSelectionValuesAsync()
        {
            switch (this.controller.CurrentSelectionType)
            {
                case SelectionType.TRCheck:
                    await this.HandleTurnRatioSelectionSourceAsync();
                    break;
                case SelectionType.WRCheck:
                    await this.HandleWindingResistanceSelectionSourceAsync();
                    break;
            }
        }

        /// <summary>
        /// Asks other components for the selected header ids over the MvvmLight messenger, keyed by
        /// a fixed identifier per check type. The callback appends into _retVal, and the list is
        /// returned as soon as Send returns. It therefore holds only ids that recipients passed to
        /// the callback during Send, and it is empty when no recipient does so.
        /// </summary>
        private ICollection<int> GetHeaderSelectionIdList()
        {
            List<int> _retVal = new List<int>();
            Action<IEnumerable<int>> _result = (arg) =>
            {
                _retVal.AddRange(arg);
            };

            string _key = null;
            switch (this.controller.CurrentSelectionType)
            {
                case SelectionType.TRCheck:
                    _key = "{B2B69948-90F1-4BE0-90DE-D1AAA6DEC707}";
                    break;
                case SelectionType.WRCheck:
                    _key = "{3A21CA9F-9975-46A2-B254-5C55095F6101}";
                    break;
                case SelectionType.CTCheck:
                    _key = "{EBE0B2F0-B78D-4C92-B16D-625AE9CD69F7}";
                    break;
                case SelectionType.CAPOCheck:
                    _key = "{BB7C1B35-2B2C-46F7-A71A-12CCA1E75D55}";
                    break;
            }

            // No message is sent when the selection type matched none of the cases and the key
            // stayed null.
            if (!String.IsNullOrEmpty(_key))
            {
                this.MessengerInstance.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessageWithCallback(_key, _result));
            }

            return _retVal;
        }

        /// <summary>
        /// Returns null when there is no profile or check, or when the selection type is not one of
        /// the four handled, mirroring GenerateOrPrintReportCommandCanExecute.
        /// </summary>
        private IReportParameterContainer GetParameterContainer()
        {
            IReportParameterContainer _retVal = null;

            if (this.controller.CurrentProfile != null && this.controller.CurrentTrafoCheck != null)
            {
                if (this.ValidateSelectionType())
                {
                    _retVal = new ReportParameterContainer()
                    {
                        ProfileObject = this.controller.CurrentProfile,
                        TrafoCheckObject = this.controller.CurrentTrafoCheck,
                        ShowGraphs = this.IncludeGraphic,
                        ShowData = this.IncludeData,
                        ReportTitle = this.ReportTitle
                    };

                    // Header ids are requested only when the user chose selected measurements.
                    // Otherwise HeadersSelectionIdList is left unset.
                    if (this.SelectedMeasurements)
                    {
                        _retVal.HeadersSelectionIdList = this.GetHeaderSelectionIdList();
                    }

                    // Each branch sets Type and copies only that check type's options into the
                    // container.
                    switch (this.controller.CurrentSelectionType)
                    {
                        case SelectionType.TRCheck:
                            this.HandleTurnRationSourceArgs(_retVal);
                            break;
                        case SelectionType.WRCheck:
                            this.HandleWindingResistanceSourceArgs(_retVal);
                            break;
                        case SelectionType.CTCheck:
                            this.HandleCtSourceArgs(_retVal);
                            break;
                        case SelectionType.CAPOCheck:
                            this.HandleCapoSourceArgs(_retVal);
                            break;
                    }
                }
            }

            return _retVal;
        }

        /// <summary>
        /// CT options are copied regardless of IncludeGraphic, matching CtDataSectionVisible, which
        /// also ignores it.
        /// </summary>
        private void HandleCtSourceArgs(IReportParameterContainer container)
        {
            container.Type = NavigationTarget.CtData;

            container.ShowCtSummaryData = this.IncludeCtSummaryData;
            container.ShowCtActData = this.IncludeCtActData;
            container.ShowCtExcitationData = this.IncludeCtExcitationData;
            container.ShowCtTurnsratioData = this.IncludeCtTurnratioData;
        }

        /// <summary>
        /// Graph options, including GraphViewType, are copied only when graphs are included.
        /// Otherwise they are left unset on the container.
        /// </summary>
        private void HandleTurnRationSourceArgs(IReportParameterContainer container)
        {
            container.Type = NavigationTarget.TurnRatio;

            if (this.IncludeGraphic)
            {
                container.GraphViewType = this.SelectedViewTypeValue;
                container.ShowTurnRatioActualGraph = this.IncludeTrActualGraph;
                container.ShowTurnRatioAngleGraph = this.IncludeTrAngleGraph;
                container.ShowTurnRatioDeviationGraph = this.IncludeTrTurnRatioGraph;
                container.ShowTurnRatioItestGraph = this.IncludeTrItestGraph;
            }
        }

        /// <summary>
        /// Loads the phase and both tap ids of every turn-ratio result of the current check through
        /// inner joins, then rebuilds the view type list and drops view types whose column would
        /// not vary. CurrentTrafoCheck must be non-null when the query runs.
        /// </summary>
        private async ts.Task HandleTurnRatioSelectionSourceAsync()
        {
            using (ToolboxDatabaseEntities _context = new ToolboxDatabaseEntities())
            {
                var _result = await (from tc in _context.TrafoChecks.Where(tc => tc.Id == this.controller.CurrentTrafoCheck.Id)
                                     join h in _context.TRHeaders on tc.Id equals h.TrafoCheckId
                                     join r in _context.TRResults on h.Id equals r.TRHeaderId
                                     select new
                                     {
                                         Phase = r.Phase,
                                         Tap1id = r.SetupTapId,
                                         Tap2id = r.SetupTapId1
                                     }).ToListAsync();

                // Clearing and refilling happen after the await, so the list keeps its previous
                // entries while the query runs.
                this.ViewTypeCollection.Clear();
                this.FillTurnRatioGraphTypeSelectionSource();

                // A view type is removed when its column has fewer than two distinct values. For
                // example, results that are all on one phase give a count of 1 and remove "Phase".
                // With no results every count is 0, so all three entries are removed. Remove on an
                // absent entry just returns false.
                if (_result.Select(x => x.Phase).Distinct().Count() < 2)
                {
                    this.ViewTypeCollection.Remove("Phase");
                }

                if (_result.Select(x => x.Tap1id).Distinct().Count() < 2)
                {
                    this.ViewTypeCollection.Remove("Tap Prim");
                }

                if (_result.Select(x => x.Tap2id).Distinct().Count() < 2)
                {
                    this.ViewTypeCollection.Remove("Tap Sec");
                }

                this.SetViewTypePreSelection();
            }
        }

        /// <summary>
        /// Collects the winding-system value of each winding-resistance result of the current
        /// check, one per result with duplicates kept. It then rebuilds the view types from
        /// WrChartViewType without its Ws constant.
        /// </summary>
        private async ts.Task HandleWindingResistanceSelectionSourceAsync()
        {
            using (ToolboxDatabaseEntities _context = new ToolboxDatabaseEntities())
            {
                List<short> _result = await (from tc in _context.TrafoChecks.Where(tc => tc.Id == this.controller.CurrentTrafoCheck.Id)
                                             join mh in _context.WRHeaders on tc.Id equals mh.TrafoCheckId
                                             from r in mh.WRResults
                                             select r.SetupTap.WindingSystem.WS).ToListAsync();

                this.ViewTypeCollection.Clear();

                foreach (FieldInfo _fi in typeof(WrChartViewType).GetFields())
                {
                    // The Ws entry is skipped; winding-system labels from WS_SELECTION_SOURCE are
                    // appended below instead.
                    if (_fi.IsLiteral && (string)_fi.GetRawConstantValue() != WrChartViewType.Ws)
                    {
                        this.ViewTypeCollection.Add((string)_fi.GetRawConstantValue());
                    }
                }

                // Duplicates collapse first, so results on winding systems 1, 1 and 2 count as two and
                // leave only the fixed entries in the list.
                if (_result.Distinct().Count() > 2)
                {
                    for (int _index = 2; _index < _result.Distinct().Count() && _index < ReportRibbonTabModel.WS_SELECTION_SOURCE.Length; _index++)
                    {
                        // Winding names follow the count of distinct winding systems. Three distinct
                        // ids give index 2 only, which adds "Tertiary" after the fixed view types.
                        // Two or fewer add nothing, because the loop only runs when the count
                        // exceeds two.
                        this.ViewTypeCollection.Add(ReportRibbonTabModel.WS_SELECTION_SOURCE[_index]);
                    }
                }

                // Resets the selected view type to an entry of the rebuilt list, or to null if the
                // list is empty.
                this.SetViewTypePreSelection();
            }
        }

        /// <summary>
        /// As with turn ratio, graph options and the heat-run flag are copied only when graphs are
        /// included.
        /// </summary>
        private void HandleWindingResistanceSourceArgs(IReportParameterContainer container)
        {
            container.Type = NavigationTarget.WindingResistance;

            if (this.IncludeGraphic)
            {
                container.GraphViewType = this.SelectedViewTypeValue;
                container.ShowWindingResistanceTapGraph = this.IncludeWrTapGraph;
                container.ShowWindingResistanceCaptionGraph = this.IncludeWrCaptionGraph;
                container.ShowWindingResistanceTimeGraph = this.IncludeWrTimeGraph;
                container.ShowHeatRunTestGraph = this.IncludeHeatRunTestGraph;
            }
        }

        /// <summary>
        /// Every command here shares one CanExecute predicate, so a single RaiseCanExecuteChanged
        /// pass in ChangeExecutionState re-evaluates all of them.
        /// </summary>
        private void InitializeCommands()
        {
            this.OpenReportCommand = new RelayCommand(this.OpenReportCommandExecuted, this.GenerateOrPrintReportCommandCanExecute);
            this.PrintReportCommand = new RelayCommand(this.PrintReportCommandExecuted, this.GenerateOrPrintReportCommandCanExecute);
            this.GenerateCrystalCommand = new RelayCommand(this.GenerateCrystalCommandExecuted, this.GenerateOrPrintReportCommandCanExecute);
            this.GenerateExcelReportCommand = new RelayCommand(this.GenerateExcelReportCommandExecuted, this.GenerateOrPrintReportCommandCanExecute);
            this.GenerateHTMLReportCommand = new RelayCommand(this.GenerateHtmlReportCommandExecuted, this.GenerateOrPrintReportCommandCanExecute);
            this.GeneratePdfReportCommand = new RelayCommand(this.GeneratePdfReportCommandExecuted, this.GenerateOrPrintReportCommandCanExecute);
            this.GenerateWordReportCommand = new RelayCommand(this.GenerateWordCommandExecuted, this.GenerateOrPrintReportCommandCanExecute);
            this.GenerateCsvReportCommand = new RelayCommand(this.GenerateCsvReportCommandExecuted, this.GenerateOrPrintReportCommandCanExecute);
            this.GenerateXmlReportCommand = new RelayCommand(this.GenerateXmlReportCommandExecuted, this.GenerateOrPrintReportCommandCanExecute);
            this.GenerateRtfReportCommand = new RelayCommand(this.GenerateRtfReportCommandExecuted, this.GenerateOrPrintReportCommandCanExecute);
            this.GenerateTextReportCommand = new RelayCommand(this.GenerateTextReportCommandExecuted, this.GenerateOrPrintReportCommandCanExecute);
            // The title editor uses the same predicate, so the title can only be edited while a
            // report could be produced.
            this.ExportGroupLauncherCommand = new RelayCommand(this.ExportGroupLauncherCommandExecuted, this.GenerateOrPrintReportCommandCanExecute);
        }

        /// <summary>
        /// Viewing and printing get the same kind of container as the export commands.
        /// </summary>
        private void OpenReportCommandExecuted()
        {
            CrystalReportHandler.ShowView(this.GetParameterContainer());
        }

        private void PrintReportCommandExecuted()
        {
            CrystalReportHandler.PrintReport(this.GetParameterContainer());
        }

        /// <summary>
        /// At most one graph section is visible, because the selection has a single type. For
        /// example, a WR check with IncludeGraphic true shows only WrGraphSectionVisible. With
        /// IncludeGraphic false all three graph sections are hidden, while the CT section still
        /// follows the selection type alone.
        /// </summary>
        private void SetGraphSectionsVisibility()
        {
            this.TrGraphSectionVisible = this.IncludeGraphic && this.controller.CurrentSelectionType == SelectionType.TRCheck ? true : false;
            this.WrGraphSectionVisible = this.IncludeGraphic && this.controller.CurrentSelectionType == SelectionType.WRCheck ? true : false;
            this.CapoGraphSectionVisible = this.IncludeGraphic && this.controller.CurrentSelectionType == SelectionType.CAPOCheck ? true : false;
            this.CtDataSectionVisible = this.controller.CurrentSelectionType == SelectionType.CTCheck ? true : false;
        }

        /// <summary>
        /// Picks the first entry, or null when the list is empty, so the selected value is always
        /// an entry of the current list or null.
        /// </summary>
        private void SetViewTypePreSelection()
        {
            this.SelectedViewTypeValue = this.ViewTypeCollection.Count > 0 ? this.ViewTypeCollection[0] : null;
        }

        /// <summary>
        /// True only for the four check types that GetParameterContainer has a handler for. Any
        /// other value returns false and disables the commands.
        /// </summary>
        private bool ValidateSelectionType()
        {
            switch(this.controller.CurrentSelectionType)
            {
                case SelectionType.TRCheck:
                case SelectionType.WRCheck:
                case SelectionType.CTCheck:
                case SelectionType.CAPOCheck:
                    return true;
                default:
                    return false;
            }
        }
        #endregion
    }
}
