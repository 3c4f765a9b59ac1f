namespace Peldetix.Firmware.CT1.Res {
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von einem Klassengenerator wie z. B. ResGen oder Visual Studio automatisch generiert.
    // Um Änderungen hinzuzufügen bzw. zu entfernen, bearbeiten Sie die ResX-Datei und führen Sie dann ResGen
    // mit der Option /str erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    public class MainResCT {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal MainResCT() {
        }
        
        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Peldetix.Firmware.CT1.Res.MainResCT", typeof(MainResCT).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Überschreibt die CurrentUICulture-Eigenschaft des aktuellen Threads für alle
        ///   Ressourcenzuordnungen, die diese stark typisierte Ressourcenklasse verwenden.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string _Info_Translation {
            get {
                return ResourceManager.GetString("_Info_Translation", resourceCulture);
            }
        }
        
        public static string ACTValues {
            get {
                return ResourceManager.GetString("ACTValues", resourceCulture);
            }
        }
        
        public static string AddLic_ResetAllCodes {
            get {
                return ResourceManager.GetString("AddLic_ResetAllCodes", resourceCulture);
            }
        }
        
        public static string AddTap_FirstTap {
            get {
                return ResourceManager.GetString("AddTap_FirstTap", resourceCulture);
            }
        }
        
        public static string AddTap_LastTap {
            get {
                return ResourceManager.GetString("AddTap_LastTap", resourceCulture);
            }
        }
        
        public static string AddTap_Title {
            get {
                return ResourceManager.GetString("AddTap_Title", resourceCulture);
            }
        }
        
        public static string AddTaps_NoTaps {
            get {
                return ResourceManager.GetString("AddTaps_NoTaps", resourceCulture);
            }
        }
        
        public static string AddTaps_NTaps {
            get {
                return ResourceManager.GetString("AddTaps_NTaps", resourceCulture);
            }
        }
        
        public static string AddTapsError {
            get {
                return ResourceManager.GetString("AddTapsError", resourceCulture);
            }
        }
        
        public static string AddTapsError_Limitation500 {
            get {
                return ResourceManager.GetString("AddTapsError_Limitation500", resourceCulture);
            }
        }
        
        public static string AddTapsError_Limitation99 {
            get {
                return ResourceManager.GetString("AddTapsError_Limitation99", resourceCulture);
            }
        }
        
        public static string AddTransformer_NewMeasurement {
            get {
                return ResourceManager.GetString("AddTransformer_NewMeasurement", resourceCulture);
            }
        }
        
        public static string AddTransformer_State_CreateVector {
            get {
                return ResourceManager.GetString("AddTransformer_State_CreateVector", resourceCulture);
            }
        }
        
        public static string AddTransformer_State_CreateWinding {
            get {
                return ResourceManager.GetString("AddTransformer_State_CreateWinding", resourceCulture);
            }
        }
        
        public static string AddTransformer_State_Initializing {
            get {
                return ResourceManager.GetString("AddTransformer_State_Initializing", resourceCulture);
            }
        }
        
        public static string AddTransformer_State_LoadData {
            get {
                return ResourceManager.GetString("AddTransformer_State_LoadData", resourceCulture);
            }
        }
        
        public static string AddTransformer_State_SaveTransformer {
            get {
                return ResourceManager.GetString("AddTransformer_State_SaveTransformer", resourceCulture);
            }
        }
        
        public static string AddTransformer_State_Title {
            get {
                return ResourceManager.GetString("AddTransformer_State_Title", resourceCulture);
            }
        }
        
        public static string AddTransformer_State_Title_Temp {
            get {
                return ResourceManager.GetString("AddTransformer_State_Title_Temp", resourceCulture);
            }
        }
        
        public static string AddTransformer_Title {
            get {
                return ResourceManager.GetString("AddTransformer_Title", resourceCulture);
            }
        }
        
        public static string AddTransformer_Utest {
            get {
                return ResourceManager.GetString("AddTransformer_Utest", resourceCulture);
            }
        }
        
        public static string AutoFirmwareUpdate_Text {
            get {
                return ResourceManager.GetString("AutoFirmwareUpdate_Text", resourceCulture);
            }
        }
        
        public static string AutoFirmwareUpdate_Title {
            get {
                return ResourceManager.GetString("AutoFirmwareUpdate_Title", resourceCulture);
            }
        }
        
        public static string AutoFirmwareUpdate_WarningOld {
            get {
                return ResourceManager.GetString("AutoFirmwareUpdate_WarningOld", resourceCulture);
            }
        }
        
        public static string Calib_Menu_Title {
            get {
                return ResourceManager.GetString("Calib_Menu_Title", resourceCulture);
            }
        }
        
        public static string ColTitle_ch {
            get {
                return ResourceManager.GetString("ColTitle_ch", resourceCulture);
            }
        }
        
        public static string ColTitle_Date {
            get {
                return ResourceManager.GetString("ColTitle_Date", resourceCulture);
            }
        }
        
        public static string ColTitle_DevName {
            get {
                return ResourceManager.GetString("ColTitle_DevName", resourceCulture);
            }
        }
        
        public static string ColTitle_DevSN {
            get {
                return ResourceManager.GetString("ColTitle_DevSN", resourceCulture);
            }
        }
        
        public static string ColTitle_Inom {
            get {
                return ResourceManager.GetString("ColTitle_Inom", resourceCulture);
            }
        }
        
        public static string ColTitle_Itest {
            get {
                return ResourceManager.GetString("ColTitle_Itest", resourceCulture);
            }
        }
        
        public static string ColTitle_LastResult {
            get {
                return ResourceManager.GetString("ColTitle_LastResult", resourceCulture);
            }
        }
        
        public static string ColTitle_Location {
            get {
                return ResourceManager.GetString("ColTitle_Location", resourceCulture);
            }
        }
        
        public static string ColTitle_Mode {
            get {
                return ResourceManager.GetString("ColTitle_Mode", resourceCulture);
            }
        }
        
        public static string ColTitle_Name {
            get {
                return ResourceManager.GetString("ColTitle_Name", resourceCulture);
            }
        }
        
        public static string ColTitle_Range {
            get {
                return ResourceManager.GetString("ColTitle_Range", resourceCulture);
            }
        }
        
        public static string ColTitle_Rcorr {
            get {
                return ResourceManager.GetString("ColTitle_Rcorr", resourceCulture);
            }
        }
        
        public static string ColTitle_Remarks {
            get {
                return ResourceManager.GetString("ColTitle_Remarks", resourceCulture);
            }
        }
        
        public static string ColTitle_Rmeas {
            get {
                return ResourceManager.GetString("ColTitle_Rmeas", resourceCulture);
            }
        }
        
        public static string ColTitle_SN {
            get {
                return ResourceManager.GetString("ColTitle_SN", resourceCulture);
            }
        }
        
        public static string ColTitle_Tap {
            get {
                return ResourceManager.GetString("ColTitle_Tap", resourceCulture);
            }
        }
        
        public static string ColTitle_TapBez {
            get {
                return ResourceManager.GetString("ColTitle_TapBez", resourceCulture);
            }
        }
        
        public static string ColTitle_Time {
            get {
                return ResourceManager.GetString("ColTitle_Time", resourceCulture);
            }
        }
        
        public static string ColTitle_TR {
            get {
                return ResourceManager.GetString("ColTitle_TR", resourceCulture);
            }
        }
        
        public static string ColTitle_Type {
            get {
                return ResourceManager.GetString("ColTitle_Type", resourceCulture);
            }
        }
        
        public static string ColTitle_Unom {
            get {
                return ResourceManager.GetString("ColTitle_Unom", resourceCulture);
            }
        }
        
        public static string ColTitle_WS {
            get {
                return ResourceManager.GetString("ColTitle_WS", resourceCulture);
            }
        }
        
        public static string Data_SelectMeasurement {
            get {
                return ResourceManager.GetString("Data_SelectMeasurement", resourceCulture);
            }
        }
        
        public static string DataError {
            get {
                return ResourceManager.GetString("DataError", resourceCulture);
            }
        }
        
        public static string Debug_CalibrateTouchscreenFailedText {
            get {
                return ResourceManager.GetString("Debug_CalibrateTouchscreenFailedText", resourceCulture);
            }
        }
        
        public static string Debug_CalibrateTouchscreenFailedTitle {
            get {
                return ResourceManager.GetString("Debug_CalibrateTouchscreenFailedTitle", resourceCulture);
            }
        }
        
        public static string Debug_ControlPanelExecutable {
            get {
                return ResourceManager.GetString("Debug_ControlPanelExecutable", resourceCulture);
            }
        }
        
        public static string Debug_ExplorerExecutable {
            get {
                return ResourceManager.GetString("Debug_ExplorerExecutable", resourceCulture);
            }
        }
        
        public static string Debug_NetDCUConfigUtilityExecutable {
            get {
                return ResourceManager.GetString("Debug_NetDCUConfigUtilityExecutable", resourceCulture);
            }
        }
        
        public static string Debug_NetDCUConfigUtilityFailedText {
            get {
                return ResourceManager.GetString("Debug_NetDCUConfigUtilityFailedText", resourceCulture);
            }
        }
        
        public static string Debug_NetDCUConfigUtilityFailedTitle {
            get {
                return ResourceManager.GetString("Debug_NetDCUConfigUtilityFailedTitle", resourceCulture);
            }
        }
        
        public static string Debug_PrintDiagnosticsTitle {
            get {
                return ResourceManager.GetString("Debug_PrintDiagnosticsTitle", resourceCulture);
            }
        }
        
        public static string Debug_PrintDiagnosticsTitleSeparator {
            get {
                return ResourceManager.GetString("Debug_PrintDiagnosticsTitleSeparator", resourceCulture);
            }
        }
        
        public static string Debug_SuspendSuccessfullyExecutedText {
            get {
                return ResourceManager.GetString("Debug_SuspendSuccessfullyExecutedText", resourceCulture);
            }
        }
        
        public static string Debug_SuspendSuccessfullyExecutedTitle {
            get {
                return ResourceManager.GetString("Debug_SuspendSuccessfullyExecutedTitle", resourceCulture);
            }
        }
        
        public static string DevControl_COMOpenError {
            get {
                return ResourceManager.GetString("DevControl_COMOpenError", resourceCulture);
            }
        }
        
        public static string Disabled {
            get {
                return ResourceManager.GetString("Disabled", resourceCulture);
            }
        }
        
        public static string Enabled {
            get {
                return ResourceManager.GetString("Enabled", resourceCulture);
            }
        }
        
        public static string ErrIx {
            get {
                return ResourceManager.GetString("ErrIx", resourceCulture);
            }
        }
        
        public static string ErrorCom {
            get {
                return ResourceManager.GetString("ErrorCom", resourceCulture);
            }
        }
        
        public static string ErrorEmer {
            get {
                return ResourceManager.GetString("ErrorEmer", resourceCulture);
            }
        }
        
        public static string ErrorGeneric {
            get {
                return ResourceManager.GetString("ErrorGeneric", resourceCulture);
            }
        }
        
        public static string ErrorParse {
            get {
                return ResourceManager.GetString("ErrorParse", resourceCulture);
            }
        }
        
        public static string ErrorTemp {
            get {
                return ResourceManager.GetString("ErrorTemp", resourceCulture);
            }
        }
        
        public static string ErrUx {
            get {
                return ResourceManager.GetString("ErrUx", resourceCulture);
            }
        }
        
        public static string FirmwareUpdate_H8_VersionLow {
            get {
                return ResourceManager.GetString("FirmwareUpdate_H8_VersionLow", resourceCulture);
            }
        }
        
        public static string FirmwareUpdate_PleaseWait {
            get {
                return ResourceManager.GetString("FirmwareUpdate_PleaseWait", resourceCulture);
            }
        }
        
        public static string FolderNotFoundException {
            get {
                return ResourceManager.GetString("FolderNotFoundException", resourceCulture);
            }
        }
        
        public static string Lbl_NotAvail {
            get {
                return ResourceManager.GetString("Lbl_NotAvail", resourceCulture);
            }
        }
        
        public static string Lbl_PTtemp {
            get {
                return ResourceManager.GetString("Lbl_PTtemp", resourceCulture);
            }
        }
        
        public static string Lbl_Winding {
            get {
                return ResourceManager.GetString("Lbl_Winding", resourceCulture);
            }
        }
        
        public static string LoadTrafo_CouldNotLoad {
            get {
                return ResourceManager.GetString("LoadTrafo_CouldNotLoad", resourceCulture);
            }
        }
        
        public static string LoadTrafo_Error {
            get {
                return ResourceManager.GetString("LoadTrafo_Error", resourceCulture);
            }
        }
        
        public static string Main_EmergencyPressed {
            get {
                return ResourceManager.GetString("Main_EmergencyPressed", resourceCulture);
            }
        }
        
        public static string Main_MeasurementNoResult {
            get {
                return ResourceManager.GetString("Main_MeasurementNoResult", resourceCulture);
            }
        }
        
        public static string Main_MeasurementResultNotAvailable {
            get {
                return ResourceManager.GetString("Main_MeasurementResultNotAvailable", resourceCulture);
            }
        }
        
        public static string Main_NoValidLicense {
            get {
                return ResourceManager.GetString("Main_NoValidLicense", resourceCulture);
            }
        }
        
        public static string Main_SelectOperator {
            get {
                return ResourceManager.GetString("Main_SelectOperator", resourceCulture);
            }
        }
        
        public static string Main_StoringN {
            get {
                return ResourceManager.GetString("Main_StoringN", resourceCulture);
            }
        }
        
        public static string Main_StoringNofM {
            get {
                return ResourceManager.GetString("Main_StoringNofM", resourceCulture);
            }
        }
        
        public static string Main_TransformerName {
            get {
                return ResourceManager.GetString("Main_TransformerName", resourceCulture);
            }
        }
        
        public static string MainNew_CopyActTransformer {
            get {
                return ResourceManager.GetString("MainNew_CopyActTransformer", resourceCulture);
            }
        }
        
        public static string MainNew_LoadFromArchive {
            get {
                return ResourceManager.GetString("MainNew_LoadFromArchive", resourceCulture);
            }
        }
        
        public static string MainNew_NewMeasurement {
            get {
                return ResourceManager.GetString("MainNew_NewMeasurement", resourceCulture);
            }
        }
        
        public static string MainNew_NewTransformer {
            get {
                return ResourceManager.GetString("MainNew_NewTransformer", resourceCulture);
            }
        }
        
        public static string MainNew_Title {
            get {
                return ResourceManager.GetString("MainNew_Title", resourceCulture);
            }
        }
        
        public static string MB_btnAbort {
            get {
                return ResourceManager.GetString("MB_btnAbort", resourceCulture);
            }
        }
        
        public static string MB_btnAdd {
            get {
                return ResourceManager.GetString("MB_btnAdd", resourceCulture);
            }
        }
        
        public static string MB_btnAddACT {
            get {
                return ResourceManager.GetString("MB_btnAddACT", resourceCulture);
            }
        }
        
        public static string MB_btnArchive {
            get {
                return ResourceManager.GetString("MB_btnArchive", resourceCulture);
            }
        }
        
        public static string MB_btnBack {
            get {
                return ResourceManager.GetString("MB_btnBack", resourceCulture);
            }
        }
        
        public static string MB_btnCancel {
            get {
                return ResourceManager.GetString("MB_btnCancel", resourceCulture);
            }
        }
        
        public static string MB_btnClear {
            get {
                return ResourceManager.GetString("MB_btnClear", resourceCulture);
            }
        }
        
        public static string MB_btnClone {
            get {
                return ResourceManager.GetString("MB_btnClone", resourceCulture);
            }
        }
        
        public static string MB_btnColor {
            get {
                return ResourceManager.GetString("MB_btnColor", resourceCulture);
            }
        }
        
        public static string MB_btnCont {
            get {
                return ResourceManager.GetString("MB_btnCont", resourceCulture);
            }
        }
        
        public static string MB_btnCreateNew {
            get {
                return ResourceManager.GetString("MB_btnCreateNew", resourceCulture);
            }
        }
        
        public static string MB_btnData {
            get {
                return ResourceManager.GetString("MB_btnData", resourceCulture);
            }
        }
        
        public static string MB_btnDefault {
            get {
                return ResourceManager.GetString("MB_btnDefault", resourceCulture);
            }
        }
        
        public static string MB_btnDelete {
            get {
                return ResourceManager.GetString("MB_btnDelete", resourceCulture);
            }
        }
        
        public static string MB_btnDiagram {
            get {
                return ResourceManager.GetString("MB_btnDiagram", resourceCulture);
            }
        }
        
        public static string MB_btnDiscard {
            get {
                return ResourceManager.GetString("MB_btnDiscard", resourceCulture);
            }
        }
        
        public static string MB_btnDone {
            get {
                return ResourceManager.GetString("MB_btnDone", resourceCulture);
            }
        }
        
        public static string MB_btnEdit {
            get {
                return ResourceManager.GetString("MB_btnEdit", resourceCulture);
            }
        }
        
        public static string MB_btnEsc {
            get {
                return ResourceManager.GetString("MB_btnEsc", resourceCulture);
            }
        }
        
        public static string MB_btnExport {
            get {
                return ResourceManager.GetString("MB_btnExport", resourceCulture);
            }
        }
        
        public static string MB_btnGo {
            get {
                return ResourceManager.GetString("MB_btnGo", resourceCulture);
            }
        }
        
        public static string MB_btnGraph {
            get {
                return ResourceManager.GetString("MB_btnGraph", resourceCulture);
            }
        }
        
        public static string MB_btnIgnore {
            get {
                return ResourceManager.GetString("MB_btnIgnore", resourceCulture);
            }
        }
        
        public static string MB_btnImport {
            get {
                return ResourceManager.GetString("MB_btnImport", resourceCulture);
            }
        }
        
        public static string MB_btnInfo {
            get {
                return ResourceManager.GetString("MB_btnInfo", resourceCulture);
            }
        }
        
        public static string MB_btnInfoGo {
            get {
                return ResourceManager.GetString("MB_btnInfoGo", resourceCulture);
            }
        }
        
        public static string MB_btnLoad {
            get {
                return ResourceManager.GetString("MB_btnLoad", resourceCulture);
            }
        }
        
        public static string MB_btnNew {
            get {
                return ResourceManager.GetString("MB_btnNew", resourceCulture);
            }
        }
        
        public static string MB_btnNext {
            get {
                return ResourceManager.GetString("MB_btnNext", resourceCulture);
            }
        }
        
        public static string MB_btnNo {
            get {
                return ResourceManager.GetString("MB_btnNo", resourceCulture);
            }
        }
        
        public static string MB_btnOK {
            get {
                return ResourceManager.GetString("MB_btnOK", resourceCulture);
            }
        }
        
        public static string MB_btnPrint {
            get {
                return ResourceManager.GetString("MB_btnPrint", resourceCulture);
            }
        }
        
        public static string MB_btnProfil {
            get {
                return ResourceManager.GetString("MB_btnProfil", resourceCulture);
            }
        }
        
        public static string MB_btnRemove {
            get {
                return ResourceManager.GetString("MB_btnRemove", resourceCulture);
            }
        }
        
        public static string MB_btnReset {
            get {
                return ResourceManager.GetString("MB_btnReset", resourceCulture);
            }
        }
        
        public static string MB_btnResult {
            get {
                return ResourceManager.GetString("MB_btnResult", resourceCulture);
            }
        }
        
        public static string MB_btnRetry {
            get {
                return ResourceManager.GetString("MB_btnRetry", resourceCulture);
            }
        }
        
        public static string MB_btnSave {
            get {
                return ResourceManager.GetString("MB_btnSave", resourceCulture);
            }
        }
        
        public static string MB_btnSaveTemp {
            get {
                return ResourceManager.GetString("MB_btnSaveTemp", resourceCulture);
            }
        }
        
        public static string MB_btnSelect {
            get {
                return ResourceManager.GetString("MB_btnSelect", resourceCulture);
            }
        }
        
        public static string MB_btnSelectAll {
            get {
                return ResourceManager.GetString("MB_btnSelectAll", resourceCulture);
            }
        }
        
        public static string MB_btnSet {
            get {
                return ResourceManager.GetString("MB_btnSet", resourceCulture);
            }
        }
        
        public static string MB_BtnSetRelais {
            get {
                return ResourceManager.GetString("MB_BtnSetRelais", resourceCulture);
            }
        }
        
        public static string MB_btnSetup {
            get {
                return ResourceManager.GetString("MB_btnSetup", resourceCulture);
            }
        }
        
        public static string MB_btnShowCT {
            get {
                return ResourceManager.GetString("MB_btnShowCT", resourceCulture);
            }
        }
        
        public static string MB_btnStart {
            get {
                return ResourceManager.GetString("MB_btnStart", resourceCulture);
            }
        }
        
        public static string MB_btnStop {
            get {
                return ResourceManager.GetString("MB_btnStop", resourceCulture);
            }
        }
        
        public static string MB_btnSuccess {
            get {
                return ResourceManager.GetString("MB_btnSuccess", resourceCulture);
            }
        }
        
        public static string MB_btnUsePreset {
            get {
                return ResourceManager.GetString("MB_btnUsePreset", resourceCulture);
            }
        }
        
        public static string MB_btnWizard {
            get {
                return ResourceManager.GetString("MB_btnWizard", resourceCulture);
            }
        }
        
        public static string MB_btnYes {
            get {
                return ResourceManager.GetString("MB_btnYes", resourceCulture);
            }
        }
        
        public static string MB_Title_Error {
            get {
                return ResourceManager.GetString("MB_Title_Error", resourceCulture);
            }
        }
        
        public static string MeasurementStartSoon {
            get {
                return ResourceManager.GetString("MeasurementStartSoon", resourceCulture);
            }
        }
        
        public static string Msg_EmerSwitch_Text {
            get {
                return ResourceManager.GetString("Msg_EmerSwitch_Text", resourceCulture);
            }
        }
        
        public static string Msg_Error_InternalError {
            get {
                return ResourceManager.GetString("Msg_Error_InternalError", resourceCulture);
            }
        }
        
        public static string Msg_Error_IxLim {
            get {
                return ResourceManager.GetString("Msg_Error_IxLim", resourceCulture);
            }
        }
        
        public static string Msg_Error_Limit {
            get {
                return ResourceManager.GetString("Msg_Error_Limit", resourceCulture);
            }
        }
        
        public static string Msg_Error_MainCommFail {
            get {
                return ResourceManager.GetString("Msg_Error_MainCommFail", resourceCulture);
            }
        }
        
        public static string Msg_Error_PTOT {
            get {
                return ResourceManager.GetString("Msg_Error_PTOT", resourceCulture);
            }
        }
        
        public static string Msg_Error_SurvSwitch {
            get {
                return ResourceManager.GetString("Msg_Error_SurvSwitch", resourceCulture);
            }
        }
        
        public static string Msg_Error_Uearth {
            get {
                return ResourceManager.GetString("Msg_Error_Uearth", resourceCulture);
            }
        }
        
        public static string Msg_Error_UhLim {
            get {
                return ResourceManager.GetString("Msg_Error_UhLim", resourceCulture);
            }
        }
        
        public static string Msg_Error_UxLim {
            get {
                return ResourceManager.GetString("Msg_Error_UxLim", resourceCulture);
            }
        }
        
        public static string Msg_Error_Winding {
            get {
                return ResourceManager.GetString("Msg_Error_Winding", resourceCulture);
            }
        }
        
        public static string Msg_Error_Winding_Title {
            get {
                return ResourceManager.GetString("Msg_Error_Winding_Title", resourceCulture);
            }
        }
        
        public static string Options_Menu_ACT {
            get {
                return ResourceManager.GetString("Options_Menu_ACT", resourceCulture);
            }
        }
        
        public static string Options_Menu_Global {
            get {
                return ResourceManager.GetString("Options_Menu_Global", resourceCulture);
            }
        }
        
        public static string Options_Menu_Limits {
            get {
                return ResourceManager.GetString("Options_Menu_Limits", resourceCulture);
            }
        }
        
        public static string Options_Menu_Measurement {
            get {
                return ResourceManager.GetString("Options_Menu_Measurement", resourceCulture);
            }
        }
        
        public static string Options_Menu_Mode_Fast {
            get {
                return ResourceManager.GetString("Options_Menu_Mode_Fast", resourceCulture);
            }
        }
        
        public static string Options_Menu_Mode_Normal {
            get {
                return ResourceManager.GetString("Options_Menu_Mode_Normal", resourceCulture);
            }
        }
        
        public static string Options_Menu_Title {
            get {
                return ResourceManager.GetString("Options_Menu_Title", resourceCulture);
            }
        }
        
        public static string Options_Mode_InitialVoltageDescription {
            get {
                return ResourceManager.GetString("Options_Mode_InitialVoltageDescription", resourceCulture);
            }
        }
        
        public static string Opts_AutoIncludeRatio {
            get {
                return ResourceManager.GetString("Opts_AutoIncludeRatio", resourceCulture);
            }
        }
        
        public static string Opts_AutoPrint {
            get {
                return ResourceManager.GetString("Opts_AutoPrint", resourceCulture);
            }
        }
        
        public static string Printing_ChartTitleDeviation {
            get {
                return ResourceManager.GetString("Printing_ChartTitleDeviation", resourceCulture);
            }
        }
        
        public static string Printing_ChartTitleRatio {
            get {
                return ResourceManager.GetString("Printing_ChartTitleRatio", resourceCulture);
            }
        }
        
        public static string Printing_DiagramDeviation {
            get {
                return ResourceManager.GetString("Printing_DiagramDeviation", resourceCulture);
            }
        }
        
        public static string Printing_DiagramTurnRatio {
            get {
                return ResourceManager.GetString("Printing_DiagramTurnRatio", resourceCulture);
            }
        }
        
        public static string Printing_StatusDiagram {
            get {
                return ResourceManager.GetString("Printing_StatusDiagram", resourceCulture);
            }
        }
        
        public static string Printing_StatusHeader {
            get {
                return ResourceManager.GetString("Printing_StatusHeader", resourceCulture);
            }
        }
        
        public static string Printing_StatusRecord {
            get {
                return ResourceManager.GetString("Printing_StatusRecord", resourceCulture);
            }
        }
        
        public static string Printing_StatusTitle {
            get {
                return ResourceManager.GetString("Printing_StatusTitle", resourceCulture);
            }
        }
        
        public static string PrtRep_FooterLineCenter {
            get {
                return ResourceManager.GetString("PrtRep_FooterLineCenter", resourceCulture);
            }
        }
        
        public static string PrtRep_FooterLineLeft {
            get {
                return ResourceManager.GetString("PrtRep_FooterLineLeft", resourceCulture);
            }
        }
        
        public static string PrtRep_MeasDate {
            get {
                return ResourceManager.GetString("PrtRep_MeasDate", resourceCulture);
            }
        }
        
        public static string PrtRep_MeasSn {
            get {
                return ResourceManager.GetString("PrtRep_MeasSn", resourceCulture);
            }
        }
        
        public static string PrtRep_NpLoc {
            get {
                return ResourceManager.GetString("PrtRep_NpLoc", resourceCulture);
            }
        }
        
        public static string PrtRep_NpManu {
            get {
                return ResourceManager.GetString("PrtRep_NpManu", resourceCulture);
            }
        }
        
        public static string PrtRep_NpMaxRatDev {
            get {
                return ResourceManager.GetString("PrtRep_NpMaxRatDev", resourceCulture);
            }
        }
        
        public static string PrtRep_NPName {
            get {
                return ResourceManager.GetString("PrtRep_NPName", resourceCulture);
            }
        }
        
        public static string PrtRep_NpRemarks {
            get {
                return ResourceManager.GetString("PrtRep_NpRemarks", resourceCulture);
            }
        }
        
        public static string PrtRep_NpSN {
            get {
                return ResourceManager.GetString("PrtRep_NpSN", resourceCulture);
            }
        }
        
        public static string PrtRep_NpStandard {
            get {
                return ResourceManager.GetString("PrtRep_NpStandard", resourceCulture);
            }
        }
        
        public static string PrtRep_NpType {
            get {
                return ResourceManager.GetString("PrtRep_NpType", resourceCulture);
            }
        }
        
        public static string PrtRep_NpUtest {
            get {
                return ResourceManager.GetString("PrtRep_NpUtest", resourceCulture);
            }
        }
        
        public static string PrtRep_TestReport {
            get {
                return ResourceManager.GetString("PrtRep_TestReport", resourceCulture);
            }
        }
        
        public static string PrtRep_TitConfig {
            get {
                return ResourceManager.GetString("PrtRep_TitConfig", resourceCulture);
            }
        }
        
        public static string PrtRep_TitMeasurement {
            get {
                return ResourceManager.GetString("PrtRep_TitMeasurement", resourceCulture);
            }
        }
        
        public static string PrtRep_TitNamePlate {
            get {
                return ResourceManager.GetString("PrtRep_TitNamePlate", resourceCulture);
            }
        }
        
        public static string Ratio_CurrentRatio {
            get {
                return ResourceManager.GetString("Ratio_CurrentRatio", resourceCulture);
            }
        }
        
        public static string Ratio_CurrentRatioAbb {
            get {
                return ResourceManager.GetString("Ratio_CurrentRatioAbb", resourceCulture);
            }
        }
        
        public static string Ratio_CurrentRatioShort {
            get {
                return ResourceManager.GetString("Ratio_CurrentRatioShort", resourceCulture);
            }
        }
        
        public static string Ratio_TurnRatio {
            get {
                return ResourceManager.GetString("Ratio_TurnRatio", resourceCulture);
            }
        }
        
        public static string Ratio_TurnRatioAbb {
            get {
                return ResourceManager.GetString("Ratio_TurnRatioAbb", resourceCulture);
            }
        }
        
        public static string Ratio_TurnRatioShort {
            get {
                return ResourceManager.GetString("Ratio_TurnRatioShort", resourceCulture);
            }
        }
        
        public static string Ratio_VoltageRatio {
            get {
                return ResourceManager.GetString("Ratio_VoltageRatio", resourceCulture);
            }
        }
        
        public static string Ratio_VoltageRatioAbb {
            get {
                return ResourceManager.GetString("Ratio_VoltageRatioAbb", resourceCulture);
            }
        }
        
        public static string Ratio_VoltageRatioShort {
            get {
                return ResourceManager.GetString("Ratio_VoltageRatioShort", resourceCulture);
            }
        }
        
        public static string RawValues {
            get {
                return ResourceManager.GetString("RawValues", resourceCulture);
            }
        }
        
        public static string Res_Degauss {
            get {
                return ResourceManager.GetString("Res_Degauss", resourceCulture);
            }
        }
        
        public static string Res_Excitation {
            get {
                return ResourceManager.GetString("Res_Excitation", resourceCulture);
            }
        }
        
        public static string Res_KP_ASA1050 {
            get {
                return ResourceManager.GetString("Res_KP_ASA1050", resourceCulture);
            }
        }
        
        public static string Res_KP_IEEE30 {
            get {
                return ResourceManager.GetString("Res_KP_IEEE30", resourceCulture);
            }
        }
        
        public static string Res_KP_IEEE45 {
            get {
                return ResourceManager.GetString("Res_KP_IEEE45", resourceCulture);
            }
        }
        
        public static string Res_SelectUx {
            get {
                return ResourceManager.GetString("Res_SelectUx", resourceCulture);
            }
        }
        
        public static string Res_TR {
            get {
                return ResourceManager.GetString("Res_TR", resourceCulture);
            }
        }
        
        public static string Res_TRerr {
            get {
                return ResourceManager.GetString("Res_TRerr", resourceCulture);
            }
        }
        
        public static string Res_ValIx {
            get {
                return ResourceManager.GetString("Res_ValIx", resourceCulture);
            }
        }
        
        public static string Res_ValUh {
            get {
                return ResourceManager.GetString("Res_ValUh", resourceCulture);
            }
        }
        
        public static string Res_ValUx {
            get {
                return ResourceManager.GetString("Res_ValUx", resourceCulture);
            }
        }
        
        public static string Result_ClearAllMeasurements {
            get {
                return ResourceManager.GetString("Result_ClearAllMeasurements", resourceCulture);
            }
        }
        
        public static string Result_ClearAllMeasurementsTitle {
            get {
                return ResourceManager.GetString("Result_ClearAllMeasurementsTitle", resourceCulture);
            }
        }
        
        public static string Result_ClearSelectedMeasurement {
            get {
                return ResourceManager.GetString("Result_ClearSelectedMeasurement", resourceCulture);
            }
        }
        
        public static string Result_ClearSelectedMeasurementTitle {
            get {
                return ResourceManager.GetString("Result_ClearSelectedMeasurementTitle", resourceCulture);
            }
        }
        
        public static string Result_DatabaseError {
            get {
                return ResourceManager.GetString("Result_DatabaseError", resourceCulture);
            }
        }
        
        public static string Result_Export_State_ExportTrafo {
            get {
                return ResourceManager.GetString("Result_Export_State_ExportTrafo", resourceCulture);
            }
        }
        
        public static string Result_Export_State_LoadMeas {
            get {
                return ResourceManager.GetString("Result_Export_State_LoadMeas", resourceCulture);
            }
        }
        
        public static string Result_Export_State_Title {
            get {
                return ResourceManager.GetString("Result_Export_State_Title", resourceCulture);
            }
        }
        
        public static string Result_Import_ChooseKennzahlMsg {
            get {
                return ResourceManager.GetString("Result_Import_ChooseKennzahlMsg", resourceCulture);
            }
        }
        
        public static string Result_Import_State_ImportTrafo {
            get {
                return ResourceManager.GetString("Result_Import_State_ImportTrafo", resourceCulture);
            }
        }
        
        public static string Result_Import_State_Title {
            get {
                return ResourceManager.GetString("Result_Import_State_Title", resourceCulture);
            }
        }
        
        public static string Result_LoadingDatabaseStatusInfo {
            get {
                return ResourceManager.GetString("Result_LoadingDatabaseStatusInfo", resourceCulture);
            }
        }
        
        public static string Result_NotSuccessfullyExported {
            get {
                return ResourceManager.GetString("Result_NotSuccessfullyExported", resourceCulture);
            }
        }
        
        public static string Result_PrintError {
            get {
                return ResourceManager.GetString("Result_PrintError", resourceCulture);
            }
        }
        
        public static string Result_Save_AlreadySaved_Msg {
            get {
                return ResourceManager.GetString("Result_Save_AlreadySaved_Msg", resourceCulture);
            }
        }
        
        public static string Result_Save_AlreadySaved_Title {
            get {
                return ResourceManager.GetString("Result_Save_AlreadySaved_Title", resourceCulture);
            }
        }
        
        public static string Result_Save_InvalidVector {
            get {
                return ResourceManager.GetString("Result_Save_InvalidVector", resourceCulture);
            }
        }
        
        public static string Result_SelectMeasurement_NoMeasSel {
            get {
                return ResourceManager.GetString("Result_SelectMeasurement_NoMeasSel", resourceCulture);
            }
        }
        
        public static string Result_SelectTrafo_NoTransformerSel {
            get {
                return ResourceManager.GetString("Result_SelectTrafo_NoTransformerSel", resourceCulture);
            }
        }
        
        public static string Result_SelectTrafo_NoTransformersSel {
            get {
                return ResourceManager.GetString("Result_SelectTrafo_NoTransformersSel", resourceCulture);
            }
        }
        
        public static string Result_Store_State_StoreTransformer {
            get {
                return ResourceManager.GetString("Result_Store_State_StoreTransformer", resourceCulture);
            }
        }
        
        public static string Result_Store_State_TitleDevice {
            get {
                return ResourceManager.GetString("Result_Store_State_TitleDevice", resourceCulture);
            }
        }
        
        public static string Result_Store_State_TitleKey {
            get {
                return ResourceManager.GetString("Result_Store_State_TitleKey", resourceCulture);
            }
        }
        
        public static string Result_SuccessfullyExported {
            get {
                return ResourceManager.GetString("Result_SuccessfullyExported", resourceCulture);
            }
        }
        
        public static string Result_SuccessfullyExportedTitle {
            get {
                return ResourceManager.GetString("Result_SuccessfullyExportedTitle", resourceCulture);
            }
        }
        
        public static string Result_SuccessfullyImportet {
            get {
                return ResourceManager.GetString("Result_SuccessfullyImportet", resourceCulture);
            }
        }
        
        public static string Result_SuccessfullyImportetTitle {
            get {
                return ResourceManager.GetString("Result_SuccessfullyImportetTitle", resourceCulture);
            }
        }
        
        public static string Result_SuccessfullySavedTitle {
            get {
                return ResourceManager.GetString("Result_SuccessfullySavedTitle", resourceCulture);
            }
        }
        
        public static string Result_USBDriveNotAvailable {
            get {
                return ResourceManager.GetString("Result_USBDriveNotAvailable", resourceCulture);
            }
        }
        
        public static string Result_USBDriveNotAvailableTitle {
            get {
                return ResourceManager.GetString("Result_USBDriveNotAvailableTitle", resourceCulture);
            }
        }
        
        public static string ResultOpenDetails_SaveChanges_Msg {
            get {
                return ResourceManager.GetString("ResultOpenDetails_SaveChanges_Msg", resourceCulture);
            }
        }
        
        public static string ResultOpenDetails_SaveChanges_Title {
            get {
                return ResourceManager.GetString("ResultOpenDetails_SaveChanges_Title", resourceCulture);
            }
        }
        
        public static string ResultOpenDetails_SelectSomeThing_Msg {
            get {
                return ResourceManager.GetString("ResultOpenDetails_SelectSomeThing_Msg", resourceCulture);
            }
        }
        
        public static string Results_Clear_AreYouSure {
            get {
                return ResourceManager.GetString("Results_Clear_AreYouSure", resourceCulture);
            }
        }
        
        public static string Results_ExciValues {
            get {
                return ResourceManager.GetString("Results_ExciValues", resourceCulture);
            }
        }
        
        public static string Results_ImpValues {
            get {
                return ResourceManager.GetString("Results_ImpValues", resourceCulture);
            }
        }
        
        public static string Results_Save_Device {
            get {
                return ResourceManager.GetString("Results_Save_Device", resourceCulture);
            }
        }
        
        public static string Results_Save_TakeMeas_Msg {
            get {
                return ResourceManager.GetString("Results_Save_TakeMeas_Msg", resourceCulture);
            }
        }
        
        public static string Results_Save_TakeMeas_Title {
            get {
                return ResourceManager.GetString("Results_Save_TakeMeas_Title", resourceCulture);
            }
        }
        
        public static string Results_Save_USBKey {
            get {
                return ResourceManager.GetString("Results_Save_USBKey", resourceCulture);
            }
        }
        
        public static string Results_Status_Clearing_Msg {
            get {
                return ResourceManager.GetString("Results_Status_Clearing_Msg", resourceCulture);
            }
        }
        
        public static string Results_Status_Clearing_Title {
            get {
                return ResourceManager.GetString("Results_Status_Clearing_Title", resourceCulture);
            }
        }
        
        public static string Results_Status_Exporting_Msg_GIF {
            get {
                return ResourceManager.GetString("Results_Status_Exporting_Msg_GIF", resourceCulture);
            }
        }
        
        public static string Results_Status_Exporting_Msg_TXT {
            get {
                return ResourceManager.GetString("Results_Status_Exporting_Msg_TXT", resourceCulture);
            }
        }
        
        public static string Results_Status_Exporting_Msg_XML {
            get {
                return ResourceManager.GetString("Results_Status_Exporting_Msg_XML", resourceCulture);
            }
        }
        
        public static string Results_Status_Exporting_Title {
            get {
                return ResourceManager.GetString("Results_Status_Exporting_Title", resourceCulture);
            }
        }
        
        public static string Results_Status_Printing_Msg {
            get {
                return ResourceManager.GetString("Results_Status_Printing_Msg", resourceCulture);
            }
        }
        
        public static string Results_Status_Printing_Title {
            get {
                return ResourceManager.GetString("Results_Status_Printing_Title", resourceCulture);
            }
        }
        
        public static string Results_TRValues {
            get {
                return ResourceManager.GetString("Results_TRValues", resourceCulture);
            }
        }
        
        public static string SaveData_ConfirmSave {
            get {
                return ResourceManager.GetString("SaveData_ConfirmSave", resourceCulture);
            }
        }
        
        public static string SaveData_Title {
            get {
                return ResourceManager.GetString("SaveData_Title", resourceCulture);
            }
        }
        
        public static string SelectMeasurement_Delete {
            get {
                return ResourceManager.GetString("SelectMeasurement_Delete", resourceCulture);
            }
        }
        
        public static string SelectMeasurement_NoMeasurements {
            get {
                return ResourceManager.GetString("SelectMeasurement_NoMeasurements", resourceCulture);
            }
        }
        
        public static string SelectTrafo_DelAllProfiles {
            get {
                return ResourceManager.GetString("SelectTrafo_DelAllProfiles", resourceCulture);
            }
        }
        
        public static string SelectTrafo_DelAllProfilsWarn {
            get {
                return ResourceManager.GetString("SelectTrafo_DelAllProfilsWarn", resourceCulture);
            }
        }
        
        public static string SelectTrafo_DelAllResults {
            get {
                return ResourceManager.GetString("SelectTrafo_DelAllResults", resourceCulture);
            }
        }
        
        public static string SelectTrafo_DelAllResultsWarn {
            get {
                return ResourceManager.GetString("SelectTrafo_DelAllResultsWarn", resourceCulture);
            }
        }
        
        public static string SelectTrafo_DelAllTemplates {
            get {
                return ResourceManager.GetString("SelectTrafo_DelAllTemplates", resourceCulture);
            }
        }
        
        public static string SelectTrafo_DelAllTitle {
            get {
                return ResourceManager.GetString("SelectTrafo_DelAllTitle", resourceCulture);
            }
        }
        
        public static string SelectTrafo_DeleteTemplate {
            get {
                return ResourceManager.GetString("SelectTrafo_DeleteTemplate", resourceCulture);
            }
        }
        
        public static string SelectTrafo_DeleteTransformer {
            get {
                return ResourceManager.GetString("SelectTrafo_DeleteTransformer", resourceCulture);
            }
        }
        
        public static string SelectTrafo_DeleteTransformers {
            get {
                return ResourceManager.GetString("SelectTrafo_DeleteTransformers", resourceCulture);
            }
        }
        
        public static string SelectTrafo_DelSelProfil {
            get {
                return ResourceManager.GetString("SelectTrafo_DelSelProfil", resourceCulture);
            }
        }
        
        public static string SelectTrafo_DelSelResults {
            get {
                return ResourceManager.GetString("SelectTrafo_DelSelResults", resourceCulture);
            }
        }
        
        public static string SelectTrafo_DelSelResultsWarn {
            get {
                return ResourceManager.GetString("SelectTrafo_DelSelResultsWarn", resourceCulture);
            }
        }
        
        public static string SelectTrafo_TapPageActive {
            get {
                return ResourceManager.GetString("SelectTrafo_TapPageActive", resourceCulture);
            }
        }
        
        public static string SelectTrafo_TapPageInt {
            get {
                return ResourceManager.GetString("SelectTrafo_TapPageInt", resourceCulture);
            }
        }
        
        public static string SelectTrafo_TapPageUSB {
            get {
                return ResourceManager.GetString("SelectTrafo_TapPageUSB", resourceCulture);
            }
        }
        
        public static string SelectTRVR_Title {
            get {
                return ResourceManager.GetString("SelectTRVR_Title", resourceCulture);
            }
        }
        
        public static string SetCT_Company_Default {
            get {
                return ResourceManager.GetString("SetCT_Company_Default", resourceCulture);
            }
        }
        
        public static string SetCT_Date_Default {
            get {
                return ResourceManager.GetString("SetCT_Date_Default", resourceCulture);
            }
        }
        
        public static string SetCT_Filter {
            get {
                return ResourceManager.GetString("SetCT_Filter", resourceCulture);
            }
        }
        
        public static string SetCT_Manufacturer_Default {
            get {
                return ResourceManager.GetString("SetCT_Manufacturer_Default", resourceCulture);
            }
        }
        
        public static string SetCT_Manufacturer_Short {
            get {
                return ResourceManager.GetString("SetCT_Manufacturer_Short", resourceCulture);
            }
        }
        
        public static string SetCT_Model_Default {
            get {
                return ResourceManager.GetString("SetCT_Model_Default", resourceCulture);
            }
        }
        
        public static string SetCT_Notes_Default {
            get {
                return ResourceManager.GetString("SetCT_Notes_Default", resourceCulture);
            }
        }
        
        public static string SetCT_Operator_Default {
            get {
                return ResourceManager.GetString("SetCT_Operator_Default", resourceCulture);
            }
        }
        
        public static string SetCT_Profile {
            get {
                return ResourceManager.GetString("SetCT_Profile", resourceCulture);
            }
        }
        
        public static string SetCT_ResultFilter_AnyCompany {
            get {
                return ResourceManager.GetString("SetCT_ResultFilter_AnyCompany", resourceCulture);
            }
        }
        
        public static string SetCT_ResultFilter_AnyManufacturer {
            get {
                return ResourceManager.GetString("SetCT_ResultFilter_AnyManufacturer", resourceCulture);
            }
        }
        
        public static string SetCT_ResultFilter_AnyModel {
            get {
                return ResourceManager.GetString("SetCT_ResultFilter_AnyModel", resourceCulture);
            }
        }
        
        public static string SetCT_ResultFilter_AnyNote {
            get {
                return ResourceManager.GetString("SetCT_ResultFilter_AnyNote", resourceCulture);
            }
        }
        
        public static string SetCT_ResultFilter_AnyOperator {
            get {
                return ResourceManager.GetString("SetCT_ResultFilter_AnyOperator", resourceCulture);
            }
        }
        
        public static string SetCT_ResultFilter_AnySerialNumber {
            get {
                return ResourceManager.GetString("SetCT_ResultFilter_AnySerialNumber", resourceCulture);
            }
        }
        
        public static string SetCT_ResultFilter_AnyStation {
            get {
                return ResourceManager.GetString("SetCT_ResultFilter_AnyStation", resourceCulture);
            }
        }
        
        public static string SetCT_SN_Default {
            get {
                return ResourceManager.GetString("SetCT_SN_Default", resourceCulture);
            }
        }
        
        public static string SetCT_Station_Default {
            get {
                return ResourceManager.GetString("SetCT_Station_Default", resourceCulture);
            }
        }
        
        public static string SetCT_Template {
            get {
                return ResourceManager.GetString("SetCT_Template", resourceCulture);
            }
        }
        
        public static string SetCT_Title_Default {
            get {
                return ResourceManager.GetString("SetCT_Title_Default", resourceCulture);
            }
        }
        
        public static string SetCT_Title_Filter {
            get {
                return ResourceManager.GetString("SetCT_Title_Filter", resourceCulture);
            }
        }
        
        public static string Setup_AboutText {
            get {
                return ResourceManager.GetString("Setup_AboutText", resourceCulture);
            }
        }
        
        public static string Setup_AboutTitle {
            get {
                return ResourceManager.GetString("Setup_AboutTitle", resourceCulture);
            }
        }
        
        public static string Setup_ClockSettingError {
            get {
                return ResourceManager.GetString("Setup_ClockSettingError", resourceCulture);
            }
        }
        
        public static string Setup_ClockSettingErrorTitle {
            get {
                return ResourceManager.GetString("Setup_ClockSettingErrorTitle", resourceCulture);
            }
        }
        
        public static string Setup_LanguageChangeReset {
            get {
                return ResourceManager.GetString("Setup_LanguageChangeReset", resourceCulture);
            }
        }
        
        public static string Setup_lbl_About {
            get {
                return ResourceManager.GetString("Setup_lbl_About", resourceCulture);
            }
        }
        
        public static string Setup_lbl_AskForOperator {
            get {
                return ResourceManager.GetString("Setup_lbl_AskForOperator", resourceCulture);
            }
        }
        
        public static string Setup_lbl_AutoPrintResults {
            get {
                return ResourceManager.GetString("Setup_lbl_AutoPrintResults", resourceCulture);
            }
        }
        
        public static string Setup_lbl_Clock {
            get {
                return ResourceManager.GetString("Setup_lbl_Clock", resourceCulture);
            }
        }
        
        public static string Setup_lbl_ColorBack {
            get {
                return ResourceManager.GetString("Setup_lbl_ColorBack", resourceCulture);
            }
        }
        
        public static string Setup_lbl_ColorDefaultA {
            get {
                return ResourceManager.GetString("Setup_lbl_ColorDefaultA", resourceCulture);
            }
        }
        
        public static string Setup_lbl_ColorDefaultB {
            get {
                return ResourceManager.GetString("Setup_lbl_ColorDefaultB", resourceCulture);
            }
        }
        
        public static string Setup_lbl_ColorFore {
            get {
                return ResourceManager.GetString("Setup_lbl_ColorFore", resourceCulture);
            }
        }
        
        public static string Setup_lbl_ColorPanel {
            get {
                return ResourceManager.GetString("Setup_lbl_ColorPanel", resourceCulture);
            }
        }
        
        public static string Setup_lbl_Cursor {
            get {
                return ResourceManager.GetString("Setup_lbl_Cursor", resourceCulture);
            }
        }
        
        public static string Setup_lbl_Language {
            get {
                return ResourceManager.GetString("Setup_lbl_Language", resourceCulture);
            }
        }
        
        public static string Setup_lbl_License {
            get {
                return ResourceManager.GetString("Setup_lbl_License", resourceCulture);
            }
        }
        
        public static string Setup_lbl_MaxRationDev {
            get {
                return ResourceManager.GetString("Setup_lbl_MaxRationDev", resourceCulture);
            }
        }
        
        public static string Setup_lbl_PrinterThermal {
            get {
                return ResourceManager.GetString("Setup_lbl_PrinterThermal", resourceCulture);
            }
        }
        
        public static string Setup_lbl_PrinterUSB {
            get {
                return ResourceManager.GetString("Setup_lbl_PrinterUSB", resourceCulture);
            }
        }
        
        public static string Setup_lbl_Service {
            get {
                return ResourceManager.GetString("Setup_lbl_Service", resourceCulture);
            }
        }
        
        public static string Setup_lbl_Setup {
            get {
                return ResourceManager.GetString("Setup_lbl_Setup", resourceCulture);
            }
        }
        
        public static string Setup_lbl_Standard {
            get {
                return ResourceManager.GetString("Setup_lbl_Standard", resourceCulture);
            }
        }
        
        public static string Setup_lbl_Update {
            get {
                return ResourceManager.GetString("Setup_lbl_Update", resourceCulture);
            }
        }
        
        public static string Setup_Oper_EditOperator {
            get {
                return ResourceManager.GetString("Setup_Oper_EditOperator", resourceCulture);
            }
        }
        
        public static string Setup_Oper_FirstName {
            get {
                return ResourceManager.GetString("Setup_Oper_FirstName", resourceCulture);
            }
        }
        
        public static string Setup_Oper_LastName {
            get {
                return ResourceManager.GetString("Setup_Oper_LastName", resourceCulture);
            }
        }
        
        public static string Setup_Oper_NewOperator {
            get {
                return ResourceManager.GetString("Setup_Oper_NewOperator", resourceCulture);
            }
        }
        
        public static string Setup_ServiceModeLoginTitle {
            get {
                return ResourceManager.GetString("Setup_ServiceModeLoginTitle", resourceCulture);
            }
        }
        
        public static string Setup_ValidateTextBoxError {
            get {
                return ResourceManager.GetString("Setup_ValidateTextBoxError", resourceCulture);
            }
        }
        
        public static string Setup_ValidateTextBoxErrorTitle {
            get {
                return ResourceManager.GetString("Setup_ValidateTextBoxErrorTitle", resourceCulture);
            }
        }
        
        public static string Setup_Warning_DeleteAllItems {
            get {
                return ResourceManager.GetString("Setup_Warning_DeleteAllItems", resourceCulture);
            }
        }
        
        public static string Setup_Warning_ResetAllItems {
            get {
                return ResourceManager.GetString("Setup_Warning_ResetAllItems", resourceCulture);
            }
        }
        
        public static string Setup_WarningCurrent10A {
            get {
                return ResourceManager.GetString("Setup_WarningCurrent10A", resourceCulture);
            }
        }
        
        public static string Setup_WarningCurrentTitle {
            get {
                return ResourceManager.GetString("Setup_WarningCurrentTitle", resourceCulture);
            }
        }
        
        public static string ShowChart_ChartDeviation {
            get {
                return ResourceManager.GetString("ShowChart_ChartDeviation", resourceCulture);
            }
        }
        
        public static string ShowChart_ChartRatio {
            get {
                return ResourceManager.GetString("ShowChart_ChartRatio", resourceCulture);
            }
        }
        
        public static string ShowChart_LoadChart_DrawDeviation {
            get {
                return ResourceManager.GetString("ShowChart_LoadChart_DrawDeviation", resourceCulture);
            }
        }
        
        public static string ShowChart_LoadChart_DrawRatio {
            get {
                return ResourceManager.GetString("ShowChart_LoadChart_DrawRatio", resourceCulture);
            }
        }
        
        public static string ShowChart_LoadChart_Init {
            get {
                return ResourceManager.GetString("ShowChart_LoadChart_Init", resourceCulture);
            }
        }
        
        public static string ShowChart_LoadChart_Title {
            get {
                return ResourceManager.GetString("ShowChart_LoadChart_Title", resourceCulture);
            }
        }
        
        public static string ShowChart_SaveChart_Error {
            get {
                return ResourceManager.GetString("ShowChart_SaveChart_Error", resourceCulture);
            }
        }
        
        public static string ShowChart_SaveChart_State_Deviation {
            get {
                return ResourceManager.GetString("ShowChart_SaveChart_State_Deviation", resourceCulture);
            }
        }
        
        public static string ShowChart_SaveChart_State_Ratio {
            get {
                return ResourceManager.GetString("ShowChart_SaveChart_State_Ratio", resourceCulture);
            }
        }
        
        public static string ShowChart_SaveChart_State_Title {
            get {
                return ResourceManager.GetString("ShowChart_SaveChart_State_Title", resourceCulture);
            }
        }
        
        public static string ShowChart_SuccessSave {
            get {
                return ResourceManager.GetString("ShowChart_SuccessSave", resourceCulture);
            }
        }
        
        public static string SIPNumeric_Negative {
            get {
                return ResourceManager.GetString("SIPNumeric_Negative", resourceCulture);
            }
        }
        
        public static string SIPNumeric_NoFloat {
            get {
                return ResourceManager.GetString("SIPNumeric_NoFloat", resourceCulture);
            }
        }
        
        public static string SIPNumeric_NoInt {
            get {
                return ResourceManager.GetString("SIPNumeric_NoInt", resourceCulture);
            }
        }
        
        public static string SIPNumeric_OutOfRangeError {
            get {
                return ResourceManager.GetString("SIPNumeric_OutOfRangeError", resourceCulture);
            }
        }
        
        public static string SIPNumeric_Positive {
            get {
                return ResourceManager.GetString("SIPNumeric_Positive", resourceCulture);
            }
        }
        
        public static string SIPNumeric_PositiveNegativeError {
            get {
                return ResourceManager.GetString("SIPNumeric_PositiveNegativeError", resourceCulture);
            }
        }
        
        public static string Status_Caution {
            get {
                return ResourceManager.GetString("Status_Caution", resourceCulture);
            }
        }
        
        public static string Status_Error {
            get {
                return ResourceManager.GetString("Status_Error", resourceCulture);
            }
        }
        
        public static string Status_OK {
            get {
                return ResourceManager.GetString("Status_OK", resourceCulture);
            }
        }
        
        public static string Status_PleaseConfirm {
            get {
                return ResourceManager.GetString("Status_PleaseConfirm", resourceCulture);
            }
        }
        
        public static string Status_PleaseWait {
            get {
                return ResourceManager.GetString("Status_PleaseWait", resourceCulture);
            }
        }
        
        public static string Status_Warning {
            get {
                return ResourceManager.GetString("Status_Warning", resourceCulture);
            }
        }
        
        public static string Status_Warning_Temp {
            get {
                return ResourceManager.GetString("Status_Warning_Temp", resourceCulture);
            }
        }
        
        public static string SystemCheck_NoValidBaseBoard {
            get {
                return ResourceManager.GetString("SystemCheck_NoValidBaseBoard", resourceCulture);
            }
        }
        
        public static string TapChangerSelection_ExtTap {
            get {
                return ResourceManager.GetString("TapChangerSelection_ExtTap", resourceCulture);
            }
        }
        
        public static string TapChangerSelection_Title {
            get {
                return ResourceManager.GetString("TapChangerSelection_Title", resourceCulture);
            }
        }
        
        public static string TapChangerSetup_Title {
            get {
                return ResourceManager.GetString("TapChangerSetup_Title", resourceCulture);
            }
        }
        
        public static string TapChangerWaiter_Title {
            get {
                return ResourceManager.GetString("TapChangerWaiter_Title", resourceCulture);
            }
        }
        
        public static string TapChangerWaiter_WaitingTrigger {
            get {
                return ResourceManager.GetString("TapChangerWaiter_WaitingTrigger", resourceCulture);
            }
        }
        
        public static string TapsView_LblInom {
            get {
                return ResourceManager.GetString("TapsView_LblInom", resourceCulture);
            }
        }
        
        public static string TapsView_LblRnom {
            get {
                return ResourceManager.GetString("TapsView_LblRnom", resourceCulture);
            }
        }
        
        public static string TapsView_LblStep {
            get {
                return ResourceManager.GetString("TapsView_LblStep", resourceCulture);
            }
        }
        
        public static string TapsView_LblStepDirection {
            get {
                return ResourceManager.GetString("TapsView_LblStepDirection", resourceCulture);
            }
        }
        
        public static string TapsView_LblUnom {
            get {
                return ResourceManager.GetString("TapsView_LblUnom", resourceCulture);
            }
        }
        
        public static string TapsView_RefTap {
            get {
                return ResourceManager.GetString("TapsView_RefTap", resourceCulture);
            }
        }
        
        public static string TapsView_StepDirection_Down {
            get {
                return ResourceManager.GetString("TapsView_StepDirection_Down", resourceCulture);
            }
        }
        
        public static string TapsView_StepDirection_Up {
            get {
                return ResourceManager.GetString("TapsView_StepDirection_Up", resourceCulture);
            }
        }
        
        public static string TapsView_StepVoltageTitle {
            get {
                return ResourceManager.GetString("TapsView_StepVoltageTitle", resourceCulture);
            }
        }
        
        public static string TapsView_TapDescription {
            get {
                return ResourceManager.GetString("TapsView_TapDescription", resourceCulture);
            }
        }
        
        public static string TapsView_Taps {
            get {
                return ResourceManager.GetString("TapsView_Taps", resourceCulture);
            }
        }
        
        public static string TapsView_TitleForm {
            get {
                return ResourceManager.GetString("TapsView_TitleForm", resourceCulture);
            }
        }
        
        public static string TransformerInfo_Archive {
            get {
                return ResourceManager.GetString("TransformerInfo_Archive", resourceCulture);
            }
        }
        
        public static string TransformerInfo_NamePlateLocation {
            get {
                return ResourceManager.GetString("TransformerInfo_NamePlateLocation", resourceCulture);
            }
        }
        
        public static string TransformerInfo_NamePlateManufact {
            get {
                return ResourceManager.GetString("TransformerInfo_NamePlateManufact", resourceCulture);
            }
        }
        
        public static string TransformerInfo_NamePlateName {
            get {
                return ResourceManager.GetString("TransformerInfo_NamePlateName", resourceCulture);
            }
        }
        
        public static string TransformerInfo_NamePlateOperator {
            get {
                return ResourceManager.GetString("TransformerInfo_NamePlateOperator", resourceCulture);
            }
        }
        
        public static string TransformerInfo_NamePlateRemarks {
            get {
                return ResourceManager.GetString("TransformerInfo_NamePlateRemarks", resourceCulture);
            }
        }
        
        public static string TransformerInfo_NamePlateSN {
            get {
                return ResourceManager.GetString("TransformerInfo_NamePlateSN", resourceCulture);
            }
        }
        
        public static string TransformerInfo_NamePlateType {
            get {
                return ResourceManager.GetString("TransformerInfo_NamePlateType", resourceCulture);
            }
        }
        
        public static string TransformerInfo_Secondary {
            get {
                return ResourceManager.GetString("TransformerInfo_Secondary", resourceCulture);
            }
        }
        
        public static string TransformerInfo_TitActResults {
            get {
                return ResourceManager.GetString("TransformerInfo_TitActResults", resourceCulture);
            }
        }
        
        public static string TransformerInfo_TitDate {
            get {
                return ResourceManager.GetString("TransformerInfo_TitDate", resourceCulture);
            }
        }
        
        public static string TransformerInfo_TitGeneral {
            get {
                return ResourceManager.GetString("TransformerInfo_TitGeneral", resourceCulture);
            }
        }
        
        public static string TransformerInfo_TitNamePlate {
            get {
                return ResourceManager.GetString("TransformerInfo_TitNamePlate", resourceCulture);
            }
        }
        
        public static string TransformerInfo_TitRatedTR {
            get {
                return ResourceManager.GetString("TransformerInfo_TitRatedTR", resourceCulture);
            }
        }
        
        public static string TransformerInfo_TitRatedVolt {
            get {
                return ResourceManager.GetString("TransformerInfo_TitRatedVolt", resourceCulture);
            }
        }
        
        public static string TransformerInfo_TitResults {
            get {
                return ResourceManager.GetString("TransformerInfo_TitResults", resourceCulture);
            }
        }
        
        public static string TransformerInfo_TitVectorGroup {
            get {
                return ResourceManager.GetString("TransformerInfo_TitVectorGroup", resourceCulture);
            }
        }
        
        public static string TransformerView_ChangedProfile {
            get {
                return ResourceManager.GetString("TransformerView_ChangedProfile", resourceCulture);
            }
        }
        
        public static string TransformerView_Clone_Msg {
            get {
                return ResourceManager.GetString("TransformerView_Clone_Msg", resourceCulture);
            }
        }
        
        public static string TransformerView_Clone_Name {
            get {
                return ResourceManager.GetString("TransformerView_Clone_Name", resourceCulture);
            }
        }
        
        public static string TransformerView_Clone_Save_Msg {
            get {
                return ResourceManager.GetString("TransformerView_Clone_Save_Msg", resourceCulture);
            }
        }
        
        public static string TransformerView_Clone_Save_Title {
            get {
                return ResourceManager.GetString("TransformerView_Clone_Save_Title", resourceCulture);
            }
        }
        
        public static string TransformerView_Clone_SN {
            get {
                return ResourceManager.GetString("TransformerView_Clone_SN", resourceCulture);
            }
        }
        
        public static string TransformerView_Clone_Title {
            get {
                return ResourceManager.GetString("TransformerView_Clone_Title", resourceCulture);
            }
        }
        
        public static string TransformerView_Edit_Msg {
            get {
                return ResourceManager.GetString("TransformerView_Edit_Msg", resourceCulture);
            }
        }
        
        public static string TransformerView_Edit_Title {
            get {
                return ResourceManager.GetString("TransformerView_Edit_Title", resourceCulture);
            }
        }
        
        public static string TransformerView_Load_CreateResults {
            get {
                return ResourceManager.GetString("TransformerView_Load_CreateResults", resourceCulture);
            }
        }
        
        public static string TransformerView_Load_LoadResults {
            get {
                return ResourceManager.GetString("TransformerView_Load_LoadResults", resourceCulture);
            }
        }
        
        public static string TransformerView_Load_Title {
            get {
                return ResourceManager.GetString("TransformerView_Load_Title", resourceCulture);
            }
        }
        
        public static string TransformerView_Loading_Init {
            get {
                return ResourceManager.GetString("TransformerView_Loading_Init", resourceCulture);
            }
        }
        
        public static string TransformerView_Loading_Title {
            get {
                return ResourceManager.GetString("TransformerView_Loading_Title", resourceCulture);
            }
        }
        
        public static string TransformerView_Title {
            get {
                return ResourceManager.GetString("TransformerView_Title", resourceCulture);
            }
        }
        
        public static string TransformerViewSetting_MaxRatioDev {
            get {
                return ResourceManager.GetString("TransformerViewSetting_MaxRatioDev", resourceCulture);
            }
        }
        
        public static string TransformerViewSetting_MaxRatioDevAbb {
            get {
                return ResourceManager.GetString("TransformerViewSetting_MaxRatioDevAbb", resourceCulture);
            }
        }
        
        public static string TransformerViewSetting_NiceCurve {
            get {
                return ResourceManager.GetString("TransformerViewSetting_NiceCurve", resourceCulture);
            }
        }
        
        public static string TransformerViewSetting_Standard {
            get {
                return ResourceManager.GetString("TransformerViewSetting_Standard", resourceCulture);
            }
        }
        
        public static string TransformerViewSetup_ShowTR {
            get {
                return ResourceManager.GetString("TransformerViewSetup_ShowTR", resourceCulture);
            }
        }
        
        public static string TransformerViewSetup_TRRated {
            get {
                return ResourceManager.GetString("TransformerViewSetup_TRRated", resourceCulture);
            }
        }
        
        public static string TransformerWinding_Tertiary {
            get {
                return ResourceManager.GetString("TransformerWinding_Tertiary", resourceCulture);
            }
        }
        
        public static string USBKey_Error {
            get {
                return ResourceManager.GetString("USBKey_Error", resourceCulture);
            }
        }
        
        public static string USBKey_NotAvaiable {
            get {
                return ResourceManager.GetString("USBKey_NotAvaiable", resourceCulture);
            }
        }
        
        public static string USBKey_SaveSuccess {
            get {
                return ResourceManager.GetString("USBKey_SaveSuccess", resourceCulture);
            }
        }
        
        public static string USBKey_WriteError {
            get {
                return ResourceManager.GetString("USBKey_WriteError", resourceCulture);
            }
        }
        
        public static string VoltageChanger_ResultClearWarning {
            get {
                return ResourceManager.GetString("VoltageChanger_ResultClearWarning", resourceCulture);
            }
        }
    }
}
