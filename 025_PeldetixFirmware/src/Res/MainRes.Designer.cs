namespace Peldetix.Firmware.Res {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class MainRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal MainRes() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Peldetix.Firmware.Res.MainRes", typeof(MainRes).Assembly);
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
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reset all Codes?.
        /// </summary>
        public static string AddLic_ResetAllCodes {
            get {
                return ResourceManager.GetString("AddLic_ResetAllCodes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Measurement.
        /// </summary>
        public static string AddTransformer_NewMeasurement {
            get {
                return ResourceManager.GetString("AddTransformer_NewMeasurement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to state create Vector.
        /// </summary>
        public static string AddTransformer_State_CreateVector {
            get {
                return ResourceManager.GetString("AddTransformer_State_CreateVector", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to state create Winding.
        /// </summary>
        public static string AddTransformer_State_CreateWinding {
            get {
                return ResourceManager.GetString("AddTransformer_State_CreateWinding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to state initializing.
        /// </summary>
        public static string AddTransformer_State_Initializing {
            get {
                return ResourceManager.GetString("AddTransformer_State_Initializing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to state load Data.
        /// </summary>
        public static string AddTransformer_State_LoadData {
            get {
                return ResourceManager.GetString("AddTransformer_State_LoadData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Measurement is still running.
        /// </summary>
        public static string AddTransformer_State_Title {
            get {
                return ResourceManager.GetString("AddTransformer_State_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saving Result.
        /// </summary>
        public static string AddTransformer_State_Title_Temp {
            get {
                return ResourceManager.GetString("AddTransformer_State_Title_Temp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TR60 Firmware is updated: after restart the updated firmware is used.
        ///Next TR60 Update may be possible (if needed) at any time..
        /// </summary>
        public static string AutoFirmwareUpdate_Text {
            get {
                return ResourceManager.GetString("AutoFirmwareUpdate_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Finished TR60 Update.
        /// </summary>
        public static string AutoFirmwareUpdate_Title {
            get {
                return ResourceManager.GetString("AutoFirmwareUpdate_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mode.
        /// </summary>
        public static string ColTitle_Mode {
            get {
                return ResourceManager.GetString("ColTitle_Mode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Range.
        /// </summary>
        public static string ColTitle_Range {
            get {
                return ResourceManager.GetString("ColTitle_Range", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remarks.
        /// </summary>
        public static string ColTitle_Remarks {
            get {
                return ResourceManager.GetString("ColTitle_Remarks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No execution of Touchscreen calibration application available.
        ///Misssing the exe:  tscal.exe.
        /// </summary>
        public static string Debug_CalibrateTouchscreenFailedText {
            get {
                return ResourceManager.GetString("Debug_CalibrateTouchscreenFailedText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Calibrate Touchscreen.
        /// </summary>
        public static string Debug_CalibrateTouchscreenFailedTitle {
            get {
                return ResourceManager.GetString("Debug_CalibrateTouchscreenFailedTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to \Windows\control.exe.
        /// </summary>
        public static string Debug_ControlPanelExecutable {
            get {
                return ResourceManager.GetString("Debug_ControlPanelExecutable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to \Windows\explorer.exe.
        /// </summary>
        public static string Debug_ExplorerExecutable {
            get {
                return ResourceManager.GetString("Debug_ExplorerExecutable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to \Windows\NetDCUConfigUtility.exe.
        /// </summary>
        public static string Debug_NetDCUConfigUtilityExecutable {
            get {
                return ResourceManager.GetString("Debug_NetDCUConfigUtilityExecutable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No execution of NET+ config available.
        ///Missing the exe:  NetDCUConfigUtility.exe.
        /// </summary>
        public static string Debug_NetDCUConfigUtilityFailedText {
            get {
                return ResourceManager.GetString("Debug_NetDCUConfigUtilityFailedText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to NET+ Configuration.
        /// </summary>
        public static string Debug_NetDCUConfigUtilityFailedTitle {
            get {
                return ResourceManager.GetString("Debug_NetDCUConfigUtilityFailedTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print Diagnostics.
        /// </summary>
        public static string Debug_PrintDiagnosticsTitle {
            get {
                return ResourceManager.GetString("Debug_PrintDiagnosticsTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ################.
        /// </summary>
        public static string Debug_PrintDiagnosticsTitleSeparator {
            get {
                return ResourceManager.GetString("Debug_PrintDiagnosticsTitleSeparator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to After resume,  restart TR60,.
        /// </summary>
        public static string Debug_SuspendSuccessfullyExecutedText {
            get {
                return ResourceManager.GetString("Debug_SuspendSuccessfullyExecutedText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The device has been suspended ....
        /// </summary>
        public static string Debug_SuspendSuccessfullyExecutedTitle {
            get {
                return ResourceManager.GetString("Debug_SuspendSuccessfullyExecutedTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The measuring board has firmware {0}, the update file has the older version {1}. Install it anyway?.
        /// </summary>
        public static string FirmwareUpdate_H8_VersionLow {
            get {
                return ResourceManager.GetString("FirmwareUpdate_H8_VersionLow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The transformer could not be loaded!.
        /// </summary>
        public static string LoadTrafo_CouldNotLoad {
            get {
                return ResourceManager.GetString("LoadTrafo_CouldNotLoad", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error.
        /// </summary>
        public static string LoadTrafo_Error {
            get {
                return ResourceManager.GetString("LoadTrafo_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No valid license given. Please enter a prop. license key or contact your sales representative....
        /// </summary>
        public static string Main_NoValidLicense {
            get {
                return ResourceManager.GetString("Main_NoValidLicense", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Operator.
        /// </summary>
        public static string Main_SelectOperator {
            get {
                return ResourceManager.GetString("Main_SelectOperator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copy current Transformer.
        /// </summary>
        public static string MainNew_CopyActTransformer {
            get {
                return ResourceManager.GetString("MainNew_CopyActTransformer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Load from Archive.
        /// </summary>
        public static string MainNew_LoadFromArchive {
            get {
                return ResourceManager.GetString("MainNew_LoadFromArchive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Measurement.
        /// </summary>
        public static string MainNew_NewMeasurement {
            get {
                return ResourceManager.GetString("MainNew_NewMeasurement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Transformer.
        /// </summary>
        public static string MainNew_NewTransformer {
            get {
                return ResourceManager.GetString("MainNew_NewTransformer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New.
        /// </summary>
        public static string MainNew_Title {
            get {
                return ResourceManager.GetString("MainNew_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Archive.
        /// </summary>
        public static string MB_btnArchive {
            get {
                return ResourceManager.GetString("MB_btnArchive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        public static string MB_btnCancel {
            get {
                return ResourceManager.GetString("MB_btnCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clone.
        /// </summary>
        public static string MB_btnClone {
            get {
                return ResourceManager.GetString("MB_btnClone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete.
        /// </summary>
        public static string MB_btnDelete {
            get {
                return ResourceManager.GetString("MB_btnDelete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Diagram.
        /// </summary>
        public static string MB_btnDiagram {
            get {
                return ResourceManager.GetString("MB_btnDiagram", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit.
        /// </summary>
        public static string MB_btnEdit {
            get {
                return ResourceManager.GetString("MB_btnEdit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exit.
        /// </summary>
        public static string MB_btnEsc {
            get {
                return ResourceManager.GetString("MB_btnEsc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export.
        /// </summary>
        public static string MB_btnExport {
            get {
                return ResourceManager.GetString("MB_btnExport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import.
        /// </summary>
        public static string MB_btnImport {
            get {
                return ResourceManager.GetString("MB_btnImport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Info.
        /// </summary>
        public static string MB_btnInfo {
            get {
                return ResourceManager.GetString("MB_btnInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Load.
        /// </summary>
        public static string MB_btnLoad {
            get {
                return ResourceManager.GetString("MB_btnLoad", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New.
        /// </summary>
        public static string MB_btnNew {
            get {
                return ResourceManager.GetString("MB_btnNew", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No.
        /// </summary>
        public static string MB_btnNo {
            get {
                return ResourceManager.GetString("MB_btnNo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Accept.
        /// </summary>
        public static string MB_btnOK {
            get {
                return ResourceManager.GetString("MB_btnOK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print.
        /// </summary>
        public static string MB_btnPrint {
            get {
                return ResourceManager.GetString("MB_btnPrint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to R-Result.
        /// </summary>
        public static string MB_btnResult {
            get {
                return ResourceManager.GetString("MB_btnResult", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select.
        /// </summary>
        public static string MB_btnSelect {
            get {
                return ResourceManager.GetString("MB_btnSelect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select all.
        /// </summary>
        public static string MB_btnSelectAll {
            get {
                return ResourceManager.GetString("MB_btnSelectAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Setup.
        /// </summary>
        public static string MB_btnSetup {
            get {
                return ResourceManager.GetString("MB_btnSetup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start.
        /// </summary>
        public static string MB_btnStart {
            get {
                return ResourceManager.GetString("MB_btnStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stop.
        /// </summary>
        public static string MB_btnStop {
            get {
                return ResourceManager.GetString("MB_btnStop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Yes.
        /// </summary>
        public static string MB_btnYes {
            get {
                return ResourceManager.GetString("MB_btnYes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Calculated Result.
        /// </summary>
        public static string Printing_StatusDiagram {
            get {
                return ResourceManager.GetString("Printing_StatusDiagram", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Status.
        /// </summary>
        public static string Printing_StatusTitle {
            get {
                return ResourceManager.GetString("Printing_StatusTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This is the left footer line.
        /// </summary>
        public static string PrtRep_FooterLineCenter {
            get {
                return ResourceManager.GetString("PrtRep_FooterLineCenter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date:.
        /// </summary>
        public static string PrtRep_MeasDate {
            get {
                return ResourceManager.GetString("PrtRep_MeasDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to S/N:.
        /// </summary>
        public static string PrtRep_MeasSn {
            get {
                return ResourceManager.GetString("PrtRep_MeasSn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location:.
        /// </summary>
        public static string PrtRep_NpLoc {
            get {
                return ResourceManager.GetString("PrtRep_NpLoc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manufacturer:.
        /// </summary>
        public static string PrtRep_NpManu {
            get {
                return ResourceManager.GetString("PrtRep_NpManu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name:.
        /// </summary>
        public static string PrtRep_NPName {
            get {
                return ResourceManager.GetString("PrtRep_NPName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remarks:.
        /// </summary>
        public static string PrtRep_NpRemarks {
            get {
                return ResourceManager.GetString("PrtRep_NpRemarks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to S/N:.
        /// </summary>
        public static string PrtRep_NpSN {
            get {
                return ResourceManager.GetString("PrtRep_NpSN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type:.
        /// </summary>
        public static string PrtRep_NpType {
            get {
                return ResourceManager.GetString("PrtRep_NpType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Winding Ratio Test Report.
        /// </summary>
        public static string PrtRep_TestReport {
            get {
                return ResourceManager.GetString("PrtRep_TestReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Results.
        /// </summary>
        public static string PrtRep_TitMeasurement {
            get {
                return ResourceManager.GetString("PrtRep_TitMeasurement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Product Information.
        /// </summary>
        public static string PrtRep_TitNamePlate {
            get {
                return ResourceManager.GetString("PrtRep_TitNamePlate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CSV file successfully exported..
        /// </summary>
        public static string Result_CSVSuccessfullyExported {
            get {
                return ResourceManager.GetString("Result_CSVSuccessfullyExported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exporting the Winding Ratio archive file ....
        /// </summary>
        public static string Result_Export_State_ExportTrafo {
            get {
                return ResourceManager.GetString("Result_Export_State_ExportTrafo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export Winding Ratio archive....
        /// </summary>
        public static string Result_Export_State_LoadMeas {
            get {
                return ResourceManager.GetString("Result_Export_State_LoadMeas", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transformer Export.
        /// </summary>
        public static string Result_Export_State_Title {
            get {
                return ResourceManager.GetString("Result_Export_State_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Importing ....
        /// </summary>
        public static string Result_Import_State_ImportTrafo {
            get {
                return ResourceManager.GetString("Result_Import_State_ImportTrafo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transformer Import.
        /// </summary>
        public static string Result_Import_State_Title {
            get {
                return ResourceManager.GetString("Result_Import_State_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transformers not selected.
        ///Please select at least one transformer!.
        /// </summary>
        public static string Result_SelectTrafo_NoTransformersSel {
            get {
                return ResourceManager.GetString("Result_SelectTrafo_NoTransformersSel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saving Winding Ratio ....
        /// </summary>
        public static string Result_Store_State_StoreTransformer {
            get {
                return ResourceManager.GetString("Result_Store_State_StoreTransformer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save to Device.
        /// </summary>
        public static string Result_Store_State_TitleDevice {
            get {
                return ResourceManager.GetString("Result_Store_State_TitleDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save to Key.
        /// </summary>
        public static string Result_Store_State_TitleKey {
            get {
                return ResourceManager.GetString("Result_Store_State_TitleKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export successfully done!
        ///
        ///Please remove your storage device to avoid data loss.
        /// </summary>
        public static string Result_SuccessfullyExported {
            get {
                return ResourceManager.GetString("Result_SuccessfullyExported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export success.
        /// </summary>
        public static string Result_SuccessfullyExportedTitle {
            get {
                return ResourceManager.GetString("Result_SuccessfullyExportedTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Archived Winding Ratio successfully imported and aviable for history data.
        /// </summary>
        public static string Result_SuccessfullyImportet {
            get {
                return ResourceManager.GetString("Result_SuccessfullyImportet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import success.
        /// </summary>
        public static string Result_SuccessfullyImportetTitle {
            get {
                return ResourceManager.GetString("Result_SuccessfullyImportetTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No USB storage device available.
        ///TR60 supports FatFs only!.
        /// </summary>
        public static string Result_USBDriveNotAvailable {
            get {
                return ResourceManager.GetString("Result_USBDriveNotAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to USB.
        /// </summary>
        public static string Result_USBDriveNotAvailableTitle {
            get {
                return ResourceManager.GetString("Result_USBDriveNotAvailableTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you really want to clear all results? If you need a back up please save the results first!.
        /// </summary>
        public static string Results_Clear_AreYouSure {
            get {
                return ResourceManager.GetString("Results_Clear_AreYouSure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save/Archive Results on Device..
        /// </summary>
        public static string Results_Save_Device {
            get {
                return ResourceManager.GetString("Results_Save_Device", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save/Archive Results on USB Drive..
        /// </summary>
        public static string Results_Save_USBKey {
            get {
                return ResourceManager.GetString("Results_Save_USBKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save measurement results?.
        /// </summary>
        public static string SaveData_ConfirmSave {
            get {
                return ResourceManager.GetString("SaveData_ConfirmSave", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save Winding Ratio.
        /// </summary>
        public static string SaveData_Title {
            get {
                return ResourceManager.GetString("SaveData_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete Transformer and all measurements ?.
        /// </summary>
        public static string SelectMeasurement_Delete {
            get {
                return ResourceManager.GetString("SelectMeasurement_Delete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to transformer and all measurements .
        /// </summary>
        public static string SelectTrafo_DeleteTransformer {
            get {
                return ResourceManager.GetString("SelectTrafo_DeleteTransformer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to transformers and all measurements ?.
        /// </summary>
        public static string SelectTrafo_DeleteTransformers {
            get {
                return ResourceManager.GetString("SelectTrafo_DeleteTransformers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you really want to delete the selected measurement ?.
        /// </summary>
        public static string SelectTrafo_DelSelResultsWarn {
            get {
                return ResourceManager.GetString("SelectTrafo_DelSelResultsWarn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Firmware: {0}
        ///S/N: {1}
        ///Device: {2}{3}.
        /// </summary>
        public static string Setup_AboutText {
            get {
                return ResourceManager.GetString("Setup_AboutText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to About.
        /// </summary>
        public static string Setup_AboutTitle {
            get {
                return ResourceManager.GetString("Setup_AboutTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to About.
        /// </summary>
        public static string Setup_lbl_About {
            get {
                return ResourceManager.GetString("Setup_lbl_About", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Request login.
        /// </summary>
        public static string Setup_lbl_AskForOperator {
            get {
                return ResourceManager.GetString("Setup_lbl_AskForOperator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printing results.
        /// </summary>
        public static string Setup_lbl_AutoPrintResults {
            get {
                return ResourceManager.GetString("Setup_lbl_AutoPrintResults", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clock Format.
        /// </summary>
        public static string Setup_lbl_Clock {
            get {
                return ResourceManager.GetString("Setup_lbl_Clock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Language.
        /// </summary>
        public static string Setup_lbl_Language {
            get {
                return ResourceManager.GetString("Setup_lbl_Language", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License.
        /// </summary>
        public static string Setup_lbl_License {
            get {
                return ResourceManager.GetString("Setup_lbl_License", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Network of thermal printer.
        ///Can only be modified with Administrator.
        /// </summary>
        public static string Setup_lbl_PrinterThermal {
            get {
                return ResourceManager.GetString("Setup_lbl_PrinterThermal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Thermo printer USB.
        /// </summary>
        public static string Setup_lbl_PrinterUSB {
            get {
                return ResourceManager.GetString("Setup_lbl_PrinterUSB", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Service.
        /// </summary>
        public static string Setup_lbl_Service {
            get {
                return ResourceManager.GetString("Setup_lbl_Service", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Setup.
        /// </summary>
        public static string Setup_lbl_Setup {
            get {
                return ResourceManager.GetString("Setup_lbl_Setup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Firmware Update.
        /// </summary>
        public static string Setup_lbl_Update {
            get {
                return ResourceManager.GetString("Setup_lbl_Update", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Operator.
        /// </summary>
        public static string Setup_Oper_EditOperator {
            get {
                return ResourceManager.GetString("Setup_Oper_EditOperator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to First Name.
        /// </summary>
        public static string Setup_Oper_FirstName {
            get {
                return ResourceManager.GetString("Setup_Oper_FirstName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Last Name.
        /// </summary>
        public static string Setup_Oper_LastName {
            get {
                return ResourceManager.GetString("Setup_Oper_LastName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Operator.
        /// </summary>
        public static string Setup_Oper_NewOperator {
            get {
                return ResourceManager.GetString("Setup_Oper_NewOperator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Service Login.
        /// </summary>
        public static string Setup_ServiceModeLoginTitle {
            get {
                return ResourceManager.GetString("Setup_ServiceModeLoginTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dissipation factor.
        /// </summary>
        public static string SetupCapoOptionDissipationFactor {
            get {
                return ResourceManager.GetString("SetupCapoOptionDissipationFactor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disable.
        /// </summary>
        public static string SetupCapoOptionsDisable {
            get {
                return ResourceManager.GetString("SetupCapoOptionsDisable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DUT length.
        /// </summary>
        public static string SetupCapoOptionsDUTLength {
            get {
                return ResourceManager.GetString("SetupCapoOptionsDUTLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enable.
        /// </summary>
        public static string SetupCapoOptionsEnable {
            get {
                return ResourceManager.GetString("SetupCapoOptionsEnable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Length correction.
        /// </summary>
        public static string SetupCapoOptionsLengthCorr {
            get {
                return ResourceManager.GetString("SetupCapoOptionsLengthCorr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Power factor.
        /// </summary>
        public static string SetupCapoOptionsPowerFactor {
            get {
                return ResourceManager.GetString("SetupCapoOptionsPowerFactor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Quality assistant.
        /// </summary>
        public static string SetupCapoOptionsQualityAssistant {
            get {
                return ResourceManager.GetString("SetupCapoOptionsQualityAssistant", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to tan δ.
        /// </summary>
        public static string SetupCapoOptionsTand {
            get {
                return ResourceManager.GetString("SetupCapoOptionsTand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add value.
        /// </summary>
        public static string SetupTextEditorAddValue {
            get {
                return ResourceManager.GetString("SetupTextEditorAddValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chart {0}.
        /// </summary>
        public static string ShowChart_ChartX {
            get {
                return ResourceManager.GetString("ShowChart_ChartX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error.
        /// </summary>
        public static string Status_Error {
            get {
                return ResourceManager.GetString("Status_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Battery low. The device will shut down..
        /// </summary>
        public static string Status_LowBatteryShutdown {
            get {
                return ResourceManager.GetString("Status_LowBatteryShutdown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Low battery.
        /// </summary>
        public static string Status_LowBatteryWarning {
            get {
                return ResourceManager.GetString("Status_LowBatteryWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ok.
        /// </summary>
        public static string Status_OK {
            get {
                return ResourceManager.GetString("Status_OK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please Confirm.
        /// </summary>
        public static string Status_PleaseConfirm {
            get {
                return ResourceManager.GetString("Status_PleaseConfirm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please Wait.
        /// </summary>
        public static string Status_PleaseWait {
            get {
                return ResourceManager.GetString("Status_PleaseWait", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warning.
        /// </summary>
        public static string Status_Warning {
            get {
                return ResourceManager.GetString("Status_Warning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No valid Base Board A2416-Lx-E founded!
        ///The device can be used for test purpose!.
        /// </summary>
        public static string SystemCheck_NoValidBaseBoard {
            get {
                return ResourceManager.GetString("SystemCheck_NoValidBaseBoard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Profile  was changed. Do you werant to save the new Profile with your current ?.
        /// </summary>
        public static string TransfomerView_ChangedProfileTitle {
            get {
                return ResourceManager.GetString("TransfomerView_ChangedProfileTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Winding Ratio Archive.
        /// </summary>
        public static string TransformerInfo_Archive {
            get {
                return ResourceManager.GetString("TransformerInfo_Archive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location.
        /// </summary>
        public static string TransformerInfo_NamePlateLocation {
            get {
                return ResourceManager.GetString("TransformerInfo_NamePlateLocation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manufacturer.
        /// </summary>
        public static string TransformerInfo_NamePlateManufact {
            get {
                return ResourceManager.GetString("TransformerInfo_NamePlateManufact", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string TransformerInfo_NamePlateName {
            get {
                return ResourceManager.GetString("TransformerInfo_NamePlateName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remarks.
        /// </summary>
        public static string TransformerInfo_NamePlateRemarks {
            get {
                return ResourceManager.GetString("TransformerInfo_NamePlateRemarks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to S/N:.
        /// </summary>
        public static string TransformerInfo_NamePlateSN {
            get {
                return ResourceManager.GetString("TransformerInfo_NamePlateSN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type.
        /// </summary>
        public static string TransformerInfo_NamePlateType {
            get {
                return ResourceManager.GetString("TransformerInfo_NamePlateType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Results.
        /// </summary>
        public static string TransformerInfo_TitActResults {
            get {
                return ResourceManager.GetString("TransformerInfo_TitActResults", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Product Information.
        /// </summary>
        public static string TransformerInfo_TitNamePlate {
            get {
                return ResourceManager.GetString("TransformerInfo_TitNamePlate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Results.
        /// </summary>
        public static string TransformerInfo_TitResults {
            get {
                return ResourceManager.GetString("TransformerInfo_TitResults", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Profile  was changed. Do you want to save the new Profile with your current ?.
        /// </summary>
        public static string TransformerView_ChangedProfile {
            get {
                return ResourceManager.GetString("TransformerView_ChangedProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Transformer.
        /// </summary>
        public static string TransformerView_Clone_Name {
            get {
                return ResourceManager.GetString("TransformerView_Clone_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Your current transformer will be replaced by the measurement of selected transformer.
        ///Should this current transformer and measurements be saved in History?.
        /// </summary>
        public static string TransformerView_Edit_Msg {
            get {
                return ResourceManager.GetString("TransformerView_Edit_Msg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save Measurements.
        /// </summary>
        public static string TransformerView_Edit_Title {
            get {
                return ResourceManager.GetString("TransformerView_Edit_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Creating results data....
        /// </summary>
        public static string TransformerView_Load_CreateResults {
            get {
                return ResourceManager.GetString("TransformerView_Load_CreateResults", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loading results data....
        /// </summary>
        public static string TransformerView_Load_LoadResults {
            get {
                return ResourceManager.GetString("TransformerView_Load_LoadResults", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start.
        /// </summary>
        public static string TransformerView_Load_Title {
            get {
                return ResourceManager.GetString("TransformerView_Load_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Initializing....
        /// </summary>
        public static string TransformerView_Loading_Init {
            get {
                return ResourceManager.GetString("TransformerView_Loading_Init", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loading.
        /// </summary>
        public static string TransformerView_Loading_Title {
            get {
                return ResourceManager.GetString("TransformerView_Loading_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Winding Ratio Test Program.
        /// </summary>
        public static string TransformerView_Title {
            get {
                return ResourceManager.GetString("TransformerView_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Key is available, or not FAT filesystem is Null or the key isn't accessible because it's in use.
        /// </summary>
        public static string USBKey_NotAvaiable {
            get {
                return ResourceManager.GetString("USBKey_NotAvaiable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error writing to USB Key.
        /// </summary>
        public static string USBKey_WriteError {
            get {
                return ResourceManager.GetString("USBKey_WriteError", resourceCulture);
            }
        }
    }
}
