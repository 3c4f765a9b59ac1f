namespace Peldetix.DataAdapter {
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class TrafoProfilStructure : global::System.Data.DataSet {
        public delegate void CAPOHeaderRowChangeEventHandler(object sender, CAPOHeaderRowChangeEvent e);
        public delegate void CAPOResultRowChangeEventHandler(object sender, CAPOResultRowChangeEvent e);
        public delegate void CTHeaderRowChangeEventHandler(object sender, CTHeaderRowChangeEvent e);
        public delegate void CTResultsRowChangeEventHandler(object sender, CTResultsRowChangeEvent e);
        public delegate void ProfilesRowChangeEventHandler(object sender, ProfilesRowChangeEvent e);
        public delegate void SetupTapsRowChangeEventHandler(object sender, SetupTapsRowChangeEvent e);
        public delegate void TRHeaderRowChangeEventHandler(object sender, TRHeaderRowChangeEvent e);
        public delegate void TRResultsRowChangeEventHandler(object sender, TRResultsRowChangeEvent e);
        public delegate void TrafoCheckRowChangeEventHandler(object sender, TrafoCheckRowChangeEvent e);
        public delegate void VGRelaisConfsRowChangeEventHandler(object sender, VGRelaisConfsRowChangeEvent e);
        public delegate void VectorGroupsRowChangeEventHandler(object sender, VectorGroupsRowChangeEvent e);
        public delegate void WRHeaderRowChangeEventHandler(object sender, WRHeaderRowChangeEvent e);
        public delegate void WRResultsRowChangeEventHandler(object sender, WRResultsRowChangeEvent e);
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class CTHeaderRow : global::System.Data.DataRow {
            /// <summary>
            ///Get or set value of TrafoCheckId column.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime TrafoCheckId {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableCTHeader.TrafoCheckIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte TrafoCheckId in Tabelle CTHeader ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTHeader.TrafoCheckIdColumn] = value;
                }
            }
            /// <summary>
            ///Get or set value of Umax column,  allow DBNull values
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Umax {
                get {
                    if (this.IsUmaxNull()) {
                        return null;
                    }
                    return ((string)(this[this.tableCTHeader.UmaxColumn]));
                }
                set {
                    this[this.tableCTHeader.UmaxColumn] = value;
                }
            }
            /// <summary>
            ///Get or set value of Imax column,  allow DBNull values
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Imax {
                get {
                    if (this.IsImaxNull()) {
                        return null;
                    }
                    return ((string)(this[this.tableCTHeader.ImaxColumn]));
                }
                set {
                    this[this.tableCTHeader.ImaxColumn] = value;
                }
            }
            /// <summary>
            ///Get or set value of MeasMode column,  allow DBNull values
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string MeasMode {
                get {
                    if (this.IsMeasModeNull()) {
                        return null;
                    }
                    return ((string)(this[this.tableCTHeader.MeasModeColumn]));
                }
                set {
                    this[this.tableCTHeader.MeasModeColumn] = value;
                }
            }
            /// <summary>
            ///Get or set value of DeviceSerial column.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string DeviceSerial {
                get {
                    try {
                        return ((string)(this[this.tableCTHeader.DeviceSerialColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte DeviceSerial in Tabelle CTHeader ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTHeader.DeviceSerialColumn] = value;
                }
            }
            /// <summary>
            ///Get or set value of DeviceName column.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string DeviceName {
                get {
                    try {
                        return ((string)(this[this.tableCTHeader.DeviceNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte DeviceName in Tabelle CTHeader ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTHeader.DeviceNameColumn] = value;
                }
            }
            /// <summary>
            ///Get or set value of AlwaysGotoLimit column.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool AlwaysGotoLimit {
                get {
                    try {
                        return ((bool)(this[this.tableCTHeader.AlwaysGotoLimitColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte AlwaysGotoLimit in Tabelle CTHeader ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTHeader.AlwaysGotoLimitColumn] = value;
                }
            }
            /// <summary>
            ///Get or set value of MeasDate column.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime MeasDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableCTHeader.MeasDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte MeasDate in Tabelle CTHeader ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTHeader.MeasDateColumn] = value;
                }
            }
            /// <summary>
            ///Get or set current TrafoCheck source.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TrafoCheckRow TrafoCheckRow {
                get {
                    return ((TrafoCheckRow)(this.GetParentRow(this.Table.ParentRelations["TrafoCheck_CTHeaders"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["TrafoCheck_CTHeaders"]);
                }
            }
            /// <summary>
            ///Test whether TrafoCheckId is DBNull.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTrafoCheckIdNull() {
                return this.IsNull(this.tableCTHeader.TrafoCheckIdColumn);
            }
            /// <summary>
            ///Set Value of TrafoCheckId as DBNull.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTrafoCheckIdNull() {
                this[this.tableCTHeader.TrafoCheckIdColumn] = global::System.Convert.DBNull;
            }
            /// <summary>
            ///Test whether Umax is DBNull.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsUmaxNull() {
                return this.IsNull(this.tableCTHeader.UmaxColumn);
            }
            /// <summary>
            ///Set Value of Umax as DBNull.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetUmaxNull() {
                this[this.tableCTHeader.UmaxColumn] = global::System.Convert.DBNull;
            }
            /// <summary>
            ///Test whether Imax is DBNull.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsImaxNull() {
                return this.IsNull(this.tableCTHeader.ImaxColumn);
            }
            /// <summary>
            ///Set Value of Imax as DBNull.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetImaxNull() {
                this[this.tableCTHeader.ImaxColumn] = global::System.Convert.DBNull;
            }
            /// <summary>
            ///Test whether MeasMode is DBNull.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsMeasModeNull() {
                return this.IsNull(this.tableCTHeader.MeasModeColumn);
            }
            /// <summary>
            ///Set Value of MeasMode as DBNull.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetMeasModeNull() {
                this[this.tableCTHeader.MeasModeColumn] = global::System.Convert.DBNull;
            }
            /// <summary>
            ///Test whether DeviceSerial is DBNull.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDeviceSerialNull() {
                return this.IsNull(this.tableCTHeader.DeviceSerialColumn);
            }
            /// <summary>
            ///Set Value of DeviceSerial as DBNull.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDeviceSerialNull() {
                this[this.tableCTHeader.DeviceSerialColumn] = global::System.Convert.DBNull;
            }
            /// <summary>
            ///Test whether DeviceName is DBNull.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDeviceNameNull() {
                return this.IsNull(this.tableCTHeader.DeviceNameColumn);
            }
            /// <summary>
            ///Set Value of DeviceName as DBNull.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDeviceNameNull() {
                this[this.tableCTHeader.DeviceNameColumn] = global::System.Convert.DBNull;
            }
            /// <summary>
            ///Test whether AlwaysGotoLimit is DBNull.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAlwaysGotoLimitNull() {
                return this.IsNull(this.tableCTHeader.AlwaysGotoLimitColumn);
            }
            /// <summary>
            ///Set Value of AlwaysGotoLimit as DBNull.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAlwaysGotoLimitNull() {
                this[this.tableCTHeader.AlwaysGotoLimitColumn] = global::System.Convert.DBNull;
            }
            /// <summary>
            ///Test whether MeasDate is DBNull.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsMeasDateNull() {
                return this.IsNull(this.tableCTHeader.MeasDateColumn);
            }
            /// <summary>
            ///Set Value of MeasDate as DBNull.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetMeasDateNull() {
                this[this.tableCTHeader.MeasDateColumn] = global::System.Convert.DBNull;
            }
            /// <summary>
            ///Return a typed collection of child rows.
            ///Relation source is 'CTHeaders_CTResults'
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CTResultsRow[] GetCTResultsRows() {
                if ((this.Table.ChildRelations["CTHeaders_CTResults"] == null)) {
                    return new CTResultsRow[0];
                }
                else {
                    return ((CTResultsRow[])(base.GetChildRows(this.Table.ChildRelations["CTHeaders_CTResults"])));
                }
            }

            public System.DateTime MeasureDate
            {
                get
                {
                    if (IsMeasDateNull())
                    {
                        return CTHeaderId;
                    }
                    else
                    {
                        return MeasDate;
                    }
                }
                set
                {
                    MeasDate = value;
                }
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public class CTResultsRow : global::System.Data.DataRow {
            private CTResultsDataTable tableCTResults;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal CTResultsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableCTResults = ((CTResultsDataTable)(this.Table));
            }

            /// <summary>
            ///Get or set value of CTHeaderId column.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime CTHeaderId {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableCTResults.CTHeaderIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte CTHeaderId in Tabelle CTResults ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTResults.CTHeaderIdColumn] = value;
                }
            }
            /// <summary>
            ///Get or set value of SetupTapId column.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int SetupTapId {
                get {
                    try {
                        return ((int)(this[this.tableCTResults.SetupTapIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte SetupTapId in Tabelle CTResults ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTResults.SetupTapIdColumn] = value;
                }
            }
            /// <summary>
            ///Get or set value of ResultType column.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ResultType {
                get {
                    try {
                        return ((string)(this[this.tableCTResults.ResultTypeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte ResultType in Tabelle CTResults ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTResults.ResultTypeColumn] = value;
                }
            }
            /// <summary>
            ///Get or set value of Value1 column.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public double Value1 {
                get {
                    try {
                        return ((double)(this[this.tableCTResults.Value1Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte Value1 in Tabelle CTResults ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTResults.Value1Column] = value;
                }
            }
            /// <summary>
            ///Get or set value of Unit1 column.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Unit1 {
                get {
                    try {
                        return ((string)(this[this.tableCTResults.Unit1Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte Unit1 in Tabelle CTResults ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTResults.Unit1Column] = value;
                }
            }
            /// <summary>
            ///Get or set value of Value2 column.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public double Value2 {
                get {
                    try {
                        return ((double)(this[this.tableCTResults.Value2Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte Value2 in Tabelle CTResults ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTResults.Value2Column] = value;
                }
            }
            /// <summary>
            ///Get or set value of Unit2 column.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Unit2 {
                get {
                    try {
                        return ((string)(this[this.tableCTResults.Unit2Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte Unit2 in Tabelle CTResults ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTResults.Unit2Column] = value;
                }
            }
            /// <summary>
            ///Get or set value of Value3 column.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public double Value3 {
                get {
                    try {
                        return ((double)(this[this.tableCTResults.Value3Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte Value3 in Tabelle CTResults ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTResults.Value3Column] = value;
                }
            }
            /// <summary>
            ///Get or set value of Unit3 column.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Unit3 {
                get {
                    try {
                        return ((string)(this[this.tableCTResults.Unit3Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte Unit3 in Tabelle CTResults ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTResults.Unit3Column] = value;
                }
            }
            /// <summary>
            ///Get or set value of Value4 column.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public double Value4 {
                get {
                    try {
                        return ((double)(this[this.tableCTResults.Value4Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte Value4 in Tabelle CTResults ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTResults.Value4Column] = value;
                }
            }
            /// <summary>
            ///Get or set value of Unit4 column.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Unit4 {
                get {
                    try {
                        return ((string)(this[this.tableCTResults.Unit4Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte Unit4 in Tabelle CTResults ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableCTResults.Unit4Column] = value;
                }
            }
            /// <summary>
            ///Get or set current CTHeader source.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CTHeaderRow CTHeaderRow {
                get {
                    return ((CTHeaderRow)(this.GetParentRow(this.Table.ParentRelations["CTHeaders_CTResults"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["CTHeaders_CTResults"]);
                }
            }
            /// <summary>
            ///Get or set current SetupTaps source.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SetupTapsRow SetupTapsRow {
                get {
                    return ((SetupTapsRow)(this.GetParentRow(this.Table.ParentRelations["SetupTaps_CTResults"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["SetupTaps_CTResults"]);
                }
            }

            /// <summary>
            ///Test whether CTHeaderId is DBNull.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCTHeaderIdNull() {
                return this.IsNull(this.tableCTResults.CTHeaderIdColumn);
            }
            /// <summary>
            ///Set Value of CTHeaderId as DBNull.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCTHeaderIdNull() {
                this[this.tableCTResults.CTHeaderIdColumn] = global::System.Convert.DBNull;
            }
            /// <summary>
            ///Test whether SetupTapId is DBNull.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSetupTapIdNull() {
                return this.IsNull(this.tableCTResults.SetupTapIdColumn);
            }
            /// <summary>
            ///Set Value of SetupTapId as DBNull.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSetupTapIdNull() {
                this[this.tableCTResults.SetupTapIdColumn] = global::System.Convert.DBNull;
            }
            /// <summary>
            ///Test whether ResultType is DBNull.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsResultTypeNull() {
                return this.IsNull(this.tableCTResults.ResultTypeColumn);
            }
            /// <summary>
            ///Set Value of ResultType as DBNull.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetResultTypeNull() {
                this[this.tableCTResults.ResultTypeColumn] = global::System.Convert.DBNull;
            }
            /// <summary>
            ///Test whether Value1 is DBNull.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsValue1Null() {
                return this.IsNull(this.tableCTResults.Value1Column);
            }
            /// <summary>
            ///Set Value of Value1 as DBNull.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetValue1Null() {
                this[this.tableCTResults.Value1Column] = global::System.Convert.DBNull;
            }
            /// <summary>
            ///Test whether Unit1 is DBNull.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsUnit1Null() {
                return this.IsNull(this.tableCTResults.Unit1Column);
            }
            /// <summary>
            ///Set Value of Unit1 as DBNull.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetUnit1Null() {
                this[this.tableCTResults.Unit1Column] = global::System.Convert.DBNull;
            }
            /// <summary>
            ///Test whether Value2 is DBNull.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsValue2Null() {
                return this.IsNull(this.tableCTResults.Value2Column);
            }
            /// <summary>
            ///Set Value of Value2 as DBNull.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetValue2Null() {
                this[this.tableCTResults.Value2Column] = global::System.Convert.DBNull;
            }
            /// <summary>
            ///Test whether Unit2 is DBNull.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsUnit2Null() {
                return this.IsNull(this.tableCTResults.Unit2Column);
            }
            /// <summary>
            ///Set Value of Unit2 as DBNull.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetUnit2Null() {
                this[this.tableCTResults.Unit2Column] = global::System.Convert.DBNull;
            }
            /// <summary>
            ///Test whether Value3 is DBNull.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsValue3Null() {
                return this.IsNull(this.tableCTResults.Value3Column);
            }
            /// <summary>
            ///Set Value of Value3 as DBNull.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetValue3Null() {
                this[this.tableCTResults.Value3Column] = global::System.Convert.DBNull;
            }
            /// <summary>
            ///Test whether Unit3 is DBNull.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsUnit3Null() {
                return this.IsNull(this.tableCTResults.Unit3Column);
            }
            /// <summary>
            ///Set Value of Unit3 as DBNull.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetUnit3Null() {
                this[this.tableCTResults.Unit3Column] = global::System.Convert.DBNull;
            }
            /// <summary>
            ///Test whether Value4 is DBNull.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsValue4Null() {
                return this.IsNull(this.tableCTResults.Value4Column);
            }
            /// <summary>
            ///Set Value of Value4 as DBNull.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetValue4Null() {
                this[this.tableCTResults.Value4Column] = global::System.Convert.DBNull;
            }
            /// <summary>
            ///Test whether Unit4 is DBNull.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsUnit4Null() {
                return this.IsNull(this.tableCTResults.Unit4Column);
            }
            /// <summary>
            ///Set Value of Unit4 as DBNull.
            ///</summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetUnit4Null() {
                this[this.tableCTResults.Unit4Column] = global::System.Convert.DBNull;
            }
        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        public class TRResultsRowChangeEvent : global::System.EventArgs {
            private TRResultsRow eventRow;
            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TRResultsRowChangeEvent(TRResultsRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TRResultsRow Row {
                get {
                    return this.eventRow;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        public class ProfilesRowChangeEvent : global::System.EventArgs {
            private ProfilesRow eventRow;
            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ProfilesRowChangeEvent(ProfilesRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ProfilesRow Row {
                get {
                    return this.eventRow;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        public class VectorGroupsRowChangeEvent : global::System.EventArgs {
            private VectorGroupsRow eventRow;
            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public VectorGroupsRowChangeEvent(VectorGroupsRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public VectorGroupsRow Row {
                get {
                    return this.eventRow;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        public class SetupTapsRowChangeEvent : global::System.EventArgs {
            private SetupTapsRow eventRow;
            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SetupTapsRowChangeEvent(SetupTapsRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SetupTapsRow Row {
                get {
                    return this.eventRow;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        public class TrafoCheckRowChangeEvent : global::System.EventArgs {
            private TrafoCheckRow eventRow;
            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TrafoCheckRowChangeEvent(TrafoCheckRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TrafoCheckRow Row {
                get {
                    return this.eventRow;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        public class WindingSystemRowChangeEvent : global::System.EventArgs {
            private WindingSystemRow eventRow;
            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WindingSystemRowChangeEvent(WindingSystemRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WindingSystemRow Row {
                get {
                    return this.eventRow;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        public class WRResultsRowChangeEvent : global::System.EventArgs {
            private WRResultsRow eventRow;
            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WRResultsRowChangeEvent(WRResultsRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WRResultsRow Row {
                get {
                    return this.eventRow;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        public class WRHeaderRowChangeEvent : global::System.EventArgs {
            private WRHeaderRow eventRow;
            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WRHeaderRowChangeEvent(WRHeaderRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WRHeaderRow Row {
                get {
                    return this.eventRow;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        public class TRHeaderRowChangeEvent : global::System.EventArgs {
            private TRHeaderRow eventRow;
            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TRHeaderRowChangeEvent(TRHeaderRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TRHeaderRow Row {
                get {
                    return this.eventRow;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        public class VGRelaisConfsRowChangeEvent : global::System.EventArgs {
            private VGRelaisConfsRow eventRow;
            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public VGRelaisConfsRowChangeEvent(VGRelaisConfsRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public VGRelaisConfsRow Row {
                get {
                    return this.eventRow;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        public class WSPhaseRowChangeEvent : global::System.EventArgs {
            private WSPhaseRow eventRow;
            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WSPhaseRowChangeEvent(WSPhaseRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WSPhaseRow Row {
                get {
                    return this.eventRow;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        public class CAPOHeaderRowChangeEvent : global::System.EventArgs {
            private CAPOHeaderRow eventRow;
            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CAPOHeaderRowChangeEvent(CAPOHeaderRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CAPOHeaderRow Row {
                get {
                    return this.eventRow;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        public class CAPOResultRowChangeEvent : global::System.EventArgs {
            private CAPOResultRow eventRow;
            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CAPOResultRowChangeEvent(CAPOResultRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CAPOResultRow Row {
                get {
                    return this.eventRow;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        public class CTHeaderRowChangeEvent : global::System.EventArgs {
            private CTHeaderRow eventRow;
            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CTHeaderRowChangeEvent(CTHeaderRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CTHeaderRow Row {
                get {
                    return this.eventRow;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        public class CTResultsRowChangeEvent : global::System.EventArgs {
            private CTResultsRow eventRow;
            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CTResultsRowChangeEvent(CTResultsRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CTResultsRow Row {
                get {
                    return this.eventRow;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
    }
}

#pragma warning restore 1591
