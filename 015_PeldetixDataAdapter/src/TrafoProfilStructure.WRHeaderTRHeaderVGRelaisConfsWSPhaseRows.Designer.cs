namespace Peldetix.DataAdapter {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class TrafoProfilStructure : global::System.Data.DataSet {

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class WRHeaderRow : global::System.Data.DataRow {

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool TCT4Enable {
                get {
                    try {
                        return ((bool)(this[this.tableWRHeader.TCT4EnableColumn]));
                    } catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte TCT4Enable in Tabelle WRHeader ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableWRHeader.TCT4EnableColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool TCT5Enable {
                get {
                    try {
                        return ((bool)(this[this.tableWRHeader.TCT5EnableColumn]));
                    } catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte TCT5Enable in Tabelle WRHeader ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableWRHeader.TCT5EnableColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool TCT6Enable {
                get {
                    try {
                        return ((bool)(this[this.tableWRHeader.TCT6EnableColumn]));
                    } catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte TCT6Enable in Tabelle WRHeader ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableWRHeader.TCT6EnableColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool TCTExtEnable {
                get {
                    try {
                        return ((bool)(this[this.tableWRHeader.TCTExtEnableColumn]));
                    } catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte TCTExtEnable in Tabelle WRHeader ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableWRHeader.TCTExtEnableColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float IRange {
                get {
                    try {
                        return ((float)(this[this.tableWRHeader.IRangeColumn]));
                    } catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte IRange in Tabelle WRHeader ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableWRHeader.IRangeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool LCEnabled {
                get {
                    try {
                        return ((bool)(this[this.tableWRHeader.LCEnabledColumn]));
                    } catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte LCEnabled in Tabelle WRHeader ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableWRHeader.LCEnabledColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string LCCorrectTo {
                get {
                    if (this.IsLCCorrectToNull()) {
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
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string LCLength {
                get {
                    if (this.IsLCLengthNull()) {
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
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool FixIntervalTime {
                get {
                    try {
                        return ((bool)(this[this.tableWRHeader.FixIntervalTimeColumn]));
                    } catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte FixIntervalTime in Tabelle WRHeader ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableWRHeader.FixIntervalTimeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int IntervalCount {
                get {
                    try {
                        return ((int)(this[this.tableWRHeader.IntervalCountColumn]));
                    } catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte IntervalCount in Tabelle WRHeader ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableWRHeader.IntervalCountColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int IntervalTime {
                get {
                    try {
                        return ((int)(this[this.tableWRHeader.IntervalTimeColumn]));
                    } catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte IntervalTime in Tabelle WRHeader ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableWRHeader.IntervalTimeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool AutoStopAct {
                get {
                    try {
                        return ((bool)(this[this.tableWRHeader.AutoStopActColumn]));
                    } catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte AutoStopAct in Tabelle WRHeader ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableWRHeader.AutoStopActColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int AutoStopTime {
                get {
                    try {
                        return ((int)(this[this.tableWRHeader.AutoStopTimeColumn]));
                    } catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte AutoStopTime in Tabelle WRHeader ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableWRHeader.AutoStopTimeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string DeviceName {
                get {
                    if (this.IsDeviceNameNull()) {
                        return global::System.String.Empty;
                    }
                    else {
                        return ((string)(this[this.tableWRHeader.DeviceNameColumn]));
                    }
                }
                set {
                    this[this.tableWRHeader.DeviceNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string DeviceSerial {
                get {
                    if (this.IsDeviceSerialNull()) {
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
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool TCTEnable {
                get {
                    try {
                        return ((bool)(this[this.tableWRHeader.TCTEnableColumn]));
                    } catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte TCTEnable in Tabelle WRHeader ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableWRHeader.TCTEnableColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int AutoStopRel {
                get {
                    try {
                        return ((int)(this[this.tableWRHeader.AutoStopRelColumn]));
                    } catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte AutoStopRel in Tabelle WRHeader ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableWRHeader.AutoStopRelColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Mode {
                get {
                    if (this.IsModeNull()) {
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
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Remarks {
                get {
                    if (this.IsRemarksNull()) {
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
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TrafoProfilStructure.TrafoCheckRow TrafoCheckRow {
                get {
                    return ((TrafoProfilStructure.TrafoCheckRow)(this.GetParentRow(this.Table.ParentRelations["Results_Profiles_WRResultsProfiles"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Results_Profiles_WRResultsProfiles"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTrafoCheckIdNull() {
                return this.IsNull(this.tableWRHeader.TrafoCheckIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTrafoCheckIdNull() {
                this[this.tableWRHeader.TrafoCheckIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDateNull() {
                return this.IsNull(this.tableWRHeader.DateColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDateNull() {
                this[this.tableWRHeader.DateColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTCT1EnableNull() {
                return this.IsNull(this.tableWRHeader.TCT1EnableColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTCT1EnableNull() {
                this[this.tableWRHeader.TCT1EnableColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTCT2EnableNull() {
                return this.IsNull(this.tableWRHeader.TCT2EnableColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTCT2EnableNull() {
                this[this.tableWRHeader.TCT2EnableColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTCT3EnableNull() {
                return this.IsNull(this.tableWRHeader.TCT3EnableColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTCT3EnableNull() {
                this[this.tableWRHeader.TCT3EnableColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTCT4EnableNull() {
                return this.IsNull(this.tableWRHeader.TCT4EnableColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTCT4EnableNull() {
                this[this.tableWRHeader.TCT4EnableColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTCT5EnableNull() {
                return this.IsNull(this.tableWRHeader.TCT5EnableColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTCT5EnableNull() {
                this[this.tableWRHeader.TCT5EnableColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTCT6EnableNull() {
                return this.IsNull(this.tableWRHeader.TCT6EnableColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTCT6EnableNull() {
                this[this.tableWRHeader.TCT6EnableColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTCTExtEnableNull() {
                return this.IsNull(this.tableWRHeader.TCTExtEnableColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTCTExtEnableNull() {
                this[this.tableWRHeader.TCTExtEnableColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIRangeNull() {
                return this.IsNull(this.tableWRHeader.IRangeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIRangeNull() {
                this[this.tableWRHeader.IRangeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsLCEnabledNull() {
                return this.IsNull(this.tableWRHeader.LCEnabledColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetLCEnabledNull() {
                this[this.tableWRHeader.LCEnabledColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsLCCorrectToNull() {
                return this.IsNull(this.tableWRHeader.LCCorrectToColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetLCCorrectToNull() {
                this[this.tableWRHeader.LCCorrectToColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsLCLengthNull() {
                return this.IsNull(this.tableWRHeader.LCLengthColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetLCLengthNull() {
                this[this.tableWRHeader.LCLengthColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsFixIntervalTimeNull() {
                return this.IsNull(this.tableWRHeader.FixIntervalTimeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetFixIntervalTimeNull() {
                this[this.tableWRHeader.FixIntervalTimeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIntervalCountNull() {
                return this.IsNull(this.tableWRHeader.IntervalCountColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIntervalCountNull() {
                this[this.tableWRHeader.IntervalCountColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIntervalTimeNull() {
                return this.IsNull(this.tableWRHeader.IntervalTimeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIntervalTimeNull() {
                this[this.tableWRHeader.IntervalTimeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAutoStopActNull() {
                return this.IsNull(this.tableWRHeader.AutoStopActColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAutoStopActNull() {
                this[this.tableWRHeader.AutoStopActColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAutoStopTimeNull() {
                return this.IsNull(this.tableWRHeader.AutoStopTimeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAutoStopTimeNull() {
                this[this.tableWRHeader.AutoStopTimeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDeviceNameNull() {
                return this.IsNull(this.tableWRHeader.DeviceNameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDeviceNameNull() {
                this[this.tableWRHeader.DeviceNameColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDeviceSerialNull() {
                return this.IsNull(this.tableWRHeader.DeviceSerialColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDeviceSerialNull() {
                this[this.tableWRHeader.DeviceSerialColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTCTEnableNull() {
                return this.IsNull(this.tableWRHeader.TCTEnableColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTCTEnableNull() {
                this[this.tableWRHeader.TCTEnableColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAutoStopRelNull() {
                return this.IsNull(this.tableWRHeader.AutoStopRelColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAutoStopRelNull() {
                this[this.tableWRHeader.AutoStopRelColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsModeNull() {
                return this.IsNull(this.tableWRHeader.ModeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetModeNull() {
                this[this.tableWRHeader.ModeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsRemarksNull() {
                return this.IsNull(this.tableWRHeader.RemarksColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetRemarksNull() {
                this[this.tableWRHeader.RemarksColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TrafoProfilStructure.WRResultsRow[] GetWRResultsRows() {
                if ((this.Table.ChildRelations["FK_WRResultsProfiles_WRResults"] == null)) {
                    return new TrafoProfilStructure.WRResultsRow[0];
                }
                else {
                    return ((TrafoProfilStructure.WRResultsRow[])(base.GetChildRows(this.Table.ChildRelations["FK_WRResultsProfiles_WRResults"])));
                }
            }

            public override string ToString ()
            {
			    return Date.ToString( "MM/dd/yyyy HH:mm" );

            }

            public string DeviceNameSn
            {
                get
                {
                    return DeviceName + "  S/N:" + DeviceSerial;
                }
            }
           
            /// <summary>
            /// gets the long Mode String for the Combobox
            /// </summary>
            public string ModeLong
            {
                get
                {
                    switch (Mode)
                    {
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
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public class TRHeaderRow : global::System.Data.DataRow {
            
            private TRHeaderDataTable tableTRHeader;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TRHeaderRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTRHeader = ((TRHeaderDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime HeaderId {
                get {
                    return ((global::System.DateTime)(this[this.tableTRHeader.HeaderIdColumn]));
                }
                set {
                    this[this.tableTRHeader.HeaderIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime TrafoCheckId {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableTRHeader.TrafoCheckIdColumn]));
                    } catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte TrafoCheckId in Tabelle TRHeader ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableTRHeader.TrafoCheckIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime Date {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableTRHeader.DateColumn]));
                    } catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte Date in Tabelle TRHeader ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableTRHeader.DateColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string DeviceName {
                get {
                    try {
                        return ((string)(this[this.tableTRHeader.DeviceNameColumn]));
                    } catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte DeviceName in Tabelle TRHeader ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableTRHeader.DeviceNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string DeviceSerial {
                get {
                    try {
                        return ((string)(this[this.tableTRHeader.DeviceSerialColumn]));
                    } catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte DeviceSerial in Tabelle TRHeader ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableTRHeader.DeviceSerialColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Testvoltage {
                get {
                    try {
                        return ((string)(this[this.tableTRHeader.TestvoltageColumn]));
                    } catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte Testvoltage in Tabelle TRHeader ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableTRHeader.TestvoltageColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Remarks {
                get {
                    try {
                        return ((string)(this[this.tableTRHeader.RemarksColumn]));
                    } catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte Remarks in Tabelle TRHeader ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableTRHeader.RemarksColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TrafoProfilStructure.TrafoCheckRow TrafoCheckRow {
                get {
                    return ((TrafoProfilStructure.TrafoCheckRow)(this.GetParentRow(this.Table.ParentRelations["TrafoCheck_TRHeader"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["TrafoCheck_TRHeader"]);
                }
            }
            
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTrafoCheckIdNull() {
                return this.IsNull(this.tableTRHeader.TrafoCheckIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTrafoCheckIdNull() {
                this[this.tableTRHeader.TrafoCheckIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDateNull() {
                return this.IsNull(this.tableTRHeader.DateColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDateNull() {
                this[this.tableTRHeader.DateColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDeviceNameNull() {
                return this.IsNull(this.tableTRHeader.DeviceNameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDeviceNameNull() {
                this[this.tableTRHeader.DeviceNameColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDeviceSerialNull() {
                return this.IsNull(this.tableTRHeader.DeviceSerialColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDeviceSerialNull() {
                this[this.tableTRHeader.DeviceSerialColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTestvoltageNull() {
                return this.IsNull(this.tableTRHeader.TestvoltageColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTestvoltageNull() {
                this[this.tableTRHeader.TestvoltageColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsRemarksNull() {
                return this.IsNull(this.tableTRHeader.RemarksColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetRemarksNull() {
                this[this.tableTRHeader.RemarksColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TrafoProfilStructure.TRResultsRow[] GetTRResultsRows() {
                if ((this.Table.ChildRelations["TRHeader_TRResults"] == null)) {
                    return new TrafoProfilStructure.TRResultsRow[0];
                }
                else {
                    return ((TrafoProfilStructure.TRResultsRow[])(base.GetChildRows(this.Table.ChildRelations["TRHeader_TRResults"])));
                }
            }

            
            public string DeviceNameSn
            {
                get
                {
                    return DeviceName + "  S/N:" + DeviceSerial;
                }
            }
            public override string ToString()
            {
                return Date.ToString("MM/dd/yyyy HH:mm");

            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public class VGRelaisConfsRow : global::System.Data.DataRow {
            
            private VGRelaisConfsDataTable tableVGRelaisConfs;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal VGRelaisConfsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableVGRelaisConfs = ((VGRelaisConfsDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int VectorGroupId {
                get {
                    try {
                        return ((int)(this[this.tableVGRelaisConfs.VectorGroupIdColumn]));
                    } catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte VectorGroupId in Tabelle VGRelaisConfs ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableVGRelaisConfs.VectorGroupIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public char Phase {
                get {
                    try {
                        return ((char)(this[this.tableVGRelaisConfs.PhaseColumn]));
                    } catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte Phase in Tabelle VGRelaisConfs ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableVGRelaisConfs.PhaseColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string RelaisConfig {
                get {
                    try {
                        return ((string)(this[this.tableVGRelaisConfs.RelaisConfigColumn]));
                    } catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte RelaisConfig in Tabelle VGRelaisConfs ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableVGRelaisConfs.RelaisConfigColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TrafoProfilStructure.VectorGroupsRow VectorGroupsRow {
                get {
                    return ((TrafoProfilStructure.VectorGroupsRow)(this.GetParentRow(this.Table.ParentRelations["VectorGroups_VGRelaisConfs"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["VectorGroups_VGRelaisConfs"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsVectorGroupIdNull() {
                return this.IsNull(this.tableVGRelaisConfs.VectorGroupIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetVectorGroupIdNull() {
                this[this.tableVGRelaisConfs.VectorGroupIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPhaseNull() {
                return this.IsNull(this.tableVGRelaisConfs.PhaseColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPhaseNull() {
                this[this.tableVGRelaisConfs.PhaseColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsRelaisConfigNull() {
                return this.IsNull(this.tableVGRelaisConfs.RelaisConfigColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetRelaisConfigNull() {
                this[this.tableVGRelaisConfs.RelaisConfigColumn] = global::System.Convert.DBNull;
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class WSPhaseRow : global::System.Data.DataRow {
            
            private WSPhaseDataTable tableWSPhase;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal WSPhaseRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableWSPhase = ((WSPhaseDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int WindingSystemId {
                get {
                    try {
                        return ((int)(this[this.tableWSPhase.WindingSystemIdColumn]));
                    } catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte WindingSystemId in Tabelle WSPhase ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableWSPhase.WindingSystemIdColumn] = value;
                }
            }
        }
    }
}

#pragma warning restore 1591
