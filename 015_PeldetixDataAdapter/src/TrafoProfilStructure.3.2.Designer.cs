namespace Peldetix.DataAdapter {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class TrafoProfilStructure : global::System.Data.DataSet {
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class TRResultsRow : global::System.Data.DataRow {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int SetupTapId2 {
                get {
                    try {
                        return ((int)(this[this.tableTRResults.SetupTapId2Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte SetupTapId2 in Tabelle TRResults ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableTRResults.SetupTapId2Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public char Phase {
                get {
                    return ((char)(this[this.tableTRResults.PhaseColumn]));
                }
                set {
                    this[this.tableTRResults.PhaseColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string UTestNom {
                get {
                    try {
                        return ((string)(this[this.tableTRResults.UTestNomColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte UTestNom in Tabelle TRResults ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableTRResults.UTestNomColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float CurrentValue {
                get {
                    try {
                        return ((float)(this[this.tableTRResults.CurrentValueColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte CurrentValue in Tabelle TRResults ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableTRResults.CurrentValueColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float AngleValue {
                get {
                    try {
                        return ((float)(this[this.tableTRResults.AngleValueColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte AngleValue in Tabelle TRResults ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableTRResults.AngleValueColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float RatioMeasValue {
                get {
                    try {
                        return ((float)(this[this.tableTRResults.RatioMeasValueColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte RatioMeasValue in Tabelle TRResults ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableTRResults.RatioMeasValueColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string RelaisConfig {
                get {
                    try {
                        return ((string)(this[this.tableTRResults.RelaisConfigColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte RelaisConfig in Tabelle TRResults ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableTRResults.RelaisConfigColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string RatioMeas {
                get {
                    try {
                        return ((string)(this[this.tableTRResults.RatioMeasColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte RatioMeas in Tabelle TRResults ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableTRResults.RatioMeasColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Current {
                get {
                    try {
                        return ((string)(this[this.tableTRResults.CurrentColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte Current in Tabelle TRResults ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableTRResults.CurrentColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Angle {
                get {
                    try {
                        return ((string)(this[this.tableTRResults.AngleColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte Angle in Tabelle TRResults ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableTRResults.AngleColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float UTestAct {
                get {
                    try {
                        return ((float)(this[this.tableTRResults.UTestActColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte UTestAct in Tabelle TRResults ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableTRResults.UTestActColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TrafoProfilStructure.TRHeaderRow TRHeaderRow {
                get {
                    return ((TrafoProfilStructure.TRHeaderRow)(this.GetParentRow(this.Table.ParentRelations["TRHeader_TRResults"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["TRHeader_TRResults"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TrafoProfilStructure.VectorGroupsRow VectorGroupsRow {
                get {
                    return ((TrafoProfilStructure.VectorGroupsRow)(this.GetParentRow(this.Table.ParentRelations["VectorGroups_TRResults"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["VectorGroups_TRResults"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TrafoProfilStructure.SetupTapsRow SetupTapsRowBySetupTaps_TRResults1 {
                get {
                    return ((TrafoProfilStructure.SetupTapsRow)(this.GetParentRow(this.Table.ParentRelations["SetupTaps_TRResults1"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["SetupTaps_TRResults1"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TrafoProfilStructure.SetupTapsRow SetupTapsRowBySetupTaps_TRResults2 {
                get {
                    return ((TrafoProfilStructure.SetupTapsRow)(this.GetParentRow(this.Table.ParentRelations["SetupTaps_TRResults2"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["SetupTaps_TRResults2"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsHeaderIdNull() {
                return this.IsNull(this.tableTRResults.HeaderIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetHeaderIdNull() {
                this[this.tableTRResults.HeaderIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsVectorGroupIdNull() {
                return this.IsNull(this.tableTRResults.VectorGroupIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetVectorGroupIdNull() {
                this[this.tableTRResults.VectorGroupIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSetupTapId1Null() {
                return this.IsNull(this.tableTRResults.SetupTapId1Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSetupTapId1Null() {
                this[this.tableTRResults.SetupTapId1Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSetupTapId2Null() {
                return this.IsNull(this.tableTRResults.SetupTapId2Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSetupTapId2Null() {
                this[this.tableTRResults.SetupTapId2Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsUTestNomNull() {
                return this.IsNull(this.tableTRResults.UTestNomColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetUTestNomNull() {
                this[this.tableTRResults.UTestNomColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCurrentValueNull() {
                return this.IsNull(this.tableTRResults.CurrentValueColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCurrentValueNull() {
                this[this.tableTRResults.CurrentValueColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAngleValueNull() {
                return this.IsNull(this.tableTRResults.AngleValueColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAngleValueNull() {
                this[this.tableTRResults.AngleValueColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsRatioMeasValueNull() {
                return this.IsNull(this.tableTRResults.RatioMeasValueColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetRatioMeasValueNull() {
                this[this.tableTRResults.RatioMeasValueColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsRelaisConfigNull() {
                return this.IsNull(this.tableTRResults.RelaisConfigColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetRelaisConfigNull() {
                this[this.tableTRResults.RelaisConfigColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsRatioMeasNull() {
                return this.IsNull(this.tableTRResults.RatioMeasColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetRatioMeasNull() {
                this[this.tableTRResults.RatioMeasColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCurrentNull() {
                return this.IsNull(this.tableTRResults.CurrentColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCurrentNull() {
                this[this.tableTRResults.CurrentColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAngleNull() {
                return this.IsNull(this.tableTRResults.AngleColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAngleNull() {
                this[this.tableTRResults.AngleColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsUTestActNull() {
                return this.IsNull(this.tableTRResults.UTestActColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetUTestActNull() {
                this[this.tableTRResults.UTestActColumn] = global::System.Convert.DBNull;
            }

            public SetupTapsRow SetupTapPrim { get { return SetupTapsRowBySetupTaps_TRResults1; } }
            public SetupTapsRow SetupTapSec { get { return SetupTapsRowBySetupTaps_TRResults2; } }
            public ProfilTypes.VoltageType Voltage { get { return ProfilTypes.VoltageType.GetVoltageType(UTestNom); } }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public class ProfilesRow : global::System.Data.DataRow {
            private ProfilesDataTable tableProfiles;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ProfilesRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableProfiles = ((ProfilesDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ProfilId {
                get {
                    return ((int)(this[this.tableProfiles.ProfilIdColumn]));
                }
                set {
                    this[this.tableProfiles.ProfilIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    try {
                        return ((string)(this[this.tableProfiles.NameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte Name in Tabelle Profiles ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableProfiles.NameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string AddInfoTrafoType {
                get {
                    if (this.IsAddInfoTrafoTypeNull()) {
                        return global::System.String.Empty;
                    }
                    return ((string)(this[this.tableProfiles.AddInfoTrafoTypeColumn]));
                }
                set {
                    this[this.tableProfiles.AddInfoTrafoTypeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string AddInfoTrafoSN {
                get {
                    if (this.IsAddInfoTrafoSNNull()) {
                        return global::System.String.Empty;
                    }
                    return ((string)(this[this.tableProfiles.AddInfoTrafoSNColumn]));
                }
                set {
                    this[this.tableProfiles.AddInfoTrafoSNColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string AddInfoTrafoLocation {
                get {
                    if (this.IsAddInfoTrafoLocationNull()) {
                        return global::System.String.Empty;
                    }
                    return ((string)(this[this.tableProfiles.AddInfoTrafoLocationColumn]));
                }
                set {
                    this[this.tableProfiles.AddInfoTrafoLocationColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string AddInfoTrafoRemarks {
                get {
                    if (this.IsAddInfoTrafoRemarksNull()) {
                        return global::System.String.Empty;
                    }
                    return ((string)(this[this.tableProfiles.AddInfoTrafoRemarksColumn]));
                }
                set {
                    this[this.tableProfiles.AddInfoTrafoRemarksColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string AddInfoTrafoRating {
                get {
                    if (this.IsAddInfoTrafoRatingNull()) {
                        return global::System.String.Empty;
                    }
                    return ((string)(this[this.tableProfiles.AddInfoTrafoRatingColumn]));
                }
                set {
                    this[this.tableProfiles.AddInfoTrafoRatingColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string AddInfoTrafoManufacturer {
                get {
                    if (this.IsAddInfoTrafoManufacturerNull()) {
                        return global::System.String.Empty;
                    }
                    return ((string)(this[this.tableProfiles.AddInfoTrafoManufacturerColumn]));
                }
                set {
                    this[this.tableProfiles.AddInfoTrafoManufacturerColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float WRTCRef {
                get {
                    try {
                        return ((float)(this[this.tableProfiles.WRTCRefColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte WRTCRef in Tabelle Profiles ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableProfiles.WRTCRefColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float MaxResistanceDev {
                get {
                    try {
                        return ((float)(this[this.tableProfiles.MaxResistanceDevColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte MaxResistanceDev in Tabelle Profiles ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableProfiles.MaxResistanceDevColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float MaxRatioDev {
                get {
                    try {
                        return ((float)(this[this.tableProfiles.MaxRatioDevColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte MaxRatioDev in Tabelle Profiles ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableProfiles.MaxRatioDevColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short Std {
                get {
                    try {
                        return ((short)(this[this.tableProfiles.StdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte Std in Tabelle Profiles ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableProfiles.StdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string GPSLocation {
                get {
                    if (this.IsGPSLocationNull()) {
                        return global::System.String.Empty;
                    }
                    return ((string)(this[this.tableProfiles.GPSLocationColumn]));
                }
                set {
                    this[this.tableProfiles.GPSLocationColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Guid {
                get {
                    try {
                        return ((int)(this[this.tableProfiles.GuidColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte Guid in Tabelle Profiles ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableProfiles.GuidColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Creator {
                get {
                    if (this.IsCreatorNull()) {
                        return global::System.String.Empty;
                    }
                    return ((string)(this[this.tableProfiles.CreatorColumn]));
                }
                set {
                    this[this.tableProfiles.CreatorColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Owner {
                get {
                    if (this.IsOwnerNull()) {
                        return global::System.String.Empty;
                    }
                    return ((string)(this[this.tableProfiles.OwnerColumn]));
                }
                set {
                    this[this.tableProfiles.OwnerColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Caption2 {
                get {
                    if (this.IsCaption2Null()) {
                        return global::System.String.Empty;
                    }
                    return ((string)(this[this.tableProfiles.Caption2Column]));
                }
                set {
                    this[this.tableProfiles.Caption2Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNameNull() {
                return this.IsNull(this.tableProfiles.NameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNameNull() {
                this[this.tableProfiles.NameColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAddInfoTrafoTypeNull() {
                return this.IsNull(this.tableProfiles.AddInfoTrafoTypeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAddInfoTrafoTypeNull() {
                this[this.tableProfiles.AddInfoTrafoTypeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAddInfoTrafoSNNull() {
                return this.IsNull(this.tableProfiles.AddInfoTrafoSNColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAddInfoTrafoSNNull() {
                this[this.tableProfiles.AddInfoTrafoSNColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAddInfoTrafoLocationNull() {
                return this.IsNull(this.tableProfiles.AddInfoTrafoLocationColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAddInfoTrafoLocationNull() {
                this[this.tableProfiles.AddInfoTrafoLocationColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAddInfoTrafoRemarksNull() {
                return this.IsNull(this.tableProfiles.AddInfoTrafoRemarksColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAddInfoTrafoRemarksNull() {
                this[this.tableProfiles.AddInfoTrafoRemarksColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAddInfoTrafoRatingNull() {
                return this.IsNull(this.tableProfiles.AddInfoTrafoRatingColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAddInfoTrafoRatingNull() {
                this[this.tableProfiles.AddInfoTrafoRatingColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAddInfoTrafoManufacturerNull() {
                return this.IsNull(this.tableProfiles.AddInfoTrafoManufacturerColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAddInfoTrafoManufacturerNull() {
                this[this.tableProfiles.AddInfoTrafoManufacturerColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsWRTCRefNull() {
                return this.IsNull(this.tableProfiles.WRTCRefColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetWRTCRefNull() {
                this[this.tableProfiles.WRTCRefColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsMaxResistanceDevNull() {
                return this.IsNull(this.tableProfiles.MaxResistanceDevColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetMaxResistanceDevNull() {
                this[this.tableProfiles.MaxResistanceDevColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsMaxRatioDevNull() {
                return this.IsNull(this.tableProfiles.MaxRatioDevColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetMaxRatioDevNull() {
                this[this.tableProfiles.MaxRatioDevColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsStdNull() {
                return this.IsNull(this.tableProfiles.StdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetStdNull() {
                this[this.tableProfiles.StdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsGPSLocationNull() {
                return this.IsNull(this.tableProfiles.GPSLocationColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetGPSLocationNull() {
                this[this.tableProfiles.GPSLocationColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsGuidNull() {
                return this.IsNull(this.tableProfiles.GuidColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetGuidNull() {
                this[this.tableProfiles.GuidColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCreatorNull() {
                return this.IsNull(this.tableProfiles.CreatorColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCreatorNull() {
                this[this.tableProfiles.CreatorColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsOwnerNull() {
                return this.IsNull(this.tableProfiles.OwnerColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetOwnerNull() {
                this[this.tableProfiles.OwnerColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCaption2Null() {
                return this.IsNull(this.tableProfiles.Caption2Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCaption2Null() {
                this[this.tableProfiles.Caption2Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TrafoProfilStructure.VectorGroupsRow[] GetVectorGroupsRows() {
                if ((this.Table.ChildRelations["Profiles_VectorGroups"] == null)) {
                    return new VectorGroupsRow[0];
                }
                else {
                    return ((TrafoProfilStructure.VectorGroupsRow[])(base.GetChildRows(this.Table.ChildRelations["Profiles_VectorGroups"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TrafoProfilStructure.WindingSystemRow[] GetWindingSystemRows() {
                if ((this.Table.ChildRelations["Profiles_WindingSystems"] == null)) {
                    return new WindingSystemRow[0];
                }
                else {
                    return ((TrafoProfilStructure.WindingSystemRow[])(base.GetChildRows(this.Table.ChildRelations["Profiles_WindingSystems"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TrafoProfilStructure.TrafoCheckRow[] GetTrafoCheckRows() {
                if ((this.Table.ChildRelations["Profiles_TrafoCheck"] == null)) {
                    return new TrafoCheckRow[0];
                }
                else {
                    return ((TrafoProfilStructure.TrafoCheckRow[])(base.GetChildRows(this.Table.ChildRelations["Profiles_TrafoCheck"])));
                }
            }

            public string Caption {
                get {
                    try {
                        if (!string.IsNullOrEmpty(Caption2))
                            return Caption2;
                        if (Guid == 0)
                            return "-";
                        VectorGroupsRow[] vgs = GetVectorGroupsRows();
                        WindingSystemRow[] wsys = GetWindingSystemRows();
                        System.Text.StringBuilder sbCaption = new System.Text.StringBuilder();
                        int nPrim = 0, nSec = 0, nTert = 0;
                        if (wsys.Length > 0) {
                            sbCaption.Append(wsys[0].Schaltgruppe);
                            nPrim = wsys[0].GetSetupTapsRows().Length;
                        }
                        if (wsys.Length > 1) {
                            sbCaption.Append(wsys[1].Schaltgruppe);
                            nSec = wsys[1].GetSetupTapsRows().Length;
                        }
                        if (vgs.Length > 0)
                            sbCaption.Append(vgs[0].VectorGroup);
                        if (wsys.Length > 2) {
                            sbCaption.Append(wsys[2].Schaltgruppe);
                            nTert = wsys[2].GetSetupTapsRows().Length;
                        }
                        if (vgs.Length > 1)
                            sbCaption.Append(vgs[1].VectorGroup);

                        int nTaps = (nPrim > 1 ? nPrim : 0) + (nSec > 1 ? nSec : 0) + (nTert > 1 ? nTert : 0);
                        if (nTaps > 1)
                            sbCaption.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, " Taps({0})", nTaps);
                        if (sbCaption.Length == 0)
                            sbCaption.Append("?");
                        return sbCaption.ToString();
                    } catch { return "?";}
                }
            }

            public string CaptionASCII { get { return XLateDtoD(Caption); } }

            public DataAdapter.Standards Standard {
                get { return (DataAdapter.Standards)Std; }
                set { Std = global::System.Convert.ToInt16(value); }
            }

            public override string ToString() { return Caption; }

            public global::System.DateTime DateLastResult { get; set; }

            public bool UnsafeData { get; set; }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class VectorGroupsRow : global::System.Data.DataRow {
            
            private VectorGroupsDataTable tableVectorGroups;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal VectorGroupsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableVectorGroups = ((VectorGroupsDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int VectorGroupId {
                get {
                    try {
                        return ((int)(this[this.tableVectorGroups.VectorGroupIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte VectorGroupId in Tabelle VectorGroups ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableVectorGroups.VectorGroupIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int WindingSystemId1 {
                get {
                    try {
                        return ((int)(this[this.tableVectorGroups.WindingSystemId1Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte WindingSystemId1 in Tabelle VectorGroups ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableVectorGroups.WindingSystemId1Column] = value;
                }
            }
        }
    }
}

#pragma warning restore 1591
