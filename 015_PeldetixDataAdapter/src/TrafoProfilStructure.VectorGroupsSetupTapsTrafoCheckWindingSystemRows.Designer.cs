namespace Peldetix.DataAdapter {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class TrafoProfilStructure : global::System.Data.DataSet {
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class VectorGroupsRow : global::System.Data.DataRow {
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int WindingSystemId2 {
                get {
                    try {
                        return ((int)(this[this.tableVectorGroups.WindingSystemId2Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte WindingSystemId2 in Tabelle VectorGroups ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableVectorGroups.WindingSystemId2Column] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string VectorGroup {
                get {
                    if (this.IsVectorGroupNull()) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tableVectorGroups.VectorGroupColumn]));
                    }
                }
                set {
                    this[this.tableVectorGroups.VectorGroupColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short TapPos {
                get {
                    try {
                        return ((short)(this[this.tableVectorGroups.TapPosColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte TapPos in Tabelle VectorGroups ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableVectorGroups.TapPosColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string TRUtest {
                get {
                    try {
                        return ((string)(this[this.tableVectorGroups.TRUtestColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte TRUtest in Tabelle VectorGroups ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableVectorGroups.TRUtestColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float FakVRTR {
                get {
                    try {
                        return ((float)(this[this.tableVectorGroups.FakVRTRColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte FakVRTR in Tabelle VectorGroups ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableVectorGroups.FakVRTRColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ProfilId {
                get {
                    try {
                        return ((int)(this[this.tableVectorGroups.ProfilIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte ProfilId in Tabelle VectorGroups ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableVectorGroups.ProfilIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Caption {
                get {
                    try {
                        return ((string)(this[this.tableVectorGroups.CaptionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte Caption in Tabelle VectorGroups ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableVectorGroups.CaptionColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ProfilesRow ProfilesRow {
                get {
                    return ((ProfilesRow)(this.GetParentRow(this.Table.ParentRelations["Profiles_VectorGroups"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Profiles_VectorGroups"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WindingSystemRow WindingSystemRowByWindingSystem_VectorGroups {
                get {
                    return ((WindingSystemRow)(this.GetParentRow(this.Table.ParentRelations["WindingSystem_VectorGroups"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["WindingSystem_VectorGroups"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WindingSystemRow WindingSystemRowByWindingSystem_VectorGroups1 {
                get {
                    return ((WindingSystemRow)(this.GetParentRow(this.Table.ParentRelations["WindingSystem_VectorGroups1"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["WindingSystem_VectorGroups1"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsVectorGroupIdNull() {
                return this.IsNull(this.tableVectorGroups.VectorGroupIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetVectorGroupIdNull() {
                this[this.tableVectorGroups.VectorGroupIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsWindingSystemId1Null() {
                return this.IsNull(this.tableVectorGroups.WindingSystemId1Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetWindingSystemId1Null() {
                this[this.tableVectorGroups.WindingSystemId1Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsWindingSystemId2Null() {
                return this.IsNull(this.tableVectorGroups.WindingSystemId2Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetWindingSystemId2Null() {
                this[this.tableVectorGroups.WindingSystemId2Column] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsVectorGroupNull() {
                return this.IsNull(this.tableVectorGroups.VectorGroupColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetVectorGroupNull() {
                this[this.tableVectorGroups.VectorGroupColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTapPosNull() {
                return this.IsNull(this.tableVectorGroups.TapPosColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTapPosNull() {
                this[this.tableVectorGroups.TapPosColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTRUtestNull() {
                return this.IsNull(this.tableVectorGroups.TRUtestColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTRUtestNull() {
                this[this.tableVectorGroups.TRUtestColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsFakVRTRNull() {
                return this.IsNull(this.tableVectorGroups.FakVRTRColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetFakVRTRNull() {
                this[this.tableVectorGroups.FakVRTRColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsProfilIdNull() {
                return this.IsNull(this.tableVectorGroups.ProfilIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetProfilIdNull() {
                this[this.tableVectorGroups.ProfilIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCaptionNull() {
                return this.IsNull(this.tableVectorGroups.CaptionColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCaptionNull() {
                this[this.tableVectorGroups.CaptionColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public VGRelaisConfsRow[] GetVGRelaisConfsRows() {
                if ((this.Table.ChildRelations["VectorGroups_VGRelaisConfs"] == null)) {
                    return new VGRelaisConfsRow[0];
                }
                else {
                    return ((VGRelaisConfsRow[])(base.GetChildRows(this.Table.ChildRelations["VectorGroups_VGRelaisConfs"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TRResultsRow[] GetTRResultsRows() {
                if ((this.Table.ChildRelations["VectorGroups_TRResults"] == null)) {
                    return new TRResultsRow[0];
                }
                else {
                    return ((TRResultsRow[])(base.GetChildRows(this.Table.ChildRelations["VectorGroups_TRResults"])));
                }
            }

            /// <summary>
            /// The WindingSystem-Row of Primary Winding (The first number in the combination)
            /// </summary>
            public WindingSystemRow WSPrimary {
                get {
                    return WindingSystemRowByWindingSystem_VectorGroups;
                }
                set {
                    WindingSystemRowByWindingSystem_VectorGroups= value;
                }
            }
            /// <summary>
            /// The WindingSystem-Row of Secondary Winding (The second number in the combination)
            /// </summary>
            public WindingSystemRow WSSecondary {
                get {
                    return WindingSystemRowByWindingSystem_VectorGroups1;
                }
                set {
                    WindingSystemRowByWindingSystem_VectorGroups1 = value;
                }
            }
            public string CaptionLong {
                get {
                    return string.Format("{0} {1}:{2}-{3}",WSSecondary.WindingSystemLongName,WSPrimary.Schaltgruppe,WSSecondary.Schaltgruppe,VectorGroup);
                }
            }
            public string CaptionShortNum {
                get {
                    return string.Format("{0}: {1}:{2}-{3}", WSSecondary.WS, WSPrimary.Schaltgruppe, WSSecondary.Schaltgruppe, VectorGroup);
                }
            }
            public string CaptionShortNumNum {
                get {
                    return string.Format("{0}:{1} {2}:{3}-{4}", WSPrimary.WS, WSSecondary.WS, WSPrimary.Schaltgruppe, WSSecondary.Schaltgruppe, VectorGroup);
                }
            }
            /// <summary>
            /// Wenn nur zwei WS => CaptionShartNum sonst CaptionShortNumNum
            /// </summary>
            public string CaptionShortNumNumA {
                get {
                    if (WSPrimary.WS == 1)
                        return CaptionShortNum;
                    return CaptionShortNumNum;
                }
            }
    
            public string CaptionShort {
                get {
                    return string.Format("{0} {1}:{2}-{3}", WSSecondary.WindingSystemShort, WSPrimary.Schaltgruppe, WSSecondary.Schaltgruppe, VectorGroup);
                }
            }

            public string CaptionShortAlone {
                get {
                    return string.Format("{0}:{1}-{2}",WSPrimary.Schaltgruppe, WSSecondary.Schaltgruppe,VectorGroup);
                }
            }
                /// <summary>
            /// Die Kennzahl/Name der VG
            /// </summary>
            public ProfilTypes.VectorGroups Kennzahl {
                get { return ProfilTypes.VectorGroups.Get(VectorGroup);}
                set { VectorGroup = value.ToString();}
            }

            /// <summary>
            /// Die Schaltungsart für Primär und Sekundärwicklung
            /// </summary>
            public ProfilTypes.strWindingCombi WindingCombi {
                get {
                    try {
                        return ProfilTypes.GetWindingCombination(WSPrimary.Schaltgruppe, WSSecondary.Schaltgruppe);
                    } catch {
                        return null;
                    }
                }
            }

            public ProfilTypes.TrafoCombinations TrafoCombi {
                get { 
                    return ProfilTypes.GetTrafoCombination(WindingCombi,ProfilesRow.Standard);
                }
            }

            public ProfilTypes.VoltageType TRVoltage {
                get { return ProfilTypes.VoltageType.GetVoltageType(TRUtest);}
                set { TRUtest = value.Bez;}
            }

            
            public override string ToString() {
                return CaptionShort;
            }

        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class SetupTapsRow : global::System.Data.DataRow {
            
            private SetupTapsDataTable tableSetupTaps;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal SetupTapsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableSetupTaps = ((SetupTapsDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int SetupTapsId {
                get {
                    return ((int)(this[this.tableSetupTaps.SetupTapsIdColumn]));
                }
                set {
                    this[this.tableSetupTaps.SetupTapsIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int WindingSystemId {
                get {
                    try {
                        return ((int)(this[this.tableSetupTaps.WindingSystemIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte WindingSystemId in Tabelle SetupTaps ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableSetupTaps.WindingSystemIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Bezeichnung {
                get {
                    try {
                        return ((string)(this[this.tableSetupTaps.BezeichnungColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte Bezeichnung in Tabelle SetupTaps ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableSetupTaps.BezeichnungColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float Unom {
                get {
                    try {
                        return ((float)(this[this.tableSetupTaps.UnomColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte Unom in Tabelle SetupTaps ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableSetupTaps.UnomColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float Inom {
                get {
                    try {
                        return ((float)(this[this.tableSetupTaps.InomColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte Inom in Tabelle SetupTaps ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableSetupTaps.InomColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float Rnom {
                get {
                    try {
                        return ((float)(this[this.tableSetupTaps.RnomColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte Rnom in Tabelle SetupTaps ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableSetupTaps.RnomColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WindingSystemRow WindingSystemRow {
                get {
                    return ((WindingSystemRow)(this.GetParentRow(this.Table.ParentRelations["WindingSystem_SetupTaps"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["WindingSystem_SetupTaps"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsWindingSystemIdNull() {
                return this.IsNull(this.tableSetupTaps.WindingSystemIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetWindingSystemIdNull() {
                this[this.tableSetupTaps.WindingSystemIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsBezeichnungNull() {
                return this.IsNull(this.tableSetupTaps.BezeichnungColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetBezeichnungNull() {
                this[this.tableSetupTaps.BezeichnungColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsUnomNull() {
                return this.IsNull(this.tableSetupTaps.UnomColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetUnomNull() {
                this[this.tableSetupTaps.UnomColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsInomNull() {
                return this.IsNull(this.tableSetupTaps.InomColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetInomNull() {
                this[this.tableSetupTaps.InomColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsRnomNull() {
                return this.IsNull(this.tableSetupTaps.RnomColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetRnomNull() {
                this[this.tableSetupTaps.RnomColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WRResultsRow[] GetWRResultsRows() {
                if ((this.Table.ChildRelations["SetupTaps_WRResults"] == null)) {
                    return new WRResultsRow[0];
                }
                else {
                    return ((WRResultsRow[])(base.GetChildRows(this.Table.ChildRelations["SetupTaps_WRResults"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TRResultsRow[] GetTRResultsRowsBySetupTaps_TRResults1() {
                if ((this.Table.ChildRelations["SetupTaps_TRResults1"] == null)) {
                    return new TRResultsRow[0];
                }
                else {
                    return ((TRResultsRow[])(base.GetChildRows(this.Table.ChildRelations["SetupTaps_TRResults1"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TRResultsRow[] GetTRResultsRowsBySetupTaps_TRResults2() {
                if ((this.Table.ChildRelations["SetupTaps_TRResults2"] == null)) {
                    return new TRResultsRow[0];
                }
                else {
                    return ((TRResultsRow[])(base.GetChildRows(this.Table.ChildRelations["SetupTaps_TRResults2"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CTResultsRow[] GetCTResultsRows() {
                if ((this.Table.ChildRelations["SetupTaps_CTResults"] == null)) {
                    return new CTResultsRow[0];
                }
                else {
                    return ((CTResultsRow[])(base.GetChildRows(this.Table.ChildRelations["SetupTaps_CTResults"])));
                }
            }

            public override string  ToString()
            {
                return string.Format("{0},{1},{2}",WindingSystemRow.WindingSystem, Bezeichnung, Unom);
            }
            public string BezeichnungCond {
                get {
                    int r = 0;
                    foreach (TrafoProfilStructure.SetupTapsRow d in tableSetupTaps.Rows) {
                        if (d.WindingSystemId == WindingSystemId)
                            r++;
                        if (r > 1)
                            return Bezeichnung;
                    }
                    return string.Empty; ;
                }
            }

            public string ToStringWSTap() {
                int _WS = 0;
                try {
                    if (WindingSystemRow != null)
                        _WS = (int)WindingSystemRow.WindingSystem;
                } catch {
                }
                return string.Format("{0}:{1}",_WS,IsBezeichnungNull() ? "":Bezeichnung);
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class TrafoCheckRow : global::System.Data.DataRow {
            
            private TrafoCheckDataTable tableTrafoCheck;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TrafoCheckRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTrafoCheck = ((TrafoCheckDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime TrafoCheckId {
                get {
                    return ((global::System.DateTime)(this[this.tableTrafoCheck.TrafoCheckIdColumn]));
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
                    }
                    catch (global::System.InvalidCastException e) {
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
                        return ((global::System.DateTime)(this[this.tableTrafoCheck.DateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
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
            public ProfilesRow ProfilesRow {
                get {
                    return ((ProfilesRow)(this.GetParentRow(this.Table.ParentRelations["Profiles_TrafoCheck"])));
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
            public CTHeaderRow[] GetCTHeaderRows() {
                if ((this.Table.ChildRelations["TrafoCheck_CTHeaders"] == null)) {
                    return new CTHeaderRow[0];
                }
                else {
                    return ((CTHeaderRow[])(base.GetChildRows(this.Table.ChildRelations["TrafoCheck_CTHeaders"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CAPOHeaderRow[] GetCAPOHeaderRows() {
                if ((this.Table.ChildRelations["TrafoCheck_CAPOHeader"] == null)) {
                    return new CAPOHeaderRow[0];
                }
                else {
                    return ((CAPOHeaderRow[])(base.GetChildRows(this.Table.ChildRelations["TrafoCheck_CAPOHeader"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TRHeaderRow[] GetTRHeaderRows() {
                if ((this.Table.ChildRelations["TrafoCheck_TRHeader"] == null)) {
                    return new TRHeaderRow[0];
                }
                else {
                    return ((TRHeaderRow[])(base.GetChildRows(this.Table.ChildRelations["TrafoCheck_TRHeader"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WRHeaderRow[] GetWRHeaderRows() {
                if ((this.Table.ChildRelations["Results_Profiles_WRResultsProfiles"] == null)) {
                    return new WRHeaderRow[0];
                }
                else {
                    return ((WRHeaderRow[])(base.GetChildRows(this.Table.ChildRelations["Results_Profiles_WRResultsProfiles"])));
                }
            }

            public string Operator {
                get {
                    if (OperatorFirstName.Length == 0)
                        return OperatorSurName;
                    return OperatorFirstName+" "+OperatorSurName;
                }
                set {
                    int p = value.IndexOf(' ');
                    if (p>0) {
                        OperatorFirstName = value.Substring(0,p).Trim();
                        OperatorSurName = value.Substring(p).Trim();
                    } else {
                        OperatorFirstName = value;
                        OperatorSurName = "";
                    }
                }
            }

        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class WindingSystemRow : global::System.Data.DataRow {
            
            private WindingSystemDataTable tableWindingSystem;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal WindingSystemRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableWindingSystem = ((WindingSystemDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int WindingSystemId {
                get {
                    return ((int)(this[this.tableWindingSystem.WindingSystemIdColumn]));
                }
                set {
                    this[this.tableWindingSystem.WindingSystemIdColumn] = value;
                }
            }
        }

    }
}

#pragma warning restore 1591
