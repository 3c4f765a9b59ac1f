namespace Peldetix.DataAdapter {
    public partial class TrafoProfilStructure : System.Data.DataSet {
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
        }
    }
}
