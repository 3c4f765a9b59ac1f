namespace Peldetix.Firmware.WR50 {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    // Texte, die nur ResWR.MainRes hat, kommen über die Basisklasse
    internal class MainRes : Peldetix.Firmware.WR50.ResWR.MainRes {
        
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Peldetix.Firmware.WR50.MainRes", typeof(MainRes).Assembly);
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
        
        internal static string AddLic_10AWarningOff {
            get {
                return ResourceManager.GetString("AddLic_10AWarningOff", resourceCulture);
            }
        }
        
        internal static string AddLic_10AWarningOn {
            get {
                return ResourceManager.GetString("AddLic_10AWarningOn", resourceCulture);
            }
        }
        
        internal static string AddLic_ChangedTo1Channel {
            get {
                return ResourceManager.GetString("AddLic_ChangedTo1Channel", resourceCulture);
            }
        }
        
        internal static string AddLic_ChangedTo2Channel {
            get {
                return ResourceManager.GetString("AddLic_ChangedTo2Channel", resourceCulture);
            }
        }
        
        internal static string AddLic_ChangedTo3Channel {
            get {
                return ResourceManager.GetString("AddLic_ChangedTo3Channel", resourceCulture);
            }
        }
        
        internal static string AddLic_CommandClear {
            get {
                return ResourceManager.GetString("AddLic_CommandClear", resourceCulture);
            }
        }
        
        internal static string AddLic_CommandDelete {
            get {
                return ResourceManager.GetString("AddLic_CommandDelete", resourceCulture);
            }
        }
        
        internal static string AddLic_DesktopComputerConnectionDisabled {
            get {
                return ResourceManager.GetString("AddLic_DesktopComputerConnectionDisabled", resourceCulture);
            }
        }
        
        internal static string AddLic_DesktopComputerConnectionEnabled {
            get {
                return ResourceManager.GetString("AddLic_DesktopComputerConnectionEnabled", resourceCulture);
            }
        }
        
        internal static string AddLic_ExtRange2A {
            get {
                return ResourceManager.GetString("AddLic_ExtRange2A", resourceCulture);
            }
        }
        
        internal static string AddLic_ExtRange5A {
            get {
                return ResourceManager.GetString("AddLic_ExtRange5A", resourceCulture);
            }
        }
        
        internal static string AddLic_FullLicensActivated {
            get {
                return ResourceManager.GetString("AddLic_FullLicensActivated", resourceCulture);
            }
        }
        
        internal static string AddLic_InvalidKey {
            get {
                return ResourceManager.GetString("AddLic_InvalidKey", resourceCulture);
            }
        }
        
        internal static string AddLic_KeyAlreadyUsed {
            get {
                return ResourceManager.GetString("AddLic_KeyAlreadyUsed", resourceCulture);
            }
        }
        
        internal static string AddLic_LicenseExtended {
            get {
                return ResourceManager.GetString("AddLic_LicenseExtended", resourceCulture);
            }
        }
        
        internal static string AddLic_OptionNotAvailable {
            get {
                return ResourceManager.GetString("AddLic_OptionNotAvailable", resourceCulture);
            }
        }
        
        internal static string AddLic_ResetAllCodes {
            get {
                return ResourceManager.GetString("AddLic_ResetAllCodes", resourceCulture);
            }
        }
        
        internal static string Config_MeasurementCorrectionValue {
            get {
                return ResourceManager.GetString("Config_MeasurementCorrectionValue", resourceCulture);
            }
        }
        
        internal static string Config_TempCorrAl {
            get {
                return ResourceManager.GetString("Config_TempCorrAl", resourceCulture);
            }
        }
        
        internal static string Config_TempCorrCu {
            get {
                return ResourceManager.GetString("Config_TempCorrCu", resourceCulture);
            }
        }
        
        internal static string Config_TempCorrOff {
            get {
                return ResourceManager.GetString("Config_TempCorrOff", resourceCulture);
            }
        }
        
        internal static string Config_TempCorrOn {
            get {
                return ResourceManager.GetString("Config_TempCorrOn", resourceCulture);
            }
        }
        
        internal static string Config_TempCorrT1 {
            get {
                return ResourceManager.GetString("Config_TempCorrT1", resourceCulture);
            }
        }
        
        internal static string Config_TempCorrT2 {
            get {
                return ResourceManager.GetString("Config_TempCorrT2", resourceCulture);
            }
        }
        
        internal static string Config_TempCorrT3 {
            get {
                return ResourceManager.GetString("Config_TempCorrT3", resourceCulture);
            }
        }
        
        internal static string Config_TempCorrTExt {
            get {
                return ResourceManager.GetString("Config_TempCorrTExt", resourceCulture);
            }
        }
        
        internal static string Config_TempCorrValueFormat {
            get {
                return ResourceManager.GetString("Config_TempCorrValueFormat", resourceCulture);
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
        
        internal static string FirmwareUpdate_CleanUpdateDirectory {
            get {
                return ResourceManager.GetString("FirmwareUpdate_CleanUpdateDirectory", resourceCulture);
            }
        }
        
        internal static string FirmwareUpdate_ConnectUSBKey {
            get {
                return ResourceManager.GetString("FirmwareUpdate_ConnectUSBKey", resourceCulture);
            }
        }
        
        internal static string FirmwareUpdate_ConnectUSBKeyTitle {
            get {
                return ResourceManager.GetString("FirmwareUpdate_ConnectUSBKeyTitle", resourceCulture);
            }
        }
        
        internal static string FirmwareUpdate_CopyUpdateFile {
            get {
                return ResourceManager.GetString("FirmwareUpdate_CopyUpdateFile", resourceCulture);
            }
        }
        
        internal static string FirmwareUpdate_DirectoryError {
            get {
                return ResourceManager.GetString("FirmwareUpdate_DirectoryError", resourceCulture);
            }
        }
        
        internal static string FirmwareUpdate_ErrorTitle {
            get {
                return ResourceManager.GetString("FirmwareUpdate_ErrorTitle", resourceCulture);
            }
        }
        
        internal static string FirmwareUpdate_ExtractFiles {
            get {
                return ResourceManager.GetString("FirmwareUpdate_ExtractFiles", resourceCulture);
            }
        }
        
        internal static string FirmwareUpdate_FileCopyError {
            get {
                return ResourceManager.GetString("FirmwareUpdate_FileCopyError", resourceCulture);
            }
        }
        
        internal static string FirmwareUpdate_FileDeleteError {
            get {
                return ResourceManager.GetString("FirmwareUpdate_FileDeleteError", resourceCulture);
            }
        }
        
        internal static string FirmwareUpdate_FileExtractError {
            get {
                return ResourceManager.GetString("FirmwareUpdate_FileExtractError", resourceCulture);
            }
        }
        
        internal static string FirmwareUpdate_InstallLoader {
            get {
                return ResourceManager.GetString("FirmwareUpdate_InstallLoader", resourceCulture);
            }
        }
        
        internal static string FirmwareUpdate_LoaderInstallError {
            get {
                return ResourceManager.GetString("FirmwareUpdate_LoaderInstallError", resourceCulture);
            }
        }
        
        internal static string FirmwareUpdate_LoaderRegisterError {
            get {
                return ResourceManager.GetString("FirmwareUpdate_LoaderRegisterError", resourceCulture);
            }
        }
        
        internal static string FirmwareUpdate_NoUpdateFound {
            get {
                return ResourceManager.GetString("FirmwareUpdate_NoUpdateFound", resourceCulture);
            }
        }
        
        internal static string FirmwareUpdate_NoUpdateFoundTitle {
            get {
                return ResourceManager.GetString("FirmwareUpdate_NoUpdateFoundTitle", resourceCulture);
            }
        }
        
        internal static string FirmwareUpdate_RebootSystem {
            get {
                return ResourceManager.GetString("FirmwareUpdate_RebootSystem", resourceCulture);
            }
        }
        
        internal static string FirmwareUpdate_UpdateValidateError {
            get {
                return ResourceManager.GetString("FirmwareUpdate_UpdateValidateError", resourceCulture);
            }
        }
        
        internal static string FirmwareUpdate_USBKeyAccessError {
            get {
                return ResourceManager.GetString("FirmwareUpdate_USBKeyAccessError", resourceCulture);
            }
        }
        
        internal static string FirmwareUpdate_WrongPlatform {
            get {
                return ResourceManager.GetString("FirmwareUpdate_WrongPlatform", resourceCulture);
            }
        }
        
        internal static string FirmwareUpdate_ZipFileDeleteError {
            get {
                return ResourceManager.GetString("FirmwareUpdate_ZipFileDeleteError", resourceCulture);
            }
        }
        
        internal static string Hrt_Analysis {
            get {
                return ResourceManager.GetString("Hrt_Analysis", resourceCulture);
            }
        }
        
        internal static string Hrt_Analyze {
            get {
                return ResourceManager.GetString("Hrt_Analyze", resourceCulture);
            }
        }
        
        internal static string Hrt_Correction {
            get {
                return ResourceManager.GetString("Hrt_Correction", resourceCulture);
            }
        }
        
        internal static string HRT_Form_btnAnalyze_Text {
            get {
                return ResourceManager.GetString("HRT_Form_btnAnalyze_Text", resourceCulture);
            }
        }
        
        internal static string HRT_Form_btnOK_Text {
            get {
                return ResourceManager.GetString("HRT_Form_btnOK_Text", resourceCulture);
            }
        }
        
        internal static string HRT_Form_btnPrint_Text {
            get {
                return ResourceManager.GetString("HRT_Form_btnPrint_Text", resourceCulture);
            }
        }
        
        internal static string HRT_Form_btnSaveUSB_Text {
            get {
                return ResourceManager.GetString("HRT_Form_btnSaveUSB_Text", resourceCulture);
            }
        }
        
        internal static string HRT_Form_lblAnalysis_Text {
            get {
                return ResourceManager.GetString("HRT_Form_lblAnalysis_Text", resourceCulture);
            }
        }
        
        internal static string HRT_Form_lblHrtTitle_Text {
            get {
                return ResourceManager.GetString("HRT_Form_lblHrtTitle_Text", resourceCulture);
            }
        }
        
        internal static string HRT_Form_lblSplash_Text {
            get {
                return ResourceManager.GetString("HRT_Form_lblSplash_Text", resourceCulture);
            }
        }
        
        internal static string HRT_Form_lblWait_Text {
            get {
                return ResourceManager.GetString("HRT_Form_lblWait_Text", resourceCulture);
            }
        }
        
        internal static string Hrt_HRTApproximation {
            get {
                return ResourceManager.GetString("Hrt_HRTApproximation", resourceCulture);
            }
        }
        
        internal static string Hrt_NoDetails {
            get {
                return ResourceManager.GetString("Hrt_NoDetails", resourceCulture);
            }
        }
        
        internal static string Hrt_NoDetailsTitle {
            get {
                return ResourceManager.GetString("Hrt_NoDetailsTitle", resourceCulture);
            }
        }
        
        internal static string Hrt_NoResultsFound {
            get {
                return ResourceManager.GetString("Hrt_NoResultsFound", resourceCulture);
            }
        }
        
        internal static string Hrt_NoSolutionFound {
            get {
                return ResourceManager.GetString("Hrt_NoSolutionFound", resourceCulture);
            }
        }
        
        internal static string Hrt_Printing {
            get {
                return ResourceManager.GetString("Hrt_Printing", resourceCulture);
            }
        }
        
        internal static string Hrt_RFormat {
            get {
                return ResourceManager.GetString("Hrt_RFormat", resourceCulture);
            }
        }
        
        internal static string Hrt_TFormat1 {
            get {
                return ResourceManager.GetString("Hrt_TFormat1", resourceCulture);
            }
        }
        
        internal static string Hrt_TFormat2 {
            get {
                return ResourceManager.GetString("Hrt_TFormat2", resourceCulture);
            }
        }
        
        internal static string HRTSetup_Form_btnAnalyse_Text {
            get {
                return ResourceManager.GetString("HRTSetup_Form_btnAnalyse_Text", resourceCulture);
            }
        }
        
        internal static string HRTSetup_Form_btnClearApprox_Text {
            get {
                return ResourceManager.GetString("HRTSetup_Form_btnClearApprox_Text", resourceCulture);
            }
        }
        
        internal static string HRTSetup_Form_btnOK_Text {
            get {
                return ResourceManager.GetString("HRTSetup_Form_btnOK_Text", resourceCulture);
            }
        }
        
        internal static string HRTSetup_Form_ckbAktivateTx_Text {
            get {
                return ResourceManager.GetString("HRTSetup_Form_ckbAktivateTx_Text", resourceCulture);
            }
        }
        
        internal static string HRTSetup_Form_ckbShowInfo_Text {
            get {
                return ResourceManager.GetString("HRTSetup_Form_ckbShowInfo_Text", resourceCulture);
            }
        }
        
        internal static string HRTSetup_Form_lblModel_Text {
            get {
                return ResourceManager.GetString("HRTSetup_Form_lblModel_Text", resourceCulture);
            }
        }
        
        internal static string HRTSetup_Form_lblR1_Text {
            get {
                return ResourceManager.GetString("HRTSetup_Form_lblR1_Text", resourceCulture);
            }
        }
        
        internal static string HRTSetup_Form_lblR2_Text {
            get {
                return ResourceManager.GetString("HRTSetup_Form_lblR2_Text", resourceCulture);
            }
        }
        
        internal static string HRTSetup_Form_lblR3_Text {
            get {
                return ResourceManager.GetString("HRTSetup_Form_lblR3_Text", resourceCulture);
            }
        }
        
        internal static string HRTSetup_Form_lblRcold_Text {
            get {
                return ResourceManager.GetString("HRTSetup_Form_lblRcold_Text", resourceCulture);
            }
        }
        
        internal static string HRTSetup_Form_lblText1_Text {
            get {
                return ResourceManager.GetString("HRTSetup_Form_lblText1_Text", resourceCulture);
            }
        }
        
        internal static string HRTSetup_Form_lblTk_Text {
            get {
                return ResourceManager.GetString("HRTSetup_Form_lblTk_Text", resourceCulture);
            }
        }
        
        internal static string HRTSetup_Form_lblTref_Text {
            get {
                return ResourceManager.GetString("HRTSetup_Form_lblTref_Text", resourceCulture);
            }
        }
        
        internal static string HRTSetup_Form_rdbAl_Text {
            get {
                return ResourceManager.GetString("HRTSetup_Form_rdbAl_Text", resourceCulture);
            }
        }
        
        internal static string HRTSetup_Form_rdbCu_Text {
            get {
                return ResourceManager.GetString("HRTSetup_Form_rdbCu_Text", resourceCulture);
            }
        }
        
        internal static string HRTSetup_Form_tabPage1_Text {
            get {
                return ResourceManager.GetString("HRTSetup_Form_tabPage1_Text", resourceCulture);
            }
        }
        
        internal static string HRTSetup_Form_tabPage2_Text {
            get {
                return ResourceManager.GetString("HRTSetup_Form_tabPage2_Text", resourceCulture);
            }
        }
        
        internal static string HRTSetup_Form_this_Text {
            get {
                return ResourceManager.GetString("HRTSetup_Form_this_Text", resourceCulture);
            }
        }
        
        internal static string HRTSetup_Form_txtFormula_Text {
            get {
                return ResourceManager.GetString("HRTSetup_Form_txtFormula_Text", resourceCulture);
            }
        }
        
        internal static string HrtSetup_FormulaDefault {
            get {
                return ResourceManager.GetString("HrtSetup_FormulaDefault", resourceCulture);
            }
        }
        
        internal static string HrtSetup_FormulaExp {
            get {
                return ResourceManager.GetString("HrtSetup_FormulaExp", resourceCulture);
            }
        }
        
        internal static string HrtSetup_FormulaLinear {
            get {
                return ResourceManager.GetString("HrtSetup_FormulaLinear", resourceCulture);
            }
        }
        
        internal static string HrtSetup_InvalidValue {
            get {
                return ResourceManager.GetString("HrtSetup_InvalidValue", resourceCulture);
            }
        }
        
        internal static string HrtSetup_InvalidValueTitle {
            get {
                return ResourceManager.GetString("HrtSetup_InvalidValueTitle", resourceCulture);
            }
        }
        
        internal static string HrtSetup_ModelExp {
            get {
                return ResourceManager.GetString("HrtSetup_ModelExp", resourceCulture);
            }
        }
        
        internal static string HrtSetup_ModelLinear {
            get {
                return ResourceManager.GetString("HrtSetup_ModelLinear", resourceCulture);
            }
        }
        
        internal static string HrtSetup_TkAl {
            get {
                return ResourceManager.GetString("HrtSetup_TkAl", resourceCulture);
            }
        }
        
        internal static string HrtSetup_TkCu {
            get {
                return ResourceManager.GetString("HrtSetup_TkCu", resourceCulture);
            }
        }
        
        internal static string LicMgr_DaysRemaining {
            get {
                return ResourceManager.GetString("LicMgr_DaysRemaining", resourceCulture);
            }
        }
        
        internal static string LicMgr_Expired {
            get {
                return ResourceManager.GetString("LicMgr_Expired", resourceCulture);
            }
        }
        
        internal static string LicMgr_FullLicense {
            get {
                return ResourceManager.GetString("LicMgr_FullLicense", resourceCulture);
            }
        }
        
        internal static string LicMgr_SerialNumber {
            get {
                return ResourceManager.GetString("LicMgr_SerialNumber", resourceCulture);
            }
        }
        
        internal static string Main_CommandStore {
            get {
                return ResourceManager.GetString("Main_CommandStore", resourceCulture);
            }
        }
        
        internal static string Main_CommandTimer {
            get {
                return ResourceManager.GetString("Main_CommandTimer", resourceCulture);
            }
        }
        
        internal static string Main_ConfigurationChanged {
            get {
                return ResourceManager.GetString("Main_ConfigurationChanged", resourceCulture);
            }
        }
        
        internal static string Main_EmergencyPressed {
            get {
                return ResourceManager.GetString("Main_EmergencyPressed", resourceCulture);
            }
        }
        
        internal static string Main_IntervalMeasurementStopConfirmation {
            get {
                return ResourceManager.GetString("Main_IntervalMeasurementStopConfirmation", resourceCulture);
            }
        }
        
        internal static string Main_IntervalMeasurementStopConfirmationTitle {
            get {
                return ResourceManager.GetString("Main_IntervalMeasurementStopConfirmationTitle", resourceCulture);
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
        
        internal static string Main_ModeContinuous {
            get {
                return ResourceManager.GetString("Main_ModeContinuous", resourceCulture);
            }
        }
        
        internal static string Main_ModeInterval {
            get {
                return ResourceManager.GetString("Main_ModeInterval", resourceCulture);
            }
        }
        
        internal static string Main_ModeSingle {
            get {
                return ResourceManager.GetString("Main_ModeSingle", resourceCulture);
            }
        }
        
        internal static string Main_NoValidLicense {
            get {
                return ResourceManager.GetString("Main_NoValidLicense", resourceCulture);
            }
        }
        
        internal static string Main_NumberOfUChannelsChanged {
            get {
                return ResourceManager.GetString("Main_NumberOfUChannelsChanged", resourceCulture);
            }
        }
        
        internal static string Main_PowerSupplyIsTooHot {
            get {
                return ResourceManager.GetString("Main_PowerSupplyIsTooHot", resourceCulture);
            }
        }
        
        internal static string Main_ProtectCircuitActivated {
            get {
                return ResourceManager.GetString("Main_ProtectCircuitActivated", resourceCulture);
            }
        }
        
        internal static string Main_RangeFormat {
            get {
                return ResourceManager.GetString("Main_RangeFormat", resourceCulture);
            }
        }
        
        internal static string Main_RangeFormat10mA {
            get {
                return ResourceManager.GetString("Main_RangeFormat10mA", resourceCulture);
            }
        }
        
        internal static string Main_StatusBarCommunicationError {
            get {
                return ResourceManager.GetString("Main_StatusBarCommunicationError", resourceCulture);
            }
        }
        
        internal static string Main_StatusCharge {
            get {
                return ResourceManager.GetString("Main_StatusCharge", resourceCulture);
            }
        }
        
        internal static string Main_StatusDischarge {
            get {
                return ResourceManager.GetString("Main_StatusDischarge", resourceCulture);
            }
        }
        
        internal static string Main_StatusEmergency {
            get {
                return ResourceManager.GetString("Main_StatusEmergency", resourceCulture);
            }
        }
        
        internal static string Main_StatusHot {
            get {
                return ResourceManager.GetString("Main_StatusHot", resourceCulture);
            }
        }
        
        internal static string Main_StatusInit {
            get {
                return ResourceManager.GetString("Main_StatusInit", resourceCulture);
            }
        }
        
        internal static string Main_StatusOff {
            get {
                return ResourceManager.GetString("Main_StatusOff", resourceCulture);
            }
        }
        
        internal static string Main_StatusOn {
            get {
                return ResourceManager.GetString("Main_StatusOn", resourceCulture);
            }
        }
        
        internal static string Main_StatusProtect {
            get {
                return ResourceManager.GetString("Main_StatusProtect", resourceCulture);
            }
        }
        
        internal static string Main_StatusSafe {
            get {
                return ResourceManager.GetString("Main_StatusSafe", resourceCulture);
            }
        }
        
        internal static string Main_StatusUnknown {
            get {
                return ResourceManager.GetString("Main_StatusUnknown", resourceCulture);
            }
        }
        
        internal static string Main_StatusUnsafe {
            get {
                return ResourceManager.GetString("Main_StatusUnsafe", resourceCulture);
            }
        }
        
        internal static string Main_StatusWarning {
            get {
                return ResourceManager.GetString("Main_StatusWarning", resourceCulture);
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
        
        internal static string Result_DetailColumnI {
            get {
                return ResourceManager.GetString("Result_DetailColumnI", resourceCulture);
            }
        }
        
        internal static string Result_DetailColumnR1 {
            get {
                return ResourceManager.GetString("Result_DetailColumnR1", resourceCulture);
            }
        }
        
        internal static string Result_DetailColumnR2 {
            get {
                return ResourceManager.GetString("Result_DetailColumnR2", resourceCulture);
            }
        }
        
        internal static string Result_DetailColumnR3 {
            get {
                return ResourceManager.GetString("Result_DetailColumnR3", resourceCulture);
            }
        }
        
        internal static string Result_DetailColumnT1 {
            get {
                return ResourceManager.GetString("Result_DetailColumnT1", resourceCulture);
            }
        }
        
        internal static string Result_DetailColumnT2 {
            get {
                return ResourceManager.GetString("Result_DetailColumnT2", resourceCulture);
            }
        }
        
        internal static string Result_DetailColumnT3 {
            get {
                return ResourceManager.GetString("Result_DetailColumnT3", resourceCulture);
            }
        }
        
        internal static string Result_DetailColumnTime {
            get {
                return ResourceManager.GetString("Result_DetailColumnTime", resourceCulture);
            }
        }
        
        internal static string Result_HeaderColumnDate {
            get {
                return ResourceManager.GetString("Result_HeaderColumnDate", resourceCulture);
            }
        }
        
        internal static string Result_HeaderColumnMode {
            get {
                return ResourceManager.GetString("Result_HeaderColumnMode", resourceCulture);
            }
        }
        
        internal static string Result_HeaderColumnR1 {
            get {
                return ResourceManager.GetString("Result_HeaderColumnR1", resourceCulture);
            }
        }
        
        internal static string Result_HeaderColumnR2 {
            get {
                return ResourceManager.GetString("Result_HeaderColumnR2", resourceCulture);
            }
        }
        
        internal static string Result_HeaderColumnR3 {
            get {
                return ResourceManager.GetString("Result_HeaderColumnR3", resourceCulture);
            }
        }
        
        internal static string Result_HeaderColumnRange {
            get {
                return ResourceManager.GetString("Result_HeaderColumnRange", resourceCulture);
            }
        }
        
        internal static string Result_HeaderColumnSN {
            get {
                return ResourceManager.GetString("Result_HeaderColumnSN", resourceCulture);
            }
        }
        
        internal static string Result_HeaderColumnTCCoeff {
            get {
                return ResourceManager.GetString("Result_HeaderColumnTCCoeff", resourceCulture);
            }
        }
        
        internal static string Result_HeaderColumnTCRef {
            get {
                return ResourceManager.GetString("Result_HeaderColumnTCRef", resourceCulture);
            }
        }
        
        internal static string Result_HeaderColumnTCT1 {
            get {
                return ResourceManager.GetString("Result_HeaderColumnTCT1", resourceCulture);
            }
        }
        
        internal static string Result_HeaderColumnTCT2 {
            get {
                return ResourceManager.GetString("Result_HeaderColumnTCT2", resourceCulture);
            }
        }
        
        internal static string Result_HeaderColumnTCT3 {
            get {
                return ResourceManager.GetString("Result_HeaderColumnTCT3", resourceCulture);
            }
        }
        
        internal static string Result_HeaderColumnTCTExt {
            get {
                return ResourceManager.GetString("Result_HeaderColumnTCTExt", resourceCulture);
            }
        }
        
        internal static string Result_HeaderColumnTCTExtValue {
            get {
                return ResourceManager.GetString("Result_HeaderColumnTCTExtValue", resourceCulture);
            }
        }
        
        internal static string Result_HeaderColumnTime {
            get {
                return ResourceManager.GetString("Result_HeaderColumnTime", resourceCulture);
            }
        }
        
        internal static string Result_InvalidDatabaseFile {
            get {
                return ResourceManager.GetString("Result_InvalidDatabaseFile", resourceCulture);
            }
        }
        
        internal static string Result_LoadingDatabaseStatusInfo {
            get {
                return ResourceManager.GetString("Result_LoadingDatabaseStatusInfo", resourceCulture);
            }
        }
        
        internal static string Result_NoDataAvailable {
            get {
                return ResourceManager.GetString("Result_NoDataAvailable", resourceCulture);
            }
        }
        
        internal static string Result_NoDetailsAvailable {
            get {
                return ResourceManager.GetString("Result_NoDetailsAvailable", resourceCulture);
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
        
        internal static string Setup_ServiceModeLoginTitle {
            get {
                return ResourceManager.GetString("Setup_ServiceModeLoginTitle", resourceCulture);
            }
        }
        
        internal static string Setup_UserCurrent_Cancel {
            get {
                return ResourceManager.GetString("Setup_UserCurrent_Cancel", resourceCulture);
            }
        }
        
        internal static string Setup_UserCurrent_OK {
            get {
                return ResourceManager.GetString("Setup_UserCurrent_OK", resourceCulture);
            }
        }
        
        internal static string Setup_UserCurrentTitle {
            get {
                return ResourceManager.GetString("Setup_UserCurrentTitle", resourceCulture);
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
        
        internal static string SystemCheck_ActiveSyncSetError {
            get {
                return ResourceManager.GetString("SystemCheck_ActiveSyncSetError", resourceCulture);
            }
        }
        
        internal static string SystemCheck_ActiveSyncSetErrorTitle {
            get {
                return ResourceManager.GetString("SystemCheck_ActiveSyncSetErrorTitle", resourceCulture);
            }
        }
        
        internal static string SystemCheck_DigitalIOSetError {
            get {
                return ResourceManager.GetString("SystemCheck_DigitalIOSetError", resourceCulture);
            }
        }
        
        internal static string SystemCheck_DigitalIOSetErrorTitle {
            get {
                return ResourceManager.GetString("SystemCheck_DigitalIOSetErrorTitle", resourceCulture);
            }
        }
        
        internal static string SystemCheck_ExplorerSetError {
            get {
                return ResourceManager.GetString("SystemCheck_ExplorerSetError", resourceCulture);
            }
        }
        
        internal static string SystemCheck_ExplorerSetErrorTitle {
            get {
                return ResourceManager.GetString("SystemCheck_ExplorerSetErrorTitle", resourceCulture);
            }
        }
        
        internal static string SystemCheck_RegistryKeyDeleteError {
            get {
                return ResourceManager.GetString("SystemCheck_RegistryKeyDeleteError", resourceCulture);
            }
        }
        
        internal static string SystemCheck_RegistryKeyDeleteErrorTitle {
            get {
                return ResourceManager.GetString("SystemCheck_RegistryKeyDeleteErrorTitle", resourceCulture);
            }
        }
        
        internal static string SystemCheck_RegistryKeyExplorerDesktopSetError {
            get {
                return ResourceManager.GetString("SystemCheck_RegistryKeyExplorerDesktopSetError", resourceCulture);
            }
        }
        
        internal static string SystemCheck_RegistryKeyExplorerDesktopSetErrorTitle {
            get {
                return ResourceManager.GetString("SystemCheck_RegistryKeyExplorerDesktopSetErrorTitle", resourceCulture);
            }
        }
        
        internal static string SystemCheck_SystemConfigurationHasChanged {
            get {
                return ResourceManager.GetString("SystemCheck_SystemConfigurationHasChanged", resourceCulture);
            }
        }
        
        internal static string SystemCheck_SystemConfigurationHasChangedTitle {
            get {
                return ResourceManager.GetString("SystemCheck_SystemConfigurationHasChangedTitle", resourceCulture);
            }
        }
        
        internal static string SystemCheck_TaskbarSetError {
            get {
                return ResourceManager.GetString("SystemCheck_TaskbarSetError", resourceCulture);
            }
        }
        
        internal static string SystemCheck_TaskbarSetErrorTitle {
            get {
                return ResourceManager.GetString("SystemCheck_TaskbarSetErrorTitle", resourceCulture);
            }
        }
        
        internal static string SystemCheck_WallpaperCreateError {
            get {
                return ResourceManager.GetString("SystemCheck_WallpaperCreateError", resourceCulture);
            }
        }
        
        internal static string SystemCheck_WallpaperCreateErrorTitle {
            get {
                return ResourceManager.GetString("SystemCheck_WallpaperCreateErrorTitle", resourceCulture);
            }
        }
        
        internal static string SystemCheck_WallpaperDeleteError {
            get {
                return ResourceManager.GetString("SystemCheck_WallpaperDeleteError", resourceCulture);
            }
        }
        
        internal static string SystemCheck_WallpaperDeleteErrorTitle {
            get {
                return ResourceManager.GetString("SystemCheck_WallpaperDeleteErrorTitle", resourceCulture);
            }
        }
        
        internal static string SystemCheck_WallpaperSetFileError {
            get {
                return ResourceManager.GetString("SystemCheck_WallpaperSetFileError", resourceCulture);
            }
        }
        
        internal static string SystemCheck_WallpaperSetFileErrorTitle {
            get {
                return ResourceManager.GetString("SystemCheck_WallpaperSetFileErrorTitle", resourceCulture);
            }
        }
        
        internal static string WRMux_Cleaning_Help {
            get {
                return ResourceManager.GetString("WRMux_Cleaning_Help", resourceCulture);
            }
        }
        
        internal static string WRMux_Cleaning_Title {
            get {
                return ResourceManager.GetString("WRMux_Cleaning_Title", resourceCulture);
            }
        }
    }
}
