using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

namespace Peldetix.Firmware.Res
{
    /// <summary>
    /// Strongly typed resource class for message box and menu texts
    /// </summary>
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [DebuggerNonUserCode]
    public class MainResMB
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal MainResMB()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static ResourceManager ResourceManager
        {
            get
            {
                if (ReferenceEquals(resourceMan, null))
                {
                    ResourceManager temp = new ResourceManager("Peldetix.Firmware.CTD.CAPORes.MainResMB", typeof(MainResMB).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        public static string MB_btnAbort
        {
            get { return ResourceManager.GetString("MB_btnAbort", resourceCulture); }
        }

        public static string MB_btnAdd
        {
            get { return ResourceManager.GetString("MB_btnAdd", resourceCulture); }
        }

        public static string MB_btnCancel
        {
            get { return ResourceManager.GetString("MB_btnCancel", resourceCulture); }
        }

        public static string MB_btnCheck
        {
            get { return ResourceManager.GetString("MB_btnCheck", resourceCulture); }
        }

        public static string MB_btnClone
        {
            get { return ResourceManager.GetString("MB_btnClone", resourceCulture); }
        }

        public static string MB_btnClose
        {
            get { return ResourceManager.GetString("MB_btnClose", resourceCulture); }
        }

        public static string MB_btnColor
        {
            get { return ResourceManager.GetString("MB_btnColor", resourceCulture); }
        }

        public static string MB_btnDelete
        {
            get { return ResourceManager.GetString("MB_btnDelete", resourceCulture); }
        }

        public static string MB_btnDetail
        {
            get { return ResourceManager.GetString("MB_btnDetail", resourceCulture); }
        }

        public static string MB_btnEdit
        {
            get { return ResourceManager.GetString("MB_btnEdit", resourceCulture); }
        }

        public static string MB_btnExport
        {
            get { return ResourceManager.GetString("MB_btnExport", resourceCulture); }
        }

        public static string MB_btnExportCSV
        {
            get { return ResourceManager.GetString("MB_btnExportCSV", resourceCulture); }
        }

        public static string MB_btnHeader
        {
            get { return ResourceManager.GetString("MB_btnHeader", resourceCulture); }
        }

        public static string MB_btnIgnore
        {
            get { return ResourceManager.GetString("MB_btnIgnore", resourceCulture); }
        }

        public static string MB_btnImport
        {
            get { return ResourceManager.GetString("MB_btnImport", resourceCulture); }
        }

        public static string MB_btnInfo
        {
            get { return ResourceManager.GetString("MB_btnInfo", resourceCulture); }
        }

        public static string MB_btnLoad
        {
            get { return ResourceManager.GetString("MB_btnLoad", resourceCulture); }
        }

        public static string MB_btnMulti
        {
            get { return ResourceManager.GetString("MB_btnMulti", resourceCulture); }
        }

        public static string MB_btnNo
        {
            get { return ResourceManager.GetString("MB_btnNo", resourceCulture); }
        }

        public static string MB_btnOK
        {
            get { return ResourceManager.GetString("MB_btnOK", resourceCulture); }
        }

        public static string MB_btnPrint
        {
            get { return ResourceManager.GetString("MB_btnPrint", resourceCulture); }
        }

        public static string MB_btnPrintMenu
        {
            get { return ResourceManager.GetString("MB_btnPrintMenu", resourceCulture); }
        }

        public static string MB_btnRetry
        {
            get { return ResourceManager.GetString("MB_btnRetry", resourceCulture); }
        }

        public static string MB_btnSave
        {
            get { return ResourceManager.GetString("MB_btnSave", resourceCulture); }
        }

        public static string MB_btnSelectAll
        {
            get { return ResourceManager.GetString("MB_btnSelectAll", resourceCulture); }
        }

        public static string MB_btnSetTermName
        {
            get { return ResourceManager.GetString("MB_btnSetTermName", resourceCulture); }
        }

        public static string MB_btnSingle
        {
            get { return ResourceManager.GetString("MB_btnSingle", resourceCulture); }
        }

        public static string MB_btnYes
        {
            get { return ResourceManager.GetString("MB_btnYes", resourceCulture); }
        }

        public static string MB_chkFixInterval
        {
            get { return ResourceManager.GetString("MB_chkFixInterval", resourceCulture); }
        }

        public static string MB_chkUserProfile
        {
            get { return ResourceManager.GetString("MB_chkUserProfile", resourceCulture); }
        }

        public static string Menu_ExportCSV
        {
            get { return ResourceManager.GetString("Menu_ExportCSV", resourceCulture); }
        }

        public static string Menu_PrintInternal
        {
            get { return ResourceManager.GetString("Menu_PrintInternal", resourceCulture); }
        }

        public static string Menu_PrintInternalCompact
        {
            get { return ResourceManager.GetString("Menu_PrintInternalCompact", resourceCulture); }
        }

        public static string Menu_PrintToPDF
        {
            get { return ResourceManager.GetString("Menu_PrintToPDF", resourceCulture); }
        }

        public static string Menu_PrintUSB
        {
            get { return ResourceManager.GetString("Menu_PrintUSB", resourceCulture); }
        }

        public static string Menu_SaveAsPNG
        {
            get { return ResourceManager.GetString("Menu_SaveAsPNG", resourceCulture); }
        }

        public static string Setup_USBPrinter_Available
        {
            get { return ResourceManager.GetString("Setup_USBPrinter_Available", resourceCulture); }
        }

        public static string Setup_USBPrinter_NotAvailable
        {
            get { return ResourceManager.GetString("Setup_USBPrinter_NotAvailable", resourceCulture); }
        }

        public static string Status_Caution
        {
            get { return ResourceManager.GetString("Status_Caution", resourceCulture); }
        }

        public static string Status_Error
        {
            get { return ResourceManager.GetString("Status_Error", resourceCulture); }
        }

        public static string Status_PleaseConfirm
        {
            get { return ResourceManager.GetString("Status_PleaseConfirm", resourceCulture); }
        }

        public static string Status_PleaseSelect
        {
            get { return ResourceManager.GetString("Status_PleaseSelect", resourceCulture); }
        }

        public static string Status_USBPrinterNotReady
        {
            get { return ResourceManager.GetString("Status_USBPrinterNotReady", resourceCulture); }
        }
    }
}
