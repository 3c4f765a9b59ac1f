namespace Peldetix.DataAdapter {
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class TrafoProfilStructure : global::System.Data.DataSet {
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class CTHeaderRow : global::System.Data.DataRow {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime TrafoCheckId {
                get {
                    try {
                        return ((System.DateTime)(this[this.tableCTHeader.TrafoCheckIdColumn]));
                    } catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert f\u00FCr Spalte TrafoCheckId in Tabelle CTHeader ist DBNull." +
                                "", e);
                    }
                }
                set {
                    this[this.tableCTHeader.TrafoCheckIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Umax {
                get {
                    if (this.IsUmaxNull()) {
                        return null;
                    }
                    else {
                        return ((string)(this[this.tableCTHeader.UmaxColumn]));
                    }
                }
                set {
                    this[this.tableCTHeader.UmaxColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Imax {
                get {
                    if (this.IsImaxNull()) {
                        return null;
                    }
                    else {
                        return ((string)(this[this.tableCTHeader.ImaxColumn]));
                    }
                }
                set {
                    this[this.tableCTHeader.ImaxColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string MeasMode {
                get {
                    if (this.IsMeasModeNull()) {
                        return null;
                    }
                    else {
                        return ((string)(this[this.tableCTHeader.MeasModeColumn]));
                    }
                }
                set {
                    this[this.tableCTHeader.MeasModeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string DeviceSerial {
                get {
                    try {
                        return ((string)(this[this.tableCTHeader.DeviceSerialColumn]));
                    } catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert f\u00FCr Spalte DeviceSerial in Tabelle CTHeader ist DBNull." +
                                "", e);
                    }
                }
                set {
                    this[this.tableCTHeader.DeviceSerialColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string DeviceName {
                get {
                    try {
                        return ((string)(this[this.tableCTHeader.DeviceNameColumn]));
                    } catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert f\u00FCr Spalte DeviceName in Tabelle CTHeader ist DBNull." +
                                "", e);
                    }
                }
                set {
                    this[this.tableCTHeader.DeviceNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool AlwaysGotoLimit {
                get {
                    try {
                        return ((bool)(this[this.tableCTHeader.AlwaysGotoLimitColumn]));
                    } catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert f\u00FCr Spalte AlwaysGotoLimit in Tabelle CTHeader ist DBNull." +
                                "", e);
                    }
                }
                set {
                    this[this.tableCTHeader.AlwaysGotoLimitColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime MeasDate {
                get {
                    try {
                        return ((System.DateTime)(this[this.tableCTHeader.MeasDateColumn]));
                    } catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert f\u00FCr Spalte MeasDate in Tabelle CTHeader ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTHeader.MeasDateColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TrafoProfilStructure.TrafoCheckRow TrafoCheckRow {
                get {
                    return ((TrafoProfilStructure.TrafoCheckRow)(this.GetParentRow(this.Table.ParentRelations["TrafoCheck_CTHeaders"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["TrafoCheck_CTHeaders"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTrafoCheckIdNull() {
                return this.IsNull(this.tableCTHeader.TrafoCheckIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTrafoCheckIdNull() {
                this[this.tableCTHeader.TrafoCheckIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsUmaxNull() {
                return this.IsNull(this.tableCTHeader.UmaxColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetUmaxNull() {
                this[this.tableCTHeader.UmaxColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsImaxNull() {
                return this.IsNull(this.tableCTHeader.ImaxColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetImaxNull() {
                this[this.tableCTHeader.ImaxColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsMeasModeNull() {
                return this.IsNull(this.tableCTHeader.MeasModeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetMeasModeNull() {
                this[this.tableCTHeader.MeasModeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDeviceSerialNull() {
                return this.IsNull(this.tableCTHeader.DeviceSerialColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDeviceSerialNull() {
                this[this.tableCTHeader.DeviceSerialColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDeviceNameNull() {
                return this.IsNull(this.tableCTHeader.DeviceNameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDeviceNameNull() {
                this[this.tableCTHeader.DeviceNameColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAlwaysGotoLimitNull() {
                return this.IsNull(this.tableCTHeader.AlwaysGotoLimitColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAlwaysGotoLimitNull() {
                this[this.tableCTHeader.AlwaysGotoLimitColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsMeasDateNull() {
                return this.IsNull(this.tableCTHeader.MeasDateColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetMeasDateNull() {
                this[this.tableCTHeader.MeasDateColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TrafoProfilStructure.CTResultsRow[] GetCTResultsRows() {
                if ((this.Table.ChildRelations["CTHeaders_CTResults"] == null)) {
                    return new CTResultsRow[0];
                }
                else {
                    return ((TrafoProfilStructure.CTResultsRow[])(this.GetChildRows(this.Table.ChildRelations["CTHeaders_CTResults"])));
                }
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class TrafoCheckRow : global::System.Data.DataRow {
            
            private TrafoProfilStructure.TrafoCheckDataTable tableTrafoCheck;
            
            public string Operator {
                get {
                    if (this.OperatorFirstName.Length == 0) return this.OperatorSurName;
                    else return this.OperatorFirstName + " " + this.OperatorSurName;
                }
                set {
                    int i = value.IndexOf(' ');
                    if (i > 0) {
                        this.OperatorFirstName = value.Substring(0, i).Trim();
                        this.OperatorSurName = value.Substring(i).Trim();
                    }
                    else {
                        this.OperatorFirstName = value;
                        this.OperatorSurName = "";
                    }
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TrafoCheckRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTrafoCheck = ((TrafoProfilStructure.TrafoCheckDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime TrafoCheckId {
                get {
                    return ((System.DateTime)(this[this.tableTrafoCheck.TrafoCheckIdColumn]));
                }
                set {
                    this[this.tableTrafoCheck.TrafoCheckIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ProfilId {
                get {
                    try {
                        return ((int)(this[this.tableTrafoCheck.ProfilIdColumn]));
                    } catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte ProfilId in Tabelle TrafoCheck ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableTrafoCheck.ProfilIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime Date {
                get {
                    try {
                        return ((System.DateTime)(this[this.tableTrafoCheck.DateColumn]));
                    } catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte Date in Tabelle TrafoCheck ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableTrafoCheck.DateColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string AddInfoRelativeHumidity {
                get {
                    if (this.IsAddInfoRelativeHumidityNull()) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tableTrafoCheck.AddInfoRelativeHumidityColumn]));
                    }
                }
                set {
                    this[this.tableTrafoCheck.AddInfoRelativeHumidityColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string AddInfoTemperature {
                get {
                    if (this.IsAddInfoTemperatureNull()) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tableTrafoCheck.AddInfoTemperatureColumn]));
                    }
                }
                set {
                    this[this.tableTrafoCheck.AddInfoTemperatureColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string OperatorFirstName {
                get {
                    if (this.IsOperatorFirstNameNull()) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tableTrafoCheck.OperatorFirstNameColumn]));
                    }
                }
                set {
                    this[this.tableTrafoCheck.OperatorFirstNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string OperatorSurName {
                get {
                    if (this.IsOperatorSurNameNull()) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tableTrafoCheck.OperatorSurNameColumn]));
                    }
                }
                set {
                    this[this.tableTrafoCheck.OperatorSurNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Remarks {
                get {
                    if (this.IsRemarksNull()) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tableTrafoCheck.RemarksColumn]));
                    }
                }
                set {
                    this[this.tableTrafoCheck.RemarksColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TrafoProfilStructure.ProfilesRow ProfilesRow {
                get {
                    return ((TrafoProfilStructure.ProfilesRow)(this.GetParentRow(this.Table.ParentRelations["Profiles_TrafoCheck"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Profiles_TrafoCheck"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsProfilIdNull() {
                return this.IsNull(this.tableTrafoCheck.ProfilIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetProfilIdNull() {
                this[this.tableTrafoCheck.ProfilIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDateNull() {
                return this.IsNull(this.tableTrafoCheck.DateColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDateNull() {
                this[this.tableTrafoCheck.DateColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAddInfoRelativeHumidityNull() {
                return this.IsNull(this.tableTrafoCheck.AddInfoRelativeHumidityColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAddInfoRelativeHumidityNull() {
                this[this.tableTrafoCheck.AddInfoRelativeHumidityColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAddInfoTemperatureNull() {
                return this.IsNull(this.tableTrafoCheck.AddInfoTemperatureColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAddInfoTemperatureNull() {
                this[this.tableTrafoCheck.AddInfoTemperatureColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsOperatorFirstNameNull() {
                return this.IsNull(this.tableTrafoCheck.OperatorFirstNameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetOperatorFirstNameNull() {
                this[this.tableTrafoCheck.OperatorFirstNameColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsOperatorSurNameNull() {
                return this.IsNull(this.tableTrafoCheck.OperatorSurNameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetOperatorSurNameNull() {
                this[this.tableTrafoCheck.OperatorSurNameColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsRemarksNull() {
                return this.IsNull(this.tableTrafoCheck.RemarksColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetRemarksNull() {
                this[this.tableTrafoCheck.RemarksColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TrafoProfilStructure.CTHeaderRow[] GetCTHeaderRows() {
                if ((this.Table.ChildRelations["TrafoCheck_CTHeaders"] == null)) {
                    return new CTHeaderRow[0];
                }
                else {
                    return ((TrafoProfilStructure.CTHeaderRow[])(this.GetChildRows(this.Table.ChildRelations["TrafoCheck_CTHeaders"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TrafoProfilStructure.CAPOHeaderRow[] GetCAPOHeaderRows() {
                if ((this.Table.ChildRelations["TrafoCheck_CAPOHeader"] == null)) {
                    return new CAPOHeaderRow[0];
                }
                else {
                    return ((TrafoProfilStructure.CAPOHeaderRow[])(this.GetChildRows(this.Table.ChildRelations["TrafoCheck_CAPOHeader"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TrafoProfilStructure.TRHeaderRow[] GetTRHeaderRows() {
                if ((this.Table.ChildRelations["TrafoCheck_TRHeader"] == null)) {
                    return new TRHeaderRow[0];
                }
                else {
                    return ((TrafoProfilStructure.TRHeaderRow[])(this.GetChildRows(this.Table.ChildRelations["TrafoCheck_TRHeader"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TrafoProfilStructure.WRHeaderRow[] GetWRHeaderRows() {
                if ((this.Table.ChildRelations["Results_Profiles_WRResultsProfiles"] == null)) {
                    return new WRHeaderRow[0];
                }
                else {
                    return ((TrafoProfilStructure.WRHeaderRow[])(this.GetChildRows(this.Table.ChildRelations["Results_Profiles_WRResultsProfiles"])));
                }
            }
        }
        

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class WRResultsRow : global::System.Data.DataRow {
            
            private TrafoProfilStructure.WRResultsDataTable tableWRResults;
            
            public string Rpre {
                get {
                    if (this.IsRpre2Null())
                        return this.R;
                    else
                        return this.Rpre2;
                }
                set {
                    this.Rpre2 = value;
                }
            }
            public float RPreValue {
                get {
                    if (this.IsRPreValue2Null())
                        return this.RValue;
                    else
                        return this.RPreValue2;
                }
                set {
                    this.RPreValue2 = value;
                }
            }
            
            public override string ToString() {
                return string.Format("{0};{1};{2}", TimeRel, Rpre, Connect);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal WRResultsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableWRResults = ((TrafoProfilStructure.WRResultsDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime HeaderId {
                get {
                    try {
                        return ((System.DateTime)(this[this.tableWRResults.HeaderIdColumn]));
                    } catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte HeaderId in Tabelle WRResults ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableWRResults.HeaderIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime Date {
                get {
                    try {
                        return ((System.DateTime)(this[this.tableWRResults.DateColumn]));
                    } catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte Date in Tabelle WRResults ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableWRResults.DateColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int SetupTapId {
                get {
                    try {
                        return ((int)(this[this.tableWRResults.SetupTapIdColumn]));
                    } catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert f\u00FCr Spalte SetupTapId in Tabelle WRResults ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableWRResults.SetupTapIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string TimeRel {
                get {
                    try {
                        return ((string)(this[this.tableWRResults.TimeRelColumn]));
                    } catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert f\u00FCr Spalte TimeRel in Tabelle WRResults ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableWRResults.TimeRelColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Connect {
                get {
                    try {
                        return ((string)(this[this.tableWRResults.ConnectColumn]));
                    } catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert f\u00FCr Spalte Connect in Tabelle WRResults ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableWRResults.ConnectColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float Temp1 {
                get {
                    try {
                        return ((float)(this[this.tableWRResults.Temp1Column]));
                    } catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert f\u00FCr Spalte Temp1 in Tabelle WRResults ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableWRResults.Temp1Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float Temp2 {
                get {
                    try {
                        return ((float)(this[this.tableWRResults.Temp2Column]));
                    } catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert f\u00FCr Spalte Temp2 in Tabelle WRResults ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableWRResults.Temp2Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float Temp3 {
                get {
                    try {
                        return ((float)(this[this.tableWRResults.Temp3Column]));
                    } catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert f\u00FCr Spalte Temp3 in Tabelle WRResults ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableWRResults.Temp3Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float Temp4 {
                get {
                    try {
                        return ((float)(this[this.tableWRResults.Temp4Column]));
                    } catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert f\u00FCr Spalte Temp4 in Tabelle WRResults ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableWRResults.Temp4Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float Temp5 {
                get {
                    try {
                        return ((float)(this[this.tableWRResults.Temp5Column]));
                    } catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert f\u00FCr Spalte Temp5 in Tabelle WRResults ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableWRResults.Temp5Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float Temp6 {
                get {
                    try {
                        return ((float)(this[this.tableWRResults.Temp6Column]));
                    } catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert f\u00FCr Spalte Temp6 in Tabelle WRResults ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableWRResults.Temp6Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float TempExt {
                get {
                    try {
                        return ((float)(this[this.tableWRResults.TempExtColumn]));
                    } catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert f\u00FCr Spalte TempExt in Tabelle WRResults ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableWRResults.TempExtColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float RPreValue2 {
                get {
                    try {
                        return ((float)(this[this.tableWRResults.RPreValue2Column]));
                    } catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte RPreValue2 in Tabelle WRResults ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableWRResults.RPreValue2Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float RValue {
                get {
                    try {
                        return ((float)(this[this.tableWRResults.RValueColumn]));
                    } catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte RValue in Tabelle WRResults ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableWRResults.RValueColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string R {
                get {
                    try {
                        return ((string)(this[this.tableWRResults.RColumn]));
                    } catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte R in Tabelle WRResults ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableWRResults.RColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float I {
                get {
                    try {
                        return ((float)(this[this.tableWRResults.IColumn]));
                    } catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte I in Tabelle WRResults ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableWRResults.IColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float IRange {
                get {
                    try {
                        return ((float)(this[this.tableWRResults.IRangeColumn]));
                    } catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert f\u00FCr Spalte IRange in Tabelle WRResults ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableWRResults.IRangeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Ch {
                get {
                    try {
                        return ((int)(this[this.tableWRResults.ChColumn]));
                    } catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte Ch in Tabelle WRResults ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableWRResults.ChColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Phase {
                get {
                    try {
                        return ((string)(this[this.tableWRResults.PhaseColumn]));
                    } catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte Phase in Tabelle WRResults ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableWRResults.PhaseColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Rpre2 {
                get {
                    if (this.IsRpre2Null()) {
                        return null;
                    }
                    else {
                        return ((string)(this[this.tableWRResults.Rpre2Column]));
                    }
                }
                set {
                    this[this.tableWRResults.Rpre2Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TrafoProfilStructure.WRHeaderRow WRHeaderRow {
                get {
                    return ((TrafoProfilStructure.WRHeaderRow)(this.GetParentRow(this.Table.ParentRelations["FK_WRResultsProfiles_WRResults"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK_WRResultsProfiles_WRResults"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TrafoProfilStructure.SetupTapsRow SetupTapsRow {
                get {
                    return ((TrafoProfilStructure.SetupTapsRow)(this.GetParentRow(this.Table.ParentRelations["SetupTaps_WRResults"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["SetupTaps_WRResults"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsHeaderIdNull() {
                return this.IsNull(this.tableWRResults.HeaderIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetHeaderIdNull() {
                this[this.tableWRResults.HeaderIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDateNull() {
                return this.IsNull(this.tableWRResults.DateColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDateNull() {
                this[this.tableWRResults.DateColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSetupTapIdNull() {
                return this.IsNull(this.tableWRResults.SetupTapIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSetupTapIdNull() {
                this[this.tableWRResults.SetupTapIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTimeRelNull() {
                return this.IsNull(this.tableWRResults.TimeRelColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTimeRelNull() {
                this[this.tableWRResults.TimeRelColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsConnectNull() {
                return this.IsNull(this.tableWRResults.ConnectColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetConnectNull() {
                this[this.tableWRResults.ConnectColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTemp1Null() {
                return this.IsNull(this.tableWRResults.Temp1Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTemp1Null() {
                this[this.tableWRResults.Temp1Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTemp2Null() {
                return this.IsNull(this.tableWRResults.Temp2Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTemp2Null() {
                this[this.tableWRResults.Temp2Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTemp3Null() {
                return this.IsNull(this.tableWRResults.Temp3Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTemp3Null() {
                this[this.tableWRResults.Temp3Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTemp4Null() {
                return this.IsNull(this.tableWRResults.Temp4Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTemp4Null() {
                this[this.tableWRResults.Temp4Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTemp5Null() {
                return this.IsNull(this.tableWRResults.Temp5Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTemp5Null() {
                this[this.tableWRResults.Temp5Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTemp6Null() {
                return this.IsNull(this.tableWRResults.Temp6Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTemp6Null() {
                this[this.tableWRResults.Temp6Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTempExtNull() {
                return this.IsNull(this.tableWRResults.TempExtColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTempExtNull() {
                this[this.tableWRResults.TempExtColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsRPreValue2Null() {
                return this.IsNull(this.tableWRResults.RPreValue2Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetRPreValue2Null() {
                this[this.tableWRResults.RPreValue2Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsRValueNull() {
                return this.IsNull(this.tableWRResults.RValueColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetRValueNull() {
                this[this.tableWRResults.RValueColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsRNull() {
                return this.IsNull(this.tableWRResults.RColumn);
            }
        }
    }
}
             
#pragma warning restore 1591
