namespace Peldetix.DataAdapter {
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class TrafoProfilStructure : global::System.Data.DataSet {
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class WSPhaseRow : global::System.Data.DataRow {

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string RelaisCode {
                get {
                    try {
                        return ((string)(this[this.tableWSPhase.RelaisCodeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte RelaisCode in Tabelle WSPhase ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableWSPhase.RelaisCodeColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Caption {
                get {
                    try {
                        return ((string)(this[this.tableWSPhase.CaptionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte Caption in Tabelle WSPhase ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableWSPhase.CaptionColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Phase {
                get {
                    if (IsPhaseNull()) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tableWSPhase.PhaseColumn]));
                    }
                }
                set {
                    this[this.tableWSPhase.PhaseColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WindingSystemRow WindingSystemRow {
                get {
                    return ((WindingSystemRow)(this.GetParentRow(this.Table.ParentRelations["WindingSystem_WSPhase"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["WindingSystem_WSPhase"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsWindingSystemIdNull() {
                return this.IsNull(this.tableWSPhase.WindingSystemIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetWindingSystemIdNull() {
                this[this.tableWSPhase.WindingSystemIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsRelaisCodeNull() {
                return this.IsNull(this.tableWSPhase.RelaisCodeColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetRelaisCodeNull() {
                this[this.tableWSPhase.RelaisCodeColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCaptionNull() {
                return this.IsNull(this.tableWSPhase.CaptionColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCaptionNull() {
                this[this.tableWSPhase.CaptionColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPhaseNull() {
                return this.IsNull(this.tableWSPhase.PhaseColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPhaseNull() {
                this[this.tableWSPhase.PhaseColumn] = global::System.Convert.DBNull;
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public class CAPOHeaderRow : global::System.Data.DataRow {
            
            private CAPOHeaderDataTable tableCAPOHeader;
            public int NumOfResultsLoaded;
            public int FileSizeBytes;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal CAPOHeaderRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableCAPOHeader = ((CAPOHeaderDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime CAPOHeaderId {
                get {
                    return ((global::System.DateTime)(this[this.tableCAPOHeader.CAPOHeaderIdColumn]));
                }
                set {
                    this[this.tableCAPOHeader.CAPOHeaderIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime TrafoCheckId {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableCAPOHeader.TrafoCheckIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte TrafoCheckId in Tabelle CAPOHeader ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableCAPOHeader.TrafoCheckIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string DeviceSerial {
                get {
                    try {
                        return ((string)(this[this.tableCAPOHeader.DeviceSerialColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte DeviceSerial in Tabelle CAPOHeader ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableCAPOHeader.DeviceSerialColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string DeviceName {
                get {
                    try {
                        return ((string)(this[this.tableCAPOHeader.DeviceNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte DeviceName in Tabelle CAPOHeader ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableCAPOHeader.DeviceNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Cn {
                get {
                    try {
                        return ((string)(this[this.tableCAPOHeader.CnColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte Cn in Tabelle CAPOHeader ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableCAPOHeader.CnColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Remarks {
                get {
                    try {
                        return ((string)(this[this.tableCAPOHeader.RemarksColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte Remarks in Tabelle CAPOHeader ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableCAPOHeader.RemarksColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime Date {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableCAPOHeader.DateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte Date in Tabelle CAPOHeader ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableCAPOHeader.DateColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Mode {
                get {
                    try {
                        return ((string)(this[this.tableCAPOHeader.ModeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte Mode in Tabelle CAPOHeader ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableCAPOHeader.ModeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Settings {
                get {
                    try {
                        return ((string)(this[this.tableCAPOHeader.SettingsColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte Settings in Tabelle CAPOHeader ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableCAPOHeader.SettingsColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string OilCorrTable {
                get {
                    if (IsOilCorrTableNull()) {
                        return null;
                    }
                    else {
                        return ((string)(this[this.tableCAPOHeader.OilCorrTableColumn]));
                    }
                }
                set {
                    this[this.tableCAPOHeader.OilCorrTableColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TrafoCheckRow TrafoCheckRow {
                get {
                    return ((TrafoCheckRow)(this.GetParentRow(this.Table.ParentRelations["TrafoCheck_CAPOHeader"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["TrafoCheck_CAPOHeader"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTrafoCheckIdNull() {
                return this.IsNull(this.tableCAPOHeader.TrafoCheckIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTrafoCheckIdNull() {
                this[this.tableCAPOHeader.TrafoCheckIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDeviceSerialNull() {
                return this.IsNull(this.tableCAPOHeader.DeviceSerialColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDeviceSerialNull() {
                this[this.tableCAPOHeader.DeviceSerialColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDeviceNameNull() {
                return this.IsNull(this.tableCAPOHeader.DeviceNameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDeviceNameNull() {
                this[this.tableCAPOHeader.DeviceNameColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCnNull() {
                return this.IsNull(this.tableCAPOHeader.CnColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCnNull() {
                this[this.tableCAPOHeader.CnColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsRemarksNull() {
                return this.IsNull(this.tableCAPOHeader.RemarksColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetRemarksNull() {
                this[this.tableCAPOHeader.RemarksColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDateNull() {
                return this.IsNull(this.tableCAPOHeader.DateColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDateNull() {
                this[this.tableCAPOHeader.DateColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsModeNull() {
                return this.IsNull(this.tableCAPOHeader.ModeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetModeNull() {
                this[this.tableCAPOHeader.ModeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSettingsNull() {
                return this.IsNull(this.tableCAPOHeader.SettingsColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSettingsNull() {
                this[this.tableCAPOHeader.SettingsColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsOilCorrTableNull() {
                return this.IsNull(this.tableCAPOHeader.OilCorrTableColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetOilCorrTableNull() {
                this[this.tableCAPOHeader.OilCorrTableColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CAPOResultRow[] GetCAPOResultRows() {
                if ((this.Table.ChildRelations["CAPOHeader_CAPOResult"] == null)) {
                    return new CAPOResultRow[0];
                }
                else {
                    return ((CAPOResultRow[])(base.GetChildRows(this.Table.ChildRelations["CAPOHeader_CAPOResult"])));
                }
            }
            
            public override string ToString() {
                return Date.ToString("MM/dd/yyyy HH:mm");
            }

            public string DeviceNameSn => DeviceName + "  S/N:" + DeviceSerial;
        }

        public class CAPOResultRow : global::System.Data.DataRow {
            
            private CAPOResultDataTable tableCAPOResult;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal CAPOResultRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableCAPOResult = ((CAPOResultDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime CAPOResultId {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableCAPOResult.CAPOResultIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte CAPOResultId in Tabelle CAPOResult ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableCAPOResult.CAPOResultIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime CAPOHeaderId {
                get {
                    return ((global::System.DateTime)(this[this.tableCAPOResult.CAPOHeaderIdColumn]));
                }
                set {
                    this[this.tableCAPOResult.CAPOHeaderIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public double TimeRel {
                get {
                    try {
                        return ((double)(this[this.tableCAPOResult.TimeRelColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte TimeRel in Tabelle CAPOResult ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableCAPOResult.TimeRelColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Config {
                get {
                    try {
                        return ((string)(this[this.tableCAPOResult.ConfigColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte Config in Tabelle CAPOResult ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableCAPOResult.ConfigColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Terminals {
                get {
                    try {
                        return ((string)(this[this.tableCAPOResult.TerminalsColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte Terminals in Tabelle CAPOResult ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableCAPOResult.TerminalsColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string FreqRange {
                get {
                    try {
                        return ((string)(this[this.tableCAPOResult.FreqRangeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte FreqRange in Tabelle CAPOResult ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableCAPOResult.FreqRangeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string UtestRange {
                get {
                    try {
                        return ((string)(this[this.tableCAPOResult.UtestRangeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte UtestRange in Tabelle CAPOResult ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableCAPOResult.UtestRangeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float Utest {
                get {
                    try {
                        return ((float)(this[this.tableCAPOResult.UtestColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte Utest in Tabelle CAPOResult ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableCAPOResult.UtestColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float Freq {
                get {
                    try {
                        return ((float)(this[this.tableCAPOResult.FreqColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte Freq in Tabelle CAPOResult ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableCAPOResult.FreqColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Cx {
                get {
                    try {
                        return ((string)(this[this.tableCAPOResult.CxColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte Cx in Tabelle CAPOResult ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableCAPOResult.CxColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string tand {
                get {
                    try {
                        return ((string)(this[this.tableCAPOResult.tandColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte tand in Tabelle CAPOResult ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableCAPOResult.tandColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float It {
                get {
                    try {
                        return ((float)(this[this.tableCAPOResult.ItColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte It in Tabelle CAPOResult ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableCAPOResult.ItColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float In {
                get {
                    try {
                        return ((float)(this[this.tableCAPOResult.InColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte In in Tabelle CAPOResult ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableCAPOResult.InColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float Ix {
                get {
                    try {
                        return ((float)(this[this.tableCAPOResult.IxColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte Ix in Tabelle CAPOResult ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableCAPOResult.IxColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float fCx {
                get {
                    try {
                        return ((float)(this[this.tableCAPOResult.fCxColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte fCx in Tabelle CAPOResult ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableCAPOResult.fCxColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float ftand {
                get {
                    try {
                        return ((float)(this[this.tableCAPOResult.ftandColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte ftand in Tabelle CAPOResult ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableCAPOResult.ftandColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float Temp {
                get {
                    try {
                        return ((float)(this[this.tableCAPOResult.TempColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte Temp in Tabelle CAPOResult ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableCAPOResult.TempColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Caption {
                get {
                    if (IsCaptionNull()) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tableCAPOResult.CaptionColumn]));
                    }
                }
                set {
                    this[this.tableCAPOResult.CaptionColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool bTempUser {
                get {
                    return ((bool)(this[this.tableCAPOResult.bTempUserColumn]));
                }
                set {
                    this[this.tableCAPOResult.bTempUserColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool bOilTempCorr {
                get {
                    try {
                        return ((bool)(this[this.tableCAPOResult.bOilTempCorrColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte bOilTempCorr in Tabelle CAPOResult ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableCAPOResult.bOilTempCorrColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float fOilCorrFactor {
                get {
                    try {
                        return ((float)(this[this.tableCAPOResult.fOilCorrFactorColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte fOilCorrFactor in Tabelle CAPOResult ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableCAPOResult.fOilCorrFactorColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CAPOHeaderRow CAPOHeaderRow {
                get {
                    return ((CAPOHeaderRow)(this.GetParentRow(this.Table.ParentRelations["CAPOHeader_CAPOResult"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["CAPOHeader_CAPOResult"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCAPOResultIdNull() {
                return this.IsNull(this.tableCAPOResult.CAPOResultIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCAPOResultIdNull() {
                this[this.tableCAPOResult.CAPOResultIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTimeRelNull() {
                return this.IsNull(this.tableCAPOResult.TimeRelColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTimeRelNull() {
                this[this.tableCAPOResult.TimeRelColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsConfigNull() {
                return this.IsNull(this.tableCAPOResult.ConfigColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetConfigNull() {
                this[this.tableCAPOResult.ConfigColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTerminalsNull() {
                return this.IsNull(this.tableCAPOResult.TerminalsColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTerminalsNull() {
                this[this.tableCAPOResult.TerminalsColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsFreqRangeNull() {
                return this.IsNull(this.tableCAPOResult.FreqRangeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetFreqRangeNull() {
                this[this.tableCAPOResult.FreqRangeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsUtestRangeNull() {
                return this.IsNull(this.tableCAPOResult.UtestRangeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetUtestRangeNull() {
                this[this.tableCAPOResult.UtestRangeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsUtestNull() {
                return this.IsNull(this.tableCAPOResult.UtestColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetUtestNull() {
                this[this.tableCAPOResult.UtestColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsFreqNull() {
                return this.IsNull(this.tableCAPOResult.FreqColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetFreqNull() {
                this[this.tableCAPOResult.FreqColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCxNull() {
                return this.IsNull(this.tableCAPOResult.CxColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCxNull() {
                this[this.tableCAPOResult.CxColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IstandNull() {
                return this.IsNull(this.tableCAPOResult.tandColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SettandNull() {
                this[this.tableCAPOResult.tandColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsItNull() {
                return this.IsNull(this.tableCAPOResult.ItColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetItNull() {
                this[this.tableCAPOResult.ItColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsInNull() {
                return this.IsNull(this.tableCAPOResult.InColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetInNull() {
                this[this.tableCAPOResult.InColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIxNull() {
                return this.IsNull(this.tableCAPOResult.IxColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIxNull() {
                this[this.tableCAPOResult.IxColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsfCxNull() {
                return this.IsNull(this.tableCAPOResult.fCxColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetfCxNull() {
                this[this.tableCAPOResult.fCxColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsftandNull() {
                return this.IsNull(this.tableCAPOResult.ftandColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetftandNull() {
                this[this.tableCAPOResult.ftandColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTempNull() {
                return this.IsNull(this.tableCAPOResult.TempColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTempNull() {
                this[this.tableCAPOResult.TempColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCaptionNull() {
                return this.IsNull(this.tableCAPOResult.CaptionColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCaptionNull() {
                this[this.tableCAPOResult.CaptionColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsbOilTempCorrNull() {
                return this.IsNull(this.tableCAPOResult.bOilTempCorrColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetbOilTempCorrNull() {
                this[this.tableCAPOResult.bOilTempCorrColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsfOilCorrFactorNull() {
                return this.IsNull(this.tableCAPOResult.fOilCorrFactorColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetfOilCorrFactorNull() {
                this[this.tableCAPOResult.fOilCorrFactorColumn] = global::System.Convert.DBNull;
            }
        }


        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class CTHeaderRow : global::System.Data.DataRow {
            
            private CTHeaderDataTable tableCTHeader;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal CTHeaderRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableCTHeader = ((CTHeaderDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime CTHeaderId {
                get {
                    return ((global::System.DateTime)(this[this.tableCTHeader.CTHeaderIdColumn]));
                }
                set {
                    this[this.tableCTHeader.CTHeaderIdColumn] = value;
                }
            }
        }
    }
}

#pragma warning restore 1591
