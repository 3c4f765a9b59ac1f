namespace Peldetix.Firmware.TR.CapoRes {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class MainResMB {
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal MainResMB() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Peldetix.Firmware.TR.CapoRes.MainResMB", typeof(MainResMB).Assembly);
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
        
        /// <summary>
        ///   Looks up a localized string similar to Abbrechen.
        /// </summary>
        internal static string MB_btnAbort {
            get {
                return ResourceManager.GetString("MB_btnAbort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hinzufügen.
        /// </summary>
        internal static string MB_btnAdd {
            get {
                return ResourceManager.GetString("MB_btnAdd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Abbrechen.
        /// </summary>
        internal static string MB_btnCancel {
            get {
                return ResourceManager.GetString("MB_btnCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clone.
        /// </summary>
        internal static string MB_btnClone {
            get {
                return ResourceManager.GetString("MB_btnClone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Schließen.
        /// </summary>
        internal static string MB_btnClose {
            get {
                return ResourceManager.GetString("MB_btnClose", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Color.
        /// </summary>
        internal static string MB_btnColor {
            get {
                return ResourceManager.GetString("MB_btnColor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Löschen.
        /// </summary>
        internal static string MB_btnDelete {
            get {
                return ResourceManager.GetString("MB_btnDelete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ansicht.
        /// </summary>
        internal static string MB_btnDetail {
            get {
                return ResourceManager.GetString("MB_btnDetail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bearbeitung.
        /// </summary>
        internal static string MB_btnEdit {
            get {
                return ResourceManager.GetString("MB_btnEdit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export.
        /// </summary>
        internal static string MB_btnExport {
            get {
                return ResourceManager.GetString("MB_btnExport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Als CSV.
        /// </summary>
        internal static string MB_btnExportCSV {
            get {
                return ResourceManager.GetString("MB_btnExportCSV", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Header.
        /// </summary>
        internal static string MB_btnHeader {
            get {
                return ResourceManager.GetString("MB_btnHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ignore.
        /// </summary>
        internal static string MB_btnIgnore {
            get {
                return ResourceManager.GetString("MB_btnIgnore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import.
        /// </summary>
        internal static string MB_btnImport {
            get {
                return ResourceManager.GetString("MB_btnImport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Info.
        /// </summary>
        internal static string MB_btnInfo {
            get {
                return ResourceManager.GetString("MB_btnInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Laden.
        /// </summary>
        internal static string MB_btnLoad {
            get {
                return ResourceManager.GetString("MB_btnLoad", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nein.
        /// </summary>
        internal static string MB_btnNo {
            get {
                return ResourceManager.GetString("MB_btnNo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ok.
        /// </summary>
        internal static string MB_btnOK {
            get {
                return ResourceManager.GetString("MB_btnOK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Drucken.
        /// </summary>
        internal static string MB_btnPrint {
            get {
                return ResourceManager.GetString("MB_btnPrint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Drucken....
        /// </summary>
        internal static string MB_btnPrintMenu {
            get {
                return ResourceManager.GetString("MB_btnPrintMenu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wiederholen.
        /// </summary>
        internal static string MB_btnRetry {
            get {
                return ResourceManager.GetString("MB_btnRetry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Speichern.
        /// </summary>
        internal static string MB_btnSave {
            get {
                return ResourceManager.GetString("MB_btnSave", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Alle.
        /// </summary>
        internal static string MB_btnSelectAll {
            get {
                return ResourceManager.GetString("MB_btnSelectAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Setup next Manager-PC.
        /// </summary>
        internal static string MB_btnSetTermName {
            get {
                return ResourceManager.GetString("MB_btnSetTermName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ja.
        /// </summary>
        internal static string MB_btnYes {
            get {
                return ResourceManager.GetString("MB_btnYes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mittelung 15 Min..
        /// </summary>
        internal static string MB_chkFixInterval {
            get {
                return ResourceManager.GetString("MB_chkFixInterval", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Userprofil zusätzlich herstellen?.
        /// </summary>
        internal static string MB_chkUserProfile {
            get {
                return ResourceManager.GetString("MB_chkUserProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Als CSV exportieren.
        /// </summary>
        internal static string Menu_ExportCSV {
            get {
                return ResourceManager.GetString("Menu_ExportCSV", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Über Drucker-Treffen.
        /// </summary>
        internal static string Menu_PrintInternal {
            get {
                return ResourceManager.GetString("Menu_PrintInternal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Über internen Drucker.
        /// </summary>
        internal static string Menu_PrintInternalCompact {
            get {
                return ResourceManager.GetString("Menu_PrintInternalCompact", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Als PDF exportieren.
        /// </summary>
        internal static string Menu_PrintToPDF {
            get {
                return ResourceManager.GetString("Menu_PrintToPDF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Über USB-Drucker.
        /// </summary>
        internal static string Menu_PrintUSB {
            get {
                return ResourceManager.GetString("Menu_PrintUSB", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Als PNG exportieren.
        /// </summary>
        internal static string Menu_SaveAsPNG {
            get {
                return ResourceManager.GetString("Menu_SaveAsPNG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to USB-Drucker angeschlossen.
        /// </summary>
        internal static string Setup_USBPrinter_Available {
            get {
                return ResourceManager.GetString("Setup_USBPrinter_Available", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to USB-Drucker nicht angeschlossen.
        /// </summary>
        internal static string Setup_USBPrinter_NotAvailable {
            get {
                return ResourceManager.GetString("Setup_USBPrinter_NotAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Achtung!.
        /// </summary>
        internal static string Status_Caution {
            get {
                return ResourceManager.GetString("Status_Caution", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fehler!.
        /// </summary>
        internal static string Status_Error {
            get {
                return ResourceManager.GetString("Status_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bitte bestätigen.
        /// </summary>
        internal static string Status_PleaseConfirm {
            get {
                return ResourceManager.GetString("Status_PleaseConfirm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bitte auswählen:.
        /// </summary>
        internal static string Status_PleaseSelect {
            get {
                return ResourceManager.GetString("Status_PleaseSelect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to USB-Drucker nicht bereit.
        /// </summary>
        internal static string Status_USBPrinterNotReady {
            get {
                return ResourceManager.GetString("Status_USBPrinterNotReady", resourceCulture);
            }
        }
    }
}
