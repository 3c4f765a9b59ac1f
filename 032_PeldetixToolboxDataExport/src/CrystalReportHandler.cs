/*
 * Builds Crystal Reports documents from the report view models and then shows, prints or exports
 * them. Each public entry point passes a fixed option code to HandleReportActionAsync. That method
 * shows a progress message and gets a document from GetCrystalDocumentAsync. It then dispatches on
 * the option and, in its finally block, disposes the document unless a viewer or a queued print
 * job now holds it, before hiding the progress message. GetCrystalDocumentAsync roots relative
 * template paths, creates the data set on the UI dispatcher, loads the template for the
 * container's navigation target, fills the data set and binds it. The export handlers follow one
 * pattern: a save dialog with a proposed name, ExportToDisk, then an optional auto-open of the
 * file.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using GalaSoft.MvvmLight.Messaging;
using log4net;
using Microsoft.Win32;
using Peldetix.Toolbox.Component.Resources;
using Peldetix.Toolbox.DataExport.Helpers;
using Peldetix.Toolbox.DataExport.Properties;
using Peldetix.Toolbox.DataExport.Reporting;
using Peldetix.Toolbox.DataExport.ViewModel;
using Peldetix.Toolbox.DataExport.Views;
using Peldetix.Toolbox.Library;
using Peldetix.Toolbox.Library.Data;
using Peldetix.Toolbox.Library.Helpers;
using Peldetix.Toolbox.Library.MessageHandling;
using Peldetix.Toolbox.Library.MVVM;
using Peldetix.Toolbox.Library.MVVM.CommonMessages;
using Peldetix.Toolbox.Library.MVVM.Extended;

namespace Peldetix.Toolbox.DataExport
{
    /// <summary>
    /// Static and stateless apart from the logger and the persisted Settings.Default, so several
    /// report actions can be in flight at once, each with its own ReportDocument.
    /// </summary>
    public static class CrystalReportHandler
    {
        #region Private Constants

        /// <summary>
        /// These codes are only used as case labels in HandleReportActionAsync; they must stay
        /// distinct, since two equal constants would give duplicate case labels.
        /// </summary>
        private const int OPTION_EXPORT_CRYSTAL = 8;
        private const int OPTION_EXPORT_CSV = 5;
        private const int OPTION_EXPORT_EXCEL = 2;
        private const int OPTION_EXPORT_HTML = 6;
        private const int OPTION_EXPORT_PDF = 1;
        private const int OPTION_EXPORT_RTF = 4;
        private const int OPTION_EXPORT_TEXT = 9;
        private const int OPTION_EXPORT_WORD = 3;
        private const int OPTION_EXPORT_XML = 10;
        private const int OPTION_PRINT = 7;
        private const int OPTION_SHOW_VIEW = 0;

        #endregion Private Constants

        #region Private Fields

        /// <summary>
        /// Written to when a template file is missing and when auto-opening an exported file fails.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(CrystalReportHandler));

        #endregion Private Fields

        #region Public Methods

        /// <summary>
        /// Returns right away: HandleReportActionAsync is async void, so the caller cannot await
        /// the report being built or learn its outcome.
        /// </summary>
        public static void ExportCrystal(IReportParameterContainer source)
        {
            HandleReportActionAsync(source, OPTION_EXPORT_CRYSTAL);
        }

        public static void ExportCsv(IReportParameterContainer source)
        {
            HandleReportActionAsync(source, OPTION_EXPORT_CSV);
        }

        public static void ExportExcel(IReportParameterContainer source)
        {
            HandleReportActionAsync(source, OPTION_EXPORT_EXCEL);
        }

        public static void ExportHtml(IReportParameterContainer source)
        {
            HandleReportActionAsync(source, OPTION_EXPORT_HTML);
        }

        public static void ExportPdf(IReportParameterContainer source)
        {
            HandleReportActionAsync(source, OPTION_EXPORT_PDF);
        }

        public static void ExportRtf(IReportParameterContainer source)
        {
            HandleReportActionAsync(source, OPTION_EXPORT_RTF);
        }

        public static void ExportText(IReportParameterContainer source)
        {
            HandleReportActionAsync(source, OPTION_EXPORT_TEXT);
        }

        public static void ExportWord(IReportParameterContainer source)
        {
            HandleReportActionAsync(source, OPTION_EXPORT_WORD);
        }

        public static void ExportXml(IReportParameterContainer source)
        {
            HandleReportActionAsync(source, OPTION_EXPORT_XML);
        }

        /// <summary>
        /// Unlike the action methods, this hands the document to the caller, who then owns it and
        /// must Close and Dispose it. If the template is missing or the navigation target has no
        /// case, the document comes back unloaded, so check IsLoaded before use.
        /// </summary>
        public static Task<ReportDocument> GetReportDocumentStaticAsync(IReportParameterContainer s)
        {
            return GetCrystalDocumentAsync(s);
        }

        public static void PrintReport(IReportParameterContainer source)
        {
            HandleReportActionAsync(source, OPTION_PRINT);
        }

        public static void ShowView(IReportParameterContainer source)
        {
            HandleReportActionAsync(source, OPTION_SHOW_VIEW);
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Turns each non-empty relative template path into an absolute path under the executing
        /// assembly's folder and saves the settings, so later calls see rooted paths and skip this
        /// work. For example, with the assembly in C:\App, "Reports\TR.rpt" becomes
        /// C:\App\Reports\TR.rpt. Empty paths are left empty, and CheckReportFileExists then
        /// rejects them.
        /// </summary>
        private static void CheckAreReportTemplateLocationsRooted()
        {
            Settings s = Settings.Default;
            if (!String.IsNullOrEmpty(s.TurnRationReportFile) && !Path.IsPathRooted(s.TurnRationReportFile))
            {
                s.TurnRationReportFile = GetValidReportTemplatePath(s.TurnRationReportFile);
                s.Save();
            }
            if (!String.IsNullOrEmpty(s.WindingResistanceReportFile) && !Path.IsPathRooted(s.WindingResistanceReportFile))
            {
                s.WindingResistanceReportFile = GetValidReportTemplatePath(s.WindingResistanceReportFile);
                s.Save();
            }

            if (!String.IsNullOrEmpty(s.CTReportFile) && !Path.IsPathRooted(s.CTReportFile))
            {
                s.CTReportFile = GetValidReportTemplatePath(s.CTReportFile);
                s.Save();
            }
            if (!String.IsNullOrEmpty(s.CAPOReportFile) && !Path.IsPathRooted(s.CAPOReportFile))
            {
                s.CAPOReportFile = GetValidReportTemplatePath(s.CAPOReportFile);
                s.Save();
            }
        }

        /// <summary>
        /// On a missing file it reports the error both through the messenger error dialog and the
        /// log, then returns false; the caller then skips loading, so the document stays unloaded
        /// and no action runs.
        /// </summary>
        private static bool CheckReportFileExists(string filename)
        {
            if (!File.Exists(filename))
            {
                var msg = String.Format(CultureInfo.InvariantCulture, ReportingResources.REPORT_FILE_NOT_FOUND_ERROR, filename);
                Messenger.Default.Send(new ErrorDialogMessage(msg, null));
                log.Error(msg);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Cloner copies the matching values from the current profile first, and the fields set
        /// afterwards override anything it copied. Moving them above the copy could let copied
        /// values replace them. The row only becomes visible to the report once AddProfileRow puts
        /// it in the table.
        /// </summary>
        private static async Task CopyProfileTableValuesAsync<T>(IReportViewModel<T> source, ReportingSource target) where T : class
        {
            var row = target.Profile.NewProfileRow();
            await Cloner.CopyValuesAsync(source.CurrentProfile, row, true, true);
            row.ReportTitel = source.ParameterContainerObject.ReportTitle;
            row.DescriptionExpr = source.Model.ProfileDescription;
            // Either the logo file named in the settings or the embedded logo; this can be null
            // when a configured file does not exist.
            row.Logo = GetLogoByteBufferFromFile();
            row.Graphic = ReportHelper.GetImageBuffer(source.VectorGraphicModel.Graphic);
            row.IsNercReport = Settings.Default.UsaNercCompatible;

            target.Profile.AddProfileRow(row);
        }

        /// <summary>
        /// As with the profile row, the show-data and show-graph flags from the parameter container
        /// are set after the clone so they win over copied values.
        /// </summary>
        private static async Task CopyTrafoCheckTableValuesAsync<T>(IReportViewModel<T> source, ReportingSource target) where T : class
        {
            var row = target.TrafoCheck.NewTrafoCheckRow();
            await Cloner.CopyValuesAsync(source.CurrentTrafoCheck, row, true, true);
            row.ShowData = source.ParameterContainerObject.ShowData;
            row.ShowGraph = source.ParameterContainerObject.ShowGraphs;

            target.TrafoCheck.AddTrafoCheckRow(row);
        }

        /// <summary>
        /// Each Fill method follows the same order: get the type's report view model, add the
        /// shared profile and trafo-check rows, then add that type's own result tables to the same
        /// data set.
        /// </summary>
        private static async Task FillTurnRatioSourceAsync(ReportingSource ds, IReportParameterContainer source)
        {
            var model = await TrReportViewModel.GetInstanceAsync(source);
            await CopyProfileAndTrafoCheckValuesAsync(model, ds);
            await TrReportViewModel.CopyTrResultsValuesAsync(model, ds);
        }

        private static async Task FillWindingResistanceSourceAsync(ReportingSource ds, IReportParameterContainer source)
        {
            var model = await WrReportViewModel.GetInstanceAsync(source);
            await CopyProfileAndTrafoCheckValuesAsync(model, ds);
            await WrReportViewModel.CopyWrResultsValuesAsync(model, ds);
        }

        private static async Task FillCtSourceAsync(ReportingSource ds, IReportParameterContainer source)
        {
            var model = await CtReportViewModel.GetInstanceAsync(source);
            await CopyProfileAndTrafoCheckValuesAsync(model, ds);
            // Unlike the other fill methods, the CT copy also receives the parameter container
            // itself.
            await CtReportViewModel.CopyCtValuesAsync(model, ds, source);
        }

        private static async Task FillCapoSourceAsync(ReportingSource ds, IReportParameterContainer source)
        {
            var model = await CapoReportViewModel.GetInstanceAsync(source);
            await CopyProfileAndTrafoCheckValuesAsync(model, ds);
            await CapoReportViewModel.CopyCapoValuesAsync(model, ds);
        }

        private static async Task CopyProfileAndTrafoCheckValuesAsync<T>(IReportViewModel<T> model, ReportingSource ds) where T : class
        {
            await CopyProfileTableValuesAsync(model, ds);
            await CopyTrafoCheckTableValuesAsync(model, ds);
        }

        /// <summary>
        /// The document is created outside the try so a document is always returned, even after a
        /// failure. Only InvalidCastException is caught, and any other exception reaches the
        /// caller. When a version-mismatch dialog is shown, the returned document is unloaded.
        /// </summary>
        private static async Task<ReportDocument> GetCrystalDocumentAsync(IReportParameterContainer source)
        {
            var doc = new ReportDocument();
            try
            {
                CheckAreReportTemplateLocationsRooted();
                // The ReportingSource is built through the UI dispatcher (see
                // GetReportingSourceFromMainThreadAsync) before any template is checked, so it
                // exists even when no template loads.
                var dataSource = await GetReportingSourceFromMainThreadAsync();
                // A navigation target without a case loads nothing, and the caller's IsLoaded
                // check then ends the action.
                switch (source.Type)
                {
                    case NavigationTarget.TurnRatio:
                        if (CheckReportFileExists(Settings.Default.TurnRationReportFile))
                        {
                            // The template load runs on the thread pool; filling the data set
                            // waits for it, so a load failure stops the method before any rows are
                            // copied.
                            await Task.Run(() => doc.Load(Settings.Default.TurnRationReportFile));
                            await FillTurnRatioSourceAsync(dataSource, source);
                        }
                        break;

                    case NavigationTarget.WindingResistance:
                        if (CheckReportFileExists(Settings.Default.WindingResistanceReportFile))
                        {
                            await Task.Run(() => doc.Load(Settings.Default.WindingResistanceReportFile));
                            await FillWindingResistanceSourceAsync(dataSource, source);
                        }
                        break;

                    case NavigationTarget.CT:
                        if (CheckReportFileExists(Settings.Default.CTReportFile))
                        {
                            await Task.Run(() => doc.Load(Settings.Default.CTReportFile));
                            await FillCtSourceAsync(dataSource, source);
                        }
                        break;

                    case NavigationTarget.CAPO:
                        if (CheckReportFileExists(Settings.Default.CAPOReportFile))
                        {
                            await Task.Run(() => doc.Load(Settings.Default.CAPOReportFile));
                            await FillCapoSourceAsync(dataSource, source);
                        }
                        break;
                }
                // The data set is bound only after it is fully filled, and only when a template
                // actually loaded.
                if (doc.IsLoaded)
                {
                    doc.SetDataSource(dataSource);
                }
            }
            catch (InvalidCastException icex)
            {
                // Only cast failures whose message mentions Crystal are treated as a runtime
                // version mismatch and shown to the user; other cast failures return the unloaded
                // document with no message.
                if (icex.Message.Contains("Crystal"))
                {
                    MessageBoxFactory.ShowError(StaticUi.CR_VERSION_MISMATCH);
                }
            }
            return doc;
        }

        /// <summary>
        /// An empty logo setting selects the embedded logo, while a configured path that no longer
        /// exists yields null rather than falling back to the embedded one.
        /// </summary>
        private static byte[] GetLogoByteBufferFromFile()
        {
            byte[] buffer = null;
            if (String.IsNullOrEmpty(Settings.Default.ReportLogoImage))
                buffer = ReportHelper.GetEmbeddedLogoBuffer();
            else
                buffer = GetLogoFromLocation();
            return buffer;
        }

        private static byte[] GetLogoFromLocation()
        {
            byte[] buffer = null;
            var filename = Settings.Default.ReportLogoImage;
            if (!String.IsNullOrEmpty(filename) && File.Exists(filename))
            {
                using (FileStream fs = File.OpenRead(filename))
                {
                    // read the file into a byte array
                    using (var br = new BinaryReader(fs))
                    {
                        // The file length is narrowed to int; Convert.ToInt32 throws
                        // OverflowException for files of 2 GiB or more.
                        buffer = br.ReadBytes(Convert.ToInt32(fs.Length));
                    }
                }
            }
            return buffer;
        }

        /// <summary>
        /// The assignment runs inside the dispatcher delegate, and awaiting RunAsync makes sure rs
        /// is set before it is returned.
        /// </summary>
        private static async Task<ReportingSource> GetReportingSourceFromMainThreadAsync()
        {
            ReportingSource rs = null;
            await ExtendedDispatcher.RunAsync(() => rs = new ReportingSource());
            return rs;
        }

        private static string GetValidReportTemplatePath(string filename)
        {
            // Path.Combine would return the filename unchanged if it were rooted, but
            // CheckAreReportTemplateLocationsRooted only passes relative paths here.
            return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), filename);
        }

        private static void HandleCrystal(IReportParameterContainer source, ReportDocument doc)
        {
            // ShowDialog returns bool?, so comparing with true treats both Cancel (false) and no
            // result (null) as cancelled, and nothing is exported.
            var dlg = DialogFactory.SaveCrystalFileDialog;
            dlg.FileName = ReportHelper.GetFileNameProposal(source);
            var result = dlg.ShowDialog();
            if (result == true)
            {
                var filename = dlg.FileName;
                // Exports using the loaded document and its bound data; HandleReportActionAsync
                // disposes the document after this returns.
                doc.ExportToDisk(ExportFormatType.CrystalReport, filename);
                OpenSavedDocument(filename);
            }
        }

        private static void HandleCsv(IReportParameterContainer source, ReportDocument doc)
        {
            var dlg = DialogFactory.SaveCsvFileDialog;
            dlg.FileName = ReportHelper.GetFileNameProposal(source);
            var result = dlg.ShowDialog();
            if (result == true)
            {
                var filename = dlg.FileName;
                doc.ExportToDisk(ExportFormatType.CharacterSeparatedValues, filename);
                OpenSavedDocument(filename);
            }
        }

        private static void HandleExcel(IReportParameterContainer source, ReportDocument doc)
        {
            var dlg = DialogFactory.SaveExcelFileDialog;
            dlg.FileName = ReportHelper.GetFileNameProposal(source);
            var result = dlg.ShowDialog();
            if (result == true)
            {
                var filename = dlg.FileName;
                doc.ExportToDisk(ExportFormatType.Excel, filename);
                OpenSavedDocument(filename);
            }
        }

        private static void HandleHtml(IReportParameterContainer source, ReportDocument doc)
        {
            var dlg = DialogFactory.SaveHtmlFileDialog;
            dlg.FileName = ReportHelper.GetFileNameProposal(source);
            var result = dlg.ShowDialog();
            if (result == true)
            {
                var filename = dlg.FileName;
                doc.ExportToDisk(ExportFormatType.HTML40, filename);
                OpenSavedDocument(filename);
            }
        }

        /// <summary>
        /// Only the PDF export checks for a locked target. For example, if the chosen file is open
        /// in a viewer, the loop shows the retry dialog. Retry checks the same file again,
        /// declining opens a fresh save dialog with the proposed name, and cancelling that dialog
        /// returns without exporting.
        /// </summary>
        private static void HandlePdf(IReportParameterContainer source, ReportDocument doc)
        {
            var dlg = DialogFactory.SavePdfFileDialog;
            dlg.FileName = ReportHelper.GetFileNameProposal(source);
            var result = dlg.ShowDialog();
            if (result == true)
            {
                // Before trying to perform the export, we check if the file we would export to is locked before. If so, we:
                //      notify the user that export is not possible, and
                //      perform a retry as long as the dialog is visible and the user decides so.

                while (CheckIfFileIsLocked(dlg.FileName))
                {
                    // After the user declines, the new dialog's file goes back through the loop
                    // condition, so a newly chosen file that is also locked prompts again.
                    if (!DialogFactory.FileLockedRetryDialog())
                    {
                        // if the user decides that there will be no retry, then opens a save file dialog again:
                        dlg = DialogFactory.SavePdfFileDialog;
                        dlg.FileName = ReportHelper.GetFileNameProposal(source);
                        result = dlg.ShowDialog();
                        if (result != true)
                        {
                            return;
                        }
                    }
                }

                var filename = dlg.FileName;
                doc.ExportToDisk(ExportFormatType.PortableDocFormat, filename);
                OpenSavedDocument(filename);
            }
        }

        // CheckIfFileIsLocked
        //Description: Determines if an existing file cannot be opened, e.g. because it is locked by another process.
        // Parameters:
        //      path - The path of the file to check.
        // Return Value:
        //     bool - True if opening the file fails with an I/O error. False if the file does not exist or can be opened.
        private static bool CheckIfFileIsLocked(string path)
        {
            try
            {
                // A path that does not exist counts as unlocked, so a new export target passes
                // straight through.
                FileInfo fileInfo = new FileInfo(path);
                if (!fileInfo.Exists)
                {
                    return false;
                }
                // FileMode.Open with this constructor asks for read/write access; only IOException
                // is mapped to true, and other exceptions such as UnauthorizedAccessException go
                // to the caller.
                using (FileStream fStream = new FileStream(path, FileMode.Open))
                {
                    return false;
                }
            }
            catch (IOException)
            {
                return true; // the path is bad or the file is locked
            }
        }

        /// <summary>
        /// Because this is async void, exceptions not caught inside it are not seen by the public
        /// callers; the finally still hides the progress message and releases the document before
        /// they surface.
        /// </summary>
        private static async void HandleReportActionAsync(IReportParameterContainer s, int option)
        {
            // The same message object is sent again with Hide at the end, so the show and hide
            // share one id.
            var progressMessage = NewStatusProgressMessage();
            Messenger.Default.Send(progressMessage);
            ReportDocument doc = null;

            try
            {
                doc = await GetCrystalDocumentAsync(s);
                // Returning here still runs the finally, which disposes the unloaded document and
                // hides the progress message.
                if (doc == null || !doc.IsLoaded)
                {
                    return;
                }

                // An option code without a case does nothing, and the finally then disposes the
                // document.
                switch (option)
                {
                    case OPTION_SHOW_VIEW:
                        HandleView(doc);
                        break;

                    case OPTION_EXPORT_PDF:
                        HandlePdf(s, doc);
                        break;

                    case OPTION_EXPORT_EXCEL:
                        HandleExcel(s, doc);
                        break;

                    case OPTION_EXPORT_WORD:
                        HandleWord(s, doc);
                        break;

                    case OPTION_EXPORT_RTF:
                        HandleRtf(s, doc);
                        break;

                    case OPTION_EXPORT_HTML:
                        HandleHtml(s, doc);
                        break;

                    case OPTION_EXPORT_CSV:
                        HandleCsv(s, doc);
                        break;

                    case OPTION_PRINT:
                        PrintReport(doc);
                        break;

                    case OPTION_EXPORT_TEXT:
                        HandleText(s, doc);
                        break;

                    case OPTION_EXPORT_CRYSTAL:
                        HandleCrystal(s, doc);
                        break;

                    case OPTION_EXPORT_XML:
                        HandleXml(s, doc);
                        break;
                }
            }
            finally
            {
                // The viewer window and the queued print job keep the document they were given.
                if (doc != null && (!doc.IsLoaded || (option != OPTION_SHOW_VIEW && option != OPTION_PRINT)))
                {
                    // Trace of the condition: a loaded document shown in a viewer or sent to print
                    // is kept, because PrintReport disposes its own document. An unloaded
                    // document, or one used for any export, is closed and disposed here.
                    doc.Close();
                    doc.Dispose();
                }
                // Runs on every path, including an early return or an exception, so the progress
                // indicator does not stay visible.
                progressMessage.Action = ShowProgressAction.Hide;
                Messenger.Default.Send(progressMessage);
            }
        }

        private static void HandleRtf(IReportParameterContainer source, ReportDocument doc)
        {
            var dlg = DialogFactory.SaveRtfFileDialog;
            dlg.FileName = ReportHelper.GetFileNameProposal(source);
            var result = dlg.ShowDialog();
            if (result == true)
            {
                var filename = dlg.FileName;
                doc.ExportToDisk(ExportFormatType.RichText, filename);
                OpenSavedDocument(filename);
            }
        }

        private static void HandleText(IReportParameterContainer source, ReportDocument doc)
        {
            var dlg = DialogFactory.SaveTextFileDialog;
            dlg.FileName = ReportHelper.GetFileNameProposal(source);
            var result = dlg.ShowDialog();
            if (result == true)
            {
                var filename = dlg.FileName;
                doc.ExportToDisk(ExportFormatType.Text, filename);
                OpenSavedDocument(filename);
            }
        }

        /// <summary>
        /// Show is modeless and returns at once; the document is left to the viewer window and is
        /// not disposed here.
        /// </summary>
        private static void HandleView(ReportDocument doc)
        {
            Window w = new ReportViewer(doc);
            w.Show();
        }

        private static void HandleWord(IReportParameterContainer source, ReportDocument doc)
        {
            var dlg = DialogFactory.SaveWordFileDialog;
            dlg.FileName = ReportHelper.GetFileNameProposal(source);
            var result = dlg.ShowDialog();
            if (result == true)
            {
                var filename = dlg.FileName;
                doc.ExportToDisk(ExportFormatType.WordForWindows, filename);
                OpenSavedDocument(filename);
            }
        }

        private static void HandleXml(IReportParameterContainer source, ReportDocument doc)
        {
            var dlg = DialogFactory.SaveXmlFileDialog;
            dlg.FileName = ReportHelper.GetFileNameProposal(source);
            var result = dlg.ShowDialog();
            if (result == true)
            {
                var filename = dlg.FileName;
                doc.ExportToDisk(ExportFormatType.Xml, filename);
                OpenSavedDocument(filename);
            }
        }

        private static StatusProgressMessage NewStatusProgressMessage()
        {
            // Each action gets a new id, so separate report runs send separate progress messages
            // rather than reusing one.
            return new StatusProgressMessage(Guid.NewGuid().ToString())
            {
                Action = ShowProgressAction.Show,
                IsContinuos = true,
                Text = ReportingResources.CREATING_REPORT_PROGRESS_MESSAGE
            };
        }

        /// <summary>
        /// Runs only if auto-open is enabled and the export wrote the file. The file opens through
        /// the shell's file-type association, and a launch failure is logged without a message to
        /// the user.
        /// </summary>
        private static void OpenSavedDocument(string filename)
        {
            // if the file has been created, then the user decides if to open it.
            if (Settings.Default.AutoOpenAfterSave && File.Exists(filename))
            {
                try
                {
                    System.Diagnostics.Process.Start(filename);
                }
                catch (Exception ex)
                {
                    log.Error(ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// The print runs later through the UI dispatcher, after HandleReportActionAsync has
        /// returned and skipped disposal for this option. The delegate therefore owns the document
        /// and closes it in finally, whether or not printing succeeds.
        /// </summary>
        private static void PrintReport(ReportDocument doc)
        {
            ExtendedDispatcher.CheckBeginInvokeOnUI(() =>
            {
                try
                {
                    doc.Refresh();
                    // One copy, collated; start and end page 0 print every page.
                    doc.PrintToPrinter(1, true, 0, 0);
                }
                finally
                {
                    doc.Close();
                    doc.Dispose();
                }
            });
        }

        #endregion Private Methods
    }
}
