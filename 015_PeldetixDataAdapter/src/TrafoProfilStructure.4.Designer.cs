#pragma warning disable 1591

namespace Peldetix.DataAdapter {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class TrafoProfilStructure : global::System.Data.DataSet {
        
        public partial class CAPOResultDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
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
                attribute2.FixedValue = "CAPOResultDataTable";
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
        
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public class CTHeaderDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnCTHeaderId;
            
            private global::System.Data.DataColumn columnTrafoCheckId;

            private global::System.Data.DataColumn columnUmax;
            
            private global::System.Data.DataColumn columnImax;

            private global::System.Data.DataColumn columnMeasMode;

            private global::System.Data.DataColumn columnDeviceSerial;

            private global::System.Data.DataColumn columnDeviceName;

            private global::System.Data.DataColumn columnAlwaysGotoLimit;

            private global::System.Data.DataColumn columnMeasDate;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CTHeaderDataTable() {
                this.TableName = "CTHeader";

                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal CTHeaderDataTable(global::System.Data.DataTable table) {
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
            public global::System.Data.DataColumn CTHeaderIdColumn {
                get {
                    return this.columnCTHeaderId;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TrafoCheckIdColumn {
                get {
                    return this.columnTrafoCheckId;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn UmaxColumn {
                get {
                    return this.columnUmax;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ImaxColumn {
                get {
                    return this.columnImax;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MeasModeColumn {
                get {
                    return this.columnMeasMode;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DeviceSerialColumn {
                get {
                    return this.columnDeviceSerial;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DeviceNameColumn {
                get {
                    return this.columnDeviceName;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AlwaysGotoLimitColumn {
                get {
                    return this.columnAlwaysGotoLimit;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MeasDateColumn {
                get {
                    return this.columnMeasDate;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CTHeaderRow this[int index] {
                get {
                    return ((CTHeaderRow)(this.Rows[index]));
                }
            }

            public event CTHeaderRowChangeEventHandler CTHeaderRowChanging;
            
            public event CTHeaderRowChangeEventHandler CTHeaderRowChanged;
            
            public event CTHeaderRowChangeEventHandler CTHeaderRowDeleting;
            
            public event CTHeaderRowChangeEventHandler CTHeaderRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddCTHeaderRow(CTHeaderRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CTHeaderRow AddCTHeaderRow(System.DateTime CTHeaderId, TrafoCheckRow parentTrafoCheckRowByTrafoCheck_CTHeaders, string Umax, string Imax, string MeasMode, string DeviceSerial, string DeviceName, bool AlwaysGotoLimit, System.DateTime MeasDate) {
                CTHeaderRow rowCTHeaderRow = ((CTHeaderRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        CTHeaderId,
                        null,
                        Umax,
                        Imax,
                        MeasMode,
                        DeviceSerial,
                        DeviceName,
                        AlwaysGotoLimit,
                        MeasDate};
                if ((parentTrafoCheckRowByTrafoCheck_CTHeaders != null)) {
                    columnValuesArray[1] = parentTrafoCheckRowByTrafoCheck_CTHeaders[0];
                }
                rowCTHeaderRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowCTHeaderRow);
                return rowCTHeaderRow;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CTHeaderRow FindByCTHeaderId(System.DateTime CTHeaderId) {
                return ((CTHeaderRow)(this.Rows.Find(new object[] {CTHeaderId})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                CTHeaderDataTable cln = ((CTHeaderDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new CTHeaderDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnCTHeaderId = base.Columns["CTHeaderId"];
                this.columnTrafoCheckId = base.Columns["TrafoCheckId"];
                this.columnUmax = base.Columns["Umax"];
                this.columnImax = base.Columns["Imax"];
                this.columnMeasMode = base.Columns["MeasMode"];
                this.columnDeviceSerial = base.Columns["DeviceSerial"];
                this.columnDeviceName = base.Columns["DeviceName"];
                this.columnAlwaysGotoLimit = base.Columns["AlwaysGotoLimit"];
                this.columnMeasDate = base.Columns["MeasDate"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnCTHeaderId = new global::System.Data.DataColumn("CTHeaderId", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCTHeaderId);
                this.columnTrafoCheckId = new global::System.Data.DataColumn("TrafoCheckId", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTrafoCheckId);
                this.columnUmax = new global::System.Data.DataColumn("Umax", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUmax);
                this.columnImax = new global::System.Data.DataColumn("Imax", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnImax);
                this.columnMeasMode = new global::System.Data.DataColumn("MeasMode", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMeasMode);
                this.columnDeviceSerial = new global::System.Data.DataColumn("DeviceSerial", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeviceSerial);
                this.columnDeviceName = new global::System.Data.DataColumn("DeviceName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeviceName);
                this.columnAlwaysGotoLimit = new global::System.Data.DataColumn("AlwaysGotoLimit", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAlwaysGotoLimit);
                this.columnMeasDate = new global::System.Data.DataColumn("MeasDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMeasDate);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("Constraint1", new global::System.Data.DataColumn[] {
                                this.columnCTHeaderId}, true));
                this.columnCTHeaderId.AllowDBNull = false;
                this.columnCTHeaderId.Unique = true;
                this.columnUmax.DefaultValue = "2000";
                this.columnImax.DefaultValue = "10";
                this.columnAlwaysGotoLimit.DefaultValue = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CTHeaderRow NewCTHeaderRow() {
                return ((CTHeaderRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new CTHeaderRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(CTHeaderRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.CTHeaderRowChanged != null)) {
                    this.CTHeaderRowChanged(this, new CTHeaderRowChangeEvent(((CTHeaderRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.CTHeaderRowChanging != null)) {
                    this.CTHeaderRowChanging(this, new CTHeaderRowChangeEvent(((CTHeaderRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.CTHeaderRowDeleted != null)) {
                    this.CTHeaderRowDeleted(this, new CTHeaderRowChangeEvent(((CTHeaderRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.CTHeaderRowDeleting != null)) {
                    this.CTHeaderRowDeleting(this, new CTHeaderRowChangeEvent(((CTHeaderRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveCTHeaderRow(CTHeaderRow row) {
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
                attribute2.FixedValue = "CTHeaderDataTable";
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
                    }
                    catch (global::System.InvalidCastException e) {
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
                    }
                    catch (global::System.InvalidCastException e) {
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
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte RelaisConfig in Tabelle VGRelaisConfs ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableVGRelaisConfs.RelaisConfigColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public VectorGroupsRow VectorGroupsRow {
                get {
                    return ((VectorGroupsRow)(this.GetParentRow(this.Table.ParentRelations["VectorGroups_VGRelaisConfs"])));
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

        public class WSPhaseRow : global::System.Data.DataRow {
            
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
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte WindingSystemId in Tabelle WSPhase ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableWSPhase.WindingSystemIdColumn] = value;
                }
            }
            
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
                    if (this.IsPhaseNull()) {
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
        
        public partial class CAPOResultRow : global::System.Data.DataRow {
            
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
        }
    }
}

#pragma warning restore 1591
