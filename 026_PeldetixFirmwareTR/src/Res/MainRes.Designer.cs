namespace Peldetix.Firmware.TR.Res {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class MainRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal MainRes() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Peldetix.Firmware.TR.Res.MainRes", typeof(MainRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string _Info_Translation {
            get {
                return ResourceManager.GetString("_Info_Translation", resourceCulture);
            }
        }
        
        internal static string AddLic_ResetAllCodes {
            get {
                return ResourceManager.GetString("AddLic_ResetAllCodes", resourceCulture);
            }
        }
        
        internal static string AddTap_FirstTap {
            get {
                return ResourceManager.GetString("AddTap_FirstTap", resourceCulture);
            }
        }
        
        internal static string AddTap_LastTap {
            get {
                return ResourceManager.GetString("AddTap_LastTap", resourceCulture);
            }
        }
        
        internal static string AddTap_Title {
            get {
                return ResourceManager.GetString("AddTap_Title", resourceCulture);
            }
        }
        
        internal static string AddTaps_NoTaps {
            get {
                return ResourceManager.GetString("AddTaps_NoTaps", resourceCulture);
            }
        }
        
        internal static string AddTaps_NTaps {
            get {
                return ResourceManager.GetString("AddTaps_NTaps", resourceCulture);
            }
        }
        
        internal static string AddTapsError {
            get {
                return ResourceManager.GetString("AddTapsError", resourceCulture);
            }
        }
        
        internal static string AddTapsError_Limitation500 {
            get {
                return ResourceManager.GetString("AddTapsError_Limitation500", resourceCulture);
            }
        }
        
        internal static string AddTapsError_Limitation99 {
            get {
                return ResourceManager.GetString("AddTapsError_Limitation99", resourceCulture);
            }
        }
        
        internal static string AddTransformer_NewMeasurement {
            get {
                return ResourceManager.GetString("AddTransformer_NewMeasurement", resourceCulture);
            }
        }
        
        internal static string AddTransformer_State_CreateVector {
            get {
                return ResourceManager.GetString("AddTransformer_State_CreateVector", resourceCulture);
            }
        }
        
        internal static string AddTransformer_State_CreateWinding {
            get {
                return ResourceManager.GetString("AddTransformer_State_CreateWinding", resourceCulture);
            }
        }
        
        internal static string AddTransformer_State_Initializing {
            get {
                return ResourceManager.GetString("AddTransformer_State_Initializing", resourceCulture);
            }
        }
        
        internal static string AddTransformer_State_LoadData {
            get {
                return ResourceManager.GetString("AddTransformer_State_LoadData", resourceCulture);
            }
        }
        
        internal static string AddTransformer_State_SaveTransformer {
            get {
                return ResourceManager.GetString("AddTransformer_State_SaveTransformer", resourceCulture);
            }
        }
        
        internal static string AddTransformer_State_Title {
            get {
                return ResourceManager.GetString("AddTransformer_State_Title", resourceCulture);
            }
        }
        
        internal static string AddTransformer_State_Title_Temp {
            get {
                return ResourceManager.GetString("AddTransformer_State_Title_Temp", resourceCulture);
            }
        }
        
        internal static string AddTransformer_Title {
            get {
                return ResourceManager.GetString("AddTransformer_Title", resourceCulture);
            }
        }
        
        internal static string AddTransformer_Utest {
            get {
                return ResourceManager.GetString("AddTransformer_Utest", resourceCulture);
            }
        }
        
        internal static string AutoFirmwareUpdate_Text {
            get {
                return ResourceManager.GetString("AutoFirmwareUpdate_Text", resourceCulture);
            }
        }
        
        internal static string AutoFirmwareUpdate_Title {
            get {
                return ResourceManager.GetString("AutoFirmwareUpdate_Title", resourceCulture);
            }
        }
        
        internal static string AutoFirmwareUpdate_WarningOld {
            get {
                return ResourceManager.GetString("AutoFirmwareUpdate_WarningOld", resourceCulture);
            }
        }
        
        internal static string ColTitle_ch {
            get {
                return ResourceManager.GetString("ColTitle_ch", resourceCulture);
            }
        }
        
        internal static string ColTitle_Date {
            get {
                return ResourceManager.GetString("ColTitle_Date", resourceCulture);
            }
        }
        
        internal static string ColTitle_DevName {
            get {
                return ResourceManager.GetString("ColTitle_DevName", resourceCulture);
            }
        }
        
        internal static string ColTitle_DevSN {
            get {
                return ResourceManager.GetString("ColTitle_DevSN", resourceCulture);
            }
        }
        
        internal static string ColTitle_Inom {
            get {
                return ResourceManager.GetString("ColTitle_Inom", resourceCulture);
            }
        }
        
        internal static string ColTitle_Itest {
            get {
                return ResourceManager.GetString("ColTitle_Itest", resourceCulture);
            }
        }
        
        internal static string ColTitle_LastResult {
            get {
                return ResourceManager.GetString("ColTitle_LastResult", resourceCulture);
            }
        }
        
        internal static string ColTitle_Location {
            get {
                return ResourceManager.GetString("ColTitle_Location", resourceCulture);
            }
        }
        
        internal static string ColTitle_Mode {
            get {
                return ResourceManager.GetString("ColTitle_Mode", resourceCulture);
            }
        }
        
        internal static string ColTitle_Name {
            get {
                return ResourceManager.GetString("ColTitle_Name", resourceCulture);
            }
        }
        
        internal static string ColTitle_Range {
            get {
                return ResourceManager.GetString("ColTitle_Range", resourceCulture);
            }
        }
        
        internal static string ColTitle_Rcorr {
            get {
                return ResourceManager.GetString("ColTitle_Rcorr", resourceCulture);
            }
        }
        
        internal static string ColTitle_Remarks {
            get {
                return ResourceManager.GetString("ColTitle_Remarks", resourceCulture);
            }
        }
        
        internal static string ColTitle_Rmeas {
            get {
                return ResourceManager.GetString("ColTitle_Rmeas", resourceCulture);
            }
        }
        
        internal static string ColTitle_SN {
            get {
                return ResourceManager.GetString("ColTitle_SN", resourceCulture);
            }
        }
        
        internal static string ColTitle_Tap {
            get {
                return ResourceManager.GetString("ColTitle_Tap", resourceCulture);
            }
        }
        
        internal static string ColTitle_TapBez {
            get {
                return ResourceManager.GetString("ColTitle_TapBez", resourceCulture);
            }
        }
        
        internal static string ColTitle_Time {
            get {
                return ResourceManager.GetString("ColTitle_Time", resourceCulture);
            }
        }
        
        internal static string ColTitle_TR {
            get {
                return ResourceManager.GetString("ColTitle_TR", resourceCulture);
            }
        }
        
        internal static string ColTitle_Type {
            get {
                return ResourceManager.GetString("ColTitle_Type", resourceCulture);
            }
        }
        
        internal static string ColTitle_Unom {
            get {
                return ResourceManager.GetString("ColTitle_Unom", resourceCulture);
            }
        }
        
        internal static string ColTitle_WS {
            get {
                return ResourceManager.GetString("ColTitle_WS", resourceCulture);
            }
        }
        
        internal static string Data_SelectMeasurement {
            get {
                return ResourceManager.GetString("Data_SelectMeasurement", resourceCulture);
            }
        }
        
        internal static string DCMessage_NoTestLeads {
            get {
                return ResourceManager.GetString("DCMessage_NoTestLeads", resourceCulture);
            }
        }
        
        internal static string Debug_CalibrateTouchscreenFailedText {
            get {
                return ResourceManager.GetString("Debug_CalibrateTouchscreenFailedText", resourceCulture);
            }
        }
        
        internal static string Debug_CalibrateTouchscreenFailedTitle {
            get {
                return ResourceManager.GetString("Debug_CalibrateTouchscreenFailedTitle", resourceCulture);
            }
        }
        
        internal static string Debug_ControlPanelExecutable {
            get {
                return ResourceManager.GetString("Debug_ControlPanelExecutable", resourceCulture);
            }
        }
        
        internal static string Debug_ExplorerExecutable {
            get {
                return ResourceManager.GetString("Debug_ExplorerExecutable", resourceCulture);
            }
        }
        
        internal static string Debug_NetDCUConfigUtilityExecutable {
            get {
                return ResourceManager.GetString("Debug_NetDCUConfigUtilityExecutable", resourceCulture);
            }
        }
        
        internal static string Debug_NetDCUConfigUtilityFailedText {
            get {
                return ResourceManager.GetString("Debug_NetDCUConfigUtilityFailedText", resourceCulture);
            }
        }
        
        internal static string Debug_NetDCUConfigUtilityFailedTitle {
            get {
                return ResourceManager.GetString("Debug_NetDCUConfigUtilityFailedTitle", resourceCulture);
            }
        }
        
        internal static string Debug_PrintDiagnosticsTitle {
            get {
                return ResourceManager.GetString("Debug_PrintDiagnosticsTitle", resourceCulture);
            }
        }
        
        internal static string Debug_PrintDiagnosticsTitleSeparator {
            get {
                return ResourceManager.GetString("Debug_PrintDiagnosticsTitleSeparator", resourceCulture);
            }
        }
        
        internal static string Debug_SuspendSuccessfullyExecutedText {
            get {
                return ResourceManager.GetString("Debug_SuspendSuccessfullyExecutedText", resourceCulture);
            }
        }
        
        internal static string Debug_SuspendSuccessfullyExecutedTitle {
            get {
                return ResourceManager.GetString("Debug_SuspendSuccessfullyExecutedTitle", resourceCulture);
            }
        }
        
        internal static string DevControl_COMOpenError {
            get {
                return ResourceManager.GetString("DevControl_COMOpenError", resourceCulture);
            }
        }
        
        internal static string FirmwareUpdate_H8_VersionLow {
            get {
                return ResourceManager.GetString("FirmwareUpdate_H8_VersionLow", resourceCulture);
            }
        }
        
        internal static string FirmwareUpdate_PleaseWait {
            get {
                return ResourceManager.GetString("FirmwareUpdate_PleaseWait", resourceCulture);
            }
        }
        
        internal static string FolderNotFoundException {
            get {
                return ResourceManager.GetString("FolderNotFoundException", resourceCulture);
            }
        }
        
        internal static string Gen_Irated {
            get {
                return ResourceManager.GetString("Gen_Irated", resourceCulture);
            }
        }
        
        internal static string Gen_TRrated {
            get {
                return ResourceManager.GetString("Gen_TRrated", resourceCulture);
            }
        }
        
        internal static string Gen_Urated {
            get {
                return ResourceManager.GetString("Gen_Urated", resourceCulture);
            }
        }
        
        internal static string LoadTrafo_CouldNotLoad {
            get {
                return ResourceManager.GetString("LoadTrafo_CouldNotLoad", resourceCulture);
            }
        }
        
        internal static string LoadTrafo_Error {
            get {
                return ResourceManager.GetString("LoadTrafo_Error", resourceCulture);
            }
        }
        
        internal static string Main_EmergencyPressed {
            get {
                return ResourceManager.GetString("Main_EmergencyPressed", resourceCulture);
            }
        }
        
        internal static string Main_MeasurementNoResult {
            get {
                return ResourceManager.GetString("Main_MeasurementNoResult", resourceCulture);
            }
        }
        
        internal static string Main_MeasurementResultNotAvailable {
            get {
                return ResourceManager.GetString("Main_MeasurementResultNotAvailable", resourceCulture);
            }
        }
        
        internal static string Main_NoValidLicense {
            get {
                return ResourceManager.GetString("Main_NoValidLicense", resourceCulture);
            }
        }
        
        internal static string Main_SelectOperator {
            get {
                return ResourceManager.GetString("Main_SelectOperator", resourceCulture);
            }
        }
        
        internal static string Main_StoringN {
            get {
                return ResourceManager.GetString("Main_StoringN", resourceCulture);
            }
        }
        
        internal static string Main_StoringNofM {
            get {
                return ResourceManager.GetString("Main_StoringNofM", resourceCulture);
            }
        }
        
        internal static string Main_TransformerName {
            get {
                return ResourceManager.GetString("Main_TransformerName", resourceCulture);
            }
        }
        
        internal static string MainNew_CopyActTransformer {
            get {
                return ResourceManager.GetString("MainNew_CopyActTransformer", resourceCulture);
            }
        }
        
        internal static string MainNew_LoadFromArchive {
            get {
                return ResourceManager.GetString("MainNew_LoadFromArchive", resourceCulture);
            }
        }
        
        internal static string MainNew_NewMeasurement {
            get {
                return ResourceManager.GetString("MainNew_NewMeasurement", resourceCulture);
            }
        }
        
        internal static string MainNew_NewTransformer {
            get {
                return ResourceManager.GetString("MainNew_NewTransformer", resourceCulture);
            }
        }
        
        internal static string MainNew_Title {
            get {
                return ResourceManager.GetString("MainNew_Title", resourceCulture);
            }
        }
        
        internal static string MB_btnAbort {
            get {
                return ResourceManager.GetString("MB_btnAbort", resourceCulture);
            }
        }
        
        internal static string MB_btnArchive {
            get {
                return ResourceManager.GetString("MB_btnArchive", resourceCulture);
            }
        }
        
        internal static string MB_btnBack {
            get {
                return ResourceManager.GetString("MB_btnBack", resourceCulture);
            }
        }
        
        internal static string MB_btnCancel {
            get {
                return ResourceManager.GetString("MB_btnCancel", resourceCulture);
            }
        }
        
        internal static string MB_btnClone {
            get {
                return ResourceManager.GetString("MB_btnClone", resourceCulture);
            }
        }
        
        internal static string MB_btnColor {
            get {
                return ResourceManager.GetString("MB_btnColor", resourceCulture);
            }
        }
        
        internal static string MB_btnCont {
            get {
                return ResourceManager.GetString("MB_btnCont", resourceCulture);
            }
        }
        
        internal static string MB_btnDelete {
            get {
                return ResourceManager.GetString("MB_btnDelete", resourceCulture);
            }
        }
        
        internal static string MB_btnDiagram {
            get {
                return ResourceManager.GetString("MB_btnDiagram", resourceCulture);
            }
        }
        
        internal static string MB_btnEdit {
            get {
                return ResourceManager.GetString("MB_btnEdit", resourceCulture);
            }
        }
        
        internal static string MB_btnEsc {
            get {
                return ResourceManager.GetString("MB_btnEsc", resourceCulture);
            }
        }
        
        internal static string MB_btnExport {
            get {
                return ResourceManager.GetString("MB_btnExport", resourceCulture);
            }
        }
        
        internal static string MB_btnGo {
            get {
                return ResourceManager.GetString("MB_btnGo", resourceCulture);
            }
        }
        
        internal static string MB_btnIgnore {
            get {
                return ResourceManager.GetString("MB_btnIgnore", resourceCulture);
            }
        }
        
        internal static string MB_btnImport {
            get {
                return ResourceManager.GetString("MB_btnImport", resourceCulture);
            }
        }
        
        internal static string MB_btnInfo {
            get {
                return ResourceManager.GetString("MB_btnInfo", resourceCulture);
            }
        }
        
        internal static string MB_btnInfoGo {
            get {
                return ResourceManager.GetString("MB_btnInfoGo", resourceCulture);
            }
        }
        
        internal static string MB_btnLoad {
            get {
                return ResourceManager.GetString("MB_btnLoad", resourceCulture);
            }
        }
        
        internal static string MB_btnNew {
            get {
                return ResourceManager.GetString("MB_btnNew", resourceCulture);
            }
        }
        
        internal static string MB_btnNext {
            get {
                return ResourceManager.GetString("MB_btnNext", resourceCulture);
            }
        }
        
        internal static string MB_btnNo {
            get {
                return ResourceManager.GetString("MB_btnNo", resourceCulture);
            }
        }
        
        internal static string MB_btnOK {
            get {
                return ResourceManager.GetString("MB_btnOK", resourceCulture);
            }
        }
        
        internal static string MB_btnPrint {
            get {
                return ResourceManager.GetString("MB_btnPrint", resourceCulture);
            }
        }
        
        internal static string MB_btnProfil {
            get {
                return ResourceManager.GetString("MB_btnProfil", resourceCulture);
            }
        }
        
        internal static string MB_btnResult {
            get {
                return ResourceManager.GetString("MB_btnResult", resourceCulture);
            }
        }
        
        internal static string MB_btnRetry {
            get {
                return ResourceManager.GetString("MB_btnRetry", resourceCulture);
            }
        }
        
        internal static string MB_btnSave {
            get {
                return ResourceManager.GetString("MB_btnSave", resourceCulture);
            }
        }
        
        internal static string MB_btnSaveTemp {
            get {
                return ResourceManager.GetString("MB_btnSaveTemp", resourceCulture);
            }
        }
        
        internal static string MB_btnSelect {
            get {
                return ResourceManager.GetString("MB_btnSelect", resourceCulture);
            }
        }
        
        internal static string MB_btnSelectAll {
            get {
                return ResourceManager.GetString("MB_btnSelectAll", resourceCulture);
            }
        }
        
        internal static string MB_BtnSetRelais {
            get {
                return ResourceManager.GetString("MB_BtnSetRelais", resourceCulture);
            }
        }
        
        internal static string MB_btnSetup {
            get {
                return ResourceManager.GetString("MB_btnSetup", resourceCulture);
            }
        }
        
        internal static string MB_btnStop {
            get {
                return ResourceManager.GetString("MB_btnStop", resourceCulture);
            }
        }
        
        internal static string MB_btnWizard {
            get {
                return ResourceManager.GetString("MB_btnWizard", resourceCulture);
            }
        }
        
        internal static string MB_btnYes {
            get {
                return ResourceManager.GetString("MB_btnYes", resourceCulture);
            }
        }
        
        internal static string Printing_ChartTitleDeviation {
            get {
                return ResourceManager.GetString("Printing_ChartTitleDeviation", resourceCulture);
            }
        }
        
        internal static string Printing_ChartTitleRatio {
            get {
                return ResourceManager.GetString("Printing_ChartTitleRatio", resourceCulture);
            }
        }
        
        internal static string Printing_DiagramDeviation {
            get {
                return ResourceManager.GetString("Printing_DiagramDeviation", resourceCulture);
            }
        }
        
        internal static string Printing_DiagramTurnRatio {
            get {
                return ResourceManager.GetString("Printing_DiagramTurnRatio", resourceCulture);
            }
        }
        
        internal static string Printing_StatusDiagram {
            get {
                return ResourceManager.GetString("Printing_StatusDiagram", resourceCulture);
            }
        }
        
        internal static string Printing_StatusHeader {
            get {
                return ResourceManager.GetString("Printing_StatusHeader", resourceCulture);
            }
        }
        
        internal static string Printing_StatusRecord {
            get {
                return ResourceManager.GetString("Printing_StatusRecord", resourceCulture);
            }
        }
        
        internal static string Printing_StatusTitle {
            get {
                return ResourceManager.GetString("Printing_StatusTitle", resourceCulture);
            }
        }
        
        internal static string PrtRep_ColTitle_Actual {
            get {
                return ResourceManager.GetString("PrtRep_ColTitle_Actual", resourceCulture);
            }
        }
        
        internal static string PrtRep_ColTitle_Angle {
            get {
                return ResourceManager.GetString("PrtRep_ColTitle_Angle", resourceCulture);
            }
        }
        
        internal static string PrtRep_ColTitle_Dev {
            get {
                return ResourceManager.GetString("PrtRep_ColTitle_Dev", resourceCulture);
            }
        }
        
        internal static string PrtRep_ColTitle_Irated {
            get {
                return ResourceManager.GetString("PrtRep_ColTitle_Irated", resourceCulture);
            }
        }
        
        internal static string PrtRep_ColTitle_Itest {
            get {
                return ResourceManager.GetString("PrtRep_ColTitle_Itest", resourceCulture);
            }
        }
        
        internal static string PrtRep_ColTitle_Pass {
            get {
                return ResourceManager.GetString("PrtRep_ColTitle_Pass", resourceCulture);
            }
        }
        
        internal static string PrtRep_ColTitle_Phase {
            get {
                return ResourceManager.GetString("PrtRep_ColTitle_Phase", resourceCulture);
            }
        }
        
        internal static string PrtRep_ColTitle_Rated {
            get {
                return ResourceManager.GetString("PrtRep_ColTitle_Rated", resourceCulture);
            }
        }
        
        internal static string PrtRep_ColTitle_Tap {
            get {
                return ResourceManager.GetString("PrtRep_ColTitle_Tap", resourceCulture);
            }
        }
        
        internal static string PrtRep_ColTitle_TapChanger {
            get {
                return ResourceManager.GetString("PrtRep_ColTitle_TapChanger", resourceCulture);
            }
        }
        
        internal static string PrtRep_ColTitle_Urated {
            get {
                return ResourceManager.GetString("PrtRep_ColTitle_Urated", resourceCulture);
            }
        }
        
        internal static string PrtRep_FooterLineCenter {
            get {
                return ResourceManager.GetString("PrtRep_FooterLineCenter", resourceCulture);
            }
        }
        
        internal static string PrtRep_FooterLineLeft {
            get {
                return ResourceManager.GetString("PrtRep_FooterLineLeft", resourceCulture);
            }
        }
        
        internal static string PrtRep_MeasDate {
            get {
                return ResourceManager.GetString("PrtRep_MeasDate", resourceCulture);
            }
        }
        
        internal static string PrtRep_MeasSn {
            get {
                return ResourceManager.GetString("PrtRep_MeasSn", resourceCulture);
            }
        }
        
        internal static string PrtRep_NpLoc {
            get {
                return ResourceManager.GetString("PrtRep_NpLoc", resourceCulture);
            }
        }
        
        internal static string PrtRep_NpManu {
            get {
                return ResourceManager.GetString("PrtRep_NpManu", resourceCulture);
            }
        }
        
        internal static string PrtRep_NpMaxRatDev {
            get {
                return ResourceManager.GetString("PrtRep_NpMaxRatDev", resourceCulture);
            }
        }
        
        internal static string PrtRep_NPName {
            get {
                return ResourceManager.GetString("PrtRep_NPName", resourceCulture);
            }
        }
        
        internal static string PrtRep_NpRefTemp {
            get {
                return ResourceManager.GetString("PrtRep_NpRefTemp", resourceCulture);
            }
        }
        
        internal static string PrtRep_NpRemarks {
            get {
                return ResourceManager.GetString("PrtRep_NpRemarks", resourceCulture);
            }
        }
        
        internal static string PrtRep_NpSN {
            get {
                return ResourceManager.GetString("PrtRep_NpSN", resourceCulture);
            }
        }
        
        internal static string PrtRep_NpStandard {
            get {
                return ResourceManager.GetString("PrtRep_NpStandard", resourceCulture);
            }
        }
        
        internal static string PrtRep_NpType {
            get {
                return ResourceManager.GetString("PrtRep_NpType", resourceCulture);
            }
        }
        
        internal static string PrtRep_NpUtest {
            get {
                return ResourceManager.GetString("PrtRep_NpUtest", resourceCulture);
            }
        }
        
        internal static string PrtRep_TestReport {
            get {
                return ResourceManager.GetString("PrtRep_TestReport", resourceCulture);
            }
        }
        
        internal static string PrtRep_Thermal_Date {
            get {
                return ResourceManager.GetString("PrtRep_Thermal_Date", resourceCulture);
            }
        }
        
        internal static string PrtRep_Thermal_Dev {
            get {
                return ResourceManager.GetString("PrtRep_Thermal_Dev", resourceCulture);
            }
        }
        
        internal static string PrtRep_Thermal_Loc {
            get {
                return ResourceManager.GetString("PrtRep_Thermal_Loc", resourceCulture);
            }
        }
        
        internal static string PrtRep_Thermal_Manufacturer {
            get {
                return ResourceManager.GetString("PrtRep_Thermal_Manufacturer", resourceCulture);
            }
        }
        
        internal static string PrtRep_Thermal_Meas {
            get {
                return ResourceManager.GetString("PrtRep_Thermal_Meas", resourceCulture);
            }
        }
        
        internal static string PrtRep_Thermal_Name {
            get {
                return ResourceManager.GetString("PrtRep_Thermal_Name", resourceCulture);
            }
        }
        
        internal static string PrtRep_Thermal_Oper {
            get {
                return ResourceManager.GetString("PrtRep_Thermal_Oper", resourceCulture);
            }
        }
        
        internal static string PrtRep_Thermal_Rem {
            get {
                return ResourceManager.GetString("PrtRep_Thermal_Rem", resourceCulture);
            }
        }
        
        internal static string PrtRep_Thermal_SN {
            get {
                return ResourceManager.GetString("PrtRep_Thermal_SN", resourceCulture);
            }
        }
        
        internal static string PrtRep_Thermal_Std {
            get {
                return ResourceManager.GetString("PrtRep_Thermal_Std", resourceCulture);
            }
        }
        
        internal static string PrtRep_Thermal_Time {
            get {
                return ResourceManager.GetString("PrtRep_Thermal_Time", resourceCulture);
            }
        }
        
        internal static string PrtRep_Thermal_Title {
            get {
                return ResourceManager.GetString("PrtRep_Thermal_Title", resourceCulture);
            }
        }
        
        internal static string PrtRep_Thermal_Type {
            get {
                return ResourceManager.GetString("PrtRep_Thermal_Type", resourceCulture);
            }
        }
        
        internal static string PrtRep_Thermal_VG {
            get {
                return ResourceManager.GetString("PrtRep_Thermal_VG", resourceCulture);
            }
        }
        
        internal static string PrtRep_TitConfig {
            get {
                return ResourceManager.GetString("PrtRep_TitConfig", resourceCulture);
            }
        }
        
        internal static string PrtRep_TitMeasurement {
            get {
                return ResourceManager.GetString("PrtRep_TitMeasurement", resourceCulture);
            }
        }
        
        internal static string PrtRep_TitNamePlate {
            get {
                return ResourceManager.GetString("PrtRep_TitNamePlate", resourceCulture);
            }
        }
        
        internal static string Ratio_CurrentRatio {
            get {
                return ResourceManager.GetString("Ratio_CurrentRatio", resourceCulture);
            }
        }
        
        internal static string Ratio_CurrentRatioAbb {
            get {
                return ResourceManager.GetString("Ratio_CurrentRatioAbb", resourceCulture);
            }
        }
        
        internal static string Ratio_CurrentRatioShort {
            get {
                return ResourceManager.GetString("Ratio_CurrentRatioShort", resourceCulture);
            }
        }
        
        internal static string Ratio_TurnRatio {
            get {
                return ResourceManager.GetString("Ratio_TurnRatio", resourceCulture);
            }
        }
        
        internal static string Ratio_TurnRatioAbb {
            get {
                return ResourceManager.GetString("Ratio_TurnRatioAbb", resourceCulture);
            }
        }
        
        internal static string Ratio_TurnRatioShort {
            get {
                return ResourceManager.GetString("Ratio_TurnRatioShort", resourceCulture);
            }
        }
        
        internal static string Ratio_VoltageRatio {
            get {
                return ResourceManager.GetString("Ratio_VoltageRatio", resourceCulture);
            }
        }
        
        internal static string Ratio_VoltageRatioAbb {
            get {
                return ResourceManager.GetString("Ratio_VoltageRatioAbb", resourceCulture);
            }
        }
        
        internal static string Ratio_VoltageRatioShort {
            get {
                return ResourceManager.GetString("Ratio_VoltageRatioShort", resourceCulture);
            }
        }
        
        internal static string Result_ClearAllMeasurements {
            get {
                return ResourceManager.GetString("Result_ClearAllMeasurements", resourceCulture);
            }
        }
        
        internal static string Result_ClearAllMeasurementsTitle {
            get {
                return ResourceManager.GetString("Result_ClearAllMeasurementsTitle", resourceCulture);
            }
        }
        
        internal static string Result_ClearSelectedMeasurement {
            get {
                return ResourceManager.GetString("Result_ClearSelectedMeasurement", resourceCulture);
            }
        }
        
        internal static string Result_ClearSelectedMeasurementTitle {
            get {
                return ResourceManager.GetString("Result_ClearSelectedMeasurementTitle", resourceCulture);
            }
        }
        
        internal static string Result_DatabaseError {
            get {
                return ResourceManager.GetString("Result_DatabaseError", resourceCulture);
            }
        }
        
        internal static string Result_Export_State_ExportTrafo {
            get {
                return ResourceManager.GetString("Result_Export_State_ExportTrafo", resourceCulture);
            }
        }
        
        internal static string Result_Export_State_LoadMeas {
            get {
                return ResourceManager.GetString("Result_Export_State_LoadMeas", resourceCulture);
            }
        }
        
        internal static string Result_Export_State_Title {
            get {
                return ResourceManager.GetString("Result_Export_State_Title", resourceCulture);
            }
        }
        
        internal static string Result_Import_ChooseKennzahlMsg {
            get {
                return ResourceManager.GetString("Result_Import_ChooseKennzahlMsg", resourceCulture);
            }
        }
        
        internal static string Result_Import_State_ImportTrafo {
            get {
                return ResourceManager.GetString("Result_Import_State_ImportTrafo", resourceCulture);
            }
        }
        
        internal static string Result_Import_State_Title {
            get {
                return ResourceManager.GetString("Result_Import_State_Title", resourceCulture);
            }
        }
        
        internal static string Result_LoadingDatabaseStatusInfo {
            get {
                return ResourceManager.GetString("Result_LoadingDatabaseStatusInfo", resourceCulture);
            }
        }
        
        internal static string Result_NotSuccessfullyExported {
            get {
                return ResourceManager.GetString("Result_NotSuccessfullyExported", resourceCulture);
            }
        }
        
        internal static string Result_PrintError {
            get {
                return ResourceManager.GetString("Result_PrintError", resourceCulture);
            }
        }
        
        internal static string Result_Save_AlreadySaved_Msg {
            get {
                return ResourceManager.GetString("Result_Save_AlreadySaved_Msg", resourceCulture);
            }
        }
        
        internal static string Result_Save_AlreadySaved_Title {
            get {
                return ResourceManager.GetString("Result_Save_AlreadySaved_Title", resourceCulture);
            }
        }
        
        internal static string Result_Save_InvalidVector {
            get {
                return ResourceManager.GetString("Result_Save_InvalidVector", resourceCulture);
            }
        }
        
        internal static string Result_SelectMeasurement_NoMeasSel {
            get {
                return ResourceManager.GetString("Result_SelectMeasurement_NoMeasSel", resourceCulture);
            }
        }
        
        internal static string Result_SelectTrafo_NoTransformerSel {
            get {
                return ResourceManager.GetString("Result_SelectTrafo_NoTransformerSel", resourceCulture);
            }
        }
        
        internal static string Result_SelectTrafo_NoTransformersSel {
            get {
                return ResourceManager.GetString("Result_SelectTrafo_NoTransformersSel", resourceCulture);
            }
        }
        
        internal static string Result_Store_State_StoreTransformer {
            get {
                return ResourceManager.GetString("Result_Store_State_StoreTransformer", resourceCulture);
            }
        }
        
        internal static string Result_Store_State_TitleDevice {
            get {
                return ResourceManager.GetString("Result_Store_State_TitleDevice", resourceCulture);
            }
        }
        
        internal static string Result_Store_State_TitleKey {
            get {
                return ResourceManager.GetString("Result_Store_State_TitleKey", resourceCulture);
            }
        }
        
        internal static string Result_SuccessfullyExported {
            get {
                return ResourceManager.GetString("Result_SuccessfullyExported", resourceCulture);
            }
        }
        
        internal static string Result_SuccessfullyExportedTitle {
            get {
                return ResourceManager.GetString("Result_SuccessfullyExportedTitle", resourceCulture);
            }
        }
        
        internal static string Result_SuccessfullyImportet {
            get {
                return ResourceManager.GetString("Result_SuccessfullyImportet", resourceCulture);
            }
        }
        
        internal static string Result_SuccessfullyImportetTitle {
            get {
                return ResourceManager.GetString("Result_SuccessfullyImportetTitle", resourceCulture);
            }
        }
        
        internal static string Result_SuccessfullySavedTitle {
            get {
                return ResourceManager.GetString("Result_SuccessfullySavedTitle", resourceCulture);
            }
        }
        
        internal static string Result_USBDriveNotAvailable {
            get {
                return ResourceManager.GetString("Result_USBDriveNotAvailable", resourceCulture);
            }
        }
        
        internal static string Result_USBDriveNotAvailableTitle {
            get {
                return ResourceManager.GetString("Result_USBDriveNotAvailableTitle", resourceCulture);
            }
        }
        
        internal static string ResultOpenDetails_SaveChanges_Msg {
            get {
                return ResourceManager.GetString("ResultOpenDetails_SaveChanges_Msg", resourceCulture);
            }
        }
        
        internal static string ResultOpenDetails_SaveChanges_Title {
            get {
                return ResourceManager.GetString("ResultOpenDetails_SaveChanges_Title", resourceCulture);
            }
        }
        
        internal static string ResultOpenDetails_SelectSomeThing_Msg {
            get {
                return ResourceManager.GetString("ResultOpenDetails_SelectSomeThing_Msg", resourceCulture);
            }
        }
        
        internal static string Results_Clear_AreYouSure {
            get {
                return ResourceManager.GetString("Results_Clear_AreYouSure", resourceCulture);
            }
        }
        
        internal static string Results_Save_Device {
            get {
                return ResourceManager.GetString("Results_Save_Device", resourceCulture);
            }
        }
        
        internal static string Results_Save_TakeMeas_Msg {
            get {
                return ResourceManager.GetString("Results_Save_TakeMeas_Msg", resourceCulture);
            }
        }
        
        internal static string Results_Save_TakeMeas_Title {
            get {
                return ResourceManager.GetString("Results_Save_TakeMeas_Title", resourceCulture);
            }
        }
        
        internal static string Results_Save_USBKey {
            get {
                return ResourceManager.GetString("Results_Save_USBKey", resourceCulture);
            }
        }
        
        internal static string Results_Status_Clearing_Msg {
            get {
                return ResourceManager.GetString("Results_Status_Clearing_Msg", resourceCulture);
            }
        }
        
        internal static string Results_Status_Clearing_Title {
            get {
                return ResourceManager.GetString("Results_Status_Clearing_Title", resourceCulture);
            }
        }
        
        internal static string Results_Status_Exporting_Msg_GIF {
            get {
                return ResourceManager.GetString("Results_Status_Exporting_Msg_GIF", resourceCulture);
            }
        }
        
        internal static string Results_Status_Exporting_Msg_TXT {
            get {
                return ResourceManager.GetString("Results_Status_Exporting_Msg_TXT", resourceCulture);
            }
        }
        
        internal static string Results_Status_Exporting_Msg_XML {
            get {
                return ResourceManager.GetString("Results_Status_Exporting_Msg_XML", resourceCulture);
            }
        }
        
        internal static string Results_Status_Exporting_Title {
            get {
                return ResourceManager.GetString("Results_Status_Exporting_Title", resourceCulture);
            }
        }
        
        internal static string Results_Status_Printing_Msg {
            get {
                return ResourceManager.GetString("Results_Status_Printing_Msg", resourceCulture);
            }
        }
        
        internal static string Results_Status_Printing_Title {
            get {
                return ResourceManager.GetString("Results_Status_Printing_Title", resourceCulture);
            }
        }
        
        internal static string SaveData_ConfirmSave {
            get {
                return ResourceManager.GetString("SaveData_ConfirmSave", resourceCulture);
            }
        }
        
        internal static string SaveData_Title {
            get {
                return ResourceManager.GetString("SaveData_Title", resourceCulture);
            }
        }
        
        internal static string SaveLocation_Title {
            get {
                return ResourceManager.GetString("SaveLocation_Title", resourceCulture);
            }
        }
        
        internal static string SelectMeasurement_Delete {
            get {
                return ResourceManager.GetString("SelectMeasurement_Delete", resourceCulture);
            }
        }
        
        internal static string SelectMeasurement_NoMeasurements {
            get {
                return ResourceManager.GetString("SelectMeasurement_NoMeasurements", resourceCulture);
            }
        }
        
        internal static string SelectTrafo_DelAllProfiles {
            get {
                return ResourceManager.GetString("SelectTrafo_DelAllProfiles", resourceCulture);
            }
        }
        
        internal static string SelectTrafo_DelAllProfilsWarn {
            get {
                return ResourceManager.GetString("SelectTrafo_DelAllProfilsWarn", resourceCulture);
            }
        }
        
        internal static string SelectTrafo_DelAllResults {
            get {
                return ResourceManager.GetString("SelectTrafo_DelAllResults", resourceCulture);
            }
        }
        
        internal static string SelectTrafo_DelAllResultsWarn {
            get {
                return ResourceManager.GetString("SelectTrafo_DelAllResultsWarn", resourceCulture);
            }
        }
        
        internal static string SelectTrafo_DelAllTemplates {
            get {
                return ResourceManager.GetString("SelectTrafo_DelAllTemplates", resourceCulture);
            }
        }
        
        internal static string SelectTrafo_DelAllTitle {
            get {
                return ResourceManager.GetString("SelectTrafo_DelAllTitle", resourceCulture);
            }
        }
        
        internal static string SelectTrafo_DeleteTemplate {
            get {
                return ResourceManager.GetString("SelectTrafo_DeleteTemplate", resourceCulture);
            }
        }
        
        internal static string SelectTrafo_DeleteTransformer {
            get {
                return ResourceManager.GetString("SelectTrafo_DeleteTransformer", resourceCulture);
            }
        }
        
        internal static string SelectTrafo_DeleteTransformers {
            get {
                return ResourceManager.GetString("SelectTrafo_DeleteTransformers", resourceCulture);
            }
        }
        
        internal static string SelectTrafo_DelSelProfil {
            get {
                return ResourceManager.GetString("SelectTrafo_DelSelProfil", resourceCulture);
            }
        }
        
        internal static string SelectTrafo_DelSelResults {
            get {
                return ResourceManager.GetString("SelectTrafo_DelSelResults", resourceCulture);
            }
        }
        
        internal static string SelectTrafo_DelSelResultsWarn {
            get {
                return ResourceManager.GetString("SelectTrafo_DelSelResultsWarn", resourceCulture);
            }
        }
        
        internal static string SelectTrafo_TapPageActive {
            get {
                return ResourceManager.GetString("SelectTrafo_TapPageActive", resourceCulture);
            }
        }
        
        internal static string SelectTrafo_TapPageInt {
            get {
                return ResourceManager.GetString("SelectTrafo_TapPageInt", resourceCulture);
            }
        }
        
        internal static string SelectTrafo_TapPageUSB {
            get {
                return ResourceManager.GetString("SelectTrafo_TapPageUSB", resourceCulture);
            }
        }
        
        internal static string SelectTRVR_Title {
            get {
                return ResourceManager.GetString("SelectTRVR_Title", resourceCulture);
            }
        }
        
        internal static string Setup_AboutText {
            get {
                return ResourceManager.GetString("Setup_AboutText", resourceCulture);
            }
        }
        
        internal static string Setup_AboutTitle {
            get {
                return ResourceManager.GetString("Setup_AboutTitle", resourceCulture);
            }
        }
        
        internal static string Setup_ClockSettingError {
            get {
                return ResourceManager.GetString("Setup_ClockSettingError", resourceCulture);
            }
        }
        
        internal static string Setup_ClockSettingErrorTitle {
            get {
                return ResourceManager.GetString("Setup_ClockSettingErrorTitle", resourceCulture);
            }
        }
        
        internal static string Setup_LanguageChangeReset {
            get {
                return ResourceManager.GetString("Setup_LanguageChangeReset", resourceCulture);
            }
        }
        
        internal static string Setup_lbl_About {
            get {
                return ResourceManager.GetString("Setup_lbl_About", resourceCulture);
            }
        }
        
        internal static string Setup_lbl_AskForOperator {
            get {
                return ResourceManager.GetString("Setup_lbl_AskForOperator", resourceCulture);
            }
        }
        
        internal static string Setup_lbl_AutoPrintResults {
            get {
                return ResourceManager.GetString("Setup_lbl_AutoPrintResults", resourceCulture);
            }
        }
        
        internal static string Setup_lbl_Clock {
            get {
                return ResourceManager.GetString("Setup_lbl_Clock", resourceCulture);
            }
        }
        
        internal static string Setup_lbl_ColorBack {
            get {
                return ResourceManager.GetString("Setup_lbl_ColorBack", resourceCulture);
            }
        }
        
        internal static string Setup_lbl_ColorDefaultA {
            get {
                return ResourceManager.GetString("Setup_lbl_ColorDefaultA", resourceCulture);
            }
        }
        
        internal static string Setup_lbl_ColorDefaultB {
            get {
                return ResourceManager.GetString("Setup_lbl_ColorDefaultB", resourceCulture);
            }
        }
        
        internal static string Setup_lbl_ColorFore {
            get {
                return ResourceManager.GetString("Setup_lbl_ColorFore", resourceCulture);
            }
        }
        
        internal static string Setup_lbl_ColorPanel {
            get {
                return ResourceManager.GetString("Setup_lbl_ColorPanel", resourceCulture);
            }
        }
        
        internal static string Setup_lbl_Cursor {
            get {
                return ResourceManager.GetString("Setup_lbl_Cursor", resourceCulture);
            }
        }
        
        internal static string Setup_lbl_Language {
            get {
                return ResourceManager.GetString("Setup_lbl_Language", resourceCulture);
            }
        }
        
        internal static string Setup_lbl_License {
            get {
                return ResourceManager.GetString("Setup_lbl_License", resourceCulture);
            }
        }
        
        internal static string Setup_lbl_MaxRationDev {
            get {
                return ResourceManager.GetString("Setup_lbl_MaxRationDev", resourceCulture);
            }
        }
        
        internal static string Setup_lbl_PrinterThermal {
            get {
                return ResourceManager.GetString("Setup_lbl_PrinterThermal", resourceCulture);
            }
        }
        
        internal static string Setup_lbl_PrinterUSB {
            get {
                return ResourceManager.GetString("Setup_lbl_PrinterUSB", resourceCulture);
            }
        }
        
        internal static string Setup_lbl_Service {
            get {
                return ResourceManager.GetString("Setup_lbl_Service", resourceCulture);
            }
        }
        
        internal static string Setup_lbl_Setup {
            get {
                return ResourceManager.GetString("Setup_lbl_Setup", resourceCulture);
            }
        }
        
        internal static string Setup_lbl_Standard {
            get {
                return ResourceManager.GetString("Setup_lbl_Standard", resourceCulture);
            }
        }
        
        internal static string Setup_lbl_Update {
            get {
                return ResourceManager.GetString("Setup_lbl_Update", resourceCulture);
            }
        }
        
        internal static string Setup_Oper_EditOperator {
            get {
                return ResourceManager.GetString("Setup_Oper_EditOperator", resourceCulture);
            }
        }
        
        internal static string Setup_Oper_FirstName {
            get {
                return ResourceManager.GetString("Setup_Oper_FirstName", resourceCulture);
            }
        }
        
        internal static string Setup_Oper_LastName {
            get {
                return ResourceManager.GetString("Setup_Oper_LastName", resourceCulture);
            }
        }
        
        internal static string Setup_Oper_NewOperator {
            get {
                return ResourceManager.GetString("Setup_Oper_NewOperator", resourceCulture);
            }
        }
        
        internal static string Setup_ServiceModeLoginTitle {
            get {
                return ResourceManager.GetString("Setup_ServiceModeLoginTitle", resourceCulture);
            }
        }
        
        internal static string Setup_ValidateTextBoxError {
            get {
                return ResourceManager.GetString("Setup_ValidateTextBoxError", resourceCulture);
            }
        }
        
        internal static string Setup_ValidateTextBoxErrorTitle {
            get {
                return ResourceManager.GetString("Setup_ValidateTextBoxErrorTitle", resourceCulture);
            }
        }
        
        internal static string Setup_WarningCurrent10A {
            get {
                return ResourceManager.GetString("Setup_WarningCurrent10A", resourceCulture);
            }
        }
        
        internal static string Setup_WarningCurrentTitle {
            get {
                return ResourceManager.GetString("Setup_WarningCurrentTitle", resourceCulture);
            }
        }
        
        internal static string ShowChart_ChartDeviation {
            get {
                return ResourceManager.GetString("ShowChart_ChartDeviation", resourceCulture);
            }
        }
        
        internal static string ShowChart_ChartRatio {
            get {
                return ResourceManager.GetString("ShowChart_ChartRatio", resourceCulture);
            }
        }
        
        internal static string ShowChart_LoadChart_DrawDeviation {
            get {
                return ResourceManager.GetString("ShowChart_LoadChart_DrawDeviation", resourceCulture);
            }
        }
        
        internal static string ShowChart_LoadChart_DrawRatio {
            get {
                return ResourceManager.GetString("ShowChart_LoadChart_DrawRatio", resourceCulture);
            }
        }
        
        internal static string ShowChart_LoadChart_Init {
            get {
                return ResourceManager.GetString("ShowChart_LoadChart_Init", resourceCulture);
            }
        }
        
        internal static string ShowChart_LoadChart_Title {
            get {
                return ResourceManager.GetString("ShowChart_LoadChart_Title", resourceCulture);
            }
        }
        
        internal static string ShowChart_SaveChart_Error {
            get {
                return ResourceManager.GetString("ShowChart_SaveChart_Error", resourceCulture);
            }
        }
        
        internal static string ShowChart_SaveChart_State_Deviation {
            get {
                return ResourceManager.GetString("ShowChart_SaveChart_State_Deviation", resourceCulture);
            }
        }
        
        internal static string ShowChart_SaveChart_State_Ratio {
            get {
                return ResourceManager.GetString("ShowChart_SaveChart_State_Ratio", resourceCulture);
            }
        }
        
        internal static string ShowChart_SaveChart_State_Title {
            get {
                return ResourceManager.GetString("ShowChart_SaveChart_State_Title", resourceCulture);
            }
        }
        
        internal static string ShowChart_SuccessSave {
            get {
                return ResourceManager.GetString("ShowChart_SuccessSave", resourceCulture);
            }
        }
        
        internal static string SIPNumeric_Negative {
            get {
                return ResourceManager.GetString("SIPNumeric_Negative", resourceCulture);
            }
        }
        
        internal static string SIPNumeric_NoFloat {
            get {
                return ResourceManager.GetString("SIPNumeric_NoFloat", resourceCulture);
            }
        }
        
        internal static string SIPNumeric_NoInt {
            get {
                return ResourceManager.GetString("SIPNumeric_NoInt", resourceCulture);
            }
        }
        
        internal static string SIPNumeric_OutOfRangeError {
            get {
                return ResourceManager.GetString("SIPNumeric_OutOfRangeError", resourceCulture);
            }
        }
        
        internal static string SIPNumeric_Positive {
            get {
                return ResourceManager.GetString("SIPNumeric_Positive", resourceCulture);
            }
        }
        
        internal static string SIPNumeric_PositiveNegativeError {
            get {
                return ResourceManager.GetString("SIPNumeric_PositiveNegativeError", resourceCulture);
            }
        }
        
        internal static string Status_Caution {
            get {
                return ResourceManager.GetString("Status_Caution", resourceCulture);
            }
        }
        
        internal static string Status_Error {
            get {
                return ResourceManager.GetString("Status_Error", resourceCulture);
            }
        }
        
        internal static string Status_OK {
            get {
                return ResourceManager.GetString("Status_OK", resourceCulture);
            }
        }
        
        internal static string Status_PleaseConfirm {
            get {
                return ResourceManager.GetString("Status_PleaseConfirm", resourceCulture);
            }
        }
        
        internal static string Status_PleaseWait {
            get {
                return ResourceManager.GetString("Status_PleaseWait", resourceCulture);
            }
        }
        
        internal static string Status_Warning {
            get {
                return ResourceManager.GetString("Status_Warning", resourceCulture);
            }
        }
        
        internal static string SystemCheck_NoValidBaseBoard {
            get {
                return ResourceManager.GetString("SystemCheck_NoValidBaseBoard", resourceCulture);
            }
        }
        
        internal static string TapChangerSelection_ExtTap {
            get {
                return ResourceManager.GetString("TapChangerSelection_ExtTap", resourceCulture);
            }
        }
        
        internal static string TapChangerSelection_Title {
            get {
                return ResourceManager.GetString("TapChangerSelection_Title", resourceCulture);
            }
        }
        
        internal static string TapChangerSetup_Title {
            get {
                return ResourceManager.GetString("TapChangerSetup_Title", resourceCulture);
            }
        }
        
        internal static string TapChangerWaiter_Title {
            get {
                return ResourceManager.GetString("TapChangerWaiter_Title", resourceCulture);
            }
        }
        
        internal static string TapChangerWaiter_WaitingTrigger {
            get {
                return ResourceManager.GetString("TapChangerWaiter_WaitingTrigger", resourceCulture);
            }
        }
        
        internal static string TapsView_LblInom {
            get {
                return ResourceManager.GetString("TapsView_LblInom", resourceCulture);
            }
        }
        
        internal static string TapsView_LblRnom {
            get {
                return ResourceManager.GetString("TapsView_LblRnom", resourceCulture);
            }
        }
        
        internal static string TapsView_LblStep {
            get {
                return ResourceManager.GetString("TapsView_LblStep", resourceCulture);
            }
        }
        
        internal static string TapsView_LblStepDirection {
            get {
                return ResourceManager.GetString("TapsView_LblStepDirection", resourceCulture);
            }
        }
        
        internal static string TapsView_LblUnom {
            get {
                return ResourceManager.GetString("TapsView_LblUnom", resourceCulture);
            }
        }
        
        internal static string TapsView_RefTap {
            get {
                return ResourceManager.GetString("TapsView_RefTap", resourceCulture);
            }
        }
        
        internal static string TapsView_StepDirection_Down {
            get {
                return ResourceManager.GetString("TapsView_StepDirection_Down", resourceCulture);
            }
        }
        
        internal static string TapsView_StepDirection_Up {
            get {
                return ResourceManager.GetString("TapsView_StepDirection_Up", resourceCulture);
            }
        }
        
        internal static string TapsView_StepVoltageTitle {
            get {
                return ResourceManager.GetString("TapsView_StepVoltageTitle", resourceCulture);
            }
        }
        
        internal static string TapsView_TapDescription {
            get {
                return ResourceManager.GetString("TapsView_TapDescription", resourceCulture);
            }
        }
        
        internal static string TapsView_Taps {
            get {
                return ResourceManager.GetString("TapsView_Taps", resourceCulture);
            }
        }
        
        internal static string TapsView_TitleForm {
            get {
                return ResourceManager.GetString("TapsView_TitleForm", resourceCulture);
            }
        }
        
        internal static string TransformerInfo_Archive {
            get {
                return ResourceManager.GetString("TransformerInfo_Archive", resourceCulture);
            }
        }
        
        internal static string TransformerInfo_NamePlateLocation {
            get {
                return ResourceManager.GetString("TransformerInfo_NamePlateLocation", resourceCulture);
            }
        }
        
        internal static string TransformerInfo_NamePlateManufact {
            get {
                return ResourceManager.GetString("TransformerInfo_NamePlateManufact", resourceCulture);
            }
        }
        
        internal static string TransformerInfo_NamePlateName {
            get {
                return ResourceManager.GetString("TransformerInfo_NamePlateName", resourceCulture);
            }
        }
        
        internal static string TransformerInfo_NamePlateOperator {
            get {
                return ResourceManager.GetString("TransformerInfo_NamePlateOperator", resourceCulture);
            }
        }
        
        internal static string TransformerInfo_NamePlateRemarks {
            get {
                return ResourceManager.GetString("TransformerInfo_NamePlateRemarks", resourceCulture);
            }
        }
        
        internal static string TransformerInfo_NamePlateSN {
            get {
                return ResourceManager.GetString("TransformerInfo_NamePlateSN", resourceCulture);
            }
        }
        
        internal static string TransformerInfo_NamePlateType {
            get {
                return ResourceManager.GetString("TransformerInfo_NamePlateType", resourceCulture);
            }
        }
        
        internal static string TransformerInfo_TitActResults {
            get {
                return ResourceManager.GetString("TransformerInfo_TitActResults", resourceCulture);
            }
        }
        
        internal static string TransformerInfo_TitDate {
            get {
                return ResourceManager.GetString("TransformerInfo_TitDate", resourceCulture);
            }
        }
        
        internal static string TransformerInfo_TitGeneral {
            get {
                return ResourceManager.GetString("TransformerInfo_TitGeneral", resourceCulture);
            }
        }
        
        internal static string TransformerInfo_TitNamePlate {
            get {
                return ResourceManager.GetString("TransformerInfo_TitNamePlate", resourceCulture);
            }
        }
        
        internal static string TransformerInfo_TitRatedVolt {
            get {
                return ResourceManager.GetString("TransformerInfo_TitRatedVolt", resourceCulture);
            }
        }
        
        internal static string TransformerInfo_TitResults {
            get {
                return ResourceManager.GetString("TransformerInfo_TitResults", resourceCulture);
            }
        }
        
        internal static string TransformerInfo_TitVectorGroup {
            get {
                return ResourceManager.GetString("TransformerInfo_TitVectorGroup", resourceCulture);
            }
        }
        
        internal static string TransformerView_ChangedProfile {
            get {
                return ResourceManager.GetString("TransformerView_ChangedProfile", resourceCulture);
            }
        }
        
        internal static string TransformerView_ChangedProfileTitle {
            get {
                return ResourceManager.GetString("TransformerView_ChangedProfileTitle", resourceCulture);
            }
        }
        
        internal static string TransformerView_Clone_Msg {
            get {
                return ResourceManager.GetString("TransformerView_Clone_Msg", resourceCulture);
            }
        }
        
        internal static string TransformerView_Clone_Name {
            get {
                return ResourceManager.GetString("TransformerView_Clone_Name", resourceCulture);
            }
        }
        
        internal static string TransformerView_Clone_Save_Msg {
            get {
                return ResourceManager.GetString("TransformerView_Clone_Save_Msg", resourceCulture);
            }
        }
        
        internal static string TransformerView_Clone_Save_Title {
            get {
                return ResourceManager.GetString("TransformerView_Clone_Save_Title", resourceCulture);
            }
        }
        
        internal static string TransformerView_Clone_SN {
            get {
                return ResourceManager.GetString("TransformerView_Clone_SN", resourceCulture);
            }
        }
        
        internal static string TransformerView_Clone_Title {
            get {
                return ResourceManager.GetString("TransformerView_Clone_Title", resourceCulture);
            }
        }
        
        internal static string TransformerView_Edit_Msg {
            get {
                return ResourceManager.GetString("TransformerView_Edit_Msg", resourceCulture);
            }
        }
        
        internal static string TransformerView_Edit_Title {
            get {
                return ResourceManager.GetString("TransformerView_Edit_Title", resourceCulture);
            }
        }
        
        internal static string TransformerView_Load_CreateResults {
            get {
                return ResourceManager.GetString("TransformerView_Load_CreateResults", resourceCulture);
            }
        }
        
        internal static string TransformerView_Load_LoadResults {
            get {
                return ResourceManager.GetString("TransformerView_Load_LoadResults", resourceCulture);
            }
        }
        
        internal static string TransformerView_Load_Title {
            get {
                return ResourceManager.GetString("TransformerView_Load_Title", resourceCulture);
            }
        }
        
        internal static string TransformerView_Loading_Init {
            get {
                return ResourceManager.GetString("TransformerView_Loading_Init", resourceCulture);
            }
        }
        
        internal static string TransformerView_Loading_Title {
            get {
                return ResourceManager.GetString("TransformerView_Loading_Title", resourceCulture);
            }
        }
        
        internal static string TransformerView_Title {
            get {
                return ResourceManager.GetString("TransformerView_Title", resourceCulture);
            }
        }
        
        internal static string TransformerViewSetting_MaxRatioDev {
            get {
                return ResourceManager.GetString("TransformerViewSetting_MaxRatioDev", resourceCulture);
            }
        }
        
        internal static string TransformerViewSetting_MaxRatioDevAbb {
            get {
                return ResourceManager.GetString("TransformerViewSetting_MaxRatioDevAbb", resourceCulture);
            }
        }
        
        internal static string TransformerViewSetting_Standard {
            get {
                return ResourceManager.GetString("TransformerViewSetting_Standard", resourceCulture);
            }
        }
        
        internal static string TransformerViewSetup_ShowTR {
            get {
                return ResourceManager.GetString("TransformerViewSetup_ShowTR", resourceCulture);
            }
        }
        
        internal static string TransformerViewSetup_TapsFromTo {
            get {
                return ResourceManager.GetString("TransformerViewSetup_TapsFromTo", resourceCulture);
            }
        }
        
        internal static string TransformerViewSetup_TRRated {
            get {
                return ResourceManager.GetString("TransformerViewSetup_TRRated", resourceCulture);
            }
        }
        
        internal static string TransformerWinding_Tertiary {
            get {
                return ResourceManager.GetString("TransformerWinding_Tertiary", resourceCulture);
            }
        }
        
        internal static string USBKey_Error {
            get {
                return ResourceManager.GetString("USBKey_Error", resourceCulture);
            }
        }
        
        internal static string USBKey_NotAvaiable {
            get {
                return ResourceManager.GetString("USBKey_NotAvaiable", resourceCulture);
            }
        }
        
        internal static string USBKey_SaveSuccess {
            get {
                return ResourceManager.GetString("USBKey_SaveSuccess", resourceCulture);
            }
        }
        
        internal static string USBKey_WriteError {
            get {
                return ResourceManager.GetString("USBKey_WriteError", resourceCulture);
            }
        }
        
        internal static string VoltageChanger_ResultClearWarning {
            get {
                return ResourceManager.GetString("VoltageChanger_ResultClearWarning", resourceCulture);
            }
        }
    }
}
