#pragma warning disable 1591

namespace Peldetix.DataAdapter {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedDataSetSchema")]
    [global::System.Xml.Serialization.XmlRootAttribute("TrafoProfilStructure")]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TrafoProfilStructure : global::System.Data.DataSet {
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class WRResultsRow : global::System.Data.DataRow {
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetRNull() {
                this[this.tableWRResults.RColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsINull() {
                return this.IsNull(this.tableWRResults.IColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetINull() {
                this[this.tableWRResults.IColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIRangeNull() {
                return this.IsNull(this.tableWRResults.IRangeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIRangeNull() {
                this[this.tableWRResults.IRangeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsChNull() {
                return this.IsNull(this.tableWRResults.ChColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetChNull() {
                this[this.tableWRResults.ChColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPhaseNull() {
                return this.IsNull(this.tableWRResults.PhaseColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPhaseNull() {
                this[this.tableWRResults.PhaseColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsRpre2Null() {
                return this.IsNull(this.tableWRResults.Rpre2Column);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetRpre2Null() {
                this[this.tableWRResults.Rpre2Column] = global::System.Convert.DBNull;
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public class SetupTapsRow : global::System.Data.DataRow {
            
            private SetupTapsDataTable tableSetupTaps;
            
            /// <summary>
            /// Eine Repräsentation als string
            /// </summary>
            public override string ToString()
            {
                return string.Format("{0},{1},{2}", this.WindingSystemRow.WindingSystem, Bezeichnung, this.Unom);
            }

            public string BezeichnungCond
            {
                get
                {
                    int i = 0;
                    foreach (SetupTapsRow setuptap in this.tableSetupTaps.Rows)
                    {
                        if (setuptap.WindingSystemId == this.WindingSystemId)
                        {
                            i++;
                        }

                        if (i > 1)
                        {
                            return this.Bezeichnung;
                        }

                    }

                    return string.Empty;
                }
            }

            public string ToStringWSTap()
            {
                int id = 0;
                try
                {
                    if (this.WindingSystemRow != null)
                        id = (int)this.WindingSystemRow.WindingSystem;
                }
                catch
                {
                }
                return string.Format("{0}:{1}", id, IsBezeichnungNull() ? "" : Bezeichnung);
           }

            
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
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public class VectorGroupsDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnVectorGroupId;
            
            private global::System.Data.DataColumn columnWindingSystemId1;
            
            private global::System.Data.DataColumn columnWindingSystemId2;
            
            private global::System.Data.DataColumn columnVectorGroup;
            
            private global::System.Data.DataColumn columnTapPos;
            
            private global::System.Data.DataColumn columnTRUtest;
            
            private global::System.Data.DataColumn columnFakVRTR;
            
            private global::System.Data.DataColumn columnProfilId;
            
            private global::System.Data.DataColumn columnCaption;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public VectorGroupsDataTable() {
                this.TableName = "VectorGroups";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal VectorGroupsDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn VectorGroupIdColumn {
                get {
                    return this.columnVectorGroupId;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn WindingSystemId1Column {
                get {
                    return this.columnWindingSystemId1;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn WindingSystemId2Column {
                get {
                    return this.columnWindingSystemId2;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn VectorGroupColumn {
                get {
                    return this.columnVectorGroup;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TapPosColumn {
                get {
                    return this.columnTapPos;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TRUtestColumn {
                get {
                    return this.columnTRUtest;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn FakVRTRColumn {
                get {
                    return this.columnFakVRTR;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ProfilIdColumn {
                get {
                    return this.columnProfilId;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn CaptionColumn {
                get {
                    return this.columnCaption;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public VectorGroupsRow this[int index] {
                get {
                    return ((VectorGroupsRow)(this.Rows[index]));
                }
            }
            
            public event VectorGroupsRowChangeEventHandler VectorGroupsRowChanging;
            
            public event VectorGroupsRowChangeEventHandler VectorGroupsRowChanged;
            
            public event VectorGroupsRowChangeEventHandler VectorGroupsRowDeleting;
            
            public event VectorGroupsRowChangeEventHandler VectorGroupsRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddVectorGroupsRow(VectorGroupsRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public VectorGroupsRow AddVectorGroupsRow(WindingSystemRow parentWindingSystemRowByWindingSystem_VectorGroups, WindingSystemRow parentWindingSystemRowByWindingSystem_VectorGroups1, string VectorGroup, short TapPos, string TRUtest, float FakVRTR, ProfilesRow parentProfilesRowByProfiles_VectorGroups, string Caption) {
                VectorGroupsRow rowVectorGroupsRow = ((VectorGroupsRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        null,
                        null,
                        null,
                        VectorGroup,
                        TapPos,
                        TRUtest,
                        FakVRTR,
                        null,
                        Caption};
                if ((parentWindingSystemRowByWindingSystem_VectorGroups != null)) {
                    columnValuesArray[1] = parentWindingSystemRowByWindingSystem_VectorGroups[0];
                }
                if ((parentWindingSystemRowByWindingSystem_VectorGroups1 != null)) {
                    columnValuesArray[2] = parentWindingSystemRowByWindingSystem_VectorGroups1[0];
                }
                if ((parentProfilesRowByProfiles_VectorGroups != null)) {
                    columnValuesArray[7] = parentProfilesRowByProfiles_VectorGroups[0];
                }
                rowVectorGroupsRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowVectorGroupsRow);
                return rowVectorGroupsRow;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                VectorGroupsDataTable cln = ((VectorGroupsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new VectorGroupsDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnVectorGroupId = base.Columns["VectorGroupId"];
                this.columnWindingSystemId1 = base.Columns["WindingSystemId1"];
                this.columnWindingSystemId2 = base.Columns["WindingSystemId2"];
                this.columnVectorGroup = base.Columns["VectorGroup"];
                this.columnTapPos = base.Columns["TapPos"];
                this.columnTRUtest = base.Columns["TRUtest"];
                this.columnFakVRTR = base.Columns["FakVRTR"];
                this.columnProfilId = base.Columns["ProfilId"];
                this.columnCaption = base.Columns["Caption"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnVectorGroupId = new global::System.Data.DataColumn("VectorGroupId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVectorGroupId);
                this.columnWindingSystemId1 = new global::System.Data.DataColumn("WindingSystemId1", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWindingSystemId1);
                this.columnWindingSystemId2 = new global::System.Data.DataColumn("WindingSystemId2", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWindingSystemId2);
                this.columnVectorGroup = new global::System.Data.DataColumn("VectorGroup", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVectorGroup);
                this.columnTapPos = new global::System.Data.DataColumn("TapPos", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTapPos);
                this.columnTRUtest = new global::System.Data.DataColumn("TRUtest", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTRUtest);
                this.columnFakVRTR = new global::System.Data.DataColumn("FakVRTR", typeof(float), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFakVRTR);
                this.columnProfilId = new global::System.Data.DataColumn("ProfilId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProfilId);
                this.columnCaption = new global::System.Data.DataColumn("Caption", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCaption);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnVectorGroupId}, false));
                this.columnVectorGroupId.AutoIncrement = true;
                this.columnVectorGroupId.Unique = true;
                this.columnVectorGroup.DefaultValue = "";
                this.columnTapPos.DefaultValue = ((short)(1));
                this.columnTRUtest.DefaultValue = "1";
                this.columnFakVRTR.DefaultValue = ((float)(0));
                this.columnCaption.DefaultValue = "";
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public VectorGroupsRow NewVectorGroupsRow() {
                return ((VectorGroupsRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new VectorGroupsRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(VectorGroupsRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.VectorGroupsRowChanged != null)) {
                    this.VectorGroupsRowChanged(this, new VectorGroupsRowChangeEvent(((VectorGroupsRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.VectorGroupsRowChanging != null)) {
                    this.VectorGroupsRowChanging(this, new VectorGroupsRowChangeEvent(((VectorGroupsRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.VectorGroupsRowDeleted != null)) {
                    this.VectorGroupsRowDeleted(this, new VectorGroupsRowChangeEvent(((VectorGroupsRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.VectorGroupsRowDeleting != null)) {
                    this.VectorGroupsRowDeleting(this, new VectorGroupsRowChangeEvent(((VectorGroupsRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveVectorGroupsRow(VectorGroupsRow row) {
                this.Rows.Remove(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedTableSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
                global::System.Xml.Schema.XmlSchemaComplexType type = new global::System.Xml.Schema.XmlSchemaComplexType();
                global::System.Xml.Schema.XmlSchemaSequence sequence = new global::System.Xml.Schema.XmlSchemaSequence();
                TrafoProfilStructure ds = new TrafoProfilStructure();
                global::System.Xml.Schema.XmlSchemaAny any1 = new global::System.Xml.Schema.XmlSchemaAny();
                any1.Namespace = "http://www.w3.org/2001/XMLSchema";
                any1.MinOccurs = new decimal(0);
                any1.MaxOccurs = decimal.MaxValue;
                any1.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any1);
                global::System.Xml.Schema.XmlSchemaAny any2 = new global::System.Xml.Schema.XmlSchemaAny();
                any2.Namespace = "urn:schemas-microsoft-com:xml-diffgram-v1";
                any2.MinOccurs = new decimal(1);
                any2.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any2);
                global::System.Xml.Schema.XmlSchemaAttribute attribute1 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute1.Name = "namespace";
                attribute1.FixedValue = ds.Namespace;
                type.Attributes.Add(attribute1);
                global::System.Xml.Schema.XmlSchemaAttribute attribute2 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute2.Name = "tableTypeName";
                attribute2.FixedValue = "VectorGroupsDataTable";
                type.Attributes.Add(attribute2);
                type.Particle = sequence;
                global::System.Xml.Schema.XmlSchema dsSchema = ds.GetSchemaSerializable();
                if (xs.Contains(dsSchema.TargetNamespace)) {
                    global::System.IO.MemoryStream s1 = new global::System.IO.MemoryStream();
                    global::System.IO.MemoryStream s2 = new global::System.IO.MemoryStream();
                    try {
                        dsSchema.Write(s1);
                        for (global::System.Collections.IEnumerator schemas = xs.Schemas(dsSchema.TargetNamespace).GetEnumerator(); schemas.MoveNext(); ) {
                            global::System.Xml.Schema.XmlSchema current = ((global::System.Xml.Schema.XmlSchema)(schemas.Current));
                            s2.SetLength(0);
                            current.Write(s2);
                            if ((s1.Length == s2.Length)) {
                                s1.Position = 0;
                                s2.Position = 0;
                                for (; ((s1.Position != s1.Length) 
                                            && (s1.ReadByte() == s2.ReadByte())); ) {
                                    ;
                                }
                                if ((s1.Position == s1.Length)) {
                                    return type;
                                }
                            }
                        }
                    }
                    finally {
                        if ((s1 != null)) {
                            s1.Close();
                        }
                        if ((s2 != null)) {
                            s2.Close();
                        }
                    }
                }
                xs.Add(dsSchema);
                return type;
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class SetupTapsDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnSetupTapsId;
            
            private global::System.Data.DataColumn columnWindingSystemId;
            
            private global::System.Data.DataColumn columnBezeichnung;
            
            private global::System.Data.DataColumn columnUnom;
            
            private global::System.Data.DataColumn columnInom;
            
            private global::System.Data.DataColumn columnRnom;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SetupTapsDataTable() {
                this.TableName = "SetupTaps";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal SetupTapsDataTable(global::System.Data.DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SetupTapsIdColumn {
                get {
                    return this.columnSetupTapsId;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn WindingSystemIdColumn {
                get {
                    return this.columnWindingSystemId;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn BezeichnungColumn {
                get {
                    return this.columnBezeichnung;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn UnomColumn {
                get {
                    return this.columnUnom;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn InomColumn {
                get {
                    return this.columnInom;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn RnomColumn {
                get {
                    return this.columnRnom;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SetupTapsRow this[int index] {
                get {
                    return ((SetupTapsRow)(this.Rows[index]));
                }
            }
            
            public event SetupTapsRowChangeEventHandler SetupTapsRowChanging;
            
            public event SetupTapsRowChangeEventHandler SetupTapsRowChanged;
            
            public event SetupTapsRowChangeEventHandler SetupTapsRowDeleting;
            
            public event SetupTapsRowChangeEventHandler SetupTapsRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddSetupTapsRow(SetupTapsRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SetupTapsRow AddSetupTapsRow(WindingSystemRow parentWindingSystemRowByWindingSystem_SetupTaps, string Bezeichnung, float Unom, float Inom, float Rnom) {
                SetupTapsRow rowSetupTapsRow = ((SetupTapsRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        null,
                        null,
                        Bezeichnung,
                        Unom,
                        Inom,
                        Rnom};
                if ((parentWindingSystemRowByWindingSystem_SetupTaps != null)) {
                    columnValuesArray[1] = parentWindingSystemRowByWindingSystem_SetupTaps[0];
                }
                rowSetupTapsRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowSetupTapsRow);
                return rowSetupTapsRow;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SetupTapsRow FindBySetupTapsId(int SetupTapsId) {
                return ((SetupTapsRow)(this.Rows.Find(new object[] {
                            SetupTapsId})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                SetupTapsDataTable cln = ((SetupTapsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new SetupTapsDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnSetupTapsId = base.Columns["SetupTapsId"];
                this.columnWindingSystemId = base.Columns["WindingSystemId"];
                this.columnBezeichnung = base.Columns["Bezeichnung"];
                this.columnUnom = base.Columns["Unom"];
                this.columnInom = base.Columns["Inom"];
                this.columnRnom = base.Columns["Rnom"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnSetupTapsId = new global::System.Data.DataColumn("SetupTapsId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSetupTapsId);
                this.columnWindingSystemId = new global::System.Data.DataColumn("WindingSystemId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWindingSystemId);
                this.columnBezeichnung = new global::System.Data.DataColumn("Bezeichnung", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBezeichnung);
                this.columnUnom = new global::System.Data.DataColumn("Unom", typeof(float), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUnom);
                this.columnInom = new global::System.Data.DataColumn("Inom", typeof(float), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnInom);
                this.columnRnom = new global::System.Data.DataColumn("Rnom", typeof(float), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRnom);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("SetupTapsKey1", new global::System.Data.DataColumn[] {
                                this.columnSetupTapsId}, true));
                this.columnSetupTapsId.AutoIncrement = true;
                this.columnSetupTapsId.AllowDBNull = false;
                this.columnSetupTapsId.Unique = true;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SetupTapsRow NewSetupTapsRow() {
                return ((SetupTapsRow)(this.NewRow()));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new SetupTapsRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(SetupTapsRow);
            }
        }
    }
}

#pragma warning restore 1591
