namespace Peldetix.DataAdapter {
    /// <summary>
    ///Repräsentiert eine stark typisierte In-Memory-Cache der Daten.
    ///</summary>
    public partial class TrafoProfilStructure : global::System.Data.DataSet {
        public partial class WRHeaderRow : global::System.Data.DataRow {
            #region Members info
            public string DeviceNameSn {
                get { return DeviceName + "  S/N:" + DeviceSerial; }
            }
            public string ModeLong {
                get {
                    switch (Mode) {
                        case "C":
                            return "Cont";
                        case "I":
                            return "Interval";
                        case "S":
                            return "Single";
                        default:
                            return Mode;
                    }
                }
            }
            #endregion

            [global::System.Diagnostics.DebuggerNonUserCode()]
            internal WRHeaderRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableWRHeader = ((WRHeaderDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public System.DateTime HeaderId {
                get {
                    return ((global::System.DateTime)(this[this.tableWRHeader.HeaderIdColumn]));
                }
                set {
                    this[this.tableWRHeader.HeaderIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public System.DateTime TrafoCheckId {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableWRHeader.TrafoCheckIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte TrafoCheckId in Tabelle WRHeader ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableWRHeader.TrafoCheckIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public System.DateTime Date {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableWRHeader.DateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte Date in Tabelle WRHeader ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableWRHeader.DateColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool TCT1Enable {
                get {
                    try {
                        return ((bool)(this[this.tableWRHeader.TCT1EnableColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte TCT1Enable in Tabelle WRHeader ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableWRHeader.TCT1EnableColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool TCT2Enable {
                get {
                    try {
                        return ((bool)(this[this.tableWRHeader.TCT2EnableColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte TCT2Enable in Tabelle WRHeader ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableWRHeader.TCT2EnableColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool TCT3Enable {
                get {
                    try {
                        return ((bool)(this[this.tableWRHeader.TCT3EnableColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte TCT3Enable in Tabelle WRHeader ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableWRHeader.TCT3EnableColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool TCT4Enable {
                get {
                    try {
                        return ((bool)(this[this.tableWRHeader.TCT4EnableColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte TCT4Enable in Tabelle WRHeader ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableWRHeader.TCT4EnableColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool TCT5Enable {
                get {
                    try {
                        return ((bool)(this[this.tableWRHeader.TCT5EnableColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte TCT5Enable in Tabelle WRHeader ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableWRHeader.TCT5EnableColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool TCT6Enable {
                get {
                    try {
                        return ((bool)(this[this.tableWRHeader.TCT6EnableColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte TCT6Enable in Tabelle WRHeader ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableWRHeader.TCT6EnableColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool TCTExtEnable {
                get {
                    try {
                        return ((bool)(this[this.tableWRHeader.TCTExtEnableColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte TCTExtEnable in Tabelle WRHeader ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableWRHeader.TCTExtEnableColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public float IRange {
                get {
                    try {
                        return ((float)(this[this.tableWRHeader.IRangeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte IRange in Tabelle WRHeader ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableWRHeader.IRangeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool LCEnabled {
                get {
                    try {
                        return ((bool)(this[this.tableWRHeader.LCEnabledColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte LCEnabled in Tabelle WRHeader ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableWRHeader.LCEnabledColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string LCCorrectTo {
                get {
                    if ((this.IsLCCorrectToNull())) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tableWRHeader.LCCorrectToColumn]));
                    }
                }
                set {
                    this[this.tableWRHeader.LCCorrectToColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string LCLength {
                get {
                    if ((this.IsLCLengthNull())) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tableWRHeader.LCLengthColumn]));
                    }
                }
                set {
                    this[this.tableWRHeader.LCLengthColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool FixIntervalTime {
                get {
                    try {
                        return ((bool)(this[this.tableWRHeader.FixIntervalTimeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte FixIntervalTime in Tabelle WRHeader ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableWRHeader.FixIntervalTimeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public int IntervalCount {
                get {
                    try {
                        return ((int)(this[this.tableWRHeader.IntervalCountColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte IntervalCount in Tabelle WRHeader ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableWRHeader.IntervalCountColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public int IntervalTime {
                get {
                    try {
                        return ((int)(this[this.tableWRHeader.IntervalTimeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte IntervalTime in Tabelle WRHeader ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableWRHeader.IntervalTimeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool AutoStopAct {
                get {
                    try {
                        return ((bool)(this[this.tableWRHeader.AutoStopActColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte AutoStopAct in Tabelle WRHeader ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableWRHeader.AutoStopActColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public int AutoStopTime {
                get {
                    try {
                        return ((int)(this[this.tableWRHeader.AutoStopTimeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte AutoStopTime in Tabelle WRHeader ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableWRHeader.AutoStopTimeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string DeviceName {
                get {
                    if ((this.IsDeviceNameNull())) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tableWRHeader.DeviceNameColumn]));
                    }
                }
                set {
                    this[this.tableWRHeader.DeviceNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string DeviceSerial {
                get {
                    if ((this.IsDeviceSerialNull())) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tableWRHeader.DeviceSerialColumn]));
                    }
                }
                set {
                    this[this.tableWRHeader.DeviceSerialColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool TCTEnable {
                get {
                    try {
                        return ((bool)(this[this.tableWRHeader.TCTEnableColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte TCTEnable in Tabelle WRHeader ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableWRHeader.TCTEnableColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public int AutoStopRel {
                get {
                    try {
                        return ((int)(this[this.tableWRHeader.AutoStopRelColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte AutoStopRel in Tabelle WRHeader ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableWRHeader.AutoStopRelColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string Mode {
                get {
                    if ((this.IsModeNull())) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tableWRHeader.ModeColumn]));
                    }
                }
                set {
                    this[this.tableWRHeader.ModeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string Remarks {
                get {
                    if ((this.IsRemarksNull())) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tableWRHeader.RemarksColumn]));
                    }
                }
                set {
                    this[this.tableWRHeader.RemarksColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public TrafoCheckRow TrafoCheckRow {
                get {
                    return ((TrafoCheckRow)(this.GetParentRow(this.Table.ParentRelations["Results_Profiles_WRResultsProfiles"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Results_Profiles_WRResultsProfiles"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsTrafoCheckIdNull() {
                return this.IsNull(this.tableWRHeader.TrafoCheckIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetTrafoCheckIdNull() {
                this[this.tableWRHeader.TrafoCheckIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsDateNull() {
                return this.IsNull(this.tableWRHeader.DateColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetDateNull() {
                this[this.tableWRHeader.DateColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsTCT1EnableNull() {
                return this.IsNull(this.tableWRHeader.TCT1EnableColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetTCT1EnableNull() {
                this[this.tableWRHeader.TCT1EnableColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsTCT2EnableNull() {
                return this.IsNull(this.tableWRHeader.TCT2EnableColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetTCT2EnableNull() {
                this[this.tableWRHeader.TCT2EnableColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsTCT3EnableNull() {
                return this.IsNull(this.tableWRHeader.TCT3EnableColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetTCT3EnableNull() {
                this[this.tableWRHeader.TCT3EnableColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsTCT4EnableNull() {
                return this.IsNull(this.tableWRHeader.TCT4EnableColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetTCT4EnableNull() {
                this[this.tableWRHeader.TCT4EnableColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsTCT5EnableNull() {
                return this.IsNull(this.tableWRHeader.TCT5EnableColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetTCT5EnableNull() {
                this[this.tableWRHeader.TCT5EnableColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsTCT6EnableNull() {
                return this.IsNull(this.tableWRHeader.TCT6EnableColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetTCT6EnableNull() {
                this[this.tableWRHeader.TCT6EnableColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsTCTExtEnableNull() {
                return this.IsNull(this.tableWRHeader.TCTExtEnableColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetTCTExtEnableNull() {
                this[this.tableWRHeader.TCTExtEnableColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsIRangeNull() {
                return this.IsNull(this.tableWRHeader.IRangeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetIRangeNull() {
                this[this.tableWRHeader.IRangeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsLCEnabledNull() {
                return this.IsNull(this.tableWRHeader.LCEnabledColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetLCEnabledNull() {
                this[this.tableWRHeader.LCEnabledColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsLCCorrectToNull() {
                return this.IsNull(this.tableWRHeader.LCCorrectToColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetLCCorrectToNull() {
                this[this.tableWRHeader.LCCorrectToColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsLCLengthNull() {
                return this.IsNull(this.tableWRHeader.LCLengthColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetLCLengthNull() {
                this[this.tableWRHeader.LCLengthColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsFixIntervalTimeNull() {
                return this.IsNull(this.tableWRHeader.FixIntervalTimeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetFixIntervalTimeNull() {
                this[this.tableWRHeader.FixIntervalTimeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsIntervalCountNull() {
                return this.IsNull(this.tableWRHeader.IntervalCountColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetIntervalCountNull() {
                this[this.tableWRHeader.IntervalCountColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsIntervalTimeNull() {
                return this.IsNull(this.tableWRHeader.IntervalTimeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetIntervalTimeNull() {
                this[this.tableWRHeader.IntervalTimeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsAutoStopActNull() {
                return this.IsNull(this.tableWRHeader.AutoStopActColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetAutoStopActNull() {
                this[this.tableWRHeader.AutoStopActColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsAutoStopTimeNull() {
                return this.IsNull(this.tableWRHeader.AutoStopTimeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetAutoStopTimeNull() {
                this[this.tableWRHeader.AutoStopTimeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsDeviceNameNull() {
                return this.IsNull(this.tableWRHeader.DeviceNameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetDeviceNameNull() {
                this[this.tableWRHeader.DeviceNameColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsDeviceSerialNull() {
                return this.IsNull(this.tableWRHeader.DeviceSerialColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetDeviceSerialNull() {
                this[this.tableWRHeader.DeviceSerialColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsTCTEnableNull() {
                return this.IsNull(this.tableWRHeader.TCTEnableColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetTCTEnableNull() {
                this[this.tableWRHeader.TCTEnableColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsAutoStopRelNull() {
                return this.IsNull(this.tableWRHeader.AutoStopRelColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetAutoStopRelNull() {
                this[this.tableWRHeader.AutoStopRelColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsModeNull() {
                return this.IsNull(this.tableWRHeader.ModeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetModeNull() {
                this[this.tableWRHeader.ModeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsRemarksNull() {
                return this.IsNull(this.tableWRHeader.RemarksColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetRemarksNull() {
                this[this.tableWRHeader.RemarksColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public WRResultsRow[] GetWRResultsRows() {
                if ((this.Table.ChildRelations["FK_WRResultsProfiles_WRResults"] == null)) {
                    return new WRResultsRow[0];
                }
                else {
                    return ((WRResultsRow[])(base.GetChildRows(this.Table.ChildRelations["FK_WRResultsProfiles_WRResults"])));
                }
            }
        }

        /// <summary>
        ///Stark typisierte Registerzeile.
        ///</summary>
        public class CAPOHeaderRow : global::System.Data.DataRow {
            #region Members info
            public override string ToString() {
                return Date.ToString("MM/dd/yyyy HH:mm");
            }
            public int NumOfResultsLoaded;
            public int FileSizeBytes;
            public string DeviceNameSn {
                get { return DeviceName + "  S/N:" + DeviceSerial; }
            }
            #endregion
            private CAPOHeaderDataTable tableCAPOHeader;
            [global::System.Diagnostics.DebuggerNonUserCode()]
            internal CAPOHeaderRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb)
            {
                this.tableCAPOHeader = ((CAPOHeaderDataTable)(this.Table));
            }
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public System.DateTime CAPOHeaderId {
                get
                {
                    return ((global::System.DateTime)(this[this.tableCAPOHeader.CAPOHeaderIdColumn]));
                }
                set
                {
                    this[this.tableCAPOHeader.CAPOHeaderIdColumn] = value;
                }
            }
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public System.DateTime TrafoCheckId {
                get
                {
                    try {
                        return ((global::System.DateTime)(this[this.tableCAPOHeader.TrafoCheckIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte TrafoCheckId in Tabelle CAPOHeader ist DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableCAPOHeader.TrafoCheckIdColumn] = value;
                }
            }
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string DeviceSerial {
                get
                {
                    try {
                        return ((string)(this[this.tableCAPOHeader.DeviceSerialColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte DeviceSerial in Tabelle CAPOHeader ist DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableCAPOHeader.DeviceSerialColumn] = value;
                }
            }
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string DeviceName {
                get
                {
                    try {
                        return ((string)(this[this.tableCAPOHeader.DeviceNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte DeviceName in Tabelle CAPOHeader ist DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableCAPOHeader.DeviceNameColumn] = value;
                }
            }
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string Cn {
                get {
                    try {
                        return ((string)(this[this.tableCAPOHeader.CnColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte Cn in Tabelle CAPOHeader ist DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableCAPOHeader.CnColumn] = value;
                }
            }
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string Remarks {
                get
                {
                    try {
                        return ((string)(this[this.tableCAPOHeader.RemarksColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte Remarks in Tabelle CAPOHeader ist DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableCAPOHeader.RemarksColumn] = value;
                }
            }
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public System.DateTime Date {
                get
                {
                    try {
                        return ((global::System.DateTime)(this[this.tableCAPOHeader.DateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte Date in Tabelle CAPOHeader ist DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableCAPOHeader.DateColumn] = value;
                }
            }
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string Mode {
                get
                {
                    try {
                        return ((string)(this[this.tableCAPOHeader.ModeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte Mode in Tabelle CAPOHeader ist DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableCAPOHeader.ModeColumn] = value;
                }
            }
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string Settings {
                get
                {
                    try {
                        return ((string)(this[this.tableCAPOHeader.SettingsColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte Settings in Tabelle CAPOHeader ist DBNull.", e);
                    }
                }
                set
                {
                    this[this.tableCAPOHeader.SettingsColumn] = value;
                }
            }
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string OilCorrTable {
                get
                {
                    if ((this.IsOilCorrTableNull())) {
                        return null;
                    }
                    else {
                        return ((string)(this[this.tableCAPOHeader.OilCorrTableColumn]));
                    }
                }
                set
                {
                    this[this.tableCAPOHeader.OilCorrTableColumn] = value;
                }
            }
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public TrafoCheckRow TrafoCheckRow {
                get {
                    return ((TrafoCheckRow)(this.GetParentRow(this.Table.ParentRelations["TrafoCheck_CAPOHeader"])));
                }
                set
                {
                    this.SetParentRow(value, this.Table.ParentRelations["TrafoCheck_CAPOHeader"]);
                }
            }
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsTrafoCheckIdNull() {
                return this.IsNull(this.tableCAPOHeader.TrafoCheckIdColumn);
            }
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetTrafoCheckIdNull() {
                this[this.tableCAPOHeader.TrafoCheckIdColumn] = global::System.Convert.DBNull;
            }
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsDeviceSerialNull() {
                return this.IsNull(this.tableCAPOHeader.DeviceSerialColumn);
            }
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetDeviceSerialNull() {
                this[this.tableCAPOHeader.DeviceSerialColumn] = global::System.Convert.DBNull;
            }
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsDeviceNameNull() {
                return this.IsNull(this.tableCAPOHeader.DeviceNameColumn);
            }
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetDeviceNameNull() {
                this[this.tableCAPOHeader.DeviceNameColumn] = global::System.Convert.DBNull;
            }
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsCnNull() {
                return this.IsNull(this.tableCAPOHeader.CnColumn);
            }
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetCnNull() {
                this[this.tableCAPOHeader.CnColumn] = global::System.Convert.DBNull;
            }
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsRemarksNull() {
                return this.IsNull(this.tableCAPOHeader.RemarksColumn);
            }
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetRemarksNull() {
                this[this.tableCAPOHeader.RemarksColumn] = global::System.Convert.DBNull;
            }
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsDateNull() {
                return this.IsNull(this.tableCAPOHeader.DateColumn);
            }
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetDateNull() {
                this[this.tableCAPOHeader.DateColumn] = global::System.Convert.DBNull;
            }
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsModeNull() {
                return this.IsNull(this.tableCAPOHeader.ModeColumn);
            }
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetModeNull() {
                this[this.tableCAPOHeader.ModeColumn] = global::System.Convert.DBNull;
            }
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsSettingsNull() {
                return this.IsNull(this.tableCAPOHeader.SettingsColumn);
            }
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetSettingsNull() {
                this[this.tableCAPOHeader.SettingsColumn] = global::System.Convert.DBNull;
            }
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsOilCorrTableNull() {
                return this.IsNull(this.tableCAPOHeader.OilCorrTableColumn);
            }
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetOilCorrTableNull() {
                this[this.tableCAPOHeader.OilCorrTableColumn] = global::System.Convert.DBNull;
            }
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public CAPOResultRow[] GetCAPOResultRows() {
                if ((this.Table.ChildRelations["CAPOHeader_CAPOResult"] == null)) {
                    return new CAPOResultRow[0];
                }
                else {
                    return ((CAPOResultRow[])(base.GetChildRows(this.Table.ChildRelations["CAPOHeader_CAPOResult"])));
                }
            }
        }
        public partial class CTHeaderRow : global::System.Data.DataRow {

            #region Members info
            public System.DateTime MeasureDate
            {
                get { return IsMeasDateNull() ? CTHeaderId : MeasDate; }
                set { MeasDate = value; }
            }
            #endregion

            private CTHeaderDataTable tableCTHeader;

            [global::System.Diagnostics.DebuggerNonUserCode()]
            internal CTHeaderRow(global::System.Data.DataRowBuilder rb) :
                    base(rb) {
                this.tableCTHeader = ((CTHeaderDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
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
