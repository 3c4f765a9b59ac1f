using System;
using System.Collections;
using System.Data;
using System.Xml.Schema;

#pragma warning disable 1591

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
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void InitClass() {
            this.DataSetName = "TrafoProfilStructure";
            this.Prefix = "";
            this.Namespace = "http://tempuri.org/TrafoProfilStructure.xsd";
            // All foreign key constraints added below are checked while this is true. Every child
            // row therefore needs an existing parent key, or a null one, at the time it is added
            // or changed.
            this.EnforceConstraints = true;
            // With IncludeSchema, the full table and relation schema travels with the serialised
            // data set, so a reader does not need this typed class to rebuild the structure.
            this.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            this.tableTRResults = new TRResultsDataTable();
            base.Tables.Add(this.tableTRResults);
            this.tableProfiles = new ProfilesDataTable();
            base.Tables.Add(this.tableProfiles);
            this.tableVectorGroups = new VectorGroupsDataTable();
            base.Tables.Add(this.tableVectorGroups);
            this.tableSetupTaps = new SetupTapsDataTable();
            base.Tables.Add(this.tableSetupTaps);
            this.tableTrafoCheck = new TrafoCheckDataTable();
            base.Tables.Add(this.tableTrafoCheck);
            this.tableWindingSystem = new WindingSystemDataTable();
            base.Tables.Add(this.tableWindingSystem);
            this.tableWRResults = new WRResultsDataTable();
            base.Tables.Add(this.tableWRResults);
            this.tableWRHeader = new WRHeaderDataTable();
            base.Tables.Add(this.tableWRHeader);
            this.tableTRHeader = new TRHeaderDataTable();
            base.Tables.Add(this.tableTRHeader);
            this.tableVGRelaisConfs = new VGRelaisConfsDataTable();
            base.Tables.Add(this.tableVGRelaisConfs);
            this.tableWSPhase = new WSPhaseDataTable();
            base.Tables.Add(this.tableWSPhase);
            this.tableCAPOHeader = new CAPOHeaderDataTable();
            base.Tables.Add(this.tableCAPOHeader);
            this.tableCAPOResult = new CAPOResultDataTable();
            base.Tables.Add(this.tableCAPOResult);
            this.tableCTHeader = new CTHeaderDataTable();
            base.Tables.Add(this.tableCTHeader);
            this.tableCTResults = new CTResultsDataTable();
            base.Tables.Add(this.tableCTResults);
            // One variable is reused for every constraint. Each rule is set after the constraint
            // has been added to its child table; the constraint object stays live in that table,
            // so the settings still take effect.
            System.Data.ForeignKeyConstraint fkc;
            fkc = new System.Data.ForeignKeyConstraint("FK_TRHeader_TRResults", new System.Data.DataColumn[] {
                        this.tableTRHeader.HeaderIdColumn}, new System.Data.DataColumn[] {
                        this.tableTRResults.HeaderIdColumn});
            this.tableTRResults.Constraints.Add(fkc);
            // AcceptRejectRule.None means AcceptChanges and RejectChanges on a header do not
            // cascade to its result rows. Only deletes and key updates cascade through this
            // constraint.
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            fkc = new System.Data.ForeignKeyConstraint("VectorGroups_TRResults", new System.Data.DataColumn[] {
                        this.tableVectorGroups.VectorGroupIdColumn}, new System.Data.DataColumn[] {
                        this.tableTRResults.VectorGroupIdColumn});
            this.tableTRResults.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            // Unlike the other constraints, this one neither cascades deletes nor cascades key
            // updates. With EnforceConstraints on, deleting or rekeying a vector group that result
            // rows still reference raises a constraint exception.
            fkc.DeleteRule = System.Data.Rule.None;
            fkc.UpdateRule = System.Data.Rule.None;
            // Vector groups reference a winding system twice, through WindingSystemId1 and
            // WindingSystemId2. Deleting a winding system therefore cascades through both columns.
            fkc = new System.Data.ForeignKeyConstraint("WindingSystem_VectorGroups", new System.Data.DataColumn[] {
                        this.tableWindingSystem.WindingSystemIdColumn}, new System.Data.DataColumn[] {
                        this.tableVectorGroups.WindingSystemId1Column});
            this.tableVectorGroups.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            fkc = new System.Data.ForeignKeyConstraint("WindingSystem_VectorGroups1", new System.Data.DataColumn[] {
                        this.tableWindingSystem.WindingSystemIdColumn}, new System.Data.DataColumn[] {
                        this.tableVectorGroups.WindingSystemId2Column});
            this.tableVectorGroups.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            fkc = new System.Data.ForeignKeyConstraint("WindingSystem_SetupTaps", new System.Data.DataColumn[] {
                        this.tableWindingSystem.WindingSystemIdColumn}, new System.Data.DataColumn[] {
                        this.tableSetupTaps.WindingSystemIdColumn});
            this.tableSetupTaps.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            fkc = new System.Data.ForeignKeyConstraint("Profiles_TrafoCheck", new System.Data.DataColumn[] {
                        this.tableProfiles.ProfilIdColumn}, new System.Data.DataColumn[] {
                        this.tableTrafoCheck.ProfilIdColumn});
            this.tableTrafoCheck.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            // A key update is not propagated here, even though deletes cascade. With constraints
            // enforced, changing a profile id while check rows still point to it fails.
            fkc.UpdateRule = System.Data.Rule.None;
            fkc = new System.Data.ForeignKeyConstraint("FK_ChannelSetup_Profiles", new System.Data.DataColumn[] {
                        this.tableProfiles.ProfilIdColumn}, new System.Data.DataColumn[] {
                        this.tableWindingSystem.ProfilIdColumn});
            this.tableWindingSystem.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            fkc = new System.Data.ForeignKeyConstraint("FK_WRResultsProfiles_WRResults", new System.Data.DataColumn[] {
                        this.tableWRHeader.HeaderIdColumn}, new System.Data.DataColumn[] {
                        this.tableWRResults.HeaderIdColumn});
            this.tableWRResults.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            fkc = new System.Data.ForeignKeyConstraint("FK_TrafoCheck_WRHeader", new System.Data.DataColumn[] {
                        this.tableTrafoCheck.TrafoCheckIdColumn}, new System.Data.DataColumn[] {
                        this.tableWRHeader.TrafoCheckIdColumn});
            this.tableWRHeader.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            fkc = new System.Data.ForeignKeyConstraint("FK_TrafoCheck_TRHeader", new System.Data.DataColumn[] {
                        this.tableTrafoCheck.TrafoCheckIdColumn}, new System.Data.DataColumn[] {
                        this.tableTRHeader.TrafoCheckIdColumn});
            this.tableTRHeader.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            fkc = new System.Data.ForeignKeyConstraint("VectorGroups_VGRelaisConfs", new System.Data.DataColumn[] {
                        this.tableVectorGroups.VectorGroupIdColumn}, new System.Data.DataColumn[] {
                        this.tableVGRelaisConfs.VectorGroupIdColumn});
            this.tableVGRelaisConfs.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            fkc = new System.Data.ForeignKeyConstraint("TrafoCheck_CAPOHeader", new System.Data.DataColumn[] {
                        this.tableTrafoCheck.TrafoCheckIdColumn}, new System.Data.DataColumn[] {
                        this.tableCAPOHeader.TrafoCheckIdColumn});
            this.tableCAPOHeader.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            fkc = new System.Data.ForeignKeyConstraint("CAPOHeader_CAPOResult", new System.Data.DataColumn[] {
                        this.tableCAPOHeader.CAPOHeaderIdColumn}, new System.Data.DataColumn[] {
                        this.tableCAPOResult.CAPOHeaderIdColumn});
            this.tableCAPOResult.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            fkc = new System.Data.ForeignKeyConstraint("TrafoCheck_CTHeaders", new System.Data.DataColumn[] {
                        this.tableTrafoCheck.TrafoCheckIdColumn}, new System.Data.DataColumn[] {
                        this.tableCTHeader.TrafoCheckIdColumn});
            this.tableCTHeader.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            fkc = new System.Data.ForeignKeyConstraint("CTHeaders_CTResults", new System.Data.DataColumn[] {
                        this.tableCTHeader.CTHeaderIdColumn}, new System.Data.DataColumn[] {
                        this.tableCTResults.CTHeaderIdColumn});
            this.tableCTResults.Constraints.Add(fkc);
            fkc.AcceptRejectRule = System.Data.AcceptRejectRule.None;
            fkc.DeleteRule = System.Data.Rule.Cascade;
            fkc.UpdateRule = System.Data.Rule.Cascade;
            // The relations are created with createConstraints set to false, because the matching
            // foreign key constraints were already added above. Creating them with constraints as
            // well would add duplicate key rules.
            this.relationTRHeader_TRResults = new System.Data.DataRelation("TRHeader_TRResults", new System.Data.DataColumn[] {
                        this.tableTRHeader.HeaderIdColumn}, new System.Data.DataColumn[] {
                        this.tableTRResults.HeaderIdColumn}, false);
            this.Relations.Add(this.relationTRHeader_TRResults);
            this.relationVectorGroups_TRResults = new System.Data.DataRelation("VectorGroups_TRResults", new System.Data.DataColumn[] {
                        this.tableVectorGroups.VectorGroupIdColumn}, new System.Data.DataColumn[] {
                        this.tableTRResults.VectorGroupIdColumn}, false);
            this.Relations.Add(this.relationVectorGroups_TRResults);
            this.relationWindingSystem_VectorGroups = new System.Data.DataRelation("WindingSystem_VectorGroups", new System.Data.DataColumn[] {
                        this.tableWindingSystem.WindingSystemIdColumn}, new System.Data.DataColumn[] {
                        this.tableVectorGroups.WindingSystemId1Column}, false);
            this.Relations.Add(this.relationWindingSystem_VectorGroups);
            this.relationWindingSystem_VectorGroups1 = new System.Data.DataRelation("WindingSystem_VectorGroups1", new System.Data.DataColumn[] {
                        this.tableWindingSystem.WindingSystemIdColumn}, new System.Data.DataColumn[] {
                        this.tableVectorGroups.WindingSystemId2Column}, false);
            this.Relations.Add(this.relationWindingSystem_VectorGroups1);
            this.relationWindingSystem_SetupTaps = new System.Data.DataRelation("WindingSystem_SetupTaps", new System.Data.DataColumn[] {
                        this.tableWindingSystem.WindingSystemIdColumn}, new System.Data.DataColumn[] {
                        this.tableSetupTaps.WindingSystemIdColumn}, false);
            this.Relations.Add(this.relationWindingSystem_SetupTaps);
            this.relationProfiles_TrafoCheck = new System.Data.DataRelation("Profiles_TrafoCheck", new System.Data.DataColumn[] {
                        this.tableProfiles.ProfilIdColumn}, new System.Data.DataColumn[] {
                        this.tableTrafoCheck.ProfilIdColumn}, false);
            this.Relations.Add(this.relationProfiles_TrafoCheck);
            // This relation covers the same columns as the FK_ChannelSetup_Profiles constraint but
            // has a different name.
            this.relationProfiles_WindingSystems = new System.Data.DataRelation("Profiles_WindingSystems", new System.Data.DataColumn[] {
                        this.tableProfiles.ProfilIdColumn}, new System.Data.DataColumn[] {
                        this.tableWindingSystem.ProfilIdColumn}, false);
            this.Relations.Add(this.relationProfiles_WindingSystems);
            this.relationFK_WRResultsProfiles_WRResults = new System.Data.DataRelation("FK_WRResultsProfiles_WRResults", new System.Data.DataColumn[] {
                        this.tableWRHeader.HeaderIdColumn}, new System.Data.DataColumn[] {
                        this.tableWRResults.HeaderIdColumn}, false);
            this.Relations.Add(this.relationFK_WRResultsProfiles_WRResults);
            // Here the relation name differs from the FK_TrafoCheck_WRHeader constraint on the
            // same columns.
            this.relationResults_Profiles_WRResultsProfiles = new System.Data.DataRelation("Results_Profiles_WRResultsProfiles", new System.Data.DataColumn[] {
                        this.tableTrafoCheck.TrafoCheckIdColumn}, new System.Data.DataColumn[] {
                        this.tableWRHeader.TrafoCheckIdColumn}, false);
            this.Relations.Add(this.relationResults_Profiles_WRResultsProfiles);
            this.relationTrafoCheck_TRHeader = new System.Data.DataRelation("TrafoCheck_TRHeader", new System.Data.DataColumn[] {
                        this.tableTrafoCheck.TrafoCheckIdColumn}, new System.Data.DataColumn[] {
                        this.tableTRHeader.TrafoCheckIdColumn}, false);
            this.Relations.Add(this.relationTrafoCheck_TRHeader);
            this.relationVectorGroups_VGRelaisConfs = new System.Data.DataRelation("VectorGroups_VGRelaisConfs", new System.Data.DataColumn[] {
                        this.tableVectorGroups.VectorGroupIdColumn}, new System.Data.DataColumn[] {
                        this.tableVGRelaisConfs.VectorGroupIdColumn}, false);
            this.Relations.Add(this.relationVectorGroups_VGRelaisConfs);
            this.relationTrafoCheck_CAPOHeader = new System.Data.DataRelation("TrafoCheck_CAPOHeader", new System.Data.DataColumn[] {
                        this.tableTrafoCheck.TrafoCheckIdColumn}, new System.Data.DataColumn[] {
                        this.tableCAPOHeader.TrafoCheckIdColumn}, false);
            this.Relations.Add(this.relationTrafoCheck_CAPOHeader);
            this.relationCAPOHeader_CAPOResult = new System.Data.DataRelation("CAPOHeader_CAPOResult", new System.Data.DataColumn[] {
                        this.tableCAPOHeader.CAPOHeaderIdColumn}, new System.Data.DataColumn[] {
                        this.tableCAPOResult.CAPOHeaderIdColumn}, false);
            this.Relations.Add(this.relationCAPOHeader_CAPOResult);
            this.relationTrafoCheck_CTHeaders = new System.Data.DataRelation("TrafoCheck_CTHeaders", new System.Data.DataColumn[] {
                        this.tableTrafoCheck.TrafoCheckIdColumn}, new System.Data.DataColumn[] {
                        this.tableCTHeader.TrafoCheckIdColumn}, false);
            this.Relations.Add(this.relationTrafoCheck_CTHeaders);
            this.relationCTHeaders_CTResults = new System.Data.DataRelation("CTHeaders_CTResults", new System.Data.DataColumn[] {
                        this.tableCTHeader.CTHeaderIdColumn}, new System.Data.DataColumn[] {
                        this.tableCTResults.CTHeaderIdColumn}, false);
            this.Relations.Add(this.relationCTHeaders_CTResults);
            // This relation has no matching constraint, so deleting a profile does not cascade to
            // vector groups through ProfilId. Nested set to true makes vector group elements
            // appear inside their profile element in XML output.
            this.relationProfiles_VectorGroups = new System.Data.DataRelation("Profiles_VectorGroups", new System.Data.DataColumn[] {
                        this.tableProfiles.ProfilIdColumn}, new System.Data.DataColumn[] {
                        this.tableVectorGroups.ProfilIdColumn}, false);
            this.relationProfiles_VectorGroups.Nested = true;
            this.Relations.Add(this.relationProfiles_VectorGroups);
            // No constraint is defined for this relation or for the other relations from SetupTaps
            // and WindingSystem to WSPhase below. They support navigation only, so a child row may
            // keep a key that has no parent row.
            this.relationSetupTaps_WRResults = new System.Data.DataRelation("SetupTaps_WRResults", new System.Data.DataColumn[] {
                        this.tableSetupTaps.SetupTapsIdColumn}, new System.Data.DataColumn[] {
                        this.tableWRResults.SetupTapIdColumn}, false);
            this.Relations.Add(this.relationSetupTaps_WRResults);
            this.relationSetupTaps_TRResults1 = new System.Data.DataRelation("SetupTaps_TRResults1", new System.Data.DataColumn[] {
                        this.tableSetupTaps.SetupTapsIdColumn}, new System.Data.DataColumn[] {
                        this.tableTRResults.SetupTapId1Column}, false);
            this.Relations.Add(this.relationSetupTaps_TRResults1);
            this.relationSetupTaps_TRResults2 = new System.Data.DataRelation("SetupTaps_TRResults2", new System.Data.DataColumn[] {
                        this.tableSetupTaps.SetupTapsIdColumn}, new System.Data.DataColumn[] {
                        this.tableTRResults.SetupTapId2Column}, false);
            this.Relations.Add(this.relationSetupTaps_TRResults2);
            this.relationWindingSystem_WSPhase = new System.Data.DataRelation("WindingSystem_WSPhase", new System.Data.DataColumn[] {
                        this.tableWindingSystem.WindingSystemIdColumn}, new System.Data.DataColumn[] {
                        this.tableWSPhase.WindingSystemIdColumn}, false);
            this.Relations.Add(this.relationWindingSystem_WSPhase);
            this.relationSetupTaps_CTResults = new System.Data.DataRelation("SetupTaps_CTResults", new System.Data.DataColumn[] {
                        this.tableSetupTaps.SetupTapsIdColumn}, new System.Data.DataColumn[] {
                        this.tableCTResults.SetupTapIdColumn}, false);
            this.Relations.Add(this.relationSetupTaps_CTResults);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTRResults() {
            return false;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeProfiles() {
            return false;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeVectorGroups() {
            return false;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeSetupTaps() {
            return false;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTrafoCheck() {
            return false;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeWindingSystem() {
            return false;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeWRResults() {
            return false;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeWRHeader() {
            return false;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeTRHeader() {
            return false;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeVGRelaisConfs() {
            return false;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeWSPhase() {
            return false;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeCAPOHeader() {
            return false;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeCAPOResult() {
            return false;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeCTHeader() {
            return false;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private bool ShouldSerializeCTResults() {
            return false;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void SchemaChanged(object sender, System.ComponentModel.CollectionChangeEventArgs e) {
            // Only the removal of a table or relation triggers this. InitVars refreshes the cached
            // table and relation fields so that none of them keeps pointing at a removed object.
            if ((e.Action == System.ComponentModel.CollectionChangeAction.Remove)) {
                this.InitVars();
            }
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static System.Xml.Schema.XmlSchemaComplexType GetTypedDataSetSchema(System.Xml.Schema.XmlSchemaSet xs) {
            TrafoProfilStructure ds = new TrafoProfilStructure();
            System.Xml.Schema.XmlSchemaComplexType type = new System.Xml.Schema.XmlSchemaComplexType();
            System.Xml.Schema.XmlSchemaSequence sequence = new System.Xml.Schema.XmlSchemaSequence();
            System.Xml.Schema.XmlSchemaAny any = new System.Xml.Schema.XmlSchemaAny();
            any.Namespace = ds.Namespace;
            sequence.Items.Add(any);
            type.Particle = sequence;
            System.Xml.Schema.XmlSchema dsSchema = ds.GetSchemaSerializable();
            // Both schemas are written to memory streams and compared byte for byte. An identical
            // schema already in the set is reused rather than added a second time; a schema that
            // shares the namespace but differs in content falls through and is added anyway.
            if (xs.Contains(dsSchema.TargetNamespace)) {
                System.IO.MemoryStream s1 = new System.IO.MemoryStream();
                System.IO.MemoryStream s2 = new System.IO.MemoryStream();
                try {
                    System.Xml.Schema.XmlSchema schema = null;
                    dsSchema.Write(s1);
                    for (System.Collections.IEnumerator schemas = xs.Schemas(dsSchema.TargetNamespace).GetEnumerator(); schemas.MoveNext(); ) {
                        schema = ((System.Xml.Schema.XmlSchema)(schemas.Current));
                        // s2 is reused for every candidate schema, so it is truncated first.
                        // Without this, bytes left over from a longer earlier schema would change
                        // the length test.
                        s2.SetLength(0);
                        schema.Write(s2);
                        // Streams of different lengths cannot match, so the byte scan only runs
                        // when the lengths are equal.
                        if ((s1.Length == s2.Length)) {
                            s1.Position = 0;
                            s2.Position = 0;
                            // The loop body is empty on purpose. The condition reads one byte from
                            // each stream per step and stops at the first mismatch or at the end
                            // of s1. Only reaching the end of s1 means the two schemas are
                            // identical.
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
            // This is reached when the namespace is absent, or when no schema already registered
            // under it matches byte for byte.
            xs.Add(dsSchema);
            return type;
        }

        public static System.String XLateDtoD(System.String s) {
            // Both the Greek capital delta and the increment sign map to a plain 'D', so vector
            // group text entered with either symbol compares equal to the ASCII form. A null s
            // throws.
            return s.Replace('Δ', 'D').Replace('∆', 'D');
        }
        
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
        public delegate void WindingSystemRowChangeEventHandler(object sender, WindingSystemRowChangeEvent e);
        public delegate void WSPhaseRowChangeEventHandler(object sender, WSPhaseRowChangeEvent e);
        
        [System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class TRResultsDataTable : System.Data.DataTable, System.Collections.IEnumerable {

            private System.Data.DataColumn columnHeaderId;

            private System.Data.DataColumn columnVectorGroupId;

            private System.Data.DataColumn columnSetupTapId1;

            private System.Data.DataColumn columnSetupTapId2;

            private System.Data.DataColumn columnPhase;

            private System.Data.DataColumn columnUTestNom;

            private System.Data.DataColumn columnCurrentValue;

            private System.Data.DataColumn columnAngleValue;

            private System.Data.DataColumn columnRatioMeasValue;

            private System.Data.DataColumn columnRelaisConfig;

            private System.Data.DataColumn columnRatioMeas;

            private System.Data.DataColumn columnCurrent;

            private System.Data.DataColumn columnAngle;

            private System.Data.DataColumn columnUTestAct;

            private TrafoProfilStructure.TRResultsRowChangeEventHandler m_TRResultsRowChanging;

            private TrafoProfilStructure.TRResultsRowChangeEventHandler m_TRResultsRowChanged;

            private TrafoProfilStructure.TRResultsRowChangeEventHandler m_TRResultsRowDeleting;

            private TrafoProfilStructure.TRResultsRowChangeEventHandler m_TRResultsRowDeleted;

            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TRResultsDataTable() {
                // The table name must be set before InitClass runs. XML element names and relation
                // lookups use "TRResults".
                this.TableName = "TRResults";
                // The table's columns are built between BeginInit and EndInit, so the whole setup
                // is treated as one initialisation step.
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TRResultsDataTable(global::System.Data.DataTable table) {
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
            public global::System.Data.DataColumn VectorGroupIdColumn {
                get {
                    return this.columnVectorGroupId;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SetupTapId1Column {
                get {
                    return this.columnSetupTapId1;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SetupTapId2Column {
                get {
                    return this.columnSetupTapId2;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PhaseColumn {
                get {
                    return this.columnPhase;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn UTestNomColumn {
                get {
                    return this.columnUTestNom;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn CurrentValueColumn {
                get {
                    return this.columnCurrentValue;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AngleValueColumn {
                get {
                    return this.columnAngleValue;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn RatioMeasValueColumn {
                get {
                    return this.columnRatioMeasValue;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn RelaisConfigColumn {
                get {
                    return this.columnRelaisConfig;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn RatioMeasColumn {
                get {
                    return this.columnRatioMeas;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn CurrentColumn {
                get {
                    return this.columnCurrent;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AngleColumn {
                get {
                    return this.columnAngle;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn UTestActColumn {
                get {
                    return this.columnUTestAct;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TRResultsRow this[int index] {
                get {
                    return ((TRResultsRow)(this.Rows[index]));
                }
            }
            
            public event TRResultsRowChangeEventHandler TRResultsRowChanging {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.m_TRResultsRowChanging += value;
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.m_TRResultsRowChanging -= value;
                }
            }
            
            public event TRResultsRowChangeEventHandler TRResultsRowChanged {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.m_TRResultsRowChanged += value;
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.m_TRResultsRowChanged -= value;
                }
            }
            
            public event TRResultsRowChangeEventHandler TRResultsRowDeleting {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.m_TRResultsRowDeleting += value;
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.m_TRResultsRowDeleting -= value;
                }
            }
            
            public event TRResultsRowChangeEventHandler TRResultsRowDeleted {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.m_TRResultsRowDeleted += value;
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.m_TRResultsRowDeleted -= value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTRResultsRow(TRResultsRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TRResultsRow AddTRResultsRow(TRHeaderRow parentTRHeaderRowByTRHeader_TRResults, VectorGroupsRow parentVectorGroupsRowByVectorGroups_TRResults, SetupTapsRow parentSetupTapsRowBySetupTaps_TRResults1, SetupTapsRow parentSetupTapsRowBySetupTaps_TRResults2, char Phase, string UTestNom, float CurrentValue, float AngleValue, float RatioMeasValue, string RelaisConfig, string RatioMeas, string Current, string Angle, float UTestAct) {
                TRResultsRow rowTRResultsRow = ((TRResultsRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        null,
                        null,
                        null,
                        null,
                        Phase,
                        UTestNom,
                        CurrentValue,
                        AngleValue,
                        RatioMeasValue,
                        RelaisConfig,
                        RatioMeas,
                        Current,
                        Angle,
                        UTestAct};
                if ((parentTRHeaderRowByTRHeader_TRResults != null)) {
                    columnValuesArray[0] = parentTRHeaderRowByTRHeader_TRResults[0];
                }
                if ((parentVectorGroupsRowByVectorGroups_TRResults != null)) {
                    columnValuesArray[1] = parentVectorGroupsRowByVectorGroups_TRResults[0];
                }
                if ((parentSetupTapsRowBySetupTaps_TRResults1 != null)) {
                    columnValuesArray[2] = parentSetupTapsRowBySetupTaps_TRResults1[0];
                }
                if ((parentSetupTapsRowBySetupTaps_TRResults2 != null)) {
                    columnValuesArray[3] = parentSetupTapsRowBySetupTaps_TRResults2[0];
                }
                rowTRResultsRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowTRResultsRow);
                return rowTRResultsRow;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TRResultsDataTable cln = ((TRResultsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TRResultsDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnHeaderId = base.Columns["HeaderId"];
                this.columnVectorGroupId = base.Columns["VectorGroupId"];
                this.columnSetupTapId1 = base.Columns["SetupTapId1"];
                this.columnSetupTapId2 = base.Columns["SetupTapId2"];
                this.columnPhase = base.Columns["Phase"];
                this.columnUTestNom = base.Columns["UTestNom"];
                this.columnCurrentValue = base.Columns["CurrentValue"];
                this.columnAngleValue = base.Columns["AngleValue"];
                this.columnRatioMeasValue = base.Columns["RatioMeasValue"];
                this.columnRelaisConfig = base.Columns["RelaisConfig"];
                this.columnRatioMeas = base.Columns["RatioMeas"];
                this.columnCurrent = base.Columns["Current"];
                this.columnAngle = base.Columns["Angle"];
                this.columnUTestAct = base.Columns["UTestAct"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnHeaderId = new global::System.Data.DataColumn("HeaderId", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHeaderId);
                this.columnVectorGroupId = new global::System.Data.DataColumn("VectorGroupId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVectorGroupId);
                this.columnSetupTapId1 = new global::System.Data.DataColumn("SetupTapId1", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSetupTapId1);
                this.columnSetupTapId2 = new global::System.Data.DataColumn("SetupTapId2", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSetupTapId2);
                this.columnPhase = new global::System.Data.DataColumn("Phase", typeof(char), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPhase);
                this.columnUTestNom = new global::System.Data.DataColumn("UTestNom", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUTestNom);
                this.columnCurrentValue = new global::System.Data.DataColumn("CurrentValue", typeof(float), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCurrentValue);
                this.columnAngleValue = new global::System.Data.DataColumn("AngleValue", typeof(float), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAngleValue);
                this.columnRatioMeasValue = new global::System.Data.DataColumn("RatioMeasValue", typeof(float), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRatioMeasValue);
                this.columnRelaisConfig = new global::System.Data.DataColumn("RelaisConfig", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRelaisConfig);
                this.columnRatioMeas = new global::System.Data.DataColumn("RatioMeas", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRatioMeas);
                this.columnCurrent = new global::System.Data.DataColumn("Current", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCurrent);
                this.columnAngle = new global::System.Data.DataColumn("Angle", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAngle);
                this.columnUTestAct = new global::System.Data.DataColumn("UTestAct", typeof(float), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUTestAct);
                this.columnPhase.AllowDBNull = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TRResultsRow NewTRResultsRow() {
                return ((TRResultsRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TRResultsRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TRResultsRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.m_TRResultsRowChanged != null)) {
                    this.m_TRResultsRowChanged(this, new TRResultsRowChangeEvent(((TRResultsRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.m_TRResultsRowChanging != null)) {
                    this.m_TRResultsRowChanging(this, new TRResultsRowChangeEvent(((TRResultsRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.m_TRResultsRowDeleted != null)) {
                    this.m_TRResultsRowDeleted(this, new TRResultsRowChangeEvent(((TRResultsRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.m_TRResultsRowDeleting != null)) {
                    this.m_TRResultsRowDeleting(this, new TRResultsRowChangeEvent(((TRResultsRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTRResultsRow(TRResultsRow row) {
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
                attribute2.FixedValue = "TRResultsDataTable";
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
        public partial class ProfilesDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnProfilId;
            
            private global::System.Data.DataColumn columnName;
            
            private global::System.Data.DataColumn columnAddInfoTrafoType;
            
            private global::System.Data.DataColumn columnAddInfoTrafoSN;
            
            private global::System.Data.DataColumn columnAddInfoTrafoLocation;
            
            private global::System.Data.DataColumn columnAddInfoTrafoRemarks;
            
            private global::System.Data.DataColumn columnAddInfoTrafoRating;
            
            private global::System.Data.DataColumn columnAddInfoTrafoManufacturer;
            
            private global::System.Data.DataColumn columnWRTCRef;
            
            private global::System.Data.DataColumn columnMaxResistanceDev;
            
            private global::System.Data.DataColumn columnMaxRatioDev;
            
            private global::System.Data.DataColumn columnStd;
            
            private global::System.Data.DataColumn columnGPSLocation;
            
            private global::System.Data.DataColumn columnGuid;
            
            private global::System.Data.DataColumn columnCreator;
            
            private global::System.Data.DataColumn columnOwner;
            
            private global::System.Data.DataColumn columnCaption2;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ProfilesDataTable() {
                this.TableName = "Profiles";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ProfilesDataTable(global::System.Data.DataTable table) {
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
            public global::System.Data.DataColumn ProfilIdColumn {
                get {
                    return this.columnProfilId;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NameColumn {
                get {
                    return this.columnName;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AddInfoTrafoTypeColumn {
                get {
                    return this.columnAddInfoTrafoType;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AddInfoTrafoSNColumn {
                get {
                    return this.columnAddInfoTrafoSN;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AddInfoTrafoLocationColumn {
                get {
                    return this.columnAddInfoTrafoLocation;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AddInfoTrafoRemarksColumn {
                get {
                    return this.columnAddInfoTrafoRemarks;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AddInfoTrafoRatingColumn {
                get {
                    return this.columnAddInfoTrafoRating;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AddInfoTrafoManufacturerColumn {
                get {
                    return this.columnAddInfoTrafoManufacturer;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn WRTCRefColumn {
                get {
                    return this.columnWRTCRef;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MaxResistanceDevColumn {
                get {
                    return this.columnMaxResistanceDev;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MaxRatioDevColumn {
                get {
                    return this.columnMaxRatioDev;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn StdColumn {
                get {
                    return this.columnStd;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn GPSLocationColumn {
                get {
                    return this.columnGPSLocation;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn GuidColumn {
                get {
                    return this.columnGuid;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn CreatorColumn {
                get {
                    return this.columnCreator;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn OwnerColumn {
                get {
                    return this.columnOwner;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Caption2Column {
                get {
                    return this.columnCaption2;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ProfilesRow this[int index] {
                get {
                    return ((ProfilesRow)(this.Rows[index]));
                }
            }
            
            public event ProfilesRowChangeEventHandler ProfilesRowChanging;
            
            public event ProfilesRowChangeEventHandler ProfilesRowChanged;
            
            public event ProfilesRowChangeEventHandler ProfilesRowDeleting;
            
            public event ProfilesRowChangeEventHandler ProfilesRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddProfilesRow(ProfilesRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ProfilesRow AddProfilesRow(string Name, string AddInfoTrafoType, string AddInfoTrafoSN, string AddInfoTrafoLocation, string AddInfoTrafoRemarks, string AddInfoTrafoRating, string AddInfoTrafoManufacturer, float WRTCRef, float MaxResistanceDev, float MaxRatioDev, short Std, string GPSLocation, int Guid, string Creator, string Owner, string Caption2) {
                ProfilesRow rowProfilesRow = ((ProfilesRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        null,
                        Name,
                        AddInfoTrafoType,
                        AddInfoTrafoSN,
                        AddInfoTrafoLocation,
                        AddInfoTrafoRemarks,
                        AddInfoTrafoRating,
                        AddInfoTrafoManufacturer,
                        WRTCRef,
                        MaxResistanceDev,
                        MaxRatioDev,
                        Std,
                        GPSLocation,
                        Guid,
                        Creator,
                        Owner,
                        Caption2};
                rowProfilesRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowProfilesRow);
                return rowProfilesRow;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ProfilesRow FindByProfilId(int ProfilId) {
                return ((ProfilesRow)(this.Rows.Find(new object[] {
                        ProfilId})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                ProfilesDataTable cln = ((ProfilesDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new ProfilesDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnProfilId = base.Columns["ProfilId"];
                this.columnName = base.Columns["Name"];
                this.columnAddInfoTrafoType = base.Columns["AddInfoTrafoType"];
                this.columnAddInfoTrafoSN = base.Columns["AddInfoTrafoSN"];
                this.columnAddInfoTrafoLocation = base.Columns["AddInfoTrafoLocation"];
                this.columnAddInfoTrafoRemarks = base.Columns["AddInfoTrafoRemarks"];
                this.columnAddInfoTrafoRating = base.Columns["AddInfoTrafoRating"];
                this.columnAddInfoTrafoManufacturer = base.Columns["AddInfoTrafoManufacturer"];
                this.columnWRTCRef = base.Columns["WRTCRef"];
                this.columnMaxResistanceDev = base.Columns["MaxResistanceDev"];
                this.columnMaxRatioDev = base.Columns["MaxRatioDev"];
                this.columnStd = base.Columns["Std"];
                this.columnGPSLocation = base.Columns["GPSLocation"];
                this.columnGuid = base.Columns["Guid"];
                this.columnCreator = base.Columns["Creator"];
                this.columnOwner = base.Columns["Owner"];
                this.columnCaption2 = base.Columns["Caption2"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnProfilId = new global::System.Data.DataColumn("ProfilId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProfilId);
                this.columnName = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnAddInfoTrafoType = new global::System.Data.DataColumn("AddInfoTrafoType", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAddInfoTrafoType);
                this.columnAddInfoTrafoSN = new global::System.Data.DataColumn("AddInfoTrafoSN", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAddInfoTrafoSN);
                this.columnAddInfoTrafoLocation = new global::System.Data.DataColumn("AddInfoTrafoLocation", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAddInfoTrafoLocation);
                this.columnAddInfoTrafoRemarks = new global::System.Data.DataColumn("AddInfoTrafoRemarks", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAddInfoTrafoRemarks);
                this.columnAddInfoTrafoRating = new global::System.Data.DataColumn("AddInfoTrafoRating", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAddInfoTrafoRating);
                this.columnAddInfoTrafoManufacturer = new global::System.Data.DataColumn("AddInfoTrafoManufacturer", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAddInfoTrafoManufacturer);
                this.columnWRTCRef = new global::System.Data.DataColumn("WRTCRef", typeof(float), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWRTCRef);
                this.columnMaxResistanceDev = new global::System.Data.DataColumn("MaxResistanceDev", typeof(float), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMaxResistanceDev);
                this.columnMaxRatioDev = new global::System.Data.DataColumn("MaxRatioDev", typeof(float), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMaxRatioDev);
                this.columnStd = new global::System.Data.DataColumn("Std", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnStd);
                this.columnGPSLocation = new global::System.Data.DataColumn("GPSLocation", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGPSLocation);
                this.columnGuid = new global::System.Data.DataColumn("Guid", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGuid);
                this.columnCreator = new global::System.Data.DataColumn("Creator", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCreator);
                this.columnOwner = new global::System.Data.DataColumn("Owner", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOwner);
                this.columnCaption2 = new global::System.Data.DataColumn("Caption2", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCaption2);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("ProfilesKey1", new global::System.Data.DataColumn[] {
                                this.columnProfilId}, true));
                this.columnProfilId.AutoIncrement = true;
                this.columnProfilId.AllowDBNull = false;
                this.columnProfilId.Unique = true;
                this.columnName.DefaultValue = "";
                this.columnStd.DefaultValue = ((short)(0));
                this.columnWRTCRef.DefaultValue = ((float)(25F));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ProfilesRow NewProfilesRow() {
                return ((ProfilesRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ProfilesRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(ProfilesRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.ProfilesRowChanged != null)) {
                    this.ProfilesRowChanged(this, new ProfilesRowChangeEvent(((ProfilesRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.ProfilesRowChanging != null)) {
                    this.ProfilesRowChanging(this, new ProfilesRowChangeEvent(((ProfilesRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.ProfilesRowDeleted != null)) {
                    this.ProfilesRowDeleted(this, new ProfilesRowChangeEvent(((ProfilesRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.ProfilesRowDeleting != null)) {
                    this.ProfilesRowDeleting(this, new ProfilesRowChangeEvent(((ProfilesRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveProfilesRow(ProfilesRow row) {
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
                attribute2.FixedValue = "ProfilesDataTable";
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
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.SetupTapsRowChanged != null)) {
                    this.SetupTapsRowChanged(this, new SetupTapsRowChangeEvent(((SetupTapsRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.SetupTapsRowChanging != null)) {
                    this.SetupTapsRowChanging(this, new SetupTapsRowChangeEvent(((SetupTapsRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.SetupTapsRowDeleted != null)) {
                    this.SetupTapsRowDeleted(this, new SetupTapsRowChangeEvent(((SetupTapsRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.SetupTapsRowDeleting != null)) {
                    this.SetupTapsRowDeleting(this, new SetupTapsRowChangeEvent(((SetupTapsRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveSetupTapsRow(SetupTapsRow row) {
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
                attribute2.FixedValue = "SetupTapsDataTable";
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
        
		[System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
		public class TrafoCheckDataTable : DataTable, System.Collections.IEnumerable
		{
			private DataColumn columnTrafoCheckId;
			
			private DataColumn columnProfilId;
			
			private DataColumn columnDate;
			
			private DataColumn columnAddInfoRelativeHumidity;

			private DataColumn columnAddInfoTemperature;

			private DataColumn columnOperatorFirstName;

			private DataColumn columnOperatorSurName;

			private DataColumn columnRemarks;
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public TrafoCheckDataTable()
			{
				this.TableName = "TrafoCheck";
				// BeginInit and EndInit wrap the column and constraint setup so that constraints
				// are checked once after all columns exist.
				this.BeginInit();
				this.InitClass();
				this.EndInit();
			}
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			internal TrafoCheckDataTable(DataTable table)
			{
				this.TableName = table.TableName;
				// Only settings that differ from the owning DataSet are copied; the rest stay
				// unset so the table keeps inheriting them from the DataSet it joins.
				if ((table.CaseSensitive != table.DataSet.CaseSensitive))
				{
					this.CaseSensitive = table.CaseSensitive;
				}
				if ((table.Locale.ToString() != table.DataSet.Locale.ToString()))
				{
					this.Locale = table.Locale;
				}
				if ((table.Namespace != table.DataSet.Namespace))
				{
					this.Namespace = table.Namespace;
				}
				this.Prefix = table.Prefix;
				this.MinimumCapacity = table.MinimumCapacity;
			}
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public DataColumn TrafoCheckIdColumn
			{
				get
				{
					return this.columnTrafoCheckId;
				}
			}
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public DataColumn ProfilIdColumn
			{
				get
				{
					return this.columnProfilId;
				}
			}
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public DataColumn DateColumn
			{
				get
				{
					return this.columnDate;
				}
			}
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public DataColumn AddInfoRelativeHumidityColumn
			{
				get
				{
					return this.columnAddInfoRelativeHumidity;
				}
			}
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public DataColumn AddInfoTemperatureColumn
			{
				get
				{
					return this.columnAddInfoTemperature;
				}
			}
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public DataColumn OperatorFirstNameColumn
			{
				get
				{
					return this.columnOperatorFirstName;
				}
			}
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public DataColumn OperatorSurNameColumn
			{
				get
				{
					return this.columnOperatorSurName;
				}
			}
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public DataColumn RemarksColumn
			{
				get
				{
					return this.columnRemarks;
				}
			}
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public int Count
			{
				get
				{
					return this.Rows.Count;
				}
			}
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public TrafoCheckRow this[int index]
			{
				get
				{
					// The index refers to the position in Rows; an index out of range throws
					// instead of returning null.
					return ((TrafoCheckRow)(this.Rows[index]));
				}
			}
			
			public event TrafoCheckRowChangeEventHandler TrafoCheckRowChanging;
			
			public event TrafoCheckRowChangeEventHandler TrafoCheckRowChanged;
			
			public event TrafoCheckRowChangeEventHandler TrafoCheckRowDeleting;
			
			public event TrafoCheckRowChangeEventHandler TrafoCheckRowDeleted;
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void AddTrafoCheckRow(TrafoCheckRow row)
			{
				this.Rows.Add(row);
			}
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public TrafoCheckRow AddTrafoCheckRow(System.DateTime TrafoCheckId, ProfilesRow parentProfilesRowByProfiles_TrafoCheck, System.DateTime Date, string AddInfoRelativeHumidity, string AddInfoTemperature, string OperatorFirstName, string OperatorSurName, string Remarks)
			{
				TrafoCheckRow rowTrafoCheckRow = ((TrafoCheckRow)(this.NewRow()));
				// Unlike SetupTapsId, TrafoCheckId is a DateTime key with no auto increment. The
				// caller must supply a value not already in the table, or Rows.Add throws a
				// ConstraintException.
				object[] columnValuesArray = new object[] {
						TrafoCheckId,
						null,
						Date,
						AddInfoRelativeHumidity,
						AddInfoTemperature,
						OperatorFirstName,
						OperatorSurName,
						Remarks};
				if ((parentProfilesRowByProfiles_TrafoCheck != null))
				{
					columnValuesArray[1] = parentProfilesRowByProfiles_TrafoCheck[0];
				}
				rowTrafoCheckRow.ItemArray = columnValuesArray;
				this.Rows.Add(rowTrafoCheckRow);
				return rowTrafoCheckRow;
			}
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public TrafoCheckRow FindByTrafoCheckId(System.DateTime TrafoCheckId)
			{
				// A DateTime key matches only when the value is exactly equal, so a rounded or
				// truncated timestamp will not find the row.
				return ((TrafoCheckRow)(this.Rows.Find(new object[] {
							TrafoCheckId})));
			}
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public virtual IEnumerator GetEnumerator()
			{
				return this.Rows.GetEnumerator();
			}
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public override DataTable Clone()
			{
				TrafoCheckDataTable cln = ((TrafoCheckDataTable)(base.Clone()));
				cln.InitVars();
				return cln;
			}
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected override DataTable CreateInstance()
			{
				return new TrafoCheckDataTable();
			}
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			internal void InitVars()
			{
				this.columnTrafoCheckId = base.Columns["TrafoCheckId"];
				this.columnProfilId = base.Columns["ProfilId"];
				this.columnDate = base.Columns["Date"];
				this.columnAddInfoRelativeHumidity = base.Columns["AddInfoRelativeHumidity"];
				this.columnAddInfoTemperature = base.Columns["AddInfoTemperature"];
				this.columnOperatorFirstName = base.Columns["OperatorFirstName"];
				this.columnOperatorSurName = base.Columns["OperatorSurName"];
				this.columnRemarks = base.Columns["Remarks"];
			}
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			private void InitClass()
			{
				this.columnTrafoCheckId = new DataColumn("TrafoCheckId", typeof(System.DateTime), null, System.Data.MappingType.Element);
				base.Columns.Add(this.columnTrafoCheckId);
				this.columnProfilId = new DataColumn("ProfilId", typeof(int), null, System.Data.MappingType.Element);
				base.Columns.Add(this.columnProfilId);
				this.columnDate = new DataColumn("Date", typeof(System.DateTime), null, System.Data.MappingType.Element);
				base.Columns.Add(this.columnDate);
				this.columnAddInfoRelativeHumidity = new DataColumn("AddInfoRelativeHumidity", typeof(string), null, System.Data.MappingType.Element);
				base.Columns.Add(this.columnAddInfoRelativeHumidity);
				this.columnAddInfoTemperature = new DataColumn("AddInfoTemperature", typeof(string), null, System.Data.MappingType.Element);
				base.Columns.Add(this.columnAddInfoTemperature);
				this.columnOperatorFirstName = new DataColumn("OperatorFirstName", typeof(string), null, System.Data.MappingType.Element);
				base.Columns.Add(this.columnOperatorFirstName);
				this.columnOperatorSurName = new DataColumn("OperatorSurName", typeof(string), null, System.Data.MappingType.Element);
				base.Columns.Add(this.columnOperatorSurName);
				this.columnRemarks = new DataColumn("Remarks", typeof(string), null, System.Data.MappingType.Element);
				base.Columns.Add(this.columnRemarks);
				// The true argument makes TrafoCheckId the primary key that FindByTrafoCheckId
				// searches.
				this.Constraints.Add(new UniqueConstraint("Results_ProfilesKey1", new DataColumn[] {
								this.columnTrafoCheckId}, true));
				// Because TrafoCheckId is unique on its own, any pair of TrafoCheckId and ProfilId
				// is unique as well.
				this.Constraints.Add(new UniqueConstraint("Results_ProfilesKey2", new DataColumn[] {
								this.columnTrafoCheckId,
								this.columnProfilId}, false));
				this.columnTrafoCheckId.AllowDBNull = false;
				this.columnTrafoCheckId.Unique = true;
				// These four text columns default to an empty string. Remarks has no default, so a
				// new row holds DBNull there until a value is set.
				this.columnAddInfoRelativeHumidity.DefaultValue = "";
				this.columnAddInfoTemperature.DefaultValue = "";
				this.columnOperatorFirstName.DefaultValue = "";
				this.columnOperatorSurName.DefaultValue = "";
			}
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public TrafoCheckRow NewTrafoCheckRow()
			{
				return ((TrafoCheckRow)(this.NewRow()));
			}
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new TrafoCheckRow(builder);
			}
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected override Type GetRowType()
			{
				return typeof(TrafoCheckRow);
			}
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected override void OnRowChanged(DataRowChangeEventArgs e)
			{
				base.OnRowChanged(e);
				if ((this.TrafoCheckRowChanged != null))
				{
					this.TrafoCheckRowChanged(this, new TrafoCheckRowChangeEvent(((TrafoCheckRow)(e.Row)), e.Action));
				}
			}
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected override void OnRowChanging(DataRowChangeEventArgs e)
			{
				base.OnRowChanging(e);
				if ((this.TrafoCheckRowChanging != null))
				{
					this.TrafoCheckRowChanging(this, new TrafoCheckRowChangeEvent(((TrafoCheckRow)(e.Row)), e.Action));
				}
			}
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected override void OnRowDeleted(DataRowChangeEventArgs e)
			{
				base.OnRowDeleted(e);
				if ((this.TrafoCheckRowDeleted != null))
				{
					this.TrafoCheckRowDeleted(this, new TrafoCheckRowChangeEvent(((TrafoCheckRow)(e.Row)), e.Action));
				}
			}
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected override void OnRowDeleting(DataRowChangeEventArgs e)
			{
				base.OnRowDeleting(e);
				if ((this.TrafoCheckRowDeleting != null))
				{
					this.TrafoCheckRowDeleting(this, new TrafoCheckRowChangeEvent(((TrafoCheckRow)(e.Row)), e.Action));
				}
			}
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void RemoveTrafoCheckRow(TrafoCheckRow row)
			{
				this.Rows.Remove(row);
			}
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public static XmlSchemaComplexType GetTypedTableSchema(XmlSchemaSet xs)
			{
				XmlSchemaComplexType type = new XmlSchemaComplexType();
				XmlSchemaSequence sequence = new XmlSchemaSequence();
				TrafoProfilStructure ds = new TrafoProfilStructure();
				XmlSchemaAny any1 = new XmlSchemaAny();
				any1.Namespace = "http://www.w3.org/2001/XMLSchema";
				any1.MinOccurs = new decimal(0);
				any1.MaxOccurs = decimal.MaxValue;
				any1.ProcessContents = XmlSchemaContentProcessing.Lax;
				sequence.Items.Add(any1);
				XmlSchemaAny any2 = new XmlSchemaAny();
				any2.Namespace = "urn:schemas-microsoft-com:xml-diffgram-v1";
				any2.MinOccurs = new decimal(1);				
				any2.ProcessContents = XmlSchemaContentProcessing.Lax;
				sequence.Items.Add(any2);
				XmlSchemaAttribute attribute1 = new XmlSchemaAttribute();
				attribute1.Name = "namespace";
				attribute1.FixedValue = ds.Namespace;
				type.Attributes.Add(attribute1);
				XmlSchemaAttribute attribute2 = new XmlSchemaAttribute();
				attribute2.Name = "tableTypeName";
				attribute2.FixedValue = "TrafoCheckDataTable";
				type.Attributes.Add(attribute2);				
				type.Particle = sequence;
				// The table and schema steps match SetupTapsDataTable.GetTypedTableSchema; only
				// the tableTypeName value differs, so changes to one should be made to both.
				XmlSchema dsSchema = ds.GetSchemaSerializable();				
				if (xs.Contains(dsSchema.TargetNamespace))
				{					
					System.IO.MemoryStream stream = new System.IO.MemoryStream();
					System.IO.MemoryStream stream2 = new System.IO.MemoryStream();
					try
					{						
						XmlSchema schema = null;
						dsSchema.Write(stream);
						System.Collections.IEnumerator __schemas = xs.Schemas(dsSchema.TargetNamespace).GetEnumerator();
						while (__schemas.MoveNext())
						{
							schema = ((XmlSchema)(__schemas.Current));
							stream2.SetLength(0);
							schema.Write(stream2);							
							if (stream.Length == stream2.Length)
							{
								stream.Position = 0;
								stream2.Position = 0;									
								do
								{																	
								}
								while (((stream.Position != stream.Length) 
											&& (stream.ReadByte() == stream2.ReadByte())));

								if ((stream.Position == stream.Length))
								{
									return type;
								}
							}
						}
					}
					finally
					{
						if ((stream != null))
						{
							stream.Close();
						}
						if ((stream2 != null))
						{
							stream2.Close();
						}
					}
				}
				xs.Add(dsSchema);
				return type;
			}
		}
        
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
		public partial class WindingSystemDataTable : DataTable, System.Collections.IEnumerable
		{
			private DataColumn columnWindingSystemId;
			
			private DataColumn columnProfilId;
			
			private DataColumn columnSchaltgruppe;
			
			private DataColumn columnWS;
			
			private DataColumn columnMaterial;
			
			private DataColumn columnWRRange;

			private DataColumn columnTRef;

			private DataColumn columnTerminalNames;

			private DataColumn columnWRConfigs;

			private WindingSystemRowChangeEventHandler ak;

			private WindingSystemRowChangeEventHandler al;

			private WindingSystemRowChangeEventHandler am;

			private WindingSystemRowChangeEventHandler an;
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public WindingSystemDataTable()
			{
				this.TableName = "WindingSystem";
				this.BeginInit();
				this.InitClass();
				this.EndInit();
			}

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
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(WRResultsRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.WRResultsRowChanged != null)) {
                    this.WRResultsRowChanged(this, new WRResultsRowChangeEvent(((WRResultsRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.WRResultsRowChanging != null)) {
                    this.WRResultsRowChanging(this, new WRResultsRowChangeEvent(((WRResultsRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.WRResultsRowDeleted != null)) {
                    this.WRResultsRowDeleted(this, new WRResultsRowChangeEvent(((WRResultsRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.WRResultsRowDeleting != null)) {
                    this.WRResultsRowDeleting(this, new WRResultsRowChangeEvent(((WRResultsRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveWRResultsRow(WRResultsRow row) {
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
                attribute2.FixedValue = "WRResultsDataTable";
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
        public partial class WRHeaderDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnHeaderId;
            
            private global::System.Data.DataColumn columnTrafoCheckId;
            
            private global::System.Data.DataColumn columnDate;
            
            private global::System.Data.DataColumn columnTCT1Enable;
            
            private global::System.Data.DataColumn columnTCT2Enable;
            
            private global::System.Data.DataColumn columnTCT3Enable;
            
            private global::System.Data.DataColumn columnTCT4Enable;
            
            private global::System.Data.DataColumn columnTCT5Enable;
            
            private global::System.Data.DataColumn columnTCT6Enable;
            
            private global::System.Data.DataColumn columnTCTExtEnable;
            
            private global::System.Data.DataColumn columnIRange;
            
            private global::System.Data.DataColumn columnLCEnabled;
            
            private global::System.Data.DataColumn columnLCCorrectTo;
            
            private global::System.Data.DataColumn columnLCLength;
            
            private global::System.Data.DataColumn columnFixIntervalTime;
            
            private global::System.Data.DataColumn columnIntervalCount;
            
            private global::System.Data.DataColumn columnIntervalTime;
            
            private global::System.Data.DataColumn columnAutoStopAct;
            
            private global::System.Data.DataColumn columnAutoStopTime;
            
            private global::System.Data.DataColumn columnDeviceName;
            
            private global::System.Data.DataColumn columnDeviceSerial;
            
            private global::System.Data.DataColumn columnTCTEnable;
            
            private global::System.Data.DataColumn columnAutoStopRel;
            
            private global::System.Data.DataColumn columnMode;
            
            private global::System.Data.DataColumn columnRemarks;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WRHeaderDataTable() {
                this.TableName = "WRHeader";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal WRHeaderDataTable(global::System.Data.DataTable table) {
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
            public global::System.Data.DataColumn TrafoCheckIdColumn {
                get {
                    return this.columnTrafoCheckId;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DateColumn {
                get {
                    return this.columnDate;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TCT1EnableColumn {
                get {
                    return this.columnTCT1Enable;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TCT2EnableColumn {
                get {
                    return this.columnTCT2Enable;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TCT3EnableColumn {
                get {
                    return this.columnTCT3Enable;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TCT4EnableColumn {
                get {
                    return this.columnTCT4Enable;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TCT5EnableColumn {
                get {
                    return this.columnTCT5Enable;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TCT6EnableColumn {
                get {
                    return this.columnTCT6Enable;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TCTExtEnableColumn {
                get {
                    return this.columnTCTExtEnable;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn IRangeColumn {
                get {
                    return this.columnIRange;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn LCEnabledColumn {
                get {
                    return this.columnLCEnabled;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn LCCorrectToColumn {
                get {
                    return this.columnLCCorrectTo;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn LCLengthColumn {
                get {
                    return this.columnLCLength;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn FixIntervalTimeColumn {
                get {
                    return this.columnFixIntervalTime;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn IntervalCountColumn {
                get {
                    return this.columnIntervalCount;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn IntervalTimeColumn {
                get {
                    return this.columnIntervalTime;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AutoStopActColumn {
                get {
                    return this.columnAutoStopAct;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AutoStopTimeColumn {
                get {
                    return this.columnAutoStopTime;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DeviceNameColumn {
                get {
                    return this.columnDeviceName;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DeviceSerialColumn {
                get {
                    return this.columnDeviceSerial;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TCTEnableColumn {
                get {
                    return this.columnTCTEnable;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn AutoStopRelColumn {
                get {
                    return this.columnAutoStopRel;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ModeColumn {
                get {
                    return this.columnMode;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn RemarksColumn {
                get {
                    return this.columnRemarks;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WRHeaderRow this[int index] {
                get {
                    return ((WRHeaderRow)(this.Rows[index]));
                }
            }
            
            public event WRHeaderRowChangeEventHandler WRHeaderRowChanging;
            
            public event WRHeaderRowChangeEventHandler WRHeaderRowChanged;
            
            public event WRHeaderRowChangeEventHandler WRHeaderRowDeleting;
            
            public event WRHeaderRowChangeEventHandler WRHeaderRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddWRHeaderRow(WRHeaderRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WRHeaderRow AddWRHeaderRow(System.DateTime HeaderId, TrafoCheckRow parentTrafoCheckRowByResults_Profiles_WRResultsProfiles, System.DateTime Date, bool TCT1Enable, bool TCT2Enable, bool TCT3Enable, bool TCT4Enable, bool TCT5Enable, bool TCT6Enable, bool TCTExtEnable, float IRange, bool LCEnabled, string LCCorrectTo, string LCLength, bool FixIntervalTime, int IntervalCount, int IntervalTime, bool AutoStopAct, int AutoStopTime, string DeviceName, string DeviceSerial, bool TCTEnable, int AutoStopRel, string Mode, string Remarks) {
                WRHeaderRow rowWRHeaderRow = ((WRHeaderRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        HeaderId,
                        null,
                        Date,
                        TCT1Enable,
                        TCT2Enable,
                        TCT3Enable,
                        TCT4Enable,
                        TCT5Enable,
                        TCT6Enable,
                        TCTExtEnable,
                        IRange,
                        LCEnabled,
                        LCCorrectTo,
                        LCLength,
                        FixIntervalTime,
                        IntervalCount,
                        IntervalTime,
                        AutoStopAct,
                        AutoStopTime,
                        DeviceName,
                        DeviceSerial,
                        TCTEnable,
                        AutoStopRel,
                        Mode,
                        Remarks};
                if ((parentTrafoCheckRowByResults_Profiles_WRResultsProfiles != null)) {
                    columnValuesArray[1] = parentTrafoCheckRowByResults_Profiles_WRResultsProfiles[0];
                }
                rowWRHeaderRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowWRHeaderRow);
                return rowWRHeaderRow;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WRHeaderRow FindByHeaderId(System.DateTime HeaderId) {
                return ((WRHeaderRow)(this.Rows.Find(new object[] {
                        HeaderId})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                WRHeaderDataTable cln = ((WRHeaderDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new WRHeaderDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnHeaderId = base.Columns["HeaderId"];
                this.columnTrafoCheckId = base.Columns["TrafoCheckId"];
                this.columnDate = base.Columns["Date"];
                this.columnTCT1Enable = base.Columns["TCT1Enable"];
                this.columnTCT2Enable = base.Columns["TCT2Enable"];
                this.columnTCT3Enable = base.Columns["TCT3Enable"];
                this.columnTCT4Enable = base.Columns["TCT4Enable"];
                this.columnTCT5Enable = base.Columns["TCT5Enable"];
                this.columnTCT6Enable = base.Columns["TCT6Enable"];
                this.columnTCTExtEnable = base.Columns["TCTExtEnable"];
                this.columnIRange = base.Columns["IRange"];
                this.columnLCEnabled = base.Columns["LCEnabled"];
                this.columnLCCorrectTo = base.Columns["LCCorrectTo"];
                this.columnLCLength = base.Columns["LCLength"];
                this.columnFixIntervalTime = base.Columns["FixIntervalTime"];
                this.columnIntervalCount = base.Columns["IntervalCount"];
                this.columnIntervalTime = base.Columns["IntervalTime"];
                this.columnAutoStopAct = base.Columns["AutoStopAct"];
                this.columnAutoStopTime = base.Columns["AutoStopTime"];
                this.columnDeviceName = base.Columns["DeviceName"];
                this.columnDeviceSerial = base.Columns["DeviceSerial"];
                this.columnTCTEnable = base.Columns["TCTEnable"];
                this.columnAutoStopRel = base.Columns["AutoStopRel"];
                this.columnMode = base.Columns["Mode"];
                this.columnRemarks = base.Columns["Remarks"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnHeaderId = new global::System.Data.DataColumn("HeaderId", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHeaderId);
                this.columnTrafoCheckId = new global::System.Data.DataColumn("TrafoCheckId", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTrafoCheckId);
                this.columnDate = new global::System.Data.DataColumn("Date", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDate);
                this.columnTCT1Enable = new global::System.Data.DataColumn("TCT1Enable", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTCT1Enable);
                this.columnTCT2Enable = new global::System.Data.DataColumn("TCT2Enable", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTCT2Enable);
                this.columnTCT3Enable = new global::System.Data.DataColumn("TCT3Enable", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTCT3Enable);
                this.columnTCT4Enable = new global::System.Data.DataColumn("TCT4Enable", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTCT4Enable);
                this.columnTCT5Enable = new global::System.Data.DataColumn("TCT5Enable", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTCT5Enable);
                this.columnTCT6Enable = new global::System.Data.DataColumn("TCT6Enable", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTCT6Enable);
                this.columnTCTExtEnable = new global::System.Data.DataColumn("TCTExtEnable", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTCTExtEnable);
                this.columnIRange = new global::System.Data.DataColumn("IRange", typeof(float), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIRange);
                this.columnLCEnabled = new global::System.Data.DataColumn("LCEnabled", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLCEnabled);
                this.columnLCCorrectTo = new global::System.Data.DataColumn("LCCorrectTo", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLCCorrectTo);
                this.columnLCLength = new global::System.Data.DataColumn("LCLength", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLCLength);
                this.columnFixIntervalTime = new global::System.Data.DataColumn("FixIntervalTime", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFixIntervalTime);
                this.columnIntervalCount = new global::System.Data.DataColumn("IntervalCount", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIntervalCount);
                this.columnIntervalTime = new global::System.Data.DataColumn("IntervalTime", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIntervalTime);
                this.columnAutoStopAct = new global::System.Data.DataColumn("AutoStopAct", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAutoStopAct);
                this.columnAutoStopTime = new global::System.Data.DataColumn("AutoStopTime", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAutoStopTime);
                this.columnDeviceName = new global::System.Data.DataColumn("DeviceName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeviceName);
                this.columnDeviceSerial = new global::System.Data.DataColumn("DeviceSerial", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeviceSerial);
                this.columnTCTEnable = new global::System.Data.DataColumn("TCTEnable", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTCTEnable);
                this.columnAutoStopRel = new global::System.Data.DataColumn("AutoStopRel", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAutoStopRel);
                this.columnMode = new global::System.Data.DataColumn("Mode", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMode);
                this.columnRemarks = new global::System.Data.DataColumn("Remarks", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRemarks);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("WRHeaderKey1", new global::System.Data.DataColumn[] {
                                this.columnHeaderId}, true));
                this.columnHeaderId.AllowDBNull = false;
                this.columnHeaderId.Unique = true;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WRHeaderRow NewWRHeaderRow() {
                return ((WRHeaderRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new WRHeaderRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(WRHeaderRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.WRHeaderRowChanged != null)) {
                    this.WRHeaderRowChanged(this, new WRHeaderRowChangeEvent(((WRHeaderRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.WRHeaderRowChanging != null)) {
                    this.WRHeaderRowChanging(this, new WRHeaderRowChangeEvent(((WRHeaderRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.WRHeaderRowDeleted != null)) {
                    this.WRHeaderRowDeleted(this, new WRHeaderRowChangeEvent(((WRHeaderRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.WRHeaderRowDeleting != null)) {
                    this.WRHeaderRowDeleting(this, new WRHeaderRowChangeEvent(((WRHeaderRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveWRHeaderRow(WRHeaderRow row) {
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
                attribute2.FixedValue = "WRHeaderDataTable";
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
        public partial class TRHeaderDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnHeaderId;
            
            private global::System.Data.DataColumn columnTrafoCheckId;
            
            private global::System.Data.DataColumn columnDate;
            
            private global::System.Data.DataColumn columnDeviceName;
            
            private global::System.Data.DataColumn columnDeviceSerial;
            
            private global::System.Data.DataColumn columnTestvoltage;
            
            private global::System.Data.DataColumn columnRemarks;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TRHeaderDataTable() {
                this.TableName = "TRHeader";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TRHeaderDataTable(global::System.Data.DataTable table) {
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
            public global::System.Data.DataColumn TrafoCheckIdColumn {
                get {
                    return this.columnTrafoCheckId;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DateColumn {
                get {
                    return this.columnDate;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DeviceNameColumn {
                get {
                    return this.columnDeviceName;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DeviceSerialColumn {
                get {
                    return this.columnDeviceSerial;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TestvoltageColumn {
                get {
                    return this.columnTestvoltage;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn RemarksColumn {
                get {
                    return this.columnRemarks;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TRHeaderRow this[int index] {
                get {
                    return ((TRHeaderRow)(this.Rows[index]));
                }
            }
            
            public event TRHeaderRowChangeEventHandler TRHeaderRowChanging;
            
            public event TRHeaderRowChangeEventHandler TRHeaderRowChanged;
            
            public event TRHeaderRowChangeEventHandler TRHeaderRowDeleting;
            
            public event TRHeaderRowChangeEventHandler TRHeaderRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddTRHeaderRow(TRHeaderRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TRHeaderRow AddTRHeaderRow(System.DateTime HeaderId, TrafoCheckRow parentTrafoCheckRowByTrafoCheck_TRHeader, System.DateTime Date, string DeviceName, string DeviceSerial, string Testvoltage, string Remarks) {
                TRHeaderRow rowTRHeaderRow = ((TRHeaderRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        HeaderId,
                        null,
                        Date,
                        DeviceName,
                        DeviceSerial,
                        Testvoltage,
                        Remarks};
                if ((parentTrafoCheckRowByTrafoCheck_TRHeader != null)) {
                    columnValuesArray[1] = parentTrafoCheckRowByTrafoCheck_TRHeader[0];
                }
                rowTRHeaderRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowTRHeaderRow);
                return rowTRHeaderRow;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TRHeaderRow FindByHeaderId(System.DateTime HeaderId) {
                return ((TRHeaderRow)(this.Rows.Find(new object[] {
                        HeaderId})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                TRHeaderDataTable cln = ((TRHeaderDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new TRHeaderDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnHeaderId = base.Columns["HeaderId"];
                this.columnTrafoCheckId = base.Columns["TrafoCheckId"];
                this.columnDate = base.Columns["Date"];
                this.columnDeviceName = base.Columns["DeviceName"];
                this.columnDeviceSerial = base.Columns["DeviceSerial"];
                this.columnTestvoltage = base.Columns["Testvoltage"];
                this.columnRemarks = base.Columns["Remarks"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnHeaderId = new global::System.Data.DataColumn("HeaderId", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHeaderId);
                this.columnTrafoCheckId = new global::System.Data.DataColumn("TrafoCheckId", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTrafoCheckId);
                this.columnDate = new global::System.Data.DataColumn("Date", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDate);
                this.columnDeviceName = new global::System.Data.DataColumn("DeviceName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeviceName);
                this.columnDeviceSerial = new global::System.Data.DataColumn("DeviceSerial", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeviceSerial);
                this.columnTestvoltage = new global::System.Data.DataColumn("Testvoltage", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTestvoltage);
                this.columnRemarks = new global::System.Data.DataColumn("Remarks", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRemarks);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("TRHeaderKey1", new global::System.Data.DataColumn[] {
                                this.columnHeaderId}, true));
                this.columnHeaderId.AllowDBNull = false;
                this.columnHeaderId.Unique = true;
                this.columnDeviceName.DefaultValue = "";
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TRHeaderRow NewTRHeaderRow() {
                return ((TRHeaderRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TRHeaderRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(TRHeaderRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.TRHeaderRowChanged != null)) {
                    this.TRHeaderRowChanged(this, new TRHeaderRowChangeEvent(((TRHeaderRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.TRHeaderRowChanging != null)) {
                    this.TRHeaderRowChanging(this, new TRHeaderRowChangeEvent(((TRHeaderRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.TRHeaderRowDeleted != null)) {
                    this.TRHeaderRowDeleted(this, new TRHeaderRowChangeEvent(((TRHeaderRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.TRHeaderRowDeleting != null)) {
                    this.TRHeaderRowDeleting(this, new TRHeaderRowChangeEvent(((TRHeaderRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveTRHeaderRow(TRHeaderRow row) {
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
                attribute2.FixedValue = "TRHeaderDataTable";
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
        public partial class VGRelaisConfsDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnVectorGroupId;
            
            private global::System.Data.DataColumn columnPhase;
            
            private global::System.Data.DataColumn columnRelaisConfig;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public VGRelaisConfsDataTable() {
                this.TableName = "VGRelaisConfs";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal VGRelaisConfsDataTable(global::System.Data.DataTable table) {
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
            public global::System.Data.DataColumn PhaseColumn {
                get {
                    return this.columnPhase;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn RelaisConfigColumn {
                get {
                    return this.columnRelaisConfig;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public VGRelaisConfsRow this[int index] {
                get {
                    return ((VGRelaisConfsRow)(this.Rows[index]));
                }
            }
            
            public event VGRelaisConfsRowChangeEventHandler VGRelaisConfsRowChanging;
            
            public event VGRelaisConfsRowChangeEventHandler VGRelaisConfsRowChanged;
            
            public event VGRelaisConfsRowChangeEventHandler VGRelaisConfsRowDeleting;
            
            public event VGRelaisConfsRowChangeEventHandler VGRelaisConfsRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddVGRelaisConfsRow(VGRelaisConfsRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public VGRelaisConfsRow AddVGRelaisConfsRow(VectorGroupsRow parentVectorGroupsRowByVectorGroups_VGRelaisConfs, char Phase, string RelaisConfig) {
                VGRelaisConfsRow rowVGRelaisConfsRow = ((VGRelaisConfsRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        null,
                        Phase,
                        RelaisConfig};
                if ((parentVectorGroupsRowByVectorGroups_VGRelaisConfs != null)) {
                    columnValuesArray[0] = parentVectorGroupsRowByVectorGroups_VGRelaisConfs[0];
                }
                rowVGRelaisConfsRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowVGRelaisConfsRow);
                return rowVGRelaisConfsRow;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                VGRelaisConfsDataTable cln = ((VGRelaisConfsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new VGRelaisConfsDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnVectorGroupId = base.Columns["VectorGroupId"];
                this.columnPhase = base.Columns["Phase"];
                this.columnRelaisConfig = base.Columns["RelaisConfig"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnVectorGroupId = new global::System.Data.DataColumn("VectorGroupId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVectorGroupId);
                this.columnPhase = new global::System.Data.DataColumn("Phase", typeof(char), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPhase);
                this.columnRelaisConfig = new global::System.Data.DataColumn("RelaisConfig", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRelaisConfig);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public VGRelaisConfsRow NewVGRelaisConfsRow() {
                return ((VGRelaisConfsRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new VGRelaisConfsRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(VGRelaisConfsRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.VGRelaisConfsRowChanged != null)) {
                    this.VGRelaisConfsRowChanged(this, new VGRelaisConfsRowChangeEvent(((VGRelaisConfsRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.VGRelaisConfsRowChanging != null)) {
                    this.VGRelaisConfsRowChanging(this, new VGRelaisConfsRowChangeEvent(((VGRelaisConfsRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.VGRelaisConfsRowDeleted != null)) {
                    this.VGRelaisConfsRowDeleted(this, new VGRelaisConfsRowChangeEvent(((VGRelaisConfsRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.VGRelaisConfsRowDeleting != null)) {
                    this.VGRelaisConfsRowDeleting(this, new VGRelaisConfsRowChangeEvent(((VGRelaisConfsRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveVGRelaisConfsRow(VGRelaisConfsRow row) {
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
                attribute2.FixedValue = "VGRelaisConfsDataTable";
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
        public partial class WSPhaseDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnWindingSystemId;
            
            private global::System.Data.DataColumn columnRelaisCode;
            
            private global::System.Data.DataColumn columnCaption;
            
            private global::System.Data.DataColumn columnPhase;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WSPhaseDataTable() {
                this.TableName = "WSPhase";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal WSPhaseDataTable(global::System.Data.DataTable table) {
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
            public global::System.Data.DataColumn RelaisCodeColumn {
                get {
                    return this.columnRelaisCode;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn CaptionColumn {
                get {
                    return this.columnCaption;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PhaseColumn {
                get {
                    return this.columnPhase;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WSPhaseRow this[int index] {
                get {
                    return ((WSPhaseRow)(this.Rows[index]));
                }
            }
            
            public event WSPhaseRowChangeEventHandler WSPhaseRowChanging;
            
            public event WSPhaseRowChangeEventHandler WSPhaseRowChanged;
            
            public event WSPhaseRowChangeEventHandler WSPhaseRowDeleting;
            
            public event WSPhaseRowChangeEventHandler WSPhaseRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddWSPhaseRow(WSPhaseRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WSPhaseRow AddWSPhaseRow(WindingSystemRow parentWindingSystemRowByWindingSystem_WSPhase, string RelaisCode, string Caption, string Phase) {
                WSPhaseRow rowWSPhaseRow = ((WSPhaseRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        null,
                        RelaisCode,
                        Caption,
                        Phase};
                if ((parentWindingSystemRowByWindingSystem_WSPhase != null)) {
                    columnValuesArray[0] = parentWindingSystemRowByWindingSystem_WSPhase[0];
                }
                rowWSPhaseRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowWSPhaseRow);
                return rowWSPhaseRow;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                WSPhaseDataTable cln = ((WSPhaseDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new WSPhaseDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnWindingSystemId = base.Columns["WindingSystemId"];
                this.columnRelaisCode = base.Columns["RelaisCode"];
                this.columnCaption = base.Columns["Caption"];
                this.columnPhase = base.Columns["Phase"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnWindingSystemId = new global::System.Data.DataColumn("WindingSystemId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWindingSystemId);
                this.columnRelaisCode = new global::System.Data.DataColumn("RelaisCode", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRelaisCode);
                this.columnCaption = new global::System.Data.DataColumn("Caption", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCaption);
                this.columnPhase = new global::System.Data.DataColumn("Phase", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPhase);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WSPhaseRow NewWSPhaseRow() {
                return ((WSPhaseRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new WSPhaseRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(WSPhaseRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.WSPhaseRowChanged != null)) {
                    this.WSPhaseRowChanged(this, new WSPhaseRowChangeEvent(((WSPhaseRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.WSPhaseRowChanging != null)) {
                    this.WSPhaseRowChanging(this, new WSPhaseRowChangeEvent(((WSPhaseRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.WSPhaseRowDeleted != null)) {
                    this.WSPhaseRowDeleted(this, new WSPhaseRowChangeEvent(((WSPhaseRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.WSPhaseRowDeleting != null)) {
                    this.WSPhaseRowDeleting(this, new WSPhaseRowChangeEvent(((WSPhaseRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveWSPhaseRow(WSPhaseRow row) {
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
                attribute2.FixedValue = "WSPhaseDataTable";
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
        public partial class CAPOHeaderDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnCAPOHeaderId;
            
            private global::System.Data.DataColumn columnTrafoCheckId;
            
            private global::System.Data.DataColumn columnDeviceSerial;
            
            private global::System.Data.DataColumn columnDeviceName;
            
            private global::System.Data.DataColumn columnCn;
            
            private global::System.Data.DataColumn columnRemarks;
            
            private global::System.Data.DataColumn columnDate;
            
            private global::System.Data.DataColumn columnMode;
            
            private global::System.Data.DataColumn columnSettings;
            
            private global::System.Data.DataColumn columnOilCorrTable;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CAPOHeaderDataTable() {
                this.TableName = "CAPOHeader";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal CAPOHeaderDataTable(global::System.Data.DataTable table) {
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
            public global::System.Data.DataColumn CAPOHeaderIdColumn {
                get {
                    return this.columnCAPOHeaderId;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TrafoCheckIdColumn {
                get {
                    return this.columnTrafoCheckId;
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
            public global::System.Data.DataColumn CnColumn {
                get {
                    return this.columnCn;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn RemarksColumn {
                get {
                    return this.columnRemarks;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DateColumn {
                get {
                    return this.columnDate;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ModeColumn {
                get {
                    return this.columnMode;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SettingsColumn {
                get {
                    return this.columnSettings;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn OilCorrTableColumn {
                get {
                    return this.columnOilCorrTable;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CAPOHeaderRow this[int index] {
                get {
                    return ((CAPOHeaderRow)(this.Rows[index]));
                }
            }
            
            public event CAPOHeaderRowChangeEventHandler CAPOHeaderRowChanging;
            
            public event CAPOHeaderRowChangeEventHandler CAPOHeaderRowChanged;
            
            public event CAPOHeaderRowChangeEventHandler CAPOHeaderRowDeleting;
            
            public event CAPOHeaderRowChangeEventHandler CAPOHeaderRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddCAPOHeaderRow(CAPOHeaderRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CAPOHeaderRow AddCAPOHeaderRow(System.DateTime CAPOHeaderId, TrafoCheckRow parentTrafoCheckRowByTrafoCheck_CAPOHeader, string DeviceSerial, string DeviceName, string Cn, string Remarks, System.DateTime Date, string Mode, string Settings, string OilCorrTable) {
                CAPOHeaderRow rowCAPOHeaderRow = ((CAPOHeaderRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        CAPOHeaderId,
                        null,
                        DeviceSerial,
                        DeviceName,
                        Cn,
                        Remarks,
                        Date,
                        Mode,
                        Settings,
                        OilCorrTable};
                if ((parentTrafoCheckRowByTrafoCheck_CAPOHeader != null)) {
                    columnValuesArray[1] = parentTrafoCheckRowByTrafoCheck_CAPOHeader[0];
                }
                rowCAPOHeaderRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowCAPOHeaderRow);
                return rowCAPOHeaderRow;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CAPOHeaderRow FindByCAPOHeaderId(System.DateTime CAPOHeaderId) {
                return ((CAPOHeaderRow)(this.Rows.Find(new object[] {
                        CAPOHeaderId})));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                CAPOHeaderDataTable cln = ((CAPOHeaderDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new CAPOHeaderDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnCAPOHeaderId = base.Columns["CAPOHeaderId"];
                this.columnTrafoCheckId = base.Columns["TrafoCheckId"];
                this.columnDeviceSerial = base.Columns["DeviceSerial"];
                this.columnDeviceName = base.Columns["DeviceName"];
                this.columnCn = base.Columns["Cn"];
                this.columnRemarks = base.Columns["Remarks"];
                this.columnDate = base.Columns["Date"];
                this.columnMode = base.Columns["Mode"];
                this.columnSettings = base.Columns["Settings"];
                this.columnOilCorrTable = base.Columns["OilCorrTable"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnCAPOHeaderId = new global::System.Data.DataColumn("CAPOHeaderId", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCAPOHeaderId);
                this.columnTrafoCheckId = new global::System.Data.DataColumn("TrafoCheckId", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTrafoCheckId);
                this.columnDeviceSerial = new global::System.Data.DataColumn("DeviceSerial", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeviceSerial);
                this.columnDeviceName = new global::System.Data.DataColumn("DeviceName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDeviceName);
                this.columnCn = new global::System.Data.DataColumn("Cn", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCn);
                this.columnRemarks = new global::System.Data.DataColumn("Remarks", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRemarks);
                this.columnDate = new global::System.Data.DataColumn("Date", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDate);
                this.columnMode = new global::System.Data.DataColumn("Mode", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMode);
                this.columnSettings = new global::System.Data.DataColumn("Settings", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSettings);
                this.columnOilCorrTable = new global::System.Data.DataColumn("OilCorrTable", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOilCorrTable);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("CAPOHeaderKey1", new global::System.Data.DataColumn[] {
                                this.columnCAPOHeaderId}, true));
                this.columnCAPOHeaderId.AllowDBNull = false;
                this.columnCAPOHeaderId.Unique = true;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CAPOHeaderRow NewCAPOHeaderRow() {
                return ((CAPOHeaderRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new CAPOHeaderRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(CAPOHeaderRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.CAPOHeaderRowChanged != null)) {
                    this.CAPOHeaderRowChanged(this, new CAPOHeaderRowChangeEvent(((CAPOHeaderRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.CAPOHeaderRowChanging != null)) {
                    this.CAPOHeaderRowChanging(this, new CAPOHeaderRowChangeEvent(((CAPOHeaderRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.CAPOHeaderRowDeleted != null)) {
                    this.CAPOHeaderRowDeleted(this, new CAPOHeaderRowChangeEvent(((CAPOHeaderRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.CAPOHeaderRowDeleting != null)) {
                    this.CAPOHeaderRowDeleting(this, new CAPOHeaderRowChangeEvent(((CAPOHeaderRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveCAPOHeaderRow(CAPOHeaderRow row) {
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
                attribute2.FixedValue = "CAPOHeaderDataTable";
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
        public partial class CAPOResultDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnCAPOResultId;
            
            private global::System.Data.DataColumn columnCAPOHeaderId;
            
            private global::System.Data.DataColumn columnTimeRel;
            
            private global::System.Data.DataColumn columnConfig;
            
            private global::System.Data.DataColumn columnTerminals;
            
            private global::System.Data.DataColumn columnFreqRange;
            
            private global::System.Data.DataColumn columnUtestRange;
            
            private global::System.Data.DataColumn columnUtest;
            
            private global::System.Data.DataColumn columnFreq;
            
            private global::System.Data.DataColumn columnCx;
            
            private global::System.Data.DataColumn columntand;
            
            private global::System.Data.DataColumn columnIt;
            
            private global::System.Data.DataColumn columnIn;
            
            private global::System.Data.DataColumn columnIx;
            
            private global::System.Data.DataColumn columnfCx;
            
            private global::System.Data.DataColumn columnftand;
            
            private global::System.Data.DataColumn columnTemp;
            
            private global::System.Data.DataColumn columnCaption;
            
            private global::System.Data.DataColumn columnbTempUser;
            
            private global::System.Data.DataColumn columnbOilTempCorr;
            
            private global::System.Data.DataColumn columnfOilCorrFactor;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CAPOResultDataTable() {
                this.TableName = "CAPOResult";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal CAPOResultDataTable(global::System.Data.DataTable table) {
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
            public global::System.Data.DataColumn CAPOResultIdColumn {
                get {
                    return this.columnCAPOResultId;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn CAPOHeaderIdColumn {
                get {
                    return this.columnCAPOHeaderId;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TimeRelColumn {
                get {
                    return this.columnTimeRel;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ConfigColumn {
                get {
                    return this.columnConfig;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TerminalsColumn {
                get {
                    return this.columnTerminals;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn FreqRangeColumn {
                get {
                    return this.columnFreqRange;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn UtestRangeColumn {
                get {
                    return this.columnUtestRange;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn UtestColumn {
                get {
                    return this.columnUtest;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn FreqColumn {
                get {
                    return this.columnFreq;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn CxColumn {
                get {
                    return this.columnCx;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn tandColumn {
                get {
                    return this.columntand;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ItColumn {
                get {
                    return this.columnIt;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn InColumn {
                get {
                    return this.columnIn;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn IxColumn {
                get {
                    return this.columnIx;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn fCxColumn {
                get {
                    return this.columnfCx;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ftandColumn {
                get {
                    return this.columnftand;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TempColumn {
                get {
                    return this.columnTemp;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn CaptionColumn {
                get {
                    return this.columnCaption;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn bTempUserColumn {
                get {
                    return this.columnbTempUser;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn bOilTempCorrColumn {
                get {
                    return this.columnbOilTempCorr;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn fOilCorrFactorColumn {
                get {
                    return this.columnfOilCorrFactor;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CAPOResultRow this[int index] {
                get {
                    return ((CAPOResultRow)(this.Rows[index]));
                }
            }
            
            public event CAPOResultRowChangeEventHandler CAPOResultRowChanging;
            
            public event CAPOResultRowChangeEventHandler CAPOResultRowChanged;
            
            public event CAPOResultRowChangeEventHandler CAPOResultRowDeleting;
            
            public event CAPOResultRowChangeEventHandler CAPOResultRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddCAPOResultRow(CAPOResultRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CAPOResultRow AddCAPOResultRow(System.DateTime CAPOResultId, CAPOHeaderRow parentCAPOHeaderRowByCAPOHeader_CAPOResult, double TimeRel, string Config, string Terminals, string FreqRange, string UtestRange, float Utest, float Freq, string Cx, string tand, float It, float In, float Ix, float fCx, float ftand, float Temp, string Caption, bool bTempUser, bool bOilTempCorr, float fOilCorrFactor) {
                CAPOResultRow rowCAPOResultRow = ((CAPOResultRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        CAPOResultId,
                        null,
                        TimeRel,
                        Config,
                        Terminals,
                        FreqRange,
                        UtestRange,
                        Utest,
                        Freq,
                        Cx,
                        tand,
                        It,
                        In,
                        Ix,
                        fCx,
                        ftand,
                        Temp,
                        Caption,
                        bTempUser,
                        bOilTempCorr,
                        fOilCorrFactor};
                if ((parentCAPOHeaderRowByCAPOHeader_CAPOResult != null)) {
                    columnValuesArray[1] = parentCAPOHeaderRowByCAPOHeader_CAPOResult[0];
                }
                rowCAPOResultRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowCAPOResultRow);
                return rowCAPOResultRow;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                CAPOResultDataTable cln = ((CAPOResultDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new CAPOResultDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnCAPOResultId = base.Columns["CAPOResultId"];
                this.columnCAPOHeaderId = base.Columns["CAPOHeaderId"];
                this.columnTimeRel = base.Columns["TimeRel"];
                this.columnConfig = base.Columns["Config"];
                this.columnTerminals = base.Columns["Terminals"];
                this.columnFreqRange = base.Columns["FreqRange"];
                this.columnUtestRange = base.Columns["UtestRange"];
                this.columnUtest = base.Columns["Utest"];
                this.columnFreq = base.Columns["Freq"];
                this.columnCx = base.Columns["Cx"];
                this.columntand = base.Columns["tand"];
                this.columnIt = base.Columns["It"];
                this.columnIn = base.Columns["In"];
                this.columnIx = base.Columns["Ix"];
                this.columnfCx = base.Columns["fCx"];
                this.columnftand = base.Columns["ftand"];
                this.columnTemp = base.Columns["Temp"];
                this.columnCaption = base.Columns["Caption"];
                this.columnbTempUser = base.Columns["bTempUser"];
                this.columnbOilTempCorr = base.Columns["bOilTempCorr"];
                this.columnfOilCorrFactor = base.Columns["fOilCorrFactor"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnCAPOResultId = new global::System.Data.DataColumn("CAPOResultId", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCAPOResultId);
                this.columnCAPOHeaderId = new global::System.Data.DataColumn("CAPOHeaderId", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCAPOHeaderId);
                this.columnTimeRel = new global::System.Data.DataColumn("TimeRel", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTimeRel);
                this.columnConfig = new global::System.Data.DataColumn("Config", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnConfig);
                this.columnTerminals = new global::System.Data.DataColumn("Terminals", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTerminals);
                this.columnFreqRange = new global::System.Data.DataColumn("FreqRange", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFreqRange);
                this.columnUtestRange = new global::System.Data.DataColumn("UtestRange", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUtestRange);
                this.columnUtest = new global::System.Data.DataColumn("Utest", typeof(float), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUtest);
                this.columnFreq = new global::System.Data.DataColumn("Freq", typeof(float), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFreq);
                this.columnCx = new global::System.Data.DataColumn("Cx", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCx);
                this.columntand = new global::System.Data.DataColumn("tand", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columntand);
                this.columnIt = new global::System.Data.DataColumn("It", typeof(float), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIt);
                this.columnIn = new global::System.Data.DataColumn("In", typeof(float), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIn);
                this.columnIx = new global::System.Data.DataColumn("Ix", typeof(float), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIx);
                this.columnfCx = new global::System.Data.DataColumn("fCx", typeof(float), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnfCx);
                this.columnftand = new global::System.Data.DataColumn("ftand", typeof(float), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnftand);
                this.columnTemp = new global::System.Data.DataColumn("Temp", typeof(float), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTemp);
                this.columnCaption = new global::System.Data.DataColumn("Caption", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCaption);
                this.columnbTempUser = new global::System.Data.DataColumn("bTempUser", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnbTempUser);
                this.columnbOilTempCorr = new global::System.Data.DataColumn("bOilTempCorr", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnbOilTempCorr);
                this.columnfOilCorrFactor = new global::System.Data.DataColumn("fOilCorrFactor", typeof(float), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnfOilCorrFactor);
                this.columnCAPOHeaderId.AllowDBNull = false;
                this.columnbTempUser.AllowDBNull = false;
                this.columnbTempUser.DefaultValue = false;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CAPOResultRow NewCAPOResultRow() {
                return ((CAPOResultRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new CAPOResultRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(CAPOResultRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.CAPOResultRowChanged != null)) {
                    this.CAPOResultRowChanged(this, new CAPOResultRowChangeEvent(((CAPOResultRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.CAPOResultRowChanging != null)) {
                    this.CAPOResultRowChanging(this, new CAPOResultRowChangeEvent(((CAPOResultRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.CAPOResultRowDeleted != null)) {
                    this.CAPOResultRowDeleted(this, new CAPOResultRowChangeEvent(((CAPOResultRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.CAPOResultRowDeleting != null)) {
                    this.CAPOResultRowDeleting(this, new CAPOResultRowChangeEvent(((CAPOResultRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveCAPOResultRow(CAPOResultRow row) {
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
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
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
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        public partial class CTResultsDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {
            
            private global::System.Data.DataColumn columnCTHeaderId;
            
            private global::System.Data.DataColumn columnSetupTapId;
            
            private global::System.Data.DataColumn columnResultType;
            
            private global::System.Data.DataColumn columnValue1;
            
            private global::System.Data.DataColumn columnUnit1;
            
            private global::System.Data.DataColumn columnValue2;
            
            private global::System.Data.DataColumn columnUnit2;
            
            private global::System.Data.DataColumn columnValue3;
            
            private global::System.Data.DataColumn columnUnit3;
            
            private global::System.Data.DataColumn columnValue4;
            
            private global::System.Data.DataColumn columnUnit4;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CTResultsDataTable() {
                this.TableName = "CTResults";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal CTResultsDataTable(global::System.Data.DataTable table) {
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
            public global::System.Data.DataColumn SetupTapIdColumn {
                get {
                    return this.columnSetupTapId;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ResultTypeColumn {
                get {
                    return this.columnResultType;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Value1Column {
                get {
                    return this.columnValue1;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Unit1Column {
                get {
                    return this.columnUnit1;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Value2Column {
                get {
                    return this.columnValue2;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Unit2Column {
                get {
                    return this.columnUnit2;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Value3Column {
                get {
                    return this.columnValue3;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Unit3Column {
                get {
                    return this.columnUnit3;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Value4Column {
                get {
                    return this.columnValue4;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Unit4Column {
                get {
                    return this.columnUnit4;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CTResultsRow this[int index] {
                get {
                    return ((CTResultsRow)(this.Rows[index]));
                }
            }
            
            public event CTResultsRowChangeEventHandler CTResultsRowChanging;
            
            public event CTResultsRowChangeEventHandler CTResultsRowChanged;
            
            public event CTResultsRowChangeEventHandler CTResultsRowDeleting;
            
            public event CTResultsRowChangeEventHandler CTResultsRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddCTResultsRow(CTResultsRow row) {
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CTResultsRow AddCTResultsRow(CTHeaderRow parentCTHeaderRowByCTHeaders_CTResults, SetupTapsRow parentSetupTapsRowBySetupTaps_CTResults, string ResultType, double Value1, string Unit1, double Value2, string Unit2, double Value3, string Unit3, double Value4, string Unit4) {
                CTResultsRow rowCTResultsRow = ((CTResultsRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        null,
                        null,
                        ResultType,
                        Value1,
                        Unit1,
                        Value2,
                        Unit2,
                        Value3,
                        Unit3,
                        Value4,
                        Unit4};
                if ((parentCTHeaderRowByCTHeaders_CTResults != null)) {
                    columnValuesArray[0] = parentCTHeaderRowByCTHeaders_CTResults[0];
                }
                if ((parentSetupTapsRowBySetupTaps_CTResults != null)) {
                    columnValuesArray[1] = parentSetupTapsRowBySetupTaps_CTResults[0];
                }
                rowCTResultsRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowCTResultsRow);
                return rowCTResultsRow;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override global::System.Data.DataTable Clone() {
                CTResultsDataTable cln = ((CTResultsDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataTable CreateInstance() {
                return new CTResultsDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnCTHeaderId = base.Columns["CTHeaderId"];
                this.columnSetupTapId = base.Columns["SetupTapId"];
                this.columnResultType = base.Columns["ResultType"];
                this.columnValue1 = base.Columns["Value1"];
                this.columnUnit1 = base.Columns["Unit1"];
                this.columnValue2 = base.Columns["Value2"];
                this.columnUnit2 = base.Columns["Unit2"];
                this.columnValue3 = base.Columns["Value3"];
                this.columnUnit3 = base.Columns["Unit3"];
                this.columnValue4 = base.Columns["Value4"];
                this.columnUnit4 = base.Columns["Unit4"];
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnCTHeaderId = new global::System.Data.DataColumn("CTHeaderId", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCTHeaderId);
                this.columnSetupTapId = new global::System.Data.DataColumn("SetupTapId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSetupTapId);
                this.columnResultType = new global::System.Data.DataColumn("ResultType", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnResultType);
                this.columnValue1 = new global::System.Data.DataColumn("Value1", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnValue1);
                this.columnUnit1 = new global::System.Data.DataColumn("Unit1", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUnit1);
                this.columnValue2 = new global::System.Data.DataColumn("Value2", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnValue2);
                this.columnUnit2 = new global::System.Data.DataColumn("Unit2", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUnit2);
                this.columnValue3 = new global::System.Data.DataColumn("Value3", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnValue3);
                this.columnUnit3 = new global::System.Data.DataColumn("Unit3", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUnit3);
                this.columnValue4 = new global::System.Data.DataColumn("Value4", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnValue4);
                this.columnUnit4 = new global::System.Data.DataColumn("Unit4", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUnit4);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CTResultsRow NewCTResultsRow() {
                return ((CTResultsRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new CTResultsRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(CTResultsRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.CTResultsRowChanged != null)) {
                    this.CTResultsRowChanged(this, new CTResultsRowChangeEvent(((CTResultsRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.CTResultsRowChanging != null)) {
                    this.CTResultsRowChanging(this, new CTResultsRowChangeEvent(((CTResultsRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.CTResultsRowDeleted != null)) {
                    this.CTResultsRowDeleted(this, new CTResultsRowChangeEvent(((CTResultsRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.CTResultsRowDeleting != null)) {
                    this.CTResultsRowDeleting(this, new CTResultsRowChangeEvent(((CTResultsRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemoveCTResultsRow(CTResultsRow row) {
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
                attribute2.FixedValue = "CTResultsDataTable";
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
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class TRResultsRow : global::System.Data.DataRow {
            
            private TRResultsDataTable tableTRResults;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TRResultsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTRResults = ((TRResultsDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime HeaderId {
                get {
                    try {
                        return ((System.DateTime)(this[this.tableTRResults.HeaderIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte HeaderId in Tabelle TRResults ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableTRResults.HeaderIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int VectorGroupId {
                get {
                    try {
                        return ((int)(this[this.tableTRResults.VectorGroupIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte VectorGroupId in Tabelle TRResults ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableTRResults.VectorGroupIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int SetupTapId1 {
                get {
                    try {
                        return ((int)(this[this.tableTRResults.SetupTapId1Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte SetupTapId1 in Tabelle TRResults ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableTRResults.SetupTapId1Column] = value;
                }
            }
            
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
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ProfilId {
                get {
                    try {
                        return ((int)(this[this.tableWindingSystem.ProfilIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte ProfilId in Tabelle WindingSystem ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableWindingSystem.ProfilIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Schaltgruppe {
                get {
                    if (this.IsSchaltgruppeNull()) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tableWindingSystem.SchaltgruppeColumn]));
                    }
                }
                set {
                    this[this.tableWindingSystem.SchaltgruppeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short WS {
                get {
                    try {
                        return ((short)(this[this.tableWindingSystem.WSColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte WS in Tabelle WindingSystem ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableWindingSystem.WSColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float Material {
                get {
                    try {
                        return ((float)(this[this.tableWindingSystem.MaterialColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte Material in Tabelle WindingSystem ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableWindingSystem.MaterialColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string WRRange {
                get {
                    if (this.IsWRRangeNull()) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tableWindingSystem.WRRangeColumn]));
                    }
                }
                set {
                    this[this.tableWindingSystem.WRRangeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float TRef {
                get {
                    try {
                        return ((float)(this[this.tableWindingSystem.TRefColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte TRef in Tabelle WindingSystem ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableWindingSystem.TRefColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string TerminalNames {
                get {
                    if (this.IsTerminalNamesNull()) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tableWindingSystem.TerminalNamesColumn]));
                    }
                }
                set {
                    this[this.tableWindingSystem.TerminalNamesColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string WRConfigs {
                get {
                    if (this.IsWRConfigsNull()) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tableWindingSystem.WRConfigsColumn]));
                    }
                }
                set {
                    this[this.tableWindingSystem.WRConfigsColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ProfilesRow ProfilesRow {
                get {
                    return ((ProfilesRow)(this.GetParentRow(this.Table.ParentRelations["Profiles_WindingSystems"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Profiles_WindingSystems"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsProfilIdNull() {
                return this.IsNull(this.tableWindingSystem.ProfilIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetProfilIdNull() {
                this[this.tableWindingSystem.ProfilIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSchaltgruppeNull() {
                return this.IsNull(this.tableWindingSystem.SchaltgruppeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSchaltgruppeNull() {
                this[this.tableWindingSystem.SchaltgruppeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsWSNull() {
                return this.IsNull(this.tableWindingSystem.WSColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetWSNull() {
                this[this.tableWindingSystem.WSColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsMaterialNull() {
                return this.IsNull(this.tableWindingSystem.MaterialColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetMaterialNull() {
                this[this.tableWindingSystem.MaterialColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsWRRangeNull() {
                return this.IsNull(this.tableWindingSystem.WRRangeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetWRRangeNull() {
                this[this.tableWindingSystem.WRRangeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTRefNull() {
                return this.IsNull(this.tableWindingSystem.TRefColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTRefNull() {
                this[this.tableWindingSystem.TRefColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTerminalNamesNull() {
                return this.IsNull(this.tableWindingSystem.TerminalNamesColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTerminalNamesNull() {
                this[this.tableWindingSystem.TerminalNamesColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsWRConfigsNull() {
                return this.IsNull(this.tableWindingSystem.WRConfigsColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetWRConfigsNull() {
                this[this.tableWindingSystem.WRConfigsColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public VectorGroupsRow[] GetVectorGroupsRowsByWindingSystem_VectorGroups() {
                if ((this.Table.ChildRelations["WindingSystem_VectorGroups"] == null)) {
                    return new VectorGroupsRow[0];
                }
                else {
                    return ((VectorGroupsRow[])(base.GetChildRows(this.Table.ChildRelations["WindingSystem_VectorGroups"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public VectorGroupsRow[] GetVectorGroupsRowsByWindingSystem_VectorGroups1() {
                if ((this.Table.ChildRelations["WindingSystem_VectorGroups1"] == null)) {
                    return new VectorGroupsRow[0];
                }
                else {
                    return ((VectorGroupsRow[])(base.GetChildRows(this.Table.ChildRelations["WindingSystem_VectorGroups1"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SetupTapsRow[] GetSetupTapsRows() {
                if ((this.Table.ChildRelations["WindingSystem_SetupTaps"] == null)) {
                    return new SetupTapsRow[0];
                }
                else {
                    return ((SetupTapsRow[])(base.GetChildRows(this.Table.ChildRelations["WindingSystem_SetupTaps"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WSPhaseRow[] GetWSPhaseRows() {
                if ((this.Table.ChildRelations["WindingSystem_WSPhase"] == null)) {
                    return new WSPhaseRow[0];
                }
                else {
                    return ((WSPhaseRow[])(base.GetChildRows(this.Table.ChildRelations["WindingSystem_WSPhase"])));
                }
            }
            
            /// <summary>
            /// Die Wicklung (Primär, Sekundär ...) aus der Spalte WS
            /// </summary>
            public DataAdapter.WS WindingSystem {
                get { return (DataAdapter.WS)WS; }
            }

            public string WindingSystemShort {
                get { return DataAdapter.GetWSShortName(WindingSystem); }
            }

            public string WindingSystemLongName {
                get { return DataAdapter.GetWSLongName(WindingSystem); }
            }

            /// <summary>
            /// Die Schaltungsart der Wicklung
            /// </summary>
            public ProfilTypes.strWinding WindingStruct {
                get { return ProfilTypes.GetWinding(Schaltgruppe); }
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
        public partial class WRHeaderRow : global::System.Data.DataRow {
            #region Members info
            // Nur im Speicher (WR50 Ergebnisanzeige): Dateigröße der Messung und ob ihre Ergebnisse geladen sind (-1 = nein)
            public long FileSizeBytes;
            public int NumOfResultsLoaded;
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
            public override string ToString ()
            {
			    return Date.ToString( "MM/dd/yyyy HH:mm" );

            }
            #endregion

            private WRHeaderDataTable tableWRHeader;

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
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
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
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public class CAPOHeaderRow : global::System.Data.DataRow {
            
            private CAPOHeaderDataTable tableCAPOHeader;
            public int NumOfResultsLoaded;
            public int FileSizeBytes;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal CAPOHeaderRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableCAPOHeader = ((CAPOHeaderDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime CAPOHeaderId {
                get {
                    return ((global::System.DateTime)(this[this.tableCAPOHeader.CAPOHeaderIdColumn]));
                }
                set {
                    this[this.tableCAPOHeader.CAPOHeaderIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime TrafoCheckId {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableCAPOHeader.TrafoCheckIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte TrafoCheckId in Tabelle CAPOHeader ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableCAPOHeader.TrafoCheckIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string DeviceSerial {
                get {
                    try {
                        return ((string)(this[this.tableCAPOHeader.DeviceSerialColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte DeviceSerial in Tabelle CAPOHeader ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableCAPOHeader.DeviceSerialColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string DeviceName {
                get {
                    try {
                        return ((string)(this[this.tableCAPOHeader.DeviceNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte DeviceName in Tabelle CAPOHeader ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableCAPOHeader.DeviceNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Cn {
                get {
                    try {
                        return ((string)(this[this.tableCAPOHeader.CnColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte Cn in Tabelle CAPOHeader ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableCAPOHeader.CnColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Remarks {
                get {
                    try {
                        return ((string)(this[this.tableCAPOHeader.RemarksColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte Remarks in Tabelle CAPOHeader ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableCAPOHeader.RemarksColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime Date {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableCAPOHeader.DateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte Date in Tabelle CAPOHeader ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableCAPOHeader.DateColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Mode {
                get {
                    try {
                        return ((string)(this[this.tableCAPOHeader.ModeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte Mode in Tabelle CAPOHeader ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableCAPOHeader.ModeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Settings {
                get {
                    try {
                        return ((string)(this[this.tableCAPOHeader.SettingsColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte Settings in Tabelle CAPOHeader ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableCAPOHeader.SettingsColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string OilCorrTable {
                get {
                    if (IsOilCorrTableNull()) {
                        return null;
                    }
                    else {
                        return ((string)(this[this.tableCAPOHeader.OilCorrTableColumn]));
                    }
                }
                set {
                    this[this.tableCAPOHeader.OilCorrTableColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TrafoCheckRow TrafoCheckRow {
                get {
                    return ((TrafoCheckRow)(this.GetParentRow(this.Table.ParentRelations["TrafoCheck_CAPOHeader"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["TrafoCheck_CAPOHeader"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTrafoCheckIdNull() {
                return this.IsNull(this.tableCAPOHeader.TrafoCheckIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTrafoCheckIdNull() {
                this[this.tableCAPOHeader.TrafoCheckIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDeviceSerialNull() {
                return this.IsNull(this.tableCAPOHeader.DeviceSerialColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDeviceSerialNull() {
                this[this.tableCAPOHeader.DeviceSerialColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDeviceNameNull() {
                return this.IsNull(this.tableCAPOHeader.DeviceNameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDeviceNameNull() {
                this[this.tableCAPOHeader.DeviceNameColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCnNull() {
                return this.IsNull(this.tableCAPOHeader.CnColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCnNull() {
                this[this.tableCAPOHeader.CnColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsRemarksNull() {
                return this.IsNull(this.tableCAPOHeader.RemarksColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetRemarksNull() {
                this[this.tableCAPOHeader.RemarksColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDateNull() {
                return this.IsNull(this.tableCAPOHeader.DateColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDateNull() {
                this[this.tableCAPOHeader.DateColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsModeNull() {
                return this.IsNull(this.tableCAPOHeader.ModeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetModeNull() {
                this[this.tableCAPOHeader.ModeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSettingsNull() {
                return this.IsNull(this.tableCAPOHeader.SettingsColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSettingsNull() {
                this[this.tableCAPOHeader.SettingsColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsOilCorrTableNull() {
                return this.IsNull(this.tableCAPOHeader.OilCorrTableColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetOilCorrTableNull() {
                this[this.tableCAPOHeader.OilCorrTableColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CAPOResultRow[] GetCAPOResultRows() {
                if ((this.Table.ChildRelations["CAPOHeader_CAPOResult"] == null)) {
                    return new CAPOResultRow[0];
                }
                else {
                    return ((CAPOResultRow[])(base.GetChildRows(this.Table.ChildRelations["CAPOHeader_CAPOResult"])));
                }
            }
            
            public override string ToString() {
                return Date.ToString("MM/dd/yyyy HH:mm");
            }

            public string DeviceNameSn => DeviceName + "  S/N:" + DeviceSerial;
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public class CAPOResultRow : global::System.Data.DataRow {
            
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
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float Ix {
                get {
                    try {
                        return ((float)(this[this.tableCAPOResult.IxColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte Ix in Tabelle CAPOResult ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableCAPOResult.IxColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float fCx {
                get {
                    try {
                        return ((float)(this[this.tableCAPOResult.fCxColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte fCx in Tabelle CAPOResult ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableCAPOResult.fCxColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float ftand {
                get {
                    try {
                        return ((float)(this[this.tableCAPOResult.ftandColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte ftand in Tabelle CAPOResult ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableCAPOResult.ftandColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float Temp {
                get {
                    try {
                        return ((float)(this[this.tableCAPOResult.TempColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte Temp in Tabelle CAPOResult ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableCAPOResult.TempColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Caption {
                get {
                    if (IsCaptionNull()) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tableCAPOResult.CaptionColumn]));
                    }
                }
                set {
                    this[this.tableCAPOResult.CaptionColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool bTempUser {
                get {
                    return ((bool)(this[this.tableCAPOResult.bTempUserColumn]));
                }
                set {
                    this[this.tableCAPOResult.bTempUserColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool bOilTempCorr {
                get {
                    try {
                        return ((bool)(this[this.tableCAPOResult.bOilTempCorrColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte bOilTempCorr in Tabelle CAPOResult ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableCAPOResult.bOilTempCorrColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float fOilCorrFactor {
                get {
                    try {
                        return ((float)(this[this.tableCAPOResult.fOilCorrFactorColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte fOilCorrFactor in Tabelle CAPOResult ist DBNull.", e);
                    }
                }
                set {
                    this[this.tableCAPOResult.fOilCorrFactorColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CAPOHeaderRow CAPOHeaderRow {
                get {
                    return ((CAPOHeaderRow)(this.GetParentRow(this.Table.ParentRelations["CAPOHeader_CAPOResult"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["CAPOHeader_CAPOResult"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCAPOResultIdNull() {
                return this.IsNull(this.tableCAPOResult.CAPOResultIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCAPOResultIdNull() {
                this[this.tableCAPOResult.CAPOResultIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTimeRelNull() {
                return this.IsNull(this.tableCAPOResult.TimeRelColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTimeRelNull() {
                this[this.tableCAPOResult.TimeRelColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsConfigNull() {
                return this.IsNull(this.tableCAPOResult.ConfigColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetConfigNull() {
                this[this.tableCAPOResult.ConfigColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTerminalsNull() {
                return this.IsNull(this.tableCAPOResult.TerminalsColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTerminalsNull() {
                this[this.tableCAPOResult.TerminalsColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsFreqRangeNull() {
                return this.IsNull(this.tableCAPOResult.FreqRangeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetFreqRangeNull() {
                this[this.tableCAPOResult.FreqRangeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsUtestRangeNull() {
                return this.IsNull(this.tableCAPOResult.UtestRangeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetUtestRangeNull() {
                this[this.tableCAPOResult.UtestRangeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsUtestNull() {
                return this.IsNull(this.tableCAPOResult.UtestColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetUtestNull() {
                this[this.tableCAPOResult.UtestColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsFreqNull() {
                return this.IsNull(this.tableCAPOResult.FreqColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetFreqNull() {
                this[this.tableCAPOResult.FreqColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCxNull() {
                return this.IsNull(this.tableCAPOResult.CxColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCxNull() {
                this[this.tableCAPOResult.CxColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IstandNull() {
                return this.IsNull(this.tableCAPOResult.tandColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SettandNull() {
                this[this.tableCAPOResult.tandColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsItNull() {
                return this.IsNull(this.tableCAPOResult.ItColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetItNull() {
                this[this.tableCAPOResult.ItColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsInNull() {
                return this.IsNull(this.tableCAPOResult.InColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetInNull() {
                this[this.tableCAPOResult.InColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIxNull() {
                return this.IsNull(this.tableCAPOResult.IxColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIxNull() {
                this[this.tableCAPOResult.IxColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsfCxNull() {
                return this.IsNull(this.tableCAPOResult.fCxColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetfCxNull() {
                this[this.tableCAPOResult.fCxColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsftandNull() {
                return this.IsNull(this.tableCAPOResult.ftandColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetftandNull() {
                this[this.tableCAPOResult.ftandColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTempNull() {
                return this.IsNull(this.tableCAPOResult.TempColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTempNull() {
                this[this.tableCAPOResult.TempColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCaptionNull() {
                return this.IsNull(this.tableCAPOResult.CaptionColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCaptionNull() {
                this[this.tableCAPOResult.CaptionColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsbOilTempCorrNull() {
                return this.IsNull(this.tableCAPOResult.bOilTempCorrColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetbOilTempCorrNull() {
                this[this.tableCAPOResult.bOilTempCorrColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsfOilCorrFactorNull() {
                return this.IsNull(this.tableCAPOResult.fOilCorrFactorColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetfOilCorrFactorNull() {
                this[this.tableCAPOResult.fOilCorrFactorColumn] = global::System.Convert.DBNull;
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class CTHeaderRow : global::System.Data.DataRow {
            
            private CTHeaderDataTable tableCTHeader;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal CTHeaderRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableCTHeader = ((CTHeaderDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime CTHeaderId {
                get {
                    return ((global::System.DateTime)(this[this.tableCTHeader.CTHeaderIdColumn]));
                }
                set {
                    this[this.tableCTHeader.CTHeaderIdColumn] = value;
                }
            }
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
