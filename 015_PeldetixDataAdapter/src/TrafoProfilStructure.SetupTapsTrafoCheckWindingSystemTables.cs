/*
 * Defines typed DataTable classes nested in the TrafoProfilStructure DataSet: event wiring, row
 * creation, lookup and schema export for the setup-taps table, the full trafo-check table, and the
 * constructor of the winding-system table. Each table creates its columns and constraints in
 * InitClass when constructed, and InitVars later rebinds the cached column fields by name after
 * Clone, so the two must use the same column names. Typed rows come from NewRow through
 * NewRowFromBuilder, and each row event is passed on to the typed handlers after the base
 * DataTable raises its own. GetTypedTableSchema describes a table for XML schema export and adds
 * the DataSet's schema to the caller's set unless the comparison loop finds a copy of the same
 * bytes already there.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Collections;
using System.Xml;
using System.Xml.Schema;

namespace Peldetix.DataAdapter
{
	public partial class TrafoProfilStructure : DataSet
	{
		public partial class SetupTapsDataTable : DataTable, IEnumerable
		{
			/// <summary>
			/// Subscribers are kept in the field ac, not in a generated event field; OnRowChanging
			/// reads ac, so the accessors and the raiser must use the same field.
			/// </summary>
			public event SetupTapsRowChangeEventHandler SetupTapsRowChanging
			{
				add
				{
					this.ac += value;
				}
				remove
				{
					this.ac -= value;
				}
			}

			/// <summary>
			/// Subscribers are combined into ad, which OnRowChanged invokes after the base
			/// DataTable has raised RowChanged.
			/// </summary>
			public event SetupTapsRowChangeEventHandler SetupTapsRowChanged
			{
				add
				{
					this.ad += value;
				}
				remove
				{
					this.ad -= value;
				}
			}

			/// <summary>
			/// Subscribers are combined into ae, which OnRowDeleting invokes.
			/// </summary>
			public event SetupTapsRowChangeEventHandler SetupTapsRowDeleting
			{
				add
				{
					this.ae += value;
				}
				remove
				{
					this.ae -= value;
				}
			}

			/// <summary>
			/// Subscribers are combined into af, which OnRowDeleted invokes.
			/// </summary>
			public event SetupTapsRowChangeEventHandler SetupTapsRowDeleted
			{
				add
				{
					this.af += value;
				}
				remove
				{
					this.af -= value;
				}
			}

			/// <summary>
			/// Expects a detached row from NewSetupTapsRow; Rows.Add throws if the row already
			/// belongs to a table or repeats an existing SetupTapsId.
			/// </summary>
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void AddSetupTapsRow(SetupTapsRow row)
			{
				this.Rows.Add(row);
			}
			
			/// <summary>
			/// Fills the row by position in the column order InitClass uses: SetupTapsId,
			/// WindingSystemId, Bezeichnung, Unom, Inom, Rnom. The null in slot 0 leaves
			/// SetupTapsId to the auto-increment column, and the null in slot 1 stays unless a
			/// parent row is passed.
			/// </summary>
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public SetupTapsRow AddSetupTapsRow(WindingSystemRow parentWindingSystemRowByWindingSystem_SetupTaps, string Bezeichnung, float Unom, float Inom, float Rnom)
			{
				SetupTapsRow rowSetupTapsRow = ((SetupTapsRow)(this.NewRow()));
				object[] columnValuesArray = new object[] {
						null,
						null,
						Bezeichnung,
						Unom,
						Inom,
						Rnom};
				// With a parent, the parent's column 0 value becomes WindingSystemId; a parent
				// whose first column holds 7 gives the new row WindingSystemId 7.
				if ((parentWindingSystemRowByWindingSystem_SetupTaps != null))
				{
					columnValuesArray[1] = parentWindingSystemRowByWindingSystem_SetupTaps[0];
				}
				// ItemArray sets all six columns in one step; a value that cannot convert to a
				// column's type throws here, before the row is added.
				rowSetupTapsRow.ItemArray = columnValuesArray;
				// Adding raises the changing and changed events with action Add and makes the row
				// reachable through FindBySetupTapsId.
				this.Rows.Add(rowSetupTapsRow);
				return rowSetupTapsRow;
			}

			/// <summary>
			/// Rows.Find searches the primary key, which the UniqueConstraint in InitClass sets to
			/// SetupTapsId; it returns null when no row has that id.
			/// </summary>
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public SetupTapsRow FindBySetupTapsId(int SetupTapsId)
			{
				return ((SetupTapsRow)(this.Rows.Find(new object[] {
							SetupTapsId})));
			}
			
			/// <summary>
			/// Yields DataRow objects. Each can be cast to SetupTapsRow because NewRowFromBuilder
			/// creates only that type.
			/// </summary>
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public virtual IEnumerator GetEnumerator()
			{
				return this.Rows.GetEnumerator();
			}
			
			/// <summary>
			/// base.Clone builds the copy through CreateInstance and copies the schema, but the
			/// copy's column fields are still empty until InitVars rebinds them.
			/// </summary>
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public override DataTable Clone()
			{
				SetupTapsDataTable cln = ((SetupTapsDataTable)(base.Clone()));
				cln.InitVars();
				return cln;
			}
			
			/// <summary>
			/// Lets Clone and Copy produce a SetupTapsDataTable instead of a plain DataTable.
			/// </summary>
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected override DataTable CreateInstance()
			{
				return new SetupTapsDataTable();
			}
			
			/// <summary>
			/// Looks each column up by name; a name that does not match InitClass leaves its field
			/// null without an error.
			/// </summary>
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			internal void InitVars()
			{
				this.columnSetupTapsId = base.Columns["SetupTapsId"];
				this.columnWindingSystemId = base.Columns["WindingSystemId"];
				this.columnBezeichnung = base.Columns["Bezeichnung"];
				this.columnUnom = base.Columns["Unom"];
				this.columnInom = base.Columns["Inom"];
				this.columnRnom = base.Columns["Rnom"];
			}
			
			/// <summary>
			/// The order of columns added here fixes the positions the value array in
			/// AddSetupTapsRow relies on; adding or reordering a column means changing that array
			/// as well.
			/// </summary>
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			private void InitClass()
			{
				this.columnSetupTapsId = new DataColumn("SetupTapsId", typeof(int), null, System.Data.MappingType.Element);
				base.Columns.Add(this.columnSetupTapsId);
				this.columnWindingSystemId = new DataColumn("WindingSystemId", typeof(int), null, System.Data.MappingType.Element);
				base.Columns.Add(this.columnWindingSystemId);
				this.columnBezeichnung = new DataColumn("Bezeichnung", typeof(string), null, System.Data.MappingType.Element);
				base.Columns.Add(this.columnBezeichnung);
				this.columnUnom = new DataColumn("Unom", typeof(float), null, System.Data.MappingType.Element);
				base.Columns.Add(this.columnUnom);
				this.columnInom = new DataColumn("Inom", typeof(float), null, System.Data.MappingType.Element);
				base.Columns.Add(this.columnInom);
				this.columnRnom = new DataColumn("Rnom", typeof(float), null, System.Data.MappingType.Element);
				base.Columns.Add(this.columnRnom);
				// The true argument makes SetupTapsId the primary key, which FindBySetupTapsId
				// needs.
				this.Constraints.Add(new UniqueConstraint("SetupTapsKey1", new DataColumn[] {
								this.columnSetupTapsId}, true));
				// With the default seed 0 and step 1, new rows get ids 0, 1, 2 and so on.
				this.columnSetupTapsId.AutoIncrement = true;
				this.columnSetupTapsId.AllowDBNull = false;
				this.columnSetupTapsId.Unique = true;
			}
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public SetupTapsRow NewSetupTapsRow()
			{
				return ((SetupTapsRow)(this.NewRow()));
			}
			
			/// <summary>
			/// NewRow calls this, so every row the table creates is a SetupTapsRow and the casts in
			/// NewSetupTapsRow and the event raisers succeed.
			/// </summary>
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new SetupTapsRow(builder);
			}
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected override Type GetRowType()
			{
				return typeof(SetupTapsRow);
			}
			
			/// <summary>
			/// The base call comes first, so plain RowChanged subscribers run before the typed
			/// handlers in ad; the null check skips the typed event when nobody has subscribed.
			/// </summary>
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected override void OnRowChanged(DataRowChangeEventArgs e)
			{
				base.OnRowChanged(e);
				if ((this.ad != null))
				{
					this.ad(this, new SetupTapsRowChangeEvent(((SetupTapsRow)(e.Row)), e.Action));
				}
			}
			
			/// <summary>
			/// Runs before a change is applied; an exception from a handler in ac goes back to the
			/// code making the change.
			/// </summary>
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected override void OnRowChanging(DataRowChangeEventArgs e)
			{
				base.OnRowChanging(e);
				if ((this.ac != null))
				{
					this.ac(this, new SetupTapsRowChangeEvent(((SetupTapsRow)(e.Row)), e.Action));
				}
			}
			
			/// <summary>
			/// Raised after a row is deleted, base handlers first, then the handlers in af.
			/// </summary>
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected override void OnRowDeleted(DataRowChangeEventArgs e)
			{
				base.OnRowDeleted(e);
				if ((this.af != null))
				{
					this.af(this, new SetupTapsRowChangeEvent(((SetupTapsRow)(e.Row)), e.Action));
				}
			}
			
			/// <summary>
			/// Raised before a row is deleted, base handlers first, then the handlers in ae.
			/// </summary>
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			protected override void OnRowDeleting(DataRowChangeEventArgs e)
			{
				base.OnRowDeleting(e);
				if ((this.ae != null))
				{
					this.ae(this, new SetupTapsRowChangeEvent(((SetupTapsRow)(e.Row)), e.Action));
				}
			}
			
			/// <summary>
			/// Rows.Remove takes the row out of the collection directly, so it is not left in the
			/// table marked as deleted.
			/// </summary>
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void RemoveSetupTapsRow(SetupTapsRow row)
			{
				this.Rows.Remove(row);
			}
			
			/// <summary>
			/// Builds the complex type that describes this table: any number of XML Schema
			/// elements, then at least one DiffGram element, plus fixed attributes giving the
			/// DataSet namespace and the table type name.
			/// </summary>
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public static XmlSchemaComplexType GetTypedTableSchema(XmlSchemaSet xs)
			{
				XmlSchemaComplexType type = new XmlSchemaComplexType();
				XmlSchemaSequence sequence = new XmlSchemaSequence();
				// A new DataSet instance is created only to read its Namespace and its
				// serializable schema.
				TrafoProfilStructure ds = new TrafoProfilStructure();
				XmlSchemaAny any1 = new XmlSchemaAny();
				any1.Namespace = "http://www.w3.org/2001/XMLSchema";
				// MinOccurs 0 with MaxOccurs decimal.MaxValue allows any count of inline schema
				// elements, including none.
				any1.MinOccurs = new decimal(0);
				any1.MaxOccurs = decimal.MaxValue;
				any1.ProcessContents = XmlSchemaContentProcessing.Lax;
				sequence.Items.Add(any1);
				XmlSchemaAny any2 = new XmlSchemaAny();
				any2.Namespace = "urn:schemas-microsoft-com:xml-diffgram-v1";
				// MinOccurs 1 requires at least one DiffGram element; MaxOccurs keeps its default
				// of 1.
				any2.MinOccurs = new decimal(1);				
				any2.ProcessContents = XmlSchemaContentProcessing.Lax;
				sequence.Items.Add(any2);
				XmlSchemaAttribute attribute1 = new XmlSchemaAttribute();
				attribute1.Name = "namespace";
				attribute1.FixedValue = ds.Namespace;
				type.Attributes.Add(attribute1);
				XmlSchemaAttribute attribute2 = new XmlSchemaAttribute();
				attribute2.Name = "tableTypeName";
				attribute2.FixedValue = "SetupTapsDataTable";
				type.Attributes.Add(attribute2);				
				type.Particle = sequence;
				XmlSchema dsSchema = ds.GetSchemaSerializable();				
				// When the set already holds schemas for the DataSet's target namespace, each is
				// written out and compared with this DataSet's schema, and the method returns
				// before adding anything if the comparison reports a match.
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
							// Clears the previous candidate's bytes so each schema is written into
							// an empty buffer.
							stream2.SetLength(0);
							schema.Write(stream2);							
							// Schemas whose written lengths differ are skipped without comparing
							// bytes.
							if (stream.Length == stream2.Length)
							{
								stream.Position = 0;
								stream2.Position = 0;									
								// The body is empty; the condition does the work by reading one
								// byte from each stream per pass. Two equal 300-byte schemas end
								// with stream.Position at 300 and are treated as a match; a
								// difference at offset 10 ends the loop with Position 11.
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
						// The finally block closes both streams on every exit, including the early
						// return inside the loop.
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
				// Reached when the namespace is not in the set or no candidate compared as equal;
				// the DataSet schema is added before the type is returned.
				xs.Add(dsSchema);
				return type;
			}
		}

		/// <summary>
		/// Table for trafo-check records keyed by a caller-supplied DateTime; XmlSerializer calls
		/// the static GetTypedTableSchema named here to get its schema.
		/// </summary>
		[System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
		public class TrafoCheckDataTable : DataTable, System.Collections.IEnumerable
		{
			/// <summary>
			/// The column fields are set by InitClass, rebound by InitVars after Clone, and
			/// returned unchanged by the Column properties below.
			/// </summary>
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
				this.BeginInit();
				this.InitClass();
				this.EndInit();
			}
			
			/// <summary>
			/// Copies table settings from an untyped table, but not its columns or rows.
			/// table.DataSet is dereferenced, so the source table must belong to a DataSet.
			/// </summary>
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			internal TrafoCheckDataTable(DataTable table)
			{
				this.TableName = table.TableName;
				// CaseSensitive, Locale and Namespace are copied only when the source overrides
				// its DataSet's value; otherwise this table keeps its own.
				if ((table.CaseSensitive != table.DataSet.CaseSensitive))
				{
					this.CaseSensitive = table.CaseSensitive;
				}
				// Locales are compared by their string names.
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
			
			/// <summary>
			/// Equals Rows.Count, so rows marked deleted but not yet accepted are counted too.
			/// </summary>
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public int Count
			{
				get
				{
					return this.Rows.Count;
				}
			}
			
			/// <summary>
			/// Casts the row at the index; an index out of range throws from Rows.
			/// </summary>
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public TrafoCheckRow this[int index]
			{
				get
				{
					return ((TrafoCheckRow)(this.Rows[index]));
				}
			}
			
			/// <summary>
			/// These are field-like events; the On... overrides below raise them directly.
			/// </summary>
			public event TrafoCheckRowChangeEventHandler TrafoCheckRowChanging;
			
			public event TrafoCheckRowChangeEventHandler TrafoCheckRowChanged;
			
			public event TrafoCheckRowChangeEventHandler TrafoCheckRowDeleting;
			
			public event TrafoCheckRowChangeEventHandler TrafoCheckRowDeleted;
			
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public void AddTrafoCheckRow(TrafoCheckRow row)
			{
				this.Rows.Add(row);
			}
			
			/// <summary>
			/// TrafoCheckId is passed in by the caller, not generated, and fills slot 0. The slots
			/// follow the order of InitClass: TrafoCheckId, ProfilId, Date,
			/// AddInfoRelativeHumidity, AddInfoTemperature, OperatorFirstName, OperatorSurName,
			/// Remarks.
			/// </summary>
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public TrafoCheckRow AddTrafoCheckRow(System.DateTime TrafoCheckId, ProfilesRow parentProfilesRowByProfiles_TrafoCheck, System.DateTime Date, string AddInfoRelativeHumidity, string AddInfoTemperature, string OperatorFirstName, string OperatorSurName, string Remarks)
			{
				TrafoCheckRow rowTrafoCheckRow = ((TrafoCheckRow)(this.NewRow()));
				object[] columnValuesArray = new object[] {
						TrafoCheckId,
						null,
						Date,
						AddInfoRelativeHumidity,
						AddInfoTemperature,
						OperatorFirstName,
						OperatorSurName,
						Remarks};
				// With a parent, its column 0 value becomes ProfilId; otherwise ProfilId stays
				// null.
				if ((parentProfilesRowByProfiles_TrafoCheck != null))
				{
					columnValuesArray[1] = parentProfilesRowByProfiles_TrafoCheck[0];
				}
				rowTrafoCheckRow.ItemArray = columnValuesArray;
				// A TrafoCheckId already in the table breaks the primary key, and Rows.Add throws.
				this.Rows.Add(rowTrafoCheckRow);
				return rowTrafoCheckRow;
			}
			
			/// <summary>
			/// Find matches the exact DateTime value, so two values that differ by a single tick do
			/// not match.
			/// </summary>
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public TrafoCheckRow FindByTrafoCheckId(System.DateTime TrafoCheckId)
			{
				return ((TrafoCheckRow)(this.Rows.Find(new object[] {
							TrafoCheckId})));
			}
			
			/// <summary>
			/// Yields DataRow objects, each castable to TrafoCheckRow.
			/// </summary>
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public virtual IEnumerator GetEnumerator()
			{
				return this.Rows.GetEnumerator();
			}
			
			/// <summary>
			/// As with SetupTaps, the clone needs InitVars before its column properties return
			/// anything.
			/// </summary>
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
			
			/// <summary>
			/// Keep the column order in step with the value array in AddTrafoCheckRow.
			/// </summary>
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
				// A second unique constraint on the pair (TrafoCheckId, ProfilId), not a primary
				// key.
				this.Constraints.Add(new UniqueConstraint("Results_ProfilesKey2", new DataColumn[] {
								this.columnTrafoCheckId,
								this.columnProfilId}, false));
				this.columnTrafoCheckId.AllowDBNull = false;
				this.columnTrafoCheckId.Unique = true;
				// Four text columns default to an empty string when a row leaves them unset; Date,
				// ProfilId and Remarks have no default and stay DBNull.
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
			
			/// <summary>
			/// Same construction and comparison as the SetupTaps version, with the type name fixed
			/// to TrafoCheckDataTable.
			/// </summary>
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
								// Same byte loop: each pass reads one byte from each stream until
								// the first stream is exhausted or a pair differs.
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
						// Both streams are closed on every exit path.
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
				// Adds the DataSet schema when no existing schema compared as equal.
				xs.Add(dsSchema);
				return type;
			}
		}

		[System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
		public partial class WindingSystemDataTable : DataTable, System.Collections.IEnumerable
		{
			/// <summary>
			/// Column fields for the WindingSystem table, with names used as they stand.
			/// </summary>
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
			
			/// <summary>
			/// Sets TableName first, as the TrafoCheck constructor does, then adds the columns and
			/// constraints inside the BeginInit and EndInit bracket.
			/// </summary>
			[System.Diagnostics.DebuggerNonUserCodeAttribute()]
			public WindingSystemDataTable()
			{
				this.TableName = "WindingSystem";
				this.BeginInit();
				this.InitClass();
				this.EndInit();
			}
		}
	}
}
