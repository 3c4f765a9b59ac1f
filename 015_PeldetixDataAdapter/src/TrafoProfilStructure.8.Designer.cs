namespace Peldetix.DataAdapter {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedDataSetSchema")]
    [global::System.Xml.Serialization.XmlRootAttribute("TrafoProfilStructure")]
    public partial class TrafoProfilStructure : global::System.Data.DataSet {
        
        private TRResultsDataTable tableTRResults;
        
        private ProfilesDataTable tableProfiles;
        
        private VectorGroupsDataTable tableVectorGroups;
        
        private SetupTapsDataTable tableSetupTaps;
        
        private TrafoCheckDataTable tableTrafoCheck;
        
        private WindingSystemDataTable tableWindingSystem;
        
        private WRResultsDataTable tableWRResults;
        
        private WRHeaderDataTable tableWRHeader;
        
        private TRHeaderDataTable tableTRHeader;
        
        private VGRelaisConfsDataTable tableVGRelaisConfs;
        
        private WSPhaseDataTable tableWSPhase;
        
        private CAPOHeaderDataTable tableCAPOHeader;
        
        private CAPOResultDataTable tableCAPOResult;
        
        private CTHeaderDataTable tableCTHeader;
        
        private CTResultsDataTable tableCTResults;
        
        private global::System.Data.DataRelation relationTRHeader_TRResults;
        
        private global::System.Data.DataRelation relationVectorGroups_TRResults;
        
        private global::System.Data.DataRelation relationWindingSystem_VectorGroups;
        
        private global::System.Data.DataRelation relationWindingSystem_VectorGroups1;
        
        private global::System.Data.DataRelation relationWindingSystem_SetupTaps;
        
        private global::System.Data.DataRelation relationProfiles_TrafoCheck;
        
        private global::System.Data.DataRelation relationProfiles_WindingSystems;
        
        private global::System.Data.DataRelation relationFK_WRResultsProfiles_WRResults;
        
        private global::System.Data.DataRelation relationResults_Profiles_WRResultsProfiles;
        
        private global::System.Data.DataRelation relationTrafoCheck_TRHeader;
        
        private global::System.Data.DataRelation relationVectorGroups_VGRelaisConfs;
        
        private global::System.Data.DataRelation relationTrafoCheck_CAPOHeader;
        
        private global::System.Data.DataRelation relationCAPOHeader_CAPOResult;
        
        private global::System.Data.DataRelation relationTrafoCheck_CTHeaders;
        
        private global::System.Data.DataRelation relationCTHeaders_CTResults;
        
        private global::System.Data.DataRelation relationProfiles_VectorGroups;
        
        private global::System.Data.DataRelation relationSetupTaps_WRResults;
        
        private global::System.Data.DataRelation relationSetupTaps_TRResults1;
        
        private global::System.Data.DataRelation relationSetupTaps_TRResults2;
        
        private global::System.Data.DataRelation relationWindingSystem_WSPhase;
        
        private global::System.Data.DataRelation relationSetupTaps_CTResults;
        
        private global::System.Data.SchemaSerializationMode _schemaSerializationMode = global::System.Data.SchemaSerializationMode.IncludeSchema;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public TrafoProfilStructure() {
            this.BeginInit();
            this.InitClass();
            global::System.ComponentModel.CollectionChangeEventHandler schemaChangedHandler1 = new global::System.ComponentModel.CollectionChangeEventHandler(this.SchemaChanged);
            base.Tables.CollectionChanged += schemaChangedHandler1;
            base.Relations.CollectionChanged += schemaChangedHandler1;
            this.EndInit();
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public TRResultsDataTable TRResults {
            get {
                return this.tableTRResults;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public ProfilesDataTable Profiles {
            get {
                return this.tableProfiles;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public VectorGroupsDataTable VectorGroups {
            get {
                return this.tableVectorGroups;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public SetupTapsDataTable SetupTaps {
            get {
                return this.tableSetupTaps;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public TrafoCheckDataTable TrafoCheck {
            get {
                return this.tableTrafoCheck;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public WindingSystemDataTable WindingSystem {
            get {
                return this.tableWindingSystem;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public WRResultsDataTable WRResults {
            get {
                return this.tableWRResults;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public WRHeaderDataTable WRHeader {
            get {
                return this.tableWRHeader;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public TRHeaderDataTable TRHeader {
            get {
                return this.tableTRHeader;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public VGRelaisConfsDataTable VGRelaisConfs {
            get {
                return this.tableVGRelaisConfs;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public WSPhaseDataTable WSPhase {
            get {
                return this.tableWSPhase;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public CAPOHeaderDataTable CAPOHeader {
            get {
                return this.tableCAPOHeader;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public CAPOResultDataTable CAPOResult {
            get {
                return this.tableCAPOResult;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public CTHeaderDataTable CTHeader {
            get {
                return this.tableCTHeader;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public CTResultsDataTable CTResults {
            get {
                return this.tableCTResults;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override global::System.Data.SchemaSerializationMode SchemaSerializationMode {
            get {
                return this._schemaSerializationMode;
            }
            set {
                this._schemaSerializationMode = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        new public global::System.Data.DataTableCollection Tables {
            get {
                return base.Tables;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        new public global::System.Data.DataRelationCollection Relations {
            get {
                return base.Relations;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeDerivedDataSet() {
            this.BeginInit();
            this.InitClass();
            this.EndInit();
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override global::System.Data.DataSet Clone() {
            TrafoProfilStructure cln = ((TrafoProfilStructure)(base.Clone()));
            cln.InitVars();
            cln.SchemaSerializationMode = this.SchemaSerializationMode;
            return cln;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override bool ShouldSerializeTables() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override bool ShouldSerializeRelations() {
            return false;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void ReadXmlSerializable(global::System.Xml.XmlReader reader) {
            if ((this.DetermineSchemaSerializationMode(reader) == global::System.Data.SchemaSerializationMode.IncludeSchema)) {
                this.Reset();
                global::System.Data.DataSet ds = new global::System.Data.DataSet();
                ds.ReadXml(reader);
                if ((ds.Tables["TRResults"] != null)) {
                    base.Tables.Add(new TRResultsDataTable(ds.Tables["TRResults"]));
                }
                if ((ds.Tables["Profiles"] != null)) {
                    base.Tables.Add(new ProfilesDataTable(ds.Tables["Profiles"]));
                }
                if ((ds.Tables["VectorGroups"] != null)) {
                    base.Tables.Add(new VectorGroupsDataTable(ds.Tables["VectorGroups"]));
                }
                if ((ds.Tables["SetupTaps"] != null)) {
                    base.Tables.Add(new SetupTapsDataTable(ds.Tables["SetupTaps"]));
                }
                if ((ds.Tables["TrafoCheck"] != null)) {
                    base.Tables.Add(new TrafoCheckDataTable(ds.Tables["TrafoCheck"]));
                }
                if ((ds.Tables["WindingSystem"] != null)) {
                    base.Tables.Add(new WindingSystemDataTable(ds.Tables["WindingSystem"]));
                }
                if ((ds.Tables["WRResults"] != null)) {
                    base.Tables.Add(new WRResultsDataTable(ds.Tables["WRResults"]));
                }
                if ((ds.Tables["WRHeader"] != null)) {
                    base.Tables.Add(new WRHeaderDataTable(ds.Tables["WRHeader"]));
                }
                if ((ds.Tables["TRHeader"] != null)) {
                    base.Tables.Add(new TRHeaderDataTable(ds.Tables["TRHeader"]));
                }
                if ((ds.Tables["VGRelaisConfs"] != null)) {
                    base.Tables.Add(new VGRelaisConfsDataTable(ds.Tables["VGRelaisConfs"]));
                }
                if ((ds.Tables["WSPhase"] != null)) {
                    base.Tables.Add(new WSPhaseDataTable(ds.Tables["WSPhase"]));
                }
                if ((ds.Tables["CAPOHeader"] != null)) {
                    base.Tables.Add(new CAPOHeaderDataTable(ds.Tables["CAPOHeader"]));
                }
                if ((ds.Tables["CAPOResult"] != null)) {
                    base.Tables.Add(new CAPOResultDataTable(ds.Tables["CAPOResult"]));
                }
                if ((ds.Tables["CTHeader"] != null)) {
                    base.Tables.Add(new CTHeaderDataTable(ds.Tables["CTHeader"]));
                }
                if ((ds.Tables["CTResults"] != null)) {
                    base.Tables.Add(new CTResultsDataTable(ds.Tables["CTResults"]));
                }
                this.DataSetName = ds.DataSetName;
                this.Prefix = ds.Prefix;
                this.Namespace = ds.Namespace;
                this.Locale = ds.Locale;
                this.CaseSensitive = ds.CaseSensitive;
                this.EnforceConstraints = ds.EnforceConstraints;
                this.Merge(ds, false, global::System.Data.MissingSchemaAction.Add);
                this.InitVars();
            }
            else {
                this.ReadXml(reader);
                this.InitVars();
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override global::System.Xml.Schema.XmlSchema GetSchemaSerializable() {
            global::System.IO.MemoryStream stream = new global::System.IO.MemoryStream();
            this.WriteXmlSchema(new global::System.Xml.XmlTextWriter(stream, null));
            stream.Position = 0;
            return global::System.Xml.Schema.XmlSchema.Read(new global::System.Xml.XmlTextReader(stream), null);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal void InitVars() {
            this.InitVars(true);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal void InitVars(bool initTable) {
            this.tableTRResults = ((TRResultsDataTable)(base.Tables["TRResults"]));
            if ((initTable == true)) {
                if ((this.tableTRResults != null)) {
                    this.tableTRResults.InitVars();
                }
            }
            this.tableProfiles = ((ProfilesDataTable)(base.Tables["Profiles"]));
            if ((initTable == true)) {
                if ((this.tableProfiles != null)) {
                    this.tableProfiles.InitVars();
                }
            }
            this.tableVectorGroups = ((VectorGroupsDataTable)(base.Tables["VectorGroups"]));
            if ((initTable == true)) {
                if ((this.tableVectorGroups != null)) {
                    this.tableVectorGroups.InitVars();
                }
            }
            this.tableSetupTaps = ((SetupTapsDataTable)(base.Tables["SetupTaps"]));
            if ((initTable == true)) {
                if ((this.tableSetupTaps != null)) {
                    this.tableSetupTaps.InitVars();
                }
            }
            this.tableTrafoCheck = ((TrafoCheckDataTable)(base.Tables["TrafoCheck"]));
            if ((initTable == true)) {
                if ((this.tableTrafoCheck != null)) {
                    this.tableTrafoCheck.InitVars();
                }
            }
            this.tableWindingSystem = ((WindingSystemDataTable)(base.Tables["WindingSystem"]));
            if ((initTable == true)) {
                if ((this.tableWindingSystem != null)) {
                    this.tableWindingSystem.InitVars();
                }
            }
            this.tableWRResults = ((WRResultsDataTable)(base.Tables["WRResults"]));
            if ((initTable == true)) {
                if ((this.tableWRResults != null)) {
                    this.tableWRResults.InitVars();
                }
            }
            this.tableWRHeader = ((WRHeaderDataTable)(base.Tables["WRHeader"]));
            if ((initTable == true)) {
                if ((this.tableWRHeader != null)) {
                    this.tableWRHeader.InitVars();
                }
            }
            this.tableTRHeader = ((TRHeaderDataTable)(base.Tables["TRHeader"]));
            if ((initTable == true)) {
                if ((this.tableTRHeader != null)) {
                    this.tableTRHeader.InitVars();
                }
            }
            this.tableVGRelaisConfs = ((VGRelaisConfsDataTable)(base.Tables["VGRelaisConfs"]));
            if ((initTable == true)) {
                if ((this.tableVGRelaisConfs != null)) {
                    this.tableVGRelaisConfs.InitVars();
                }
            }
            this.tableWSPhase = ((WSPhaseDataTable)(base.Tables["WSPhase"]));
            if ((initTable == true)) {
                if ((this.tableWSPhase != null)) {
                    this.tableWSPhase.InitVars();
                }
            }
            this.tableCAPOHeader = ((CAPOHeaderDataTable)(base.Tables["CAPOHeader"]));
            if ((initTable == true)) {
                if ((this.tableCAPOHeader != null)) {
                    this.tableCAPOHeader.InitVars();
                }
            }
            this.tableCAPOResult = ((CAPOResultDataTable)(base.Tables["CAPOResult"]));
            if ((initTable == true)) {
                if ((this.tableCAPOResult != null)) {
                    this.tableCAPOResult.InitVars();
                }
            }
            this.tableCTHeader = ((CTHeaderDataTable)(base.Tables["CTHeader"]));
            if ((initTable == true)) {
                if ((this.tableCTHeader != null)) {
                    this.tableCTHeader.InitVars();
                }
            }
            this.tableCTResults = ((CTResultsDataTable)(base.Tables["CTResults"]));
            if ((initTable == true)) {
                if ((this.tableCTResults != null)) {
                    this.tableCTResults.InitVars();
                }
            }
            this.relationTRHeader_TRResults = this.Relations["TRHeader_TRResults"];
            this.relationVectorGroups_TRResults = this.Relations["VectorGroups_TRResults"];
            this.relationWindingSystem_VectorGroups = this.Relations["WindingSystem_VectorGroups"];
            this.relationWindingSystem_VectorGroups1 = this.Relations["WindingSystem_VectorGroups1"];
            this.relationWindingSystem_SetupTaps = this.Relations["WindingSystem_SetupTaps"];
            this.relationProfiles_TrafoCheck = this.Relations["Profiles_TrafoCheck"];
            this.relationProfiles_WindingSystems = this.Relations["Profiles_WindingSystems"];
            this.relationFK_WRResultsProfiles_WRResults = this.Relations["FK_WRResultsProfiles_WRResults"];
            this.relationResults_Profiles_WRResultsProfiles = this.Relations["Results_Profiles_WRResultsProfiles"];
            this.relationTrafoCheck_TRHeader = this.Relations["TrafoCheck_TRHeader"];
            this.relationVectorGroups_VGRelaisConfs = this.Relations["VectorGroups_VGRelaisConfs"];
            this.relationTrafoCheck_CAPOHeader = this.Relations["TrafoCheck_CAPOHeader"];
            this.relationCAPOHeader_CAPOResult = this.Relations["CAPOHeader_CAPOResult"];
            this.relationTrafoCheck_CTHeaders = this.Relations["TrafoCheck_CTHeaders"];
            this.relationCTHeaders_CTResults = this.Relations["CTHeaders_CTResults"];
            this.relationProfiles_VectorGroups = this.Relations["Profiles_VectorGroups"];
            this.relationSetupTaps_WRResults = this.Relations["SetupTaps_WRResults"];
            this.relationSetupTaps_TRResults1 = this.Relations["SetupTaps_TRResults1"];
            this.relationSetupTaps_TRResults2 = this.Relations["SetupTaps_TRResults2"];
            this.relationWindingSystem_WSPhase = this.Relations["WindingSystem_WSPhase"];
            this.relationSetupTaps_CTResults = this.Relations["SetupTaps_CTResults"];
        }
    }
}

#pragma warning restore 1591
