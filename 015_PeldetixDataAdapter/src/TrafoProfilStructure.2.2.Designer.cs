namespace Peldetix.DataAdapter {
    using System;

    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedDataSetSchema")]
    [global::System.Xml.Serialization.XmlRootAttribute("TrafoProfilStructure")]
    public partial class TrafoProfilStructure: global::System.Data.DataSet {
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class WindingSystemDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal WindingSystemDataTable(global::System.Data.DataTable table) {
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
            public global::System.Data.DataColumn WindingSystemIdColumn {
                get {
                    return this.columnWindingSystemId;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ProfilIdColumn {
                get {
                    return this.columnProfilId;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SchaltgruppeColumn {
                get {
                    return this.columnSchaltgruppe;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn WSColumn {
                get {
                    return this.columnWS;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MaterialColumn {
                get {
                    return this.columnMaterial;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn WRRangeColumn {
                get {
                    return this.columnWRRange;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TRefColumn {
                get {
                    return this.columnTRef;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TerminalNamesColumn {
                get {
                    return this.columnTerminalNames;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn WRConfigsColumn {
                get {
                    return this.columnWRConfigs;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WindingSystemRow this[int index] {
                get {
                    return ((WindingSystemRow)(this.Rows[index]));
                }
            }
            
            public event WindingSystemRowChangeEventHandler WindingSystemRowChanging {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.ak += value;
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.ak -= value;
                }
            }
            
            public event WindingSystemRowChangeEventHandler WindingSystemRowChanged {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.al += value;
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.al -= value;
                }
            }
            
            public event WindingSystemRowChangeEventHandler WindingSystemRowDeleting {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.am += value;
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.am -= value;
                }
            }

            public event WindingSystemRowChangeEventHandler WindingSystemRowDeleted {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.an += value;
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.an -= value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddWindingSystemRow(WindingSystemRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WindingSystemRow AddWindingSystemRow(ProfilesRow parentProfilesRowByProfiles_WindingSystems, string Schaltgruppe, short WS, float Material, string WRRange, float TRef, string TerminalNames, string WRConfigs) {
                WindingSystemRow rowWindingSystemRow = ((WindingSystemRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        null,
                        null,
                        Schaltgruppe,
                        WS,
                        Material,
                        WRRange,
                        TRef,
                        TerminalNames,
                        WRConfigs};
                if ((parentProfilesRowByProfiles_WindingSystems != null)) {
                    columnValuesArray[1] = parentProfilesRowByProfiles_WindingSystems[0];
                }
                rowWindingSystemRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowWindingSystemRow);
                return rowWindingSystemRow;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WindingSystemRow FindByWindingSystemId(int WindingSystemId) {
                return ((WindingSystemRow)(this.Rows.Find(new object[] {
                            WindingSystemId})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                WindingSystemDataTable cln = ((WindingSystemDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new WindingSystemDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnWindingSystemId = base.Columns["WindingSystemId"];
                this.columnProfilId = base.Columns["ProfilId"];
                this.columnSchaltgruppe = base.Columns["Schaltgruppe"];
                this.columnWS = base.Columns["WS"];
                this.columnMaterial = base.Columns["Material"];
                this.columnWRRange = base.Columns["WRRange"];
                this.columnTRef = base.Columns["TRef"];
                this.columnTerminalNames = base.Columns["TerminalNames"];
                this.columnWRConfigs = base.Columns["WRConfigs"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnWindingSystemId = new global::System.Data.DataColumn("WindingSystemId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWindingSystemId);
                this.columnProfilId = new global::System.Data.DataColumn("ProfilId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProfilId);
                this.columnSchaltgruppe = new global::System.Data.DataColumn("Schaltgruppe", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSchaltgruppe);
                this.columnWS = new global::System.Data.DataColumn("WS", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWS);
                this.columnMaterial = new global::System.Data.DataColumn("Material", typeof(float), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMaterial);
                this.columnWRRange = new global::System.Data.DataColumn("WRRange", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWRRange);
                this.columnTRef = new global::System.Data.DataColumn("TRef", typeof(float), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTRef);
                this.columnTerminalNames = new global::System.Data.DataColumn("TerminalNames", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTerminalNames);
                this.columnWRConfigs = new global::System.Data.DataColumn("WRConfigs", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWRConfigs);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint2", new global::System.Data.DataColumn[] {
                                this.columnWindingSystemId}, true));
                this.columnWindingSystemId.AutoIncrement = true;
                this.columnWindingSystemId.AllowDBNull = false;
                this.columnWindingSystemId.Unique = true;
                this.columnMaterial.DefaultValue = ((float)(234.5F));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WindingSystemRow NewWindingSystemRow() {
                return ((WindingSystemRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new WindingSystemRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(WindingSystemRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.al != null)) {
                    this.al(this, new WindingSystemRowChangeEvent(((WindingSystemRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.ak != null)) {
                    this.ak(this, new WindingSystemRowChangeEvent(((WindingSystemRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.an != null)) {
                    this.an(this, new WindingSystemRowChangeEvent(((WindingSystemRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.am != null)) {
                    this.am(this, new WindingSystemRowChangeEvent(((WindingSystemRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveWindingSystemRow(WindingSystemRow row) {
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
                attribute2.FixedValue = "WindingSystemDataTable";
                type.Attributes.Add(attribute2);
                type.Particle = sequence;
                global::System.Xml.Schema.XmlSchema dsSchema = ds.GetSchemaSerializable();
                if (xs.Contains(dsSchema.TargetNamespace)) {
                    global::System.IO.MemoryStream s1 = new global::System.IO.MemoryStream();
                    global::System.IO.MemoryStream s2 = new global::System.IO.MemoryStream();
                    try {
                        global::System.Xml.Schema.XmlSchema schema = null;
                        dsSchema.Write(s1);
                        for (global::System.Collections.IEnumerator schemas = xs.Schemas(dsSchema.TargetNamespace).GetEnumerator(); schemas.MoveNext(); ) {
                            schema = ((global::System.Xml.Schema.XmlSchema)(schemas.Current));
                            s2.SetLength(0);
                            schema.Write(s2);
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
        public partial class WRResultsDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnHeaderId;
            
            private global::System.Data.DataColumn columnDate;
            
            private global::System.Data.DataColumn columnSetupTapId;
            
            private global::System.Data.DataColumn columnTimeRel;
            
            private global::System.Data.DataColumn columnConnect;
            
            private global::System.Data.DataColumn columnTemp1;
            
            private global::System.Data.DataColumn columnTemp2;
            
            private global::System.Data.DataColumn columnTemp3;
            
            private global::System.Data.DataColumn columnTemp4;
            
            private global::System.Data.DataColumn columnTemp5;
            
            private global::System.Data.DataColumn columnTemp6;
            
            private global::System.Data.DataColumn columnTempExt;
            
            private global::System.Data.DataColumn columnRPreValue2;
            
            private global::System.Data.DataColumn columnRValue;
            
            private global::System.Data.DataColumn columnR;
            
            private global::System.Data.DataColumn columnI;
            
            private global::System.Data.DataColumn columnIRange;
            
            private global::System.Data.DataColumn columnCh;
            
            private global::System.Data.DataColumn columnPhase;
            
            private global::System.Data.DataColumn columnRpre2;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WRResultsDataTable() {
                this.TableName = "WRResults";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal WRResultsDataTable(global::System.Data.DataTable table) {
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
            public global::System.Data.DataColumn HeaderIdColumn {
                get {
                    return this.columnHeaderId;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DateColumn {
                get {
                    return this.columnDate;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SetupTapIdColumn {
                get {
                    return this.columnSetupTapId;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TimeRelColumn {
                get {
                    return this.columnTimeRel;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ConnectColumn {
                get {
                    return this.columnConnect;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Temp1Column {
                get {
                    return this.columnTemp1;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Temp2Column {
                get {
                    return this.columnTemp2;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Temp3Column {
                get {
                    return this.columnTemp3;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Temp4Column {
                get {
                    return this.columnTemp4;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Temp5Column {
                get {
                    return this.columnTemp5;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Temp6Column {
                get {
                    return this.columnTemp6;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TempExtColumn {
                get {
                    return this.columnTempExt;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn RPreValue2Column {
                get {
                    return this.columnRPreValue2;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn RValueColumn {
                get {
                    return this.columnRValue;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn RColumn {
                get {
                    return this.columnR;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn IColumn {
                get {
                    return this.columnI;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn IRangeColumn {
                get {
                    return this.columnIRange;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ChColumn {
                get {
                    return this.columnCh;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PhaseColumn {
                get {
                    return this.columnPhase;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Rpre2Column {
                get {
                    return this.columnRpre2;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WRResultsRow this[int index] {
                get {
                    return ((WRResultsRow)(this.Rows[index]));
                }
            }
            
            public event WRResultsRowChangeEventHandler WRResultsRowChanging;
            
            public event WRResultsRowChangeEventHandler WRResultsRowChanged;
            
            public event WRResultsRowChangeEventHandler WRResultsRowDeleting;
            
            public event WRResultsRowChangeEventHandler WRResultsRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddWRResultsRow(WRResultsRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WRResultsRow AddWRResultsRow(WRHeaderRow parentWRHeaderRowByFK_WRResultsProfiles_WRResults, System.DateTime Date, SetupTapsRow parentSetupTapsRowBySetupTaps_WRResults, string TimeRel, string Connect, float Temp1, float Temp2, float Temp3, float Temp4, float Temp5, float Temp6, float TempExt, float RPreValue2, float RValue, string R, float I, float IRange, int Ch, string Phase, string Rpre2) {
                WRResultsRow rowWRResultsRow = ((WRResultsRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        null,
                        Date,
                        null,
                        TimeRel,
                        Connect,
                        Temp1,
                        Temp2,
                        Temp3,
                        Temp4,
                        Temp5,
                        Temp6,
                        TempExt,
                        RPreValue2,
                        RValue,
                        R,
                        I,
                        IRange,
                        Ch,
                        Phase,
                        Rpre2};
                if ((parentWRHeaderRowByFK_WRResultsProfiles_WRResults != null)) {
                    columnValuesArray[0] = parentWRHeaderRowByFK_WRResultsProfiles_WRResults[0];
                }
                if ((parentSetupTapsRowBySetupTaps_WRResults != null)) {
                    columnValuesArray[2] = parentSetupTapsRowBySetupTaps_WRResults[0];
                }
                rowWRResultsRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowWRResultsRow);
                return rowWRResultsRow;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                WRResultsDataTable cln = ((WRResultsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new WRResultsDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnHeaderId = base.Columns["HeaderId"];
                this.columnDate = base.Columns["Date"];
                this.columnSetupTapId = base.Columns["SetupTapId"];
                this.columnTimeRel = base.Columns["TimeRel"];
                this.columnConnect = base.Columns["Connect"];
                this.columnTemp1 = base.Columns["Temp1"];
                this.columnTemp2 = base.Columns["Temp2"];
                this.columnTemp3 = base.Columns["Temp3"];
                this.columnTemp4 = base.Columns["Temp4"];
                this.columnTemp5 = base.Columns["Temp5"];
                this.columnTemp6 = base.Columns["Temp6"];
                this.columnTempExt = base.Columns["TempExt"];
                this.columnRPreValue2 = base.Columns["RPreValue2"];
                this.columnRValue = base.Columns["RValue"];
                this.columnR = base.Columns["R"];
                this.columnI = base.Columns["I"];
                this.columnIRange = base.Columns["IRange"];
                this.columnCh = base.Columns["Ch"];
                this.columnPhase = base.Columns["Phase"];
                this.columnRpre2 = base.Columns["Rpre2"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnHeaderId = new global::System.Data.DataColumn("HeaderId", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHeaderId);
                this.columnDate = new global::System.Data.DataColumn("Date", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDate);
                this.columnSetupTapId = new global::System.Data.DataColumn("SetupTapId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSetupTapId);
                this.columnTimeRel = new global::System.Data.DataColumn("TimeRel", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTimeRel);
                this.columnConnect = new global::System.Data.DataColumn("Connect", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnConnect);
                this.columnTemp1 = new global::System.Data.DataColumn("Temp1", typeof(float), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTemp1);
                this.columnTemp2 = new global::System.Data.DataColumn("Temp2", typeof(float), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTemp2);
                this.columnTemp3 = new global::System.Data.DataColumn("Temp3", typeof(float), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTemp3);
                this.columnTemp4 = new global::System.Data.DataColumn("Temp4", typeof(float), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTemp4);
                this.columnTemp5 = new global::System.Data.DataColumn("Temp5", typeof(float), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTemp5);
                this.columnTemp6 = new global::System.Data.DataColumn("Temp6", typeof(float), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTemp6);
                this.columnTempExt = new global::System.Data.DataColumn("TempExt", typeof(float), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTempExt);
                this.columnRPreValue2 = new global::System.Data.DataColumn("RPreValue2", typeof(float), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRPreValue2);
                this.columnRValue = new global::System.Data.DataColumn("RValue", typeof(float), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRValue);
                this.columnR = new global::System.Data.DataColumn("R", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnR);
                this.columnI = new global::System.Data.DataColumn("I", typeof(float), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnI);
                this.columnIRange = new global::System.Data.DataColumn("IRange", typeof(float), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIRange);
                this.columnCh = new global::System.Data.DataColumn("Ch", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCh);
                this.columnPhase = new global::System.Data.DataColumn("Phase", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPhase);
                this.columnRpre2 = new global::System.Data.DataColumn("Rpre2", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRpre2);
                this.columnR.DefaultValue = "";
                this.columnRpre2.Caption = "Rpre";
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WRResultsRow NewWRResultsRow() {
                return ((WRResultsRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new WRResultsRow(builder);
            }
        }
    }
}
