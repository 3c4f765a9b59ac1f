/*
 * Holds eleven typed tables and two relations, all created in the constructor. Each table class
 * defines its columns by name and type, and its row class reads and writes those columns through
 * properties keyed by the same name strings. Rows are made with the table's New…Row method and
 * attached with Add…Row. Only the CT tables are linked: CTHeader.Id to CtGroup.CTHeaderId, and
 * CtGroup.CtGroupId to CtResults.CtGroupId. Every other table refers to its parent only through a
 * plain id column, and nothing here matches those ids.
 */
using System;
using System.Data;

namespace Peldetix.Toolbox.DataExport.Reporting
{
    /// <summary>
    /// The data set the report templates (.rpt) are bound to: one table per report section. The
    /// columns carry the names of the entity properties (filled with Cloner) and the extra report
    /// fields (titles, images, switches). CtGroup rows belong to a CTHeader row, CtResults rows to a
    /// CtGroup row.
    /// </summary>
    public partial class ReportingSource : DataSet
    {
        /// <summary>
        /// Tables have to belong to this data set before Relations.Add can link their columns, so
        /// the two relations are added only after all eleven tables.
        /// </summary>
        public ReportingSource()
        {
            DataSetName = "ReportingSource";
            // Each Tables.Add stores the new table in its get-only property in the same
            // expression, so the property and the set's table collection hold the same instance.
            Tables.Add(Profile = new ProfileDataTable());
            Tables.Add(TrafoCheck = new TrafoCheckDataTable());
            Tables.Add(TrHeader = new TrHeaderDataTable());
            Tables.Add(TrResults = new TrResultsDataTable());
            Tables.Add(WrHeader = new WrHeaderDataTable());
            Tables.Add(WrResults = new WrResultsDataTable());
            Tables.Add(WRGraph = new WRGraphDataTable());
            Tables.Add(CTHeader = new CTHeaderDataTable());
            Tables.Add(CtGroup = new CtGroupDataTable());
            Tables.Add(CtResults = new CtResultsDataTable());
            Tables.Add(CAPOHeader = new CAPOHeaderDataTable());
            // The final false means no constraints are created. CTHeader.Id gets no unique
            // constraint, and a CtGroup row may carry a CTHeaderId that no header has; its
            // CTHeaderRow property then returns null instead of the insert failing. The relation
            // name is the key that CtGroupRow.CTHeaderRow looks up, so the two strings must stay
            // equal.
            Relations.Add(new DataRelation("CTHeader_CtGroup", CTHeader.Columns["Id"], CtGroup.Columns["CTHeaderId"], false));
            // Like the header relation, this creates no constraints, so a CtResults row may point
            // at a missing group. The name is looked up by CtResultsRow.CtGroupRow and must match
            // it exactly.
            Relations.Add(new DataRelation("CtGroup_CtResults", CtGroup.Columns["CtGroupId"], CtResults.Columns["CtGroupId"], false));
        }

        /// <summary>
        /// These properties are get-only and are set only by the constructor, so callers cannot
        /// swap a table out of the set while the relations still point at the old columns.
        /// </summary>
        public ProfileDataTable Profile { get; }

        public TrafoCheckDataTable TrafoCheck { get; }

        public TrHeaderDataTable TrHeader { get; }

        public TrResultsDataTable TrResults { get; }

        public WrHeaderDataTable WrHeader { get; }

        public WrResultsDataTable WrResults { get; }

        public WRGraphDataTable WRGraph { get; }

        public CTHeaderDataTable CTHeader { get; }

        public CtGroupDataTable CtGroup { get; }

        public CtResultsDataTable CtResults { get; }

        public CAPOHeaderDataTable CAPOHeader { get; }

        /// <summary>
        /// Columns are defined by name and type. The row properties below read them through the
        /// same name strings, so renaming a column without also changing its property's key makes
        /// that property throw ArgumentException from the DataRow indexer.
        /// </summary>
        public class ProfileDataTable : DataTable
        {
            public ProfileDataTable()
                : base("Profile")
            {
                // All string columns accept DBNull. The row setters write DBNull when given null,
                // and the getters turn it back into null.
                Columns.Add("AddInfoCoolingType", typeof(string));
                Columns.Add("AddInfoTrafoLocation", typeof(string));
                Columns.Add("AddInfoTrafoManufacturer", typeof(string));
                Columns.Add("AddInfoTrafoRating", typeof(string));
                Columns.Add("AddInfoTrafoRemarks", typeof(string));
                Columns.Add("AddInfoTrafoSN", typeof(string));
                Columns.Add("AddInfoTrafoType", typeof(string));
                Columns.Add("Creator", typeof(string));
                Columns.Add("GPSLocation", typeof(string));
                Columns.Add("Guid", typeof(int));
                Columns.Add("Id", typeof(int));
                Columns.Add("ImportId", typeof(int));
                Columns.Add("IsTemplate", typeof(bool));
                Columns.Add("LastChangeTime", typeof(DateTime));
                Columns.Add("MaxRatioDev", typeof(float));
                Columns.Add("MaxResistanceDev", typeof(float));
                Columns.Add("Name", typeof(string));
                Columns.Add("Owner", typeof(string));
                Columns.Add("ProfileGroupId", typeof(int));
                Columns.Add("ProfileId", typeof(int));
                Columns.Add("Std", typeof(short));
                Columns.Add("WRTCRef", typeof(float));
                Columns.Add("ReportTitel", typeof(string));
                Columns.Add("DescriptionExpr", typeof(string));
                // Images are held as raw byte arrays in the row. This table does not check what
                // format the bytes are in.
                Columns.Add("Logo", typeof(byte[]));
                Columns.Add("Graphic", typeof(byte[]));
                Columns.Add("IsNercReport", typeof(bool));
            }

            /// <summary>
            /// Shorthand for Rows.Count; a new table reports 0.
            /// </summary>
            public int Count => Rows.Count;

            /// <summary>
            /// The cast works only because NewRowFromBuilder below returns a ProfileRow. The row is
            /// created with this table's schema but is not in Rows until AddProfileRow is called.
            /// </summary>
            public ProfileRow NewProfileRow()
            {
                return (ProfileRow)NewRow();
            }

            /// <summary>
            /// Rows.Add throws if the row already belongs to a table, so each row from
            /// NewProfileRow can be added once.
            /// </summary>
            public void AddProfileRow(ProfileRow row)
            {
                Rows.Add(row);
            }

            /// <summary>
            /// Tells DataTable which class its rows are, so row arrays the table creates can hold
            /// ProfileRow objects.
            /// </summary>
            protected override Type GetRowType()
            {
                return typeof(ProfileRow);
            }

            /// <summary>
            /// DataTable calls this for every new row. Returning the typed class here is what lets
            /// NewProfileRow cast and the typed properties exist on each row.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new ProfileRow(builder);
            }
        }

        public partial class ProfileRow : DataRow
        {
            /// <summary>
            /// Internal, so outside this assembly rows can only come from the table's
            /// NewProfileRow, with the table's schema already attached.
            /// </summary>
            internal ProfileRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            /// <summary>
            /// Every string property follows this pattern. The getter returns null for DBNull, and
            /// the setter stores DBNull for null; the object cast is needed because ?? cannot
            /// combine string and DBNull directly.
            /// </summary>
            public string AddInfoCoolingType
            {
                get { return IsNull("AddInfoCoolingType") ? null : (string)this["AddInfoCoolingType"]; }
                set { this["AddInfoCoolingType"] = (object)value ?? DBNull.Value; }
            }

            public string AddInfoTrafoLocation
            {
                get { return IsNull("AddInfoTrafoLocation") ? null : (string)this["AddInfoTrafoLocation"]; }
                set { this["AddInfoTrafoLocation"] = (object)value ?? DBNull.Value; }
            }

            public string AddInfoTrafoManufacturer
            {
                get { return IsNull("AddInfoTrafoManufacturer") ? null : (string)this["AddInfoTrafoManufacturer"]; }
                set { this["AddInfoTrafoManufacturer"] = (object)value ?? DBNull.Value; }
            }

            public string AddInfoTrafoRating
            {
                get { return IsNull("AddInfoTrafoRating") ? null : (string)this["AddInfoTrafoRating"]; }
                set { this["AddInfoTrafoRating"] = (object)value ?? DBNull.Value; }
            }

            public string AddInfoTrafoRemarks
            {
                get { return IsNull("AddInfoTrafoRemarks") ? null : (string)this["AddInfoTrafoRemarks"]; }
                set { this["AddInfoTrafoRemarks"] = (object)value ?? DBNull.Value; }
            }

            public string AddInfoTrafoSN
            {
                get { return IsNull("AddInfoTrafoSN") ? null : (string)this["AddInfoTrafoSN"]; }
                set { this["AddInfoTrafoSN"] = (object)value ?? DBNull.Value; }
            }

            public string AddInfoTrafoType
            {
                get { return IsNull("AddInfoTrafoType") ? null : (string)this["AddInfoTrafoType"]; }
                set { this["AddInfoTrafoType"] = (object)value ?? DBNull.Value; }
            }

            public string Creator
            {
                get { return IsNull("Creator") ? null : (string)this["Creator"]; }
                set { this["Creator"] = (object)value ?? DBNull.Value; }
            }

            public string GPSLocation
            {
                get { return IsNull("GPSLocation") ? null : (string)this["GPSLocation"]; }
                set { this["GPSLocation"] = (object)value ?? DBNull.Value; }
            }

            /// <summary>
            /// Value-type properties return default(T) for DBNull, so a Guid or Id that was never
            /// set reads 0 although the column still holds DBNull. Their setters always store the
            /// value and cannot write DBNull back.
            /// </summary>
            public int Guid
            {
                get { return IsNull("Guid") ? default(int) : (int)this["Guid"]; }
                set { this["Guid"] = value; }
            }

            public int Id
            {
                get { return IsNull("Id") ? default(int) : (int)this["Id"]; }
                set { this["Id"] = value; }
            }

            public int ImportId
            {
                get { return IsNull("ImportId") ? default(int) : (int)this["ImportId"]; }
                set { this["ImportId"] = value; }
            }

            public bool IsTemplate
            {
                get { return IsNull("IsTemplate") ? default(bool) : (bool)this["IsTemplate"]; }
                set { this["IsTemplate"] = value; }
            }

            /// <summary>
            /// An unset time reads as DateTime.MinValue, which cannot be told apart from a stored
            /// MinValue through this property.
            /// </summary>
            public DateTime LastChangeTime
            {
                // The unboxing cast needs the stored object to be exactly DateTime. The column's
                // DateTime type makes DataRow convert assigned values on the way in.
                get { return IsNull("LastChangeTime") ? default(DateTime) : (DateTime)this["LastChangeTime"]; }
                set { this["LastChangeTime"] = value; }
            }

            public float MaxRatioDev
            {
                get { return IsNull("MaxRatioDev") ? default(float) : (float)this["MaxRatioDev"]; }
                set { this["MaxRatioDev"] = value; }
            }

            public float MaxResistanceDev
            {
                get { return IsNull("MaxResistanceDev") ? default(float) : (float)this["MaxResistanceDev"]; }
                set { this["MaxResistanceDev"] = value; }
            }

            public string Name
            {
                get { return IsNull("Name") ? null : (string)this["Name"]; }
                set { this["Name"] = (object)value ?? DBNull.Value; }
            }

            public string Owner
            {
                get { return IsNull("Owner") ? null : (string)this["Owner"]; }
                set { this["Owner"] = (object)value ?? DBNull.Value; }
            }

            public int ProfileGroupId
            {
                get { return IsNull("ProfileGroupId") ? default(int) : (int)this["ProfileGroupId"]; }
                set { this["ProfileGroupId"] = value; }
            }

            public int ProfileId
            {
                get { return IsNull("ProfileId") ? default(int) : (int)this["ProfileId"]; }
                set { this["ProfileId"] = value; }
            }

            public short Std
            {
                get { return IsNull("Std") ? default(short) : (short)this["Std"]; }
                set { this["Std"] = value; }
            }

            public float WRTCRef
            {
                get { return IsNull("WRTCRef") ? default(float) : (float)this["WRTCRef"]; }
                set { this["WRTCRef"] = value; }
            }

            public string ReportTitel
            {
                get { return IsNull("ReportTitel") ? null : (string)this["ReportTitel"]; }
                set { this["ReportTitel"] = (object)value ?? DBNull.Value; }
            }

            public string DescriptionExpr
            {
                get { return IsNull("DescriptionExpr") ? null : (string)this["DescriptionExpr"]; }
                set { this["DescriptionExpr"] = (object)value ?? DBNull.Value; }
            }

            /// <summary>
            /// A byte-array property behaves like a string one: null becomes DBNull and back. The
            /// array itself is what is stored and returned, not a new array.
            /// </summary>
            public byte[] Logo
            {
                get { return IsNull("Logo") ? null : (byte[])this["Logo"]; }
                set { this["Logo"] = (object)value ?? DBNull.Value; }
            }

            public byte[] Graphic
            {
                get { return IsNull("Graphic") ? null : (byte[])this["Graphic"]; }
                set { this["Graphic"] = (object)value ?? DBNull.Value; }
            }

            /// <summary>
            /// An unset flag reads false, the same as a stored false.
            /// </summary>
            public bool IsNercReport
            {
                get { return IsNull("IsNercReport") ? default(bool) : (bool)this["IsNercReport"]; }
                set { this["IsNercReport"] = value; }
            }
        }

        /// <summary>
        /// Holds one block of general test data per row, keyed by Id. ProfileId refers to a Profile
        /// row by value only.
        /// </summary>
        public class TrafoCheckDataTable : DataTable
        {
            public TrafoCheckDataTable()
                : base("TrafoCheck")
            {
                Columns.Add("AddInfoRelativeHumidity", typeof(string));
                Columns.Add("AddInfoTemperature", typeof(string));
                Columns.Add("Date", typeof(DateTime));
                // Guid here is typed System.Guid, so assigned values must be Guid or convertible
                // to it, or the DataRow setter throws.
                Columns.Add("Guid", typeof(Guid));
                Columns.Add("Id", typeof(int));
                Columns.Add("LastChangeTime", typeof(DateTime));
                Columns.Add("OperatorFirstName", typeof(string));
                Columns.Add("OperatorSurname", typeof(string));
                Columns.Add("ProfileId", typeof(int));
                Columns.Add("Remarks", typeof(string));
                Columns.Add("Pass", typeof(string));
                Columns.Add("ShowData", typeof(bool));
                Columns.Add("ShowGraph", typeof(bool));
            }

            /// <summary>
            /// Shorthand for Rows.Count.
            /// </summary>
            public int Count => Rows.Count;

            /// <summary>
            /// The cast relies on NewRowFromBuilder returning a TrafoCheckRow, and the new row
            /// stays detached until AddTrafoCheckRow.
            /// </summary>
            public TrafoCheckRow NewTrafoCheckRow()
            {
                return (TrafoCheckRow)NewRow();
            }

            public void AddTrafoCheckRow(TrafoCheckRow row)
            {
                Rows.Add(row);
            }

            protected override Type GetRowType()
            {
                return typeof(TrafoCheckRow);
            }

            /// <summary>
            /// Makes every row of this table a TrafoCheckRow, which the typed New and Add methods
            /// depend on.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new TrafoCheckRow(builder);
            }
        }

        public partial class TrafoCheckRow : DataRow
        {
            internal TrafoCheckRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public string AddInfoRelativeHumidity
            {
                get { return IsNull("AddInfoRelativeHumidity") ? null : (string)this["AddInfoRelativeHumidity"]; }
                set { this["AddInfoRelativeHumidity"] = (object)value ?? DBNull.Value; }
            }

            public string AddInfoTemperature
            {
                get { return IsNull("AddInfoTemperature") ? null : (string)this["AddInfoTemperature"]; }
                set { this["AddInfoTemperature"] = (object)value ?? DBNull.Value; }
            }

            public DateTime Date
            {
                get { return IsNull("Date") ? default(DateTime) : (DateTime)this["Date"]; }
                set { this["Date"] = value; }
            }

            /// <summary>
            /// An unset Guid reads as Guid.Empty.
            /// </summary>
            public Guid Guid
            {
                get { return IsNull("Guid") ? default(Guid) : (Guid)this["Guid"]; }
                set { this["Guid"] = value; }
            }

            public int Id
            {
                get { return IsNull("Id") ? default(int) : (int)this["Id"]; }
                set { this["Id"] = value; }
            }

            public DateTime LastChangeTime
            {
                get { return IsNull("LastChangeTime") ? default(DateTime) : (DateTime)this["LastChangeTime"]; }
                set { this["LastChangeTime"] = value; }
            }

            public string OperatorFirstName
            {
                get { return IsNull("OperatorFirstName") ? null : (string)this["OperatorFirstName"]; }
                set { this["OperatorFirstName"] = (object)value ?? DBNull.Value; }
            }

            public string OperatorSurname
            {
                get { return IsNull("OperatorSurname") ? null : (string)this["OperatorSurname"]; }
                set { this["OperatorSurname"] = (object)value ?? DBNull.Value; }
            }

            public int ProfileId
            {
                get { return IsNull("ProfileId") ? default(int) : (int)this["ProfileId"]; }
                set { this["ProfileId"] = value; }
            }

            public string Remarks
            {
                get { return IsNull("Remarks") ? null : (string)this["Remarks"]; }
                set { this["Remarks"] = (object)value ?? DBNull.Value; }
            }

            /// <summary>
            /// Pass is text in this table. In TrResults it is a bool column, so the two are filled
            /// differently.
            /// </summary>
            public string Pass
            {
                get { return IsNull("Pass") ? null : (string)this["Pass"]; }
                set { this["Pass"] = (object)value ?? DBNull.Value; }
            }

            /// <summary>
            /// ShowData and ShowGraph read false while unset, the same as an explicit false.
            /// </summary>
            public bool ShowData
            {
                get { return IsNull("ShowData") ? default(bool) : (bool)this["ShowData"]; }
                set { this["ShowData"] = value; }
            }

            public bool ShowGraph
            {
                get { return IsNull("ShowGraph") ? default(bool) : (bool)this["ShowGraph"]; }
                set { this["ShowGraph"] = value; }
            }
        }

        /// <summary>
        /// Besides the test header values, this table holds four graphs, each as an image byte
        /// array paired with a text description column. TrafoCheckId refers to a TrafoCheck row by
        /// value only; no relation is defined.
        /// </summary>
        public class TrHeaderDataTable : DataTable
        {
            public TrHeaderDataTable()
                : base("TrHeader")
            {
                Columns.Add("Date", typeof(DateTime));
                Columns.Add("DeviceName", typeof(string));
                Columns.Add("DeviceSerial", typeof(string));
                Columns.Add("Guid", typeof(Guid));
                Columns.Add("Id", typeof(int));
                Columns.Add("LastChangeTime", typeof(DateTime));
                Columns.Add("Remarks", typeof(string));
                Columns.Add("Testvoltage", typeof(string));
                Columns.Add("TrafoCheckId", typeof(int));
                Columns.Add("Vector", typeof(string));
                Columns.Add("RelayConfigs", typeof(string));
                Columns.Add("ActualGraphDescription", typeof(string));
                // Each graph column holds raw bytes and may be DBNull when no image was stored.
                // The getter then returns null.
                Columns.Add("ActualGraph", typeof(byte[]));
                Columns.Add("AngleGraphDescription", typeof(string));
                Columns.Add("AngleGraph", typeof(byte[]));
                Columns.Add("ITestGraphDescription", typeof(string));
                Columns.Add("ITestGraph", typeof(byte[]));
                Columns.Add("TurnRatioGraphDescription", typeof(string));
                Columns.Add("TurnRatioGraph", typeof(byte[]));
            }

            public int Count => Rows.Count;

            public TrHeaderRow NewTrHeaderRow()
            {
                return (TrHeaderRow)NewRow();
            }

            /// <summary>
            /// Accepts only rows made by NewTrHeaderRow on this table; a row already added
            /// elsewhere makes Rows.Add throw.
            /// </summary>
            public void AddTrHeaderRow(TrHeaderRow row)
            {
                Rows.Add(row);
            }

            protected override Type GetRowType()
            {
                return typeof(TrHeaderRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new TrHeaderRow(builder);
            }
        }

        public partial class TrHeaderRow : DataRow
        {
            internal TrHeaderRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public DateTime Date
            {
                get { return IsNull("Date") ? default(DateTime) : (DateTime)this["Date"]; }
                set { this["Date"] = value; }
            }

            public string DeviceName
            {
                get { return IsNull("DeviceName") ? null : (string)this["DeviceName"]; }
                set { this["DeviceName"] = (object)value ?? DBNull.Value; }
            }

            public string DeviceSerial
            {
                get { return IsNull("DeviceSerial") ? null : (string)this["DeviceSerial"]; }
                set { this["DeviceSerial"] = (object)value ?? DBNull.Value; }
            }

            public Guid Guid
            {
                get { return IsNull("Guid") ? default(Guid) : (Guid)this["Guid"]; }
                set { this["Guid"] = value; }
            }

            public int Id
            {
                get { return IsNull("Id") ? default(int) : (int)this["Id"]; }
                set { this["Id"] = value; }
            }

            public DateTime LastChangeTime
            {
                get { return IsNull("LastChangeTime") ? default(DateTime) : (DateTime)this["LastChangeTime"]; }
                set { this["LastChangeTime"] = value; }
            }

            public string Remarks
            {
                get { return IsNull("Remarks") ? null : (string)this["Remarks"]; }
                set { this["Remarks"] = (object)value ?? DBNull.Value; }
            }

            public string Testvoltage
            {
                get { return IsNull("Testvoltage") ? null : (string)this["Testvoltage"]; }
                set { this["Testvoltage"] = (object)value ?? DBNull.Value; }
            }

            /// <summary>
            /// Reads 0 while unset, and 0 is also a possible stored id. Callers matching headers to
            /// checks cannot tell the two apart through this property.
            /// </summary>
            public int TrafoCheckId
            {
                get { return IsNull("TrafoCheckId") ? default(int) : (int)this["TrafoCheckId"]; }
                set { this["TrafoCheckId"] = value; }
            }

            public string Vector
            {
                get { return IsNull("Vector") ? null : (string)this["Vector"]; }
                set { this["Vector"] = (object)value ?? DBNull.Value; }
            }

            public string RelayConfigs
            {
                get { return IsNull("RelayConfigs") ? null : (string)this["RelayConfigs"]; }
                set { this["RelayConfigs"] = (object)value ?? DBNull.Value; }
            }

            public string ActualGraphDescription
            {
                get { return IsNull("ActualGraphDescription") ? null : (string)this["ActualGraphDescription"]; }
                set { this["ActualGraphDescription"] = (object)value ?? DBNull.Value; }
            }

            /// <summary>
            /// Returns null while no image is stored, so a consumer must allow for a missing graph.
            /// </summary>
            public byte[] ActualGraph
            {
                get { return IsNull("ActualGraph") ? null : (byte[])this["ActualGraph"]; }
                set { this["ActualGraph"] = (object)value ?? DBNull.Value; }
            }

            public string AngleGraphDescription
            {
                get { return IsNull("AngleGraphDescription") ? null : (string)this["AngleGraphDescription"]; }
                set { this["AngleGraphDescription"] = (object)value ?? DBNull.Value; }
            }

            public byte[] AngleGraph
            {
                get { return IsNull("AngleGraph") ? null : (byte[])this["AngleGraph"]; }
                set { this["AngleGraph"] = (object)value ?? DBNull.Value; }
            }

            public string ITestGraphDescription
            {
                get { return IsNull("ITestGraphDescription") ? null : (string)this["ITestGraphDescription"]; }
                set { this["ITestGraphDescription"] = (object)value ?? DBNull.Value; }
            }

            public byte[] ITestGraph
            {
                get { return IsNull("ITestGraph") ? null : (byte[])this["ITestGraph"]; }
                set { this["ITestGraph"] = (object)value ?? DBNull.Value; }
            }

            public string TurnRatioGraphDescription
            {
                get { return IsNull("TurnRatioGraphDescription") ? null : (string)this["TurnRatioGraphDescription"]; }
                set { this["TurnRatioGraphDescription"] = (object)value ?? DBNull.Value; }
            }

            public byte[] TurnRatioGraph
            {
                get { return IsNull("TurnRatioGraph") ? null : (byte[])this["TurnRatioGraph"]; }
                set { this["TurnRatioGraph"] = (object)value ?? DBNull.Value; }
            }
        }

        /// <summary>
        /// Several quantities appear twice, once as a text column and once as a float column, for
        /// example TurnRatioRated and TurnRatioRatedValue. The two columns of a pair are set
        /// separately, and nothing in this table keeps them in step.
        /// </summary>
        public class TrResultsDataTable : DataTable
        {
            public TrResultsDataTable()
                : base("TrResults")
            {
                // TRHeaderId holds the Id of a TrHeader row, but no DataRelation is declared for
                // it, so there is no parent navigation property and no check that the header
                // exists.
                Columns.Add("TRHeaderId", typeof(int));
                Columns.Add("TRResultId", typeof(int));
                Columns.Add("IsSelected", typeof(bool));
                Columns.Add("Tap1", typeof(string));
                Columns.Add("Tap2", typeof(string));
                Columns.Add("Phase", typeof(string));
                Columns.Add("UTestNom", typeof(string));
                Columns.Add("U1_kV", typeof(float));
                Columns.Add("U2_kV", typeof(float));
                Columns.Add("TurnRatioRated", typeof(string));
                // Paired with the TurnRatioRated text column. Setting one of the pair leaves the
                // other unchanged.
                Columns.Add("TurnRatioRatedValue", typeof(float));
                Columns.Add("TurnRatioActual", typeof(string));
                Columns.Add("TurnRatioActualValue", typeof(float));
                Columns.Add("TurnRatioDeviation", typeof(string));
                Columns.Add("TurnRatioDeviationValue", typeof(float));
                Columns.Add("VoltageRatioActual", typeof(string));
                Columns.Add("VoltageRatioRated", typeof(string));
                Columns.Add("Itest", typeof(string));
                Columns.Add("ItestValue", typeof(float));
                Columns.Add("Angle", typeof(string));
                Columns.Add("AngleValue", typeof(float));
                // Pass is a bool here, and an unset row reads false, the same as a stored fail.
                Columns.Add("Pass", typeof(bool));
                Columns.Add("RatioActual", typeof(string));
                Columns.Add("RatioRated", typeof(string));
                Columns.Add("RelayConfiguration", typeof(string));
                Columns.Add("VectorGroupId", typeof(int));
                // WS is a short in this table but a string in WrResults, so values cannot be
                // copied between them without converting.
                Columns.Add("WS", typeof(short));
                Columns.Add("WSExpression", typeof(string));
            }

            public int Count => Rows.Count;

            public TrResultsRow NewTrResultsRow()
            {
                return (TrResultsRow)NewRow();
            }

            public void AddTrResultsRow(TrResultsRow row)
            {
                Rows.Add(row);
            }

            protected override Type GetRowType()
            {
                return typeof(TrResultsRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new TrResultsRow(builder);
            }
        }

        public partial class TrResultsRow : DataRow
        {
            internal TrResultsRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public int TRHeaderId
            {
                get { return IsNull("TRHeaderId") ? default(int) : (int)this["TRHeaderId"]; }
                set { this["TRHeaderId"] = value; }
            }

            public int TRResultId
            {
                get { return IsNull("TRResultId") ? default(int) : (int)this["TRResultId"]; }
                set { this["TRResultId"] = value; }
            }

            public bool IsSelected
            {
                get { return IsNull("IsSelected") ? default(bool) : (bool)this["IsSelected"]; }
                set { this["IsSelected"] = value; }
            }

            public string Tap1
            {
                get { return IsNull("Tap1") ? null : (string)this["Tap1"]; }
                set { this["Tap1"] = (object)value ?? DBNull.Value; }
            }

            public string Tap2
            {
                get { return IsNull("Tap2") ? null : (string)this["Tap2"]; }
                set { this["Tap2"] = (object)value ?? DBNull.Value; }
            }

            public string Phase
            {
                get { return IsNull("Phase") ? null : (string)this["Phase"]; }
                set { this["Phase"] = (object)value ?? DBNull.Value; }
            }

            public string UTestNom
            {
                get { return IsNull("UTestNom") ? null : (string)this["UTestNom"]; }
                set { this["UTestNom"] = (object)value ?? DBNull.Value; }
            }

            /// <summary>
            /// U1_kV and U2_kV read 0 while unset, the same as a stored 0 kV.
            /// </summary>
            public float U1_kV
            {
                get { return IsNull("U1_kV") ? default(float) : (float)this["U1_kV"]; }
                set { this["U1_kV"] = value; }
            }

            public float U2_kV
            {
                get { return IsNull("U2_kV") ? default(float) : (float)this["U2_kV"]; }
                set { this["U2_kV"] = value; }
            }

            public string TurnRatioRated
            {
                get { return IsNull("TurnRatioRated") ? null : (string)this["TurnRatioRated"]; }
                set { this["TurnRatioRated"] = (object)value ?? DBNull.Value; }
            }

            public float TurnRatioRatedValue
            {
                get { return IsNull("TurnRatioRatedValue") ? default(float) : (float)this["TurnRatioRatedValue"]; }
                set { this["TurnRatioRatedValue"] = value; }
            }

            public string TurnRatioActual
            {
                get { return IsNull("TurnRatioActual") ? null : (string)this["TurnRatioActual"]; }
                set { this["TurnRatioActual"] = (object)value ?? DBNull.Value; }
            }

            public float TurnRatioActualValue
            {
                get { return IsNull("TurnRatioActualValue") ? default(float) : (float)this["TurnRatioActualValue"]; }
                set { this["TurnRatioActualValue"] = value; }
            }

            public string TurnRatioDeviation
            {
                get { return IsNull("TurnRatioDeviation") ? null : (string)this["TurnRatioDeviation"]; }
                set { this["TurnRatioDeviation"] = (object)value ?? DBNull.Value; }
            }

            public float TurnRatioDeviationValue
            {
                get { return IsNull("TurnRatioDeviationValue") ? default(float) : (float)this["TurnRatioDeviationValue"]; }
                set { this["TurnRatioDeviationValue"] = value; }
            }

            public string VoltageRatioActual
            {
                get { return IsNull("VoltageRatioActual") ? null : (string)this["VoltageRatioActual"]; }
                set { this["VoltageRatioActual"] = (object)value ?? DBNull.Value; }
            }

            public string VoltageRatioRated
            {
                get { return IsNull("VoltageRatioRated") ? null : (string)this["VoltageRatioRated"]; }
                set { this["VoltageRatioRated"] = (object)value ?? DBNull.Value; }
            }

            public string Itest
            {
                get { return IsNull("Itest") ? null : (string)this["Itest"]; }
                set { this["Itest"] = (object)value ?? DBNull.Value; }
            }

            public float ItestValue
            {
                get { return IsNull("ItestValue") ? default(float) : (float)this["ItestValue"]; }
                set { this["ItestValue"] = value; }
            }

            public string Angle
            {
                get { return IsNull("Angle") ? null : (string)this["Angle"]; }
                set { this["Angle"] = (object)value ?? DBNull.Value; }
            }

            public float AngleValue
            {
                get { return IsNull("AngleValue") ? default(float) : (float)this["AngleValue"]; }
                set { this["AngleValue"] = value; }
            }

            public bool Pass
            {
                get { return IsNull("Pass") ? default(bool) : (bool)this["Pass"]; }
                set { this["Pass"] = value; }
            }

            public string RatioActual
            {
                get { return IsNull("RatioActual") ? null : (string)this["RatioActual"]; }
                set { this["RatioActual"] = (object)value ?? DBNull.Value; }
            }

            public string RatioRated
            {
                get { return IsNull("RatioRated") ? null : (string)this["RatioRated"]; }
                set { this["RatioRated"] = (object)value ?? DBNull.Value; }
            }

            public string RelayConfiguration
            {
                get { return IsNull("RelayConfiguration") ? null : (string)this["RelayConfiguration"]; }
                set { this["RelayConfiguration"] = (object)value ?? DBNull.Value; }
            }

            public int VectorGroupId
            {
                get { return IsNull("VectorGroupId") ? default(int) : (int)this["VectorGroupId"]; }
                set { this["VectorGroupId"] = value; }
            }

            /// <summary>
            /// An unset WS reads 0.
            /// </summary>
            public short WS
            {
                get { return IsNull("WS") ? default(short) : (short)this["WS"]; }
                set { this["WS"] = value; }
            }

            public string WSExpression
            {
                get { return IsNull("WSExpression") ? null : (string)this["WSExpression"]; }
                set { this["WSExpression"] = (object)value ?? DBNull.Value; }
            }
        }

        /// <summary>
        /// Holds the setup of a winding resistance test: auto-stop values, interval settings, the
        /// current range, LC settings, several temperature channel switches and the check it
        /// belongs to. TrafoCheckId is a plain value; no relation is defined.
        /// </summary>
        public class WrHeaderDataTable : DataTable
        {
            public WrHeaderDataTable()
                : base("WrHeader")
            {
                Columns.Add("AutoStopAct", typeof(bool));
                // AutoStopRel and AutoStopTime are int columns, so a fractional value assigned
                // through the raw indexer is converted by DataRow or rejected.
                Columns.Add("AutoStopRel", typeof(int));
                Columns.Add("AutoStopTime", typeof(int));
                Columns.Add("Date", typeof(DateTime));
                Columns.Add("DeviceName", typeof(string));
                Columns.Add("DeviceSerial", typeof(string));
                Columns.Add("FixIntervalTime", typeof(bool));
                Columns.Add("Guid", typeof(Guid));
                Columns.Add("Id", typeof(int));
                Columns.Add("IntervalCount", typeof(int));
                Columns.Add("IntervalTime", typeof(int));
                Columns.Add("IRange", typeof(float));
                Columns.Add("LastChangeTime", typeof(DateTime));
                Columns.Add("LCCCorrectTo", typeof(string));
                Columns.Add("LCEnabled", typeof(bool));
                // The column name stays as spelled; the LCLenght property keys on the same string.
                Columns.Add("LCLenght", typeof(string));
                Columns.Add("Mode", typeof(string));
                Columns.Add("Remarks", typeof(string));
                // Six numbered channel flags plus TCTEnable and TCTExtEnable, each a separate bool
                // column.
                Columns.Add("TCT1Enable", typeof(bool));
                Columns.Add("TCT2Enable", typeof(bool));
                Columns.Add("TCT3Enable", typeof(bool));
                Columns.Add("TCT4Enable", typeof(bool));
                Columns.Add("TCT5Enable", typeof(bool));
                Columns.Add("TCT6Enable", typeof(bool));
                Columns.Add("TCTEnable", typeof(bool));
                Columns.Add("TCTExtEnable", typeof(bool));
                // Kept next to TrafoCheckId, so a report can show the check date without a lookup
                // in TrafoCheck.
                Columns.Add("TrafoCheckDate", typeof(DateTime));
                Columns.Add("TrafoCheckId", typeof(int));
            }

            public int Count => Rows.Count;

            public WrHeaderRow NewWrHeaderRow()
            {
                return (WrHeaderRow)NewRow();
            }

            public void AddWrHeaderRow(WrHeaderRow row)
            {
                Rows.Add(row);
            }

            protected override Type GetRowType()
            {
                return typeof(WrHeaderRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new WrHeaderRow(builder);
            }
        }

        public partial class WrHeaderRow : DataRow
        {
            internal WrHeaderRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public bool AutoStopAct
            {
                get { return IsNull("AutoStopAct") ? default(bool) : (bool)this["AutoStopAct"]; }
                set { this["AutoStopAct"] = value; }
            }

            public int AutoStopRel
            {
                get { return IsNull("AutoStopRel") ? default(int) : (int)this["AutoStopRel"]; }
                set { this["AutoStopRel"] = value; }
            }

            public int AutoStopTime
            {
                get { return IsNull("AutoStopTime") ? default(int) : (int)this["AutoStopTime"]; }
                set { this["AutoStopTime"] = value; }
            }

            public DateTime Date
            {
                get { return IsNull("Date") ? default(DateTime) : (DateTime)this["Date"]; }
                set { this["Date"] = value; }
            }

            public string DeviceName
            {
                get { return IsNull("DeviceName") ? null : (string)this["DeviceName"]; }
                set { this["DeviceName"] = (object)value ?? DBNull.Value; }
            }

            public string DeviceSerial
            {
                get { return IsNull("DeviceSerial") ? null : (string)this["DeviceSerial"]; }
                set { this["DeviceSerial"] = (object)value ?? DBNull.Value; }
            }

            public bool FixIntervalTime
            {
                get { return IsNull("FixIntervalTime") ? default(bool) : (bool)this["FixIntervalTime"]; }
                set { this["FixIntervalTime"] = value; }
            }

            public Guid Guid
            {
                get { return IsNull("Guid") ? default(Guid) : (Guid)this["Guid"]; }
                set { this["Guid"] = value; }
            }

            public int Id
            {
                get { return IsNull("Id") ? default(int) : (int)this["Id"]; }
                set { this["Id"] = value; }
            }

            public int IntervalCount
            {
                get { return IsNull("IntervalCount") ? default(int) : (int)this["IntervalCount"]; }
                set { this["IntervalCount"] = value; }
            }

            public int IntervalTime
            {
                get { return IsNull("IntervalTime") ? default(int) : (int)this["IntervalTime"]; }
                set { this["IntervalTime"] = value; }
            }

            /// <summary>
            /// IRange also exists in WrResults. The two columns are separate and are not kept equal
            /// by this code.
            /// </summary>
            public float IRange
            {
                get { return IsNull("IRange") ? default(float) : (float)this["IRange"]; }
                set { this["IRange"] = value; }
            }

            public DateTime LastChangeTime
            {
                get { return IsNull("LastChangeTime") ? default(DateTime) : (DateTime)this["LastChangeTime"]; }
                set { this["LastChangeTime"] = value; }
            }

            public string LCCCorrectTo
            {
                get { return IsNull("LCCCorrectTo") ? null : (string)this["LCCCorrectTo"]; }
                set { this["LCCCorrectTo"] = (object)value ?? DBNull.Value; }
            }

            public bool LCEnabled
            {
                get { return IsNull("LCEnabled") ? default(bool) : (bool)this["LCEnabled"]; }
                set { this["LCEnabled"] = value; }
            }

            public string LCLenght
            {
                get { return IsNull("LCLenght") ? null : (string)this["LCLenght"]; }
                set { this["LCLenght"] = (object)value ?? DBNull.Value; }
            }

            public string Mode
            {
                get { return IsNull("Mode") ? null : (string)this["Mode"]; }
                set { this["Mode"] = (object)value ?? DBNull.Value; }
            }

            public string Remarks
            {
                get { return IsNull("Remarks") ? null : (string)this["Remarks"]; }
                set { this["Remarks"] = (object)value ?? DBNull.Value; }
            }

            /// <summary>
            /// Each channel flag reads false while unset, the same as a disabled channel.
            /// </summary>
            public bool TCT1Enable
            {
                get { return IsNull("TCT1Enable") ? default(bool) : (bool)this["TCT1Enable"]; }
                set { this["TCT1Enable"] = value; }
            }

            public bool TCT2Enable
            {
                get { return IsNull("TCT2Enable") ? default(bool) : (bool)this["TCT2Enable"]; }
                set { this["TCT2Enable"] = value; }
            }

            public bool TCT3Enable
            {
                get { return IsNull("TCT3Enable") ? default(bool) : (bool)this["TCT3Enable"]; }
                set { this["TCT3Enable"] = value; }
            }

            public bool TCT4Enable
            {
                get { return IsNull("TCT4Enable") ? default(bool) : (bool)this["TCT4Enable"]; }
                set { this["TCT4Enable"] = value; }
            }

            public bool TCT5Enable
            {
                get { return IsNull("TCT5Enable") ? default(bool) : (bool)this["TCT5Enable"]; }
                set { this["TCT5Enable"] = value; }
            }

            public bool TCT6Enable
            {
                get { return IsNull("TCT6Enable") ? default(bool) : (bool)this["TCT6Enable"]; }
                set { this["TCT6Enable"] = value; }
            }

            public bool TCTEnable
            {
                get { return IsNull("TCTEnable") ? default(bool) : (bool)this["TCTEnable"]; }
                set { this["TCTEnable"] = value; }
            }

            public bool TCTExtEnable
            {
                get { return IsNull("TCTExtEnable") ? default(bool) : (bool)this["TCTExtEnable"]; }
                set { this["TCTExtEnable"] = value; }
            }

            public DateTime TrafoCheckDate
            {
                get { return IsNull("TrafoCheckDate") ? default(DateTime) : (DateTime)this["TrafoCheckDate"]; }
                set { this["TrafoCheckDate"] = value; }
            }

            public int TrafoCheckId
            {
                get { return IsNull("TrafoCheckId") ? default(int) : (int)this["TrafoCheckId"]; }
                set { this["TrafoCheckId"] = value; }
            }
        }

        /// <summary>
        /// Holds one measured row per entry, carrying both text and float forms of the resistance
        /// values (R and RValue, RPre and RPreValue), six numbered temperatures plus an external
        /// one, and the ids of its header and setup tap. WRHeaderId links to WrHeader by value
        /// only.
        /// </summary>
        public class WrResultsDataTable : DataTable
        {
            public WrResultsDataTable()
                : base("WrResults")
            {
                Columns.Add("CaptionGrouping", typeof(string));
                Columns.Add("Connect", typeof(string));
                Columns.Add("Date", typeof(DateTime));
                Columns.Add("Guid", typeof(Guid));
                Columns.Add("I", typeof(float));
                Columns.Add("Id", typeof(int));
                Columns.Add("IRange", typeof(float));
                Columns.Add("LastChangeTime", typeof(DateTime));
                Columns.Add("Phase", typeof(string));
                // R is the text column and RValue the float one. A row may have one set without
                // the other.
                Columns.Add("R", typeof(string));
                Columns.Add("RPre", typeof(string));
                Columns.Add("RPreValue", typeof(float));
                Columns.Add("RValue", typeof(float));
                Columns.Add("SetupTapId", typeof(int));
                Columns.Add("Temp1", typeof(float));
                Columns.Add("Temp2", typeof(float));
                Columns.Add("Temp3", typeof(float));
                Columns.Add("Temp4", typeof(float));
                Columns.Add("Temp5", typeof(float));
                Columns.Add("Temp6", typeof(float));
                Columns.Add("TempExt", typeof(float));
                Columns.Add("TimeRel", typeof(string));
                Columns.Add("UUChannel", typeof(int));
                // WRHeaderId holds a WrHeader Id, but no relation checks or navigates it.
                Columns.Add("WRHeaderId", typeof(int));
                Columns.Add("WS", typeof(string));
                Columns.Add("Tap", typeof(string));
            }

            public int Count => Rows.Count;

            public WrResultsRow NewWrResultsRow()
            {
                return (WrResultsRow)NewRow();
            }

            public void AddWrResultsRow(WrResultsRow row)
            {
                Rows.Add(row);
            }

            protected override Type GetRowType()
            {
                return typeof(WrResultsRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new WrResultsRow(builder);
            }
        }

        public partial class WrResultsRow : DataRow
        {
            internal WrResultsRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public string CaptionGrouping
            {
                get { return IsNull("CaptionGrouping") ? null : (string)this["CaptionGrouping"]; }
                set { this["CaptionGrouping"] = (object)value ?? DBNull.Value; }
            }

            public string Connect
            {
                get { return IsNull("Connect") ? null : (string)this["Connect"]; }
                set { this["Connect"] = (object)value ?? DBNull.Value; }
            }

            public DateTime Date
            {
                get { return IsNull("Date") ? default(DateTime) : (DateTime)this["Date"]; }
                set { this["Date"] = value; }
            }

            public Guid Guid
            {
                get { return IsNull("Guid") ? default(Guid) : (Guid)this["Guid"]; }
                set { this["Guid"] = value; }
            }

            public float I
            {
                get { return IsNull("I") ? default(float) : (float)this["I"]; }
                set { this["I"] = value; }
            }

            public int Id
            {
                get { return IsNull("Id") ? default(int) : (int)this["Id"]; }
                set { this["Id"] = value; }
            }

            public float IRange
            {
                get { return IsNull("IRange") ? default(float) : (float)this["IRange"]; }
                set { this["IRange"] = value; }
            }

            public DateTime LastChangeTime
            {
                get { return IsNull("LastChangeTime") ? default(DateTime) : (DateTime)this["LastChangeTime"]; }
                set { this["LastChangeTime"] = value; }
            }

            public string Phase
            {
                get { return IsNull("Phase") ? null : (string)this["Phase"]; }
                set { this["Phase"] = (object)value ?? DBNull.Value; }
            }

            public string R
            {
                get { return IsNull("R") ? null : (string)this["R"]; }
                set { this["R"] = (object)value ?? DBNull.Value; }
            }

            public string RPre
            {
                get { return IsNull("RPre") ? null : (string)this["RPre"]; }
                set { this["RPre"] = (object)value ?? DBNull.Value; }
            }

            public float RPreValue
            {
                get { return IsNull("RPreValue") ? default(float) : (float)this["RPreValue"]; }
                set { this["RPreValue"] = value; }
            }

            /// <summary>
            /// Reads 0 while unset, so a missing resistance and a stored 0 look the same here.
            /// </summary>
            public float RValue
            {
                get { return IsNull("RValue") ? default(float) : (float)this["RValue"]; }
                set { this["RValue"] = value; }
            }

            public int SetupTapId
            {
                get { return IsNull("SetupTapId") ? default(int) : (int)this["SetupTapId"]; }
                set { this["SetupTapId"] = value; }
            }

            /// <summary>
            /// The seven temperature properties (Temp1 to Temp6 and TempExt) all read 0 while
            /// unset. A consumer that must tell a missing channel from 0 degrees has to test the
            /// column for DBNull directly.
            /// </summary>
            public float Temp1
            {
                get { return IsNull("Temp1") ? default(float) : (float)this["Temp1"]; }
                set { this["Temp1"] = value; }
            }

            public float Temp2
            {
                get { return IsNull("Temp2") ? default(float) : (float)this["Temp2"]; }
                set { this["Temp2"] = value; }
            }

            public float Temp3
            {
                get { return IsNull("Temp3") ? default(float) : (float)this["Temp3"]; }
                set { this["Temp3"] = value; }
            }

            public float Temp4
            {
                get { return IsNull("Temp4") ? default(float) : (float)this["Temp4"]; }
                set { this["Temp4"] = value; }
            }

            public float Temp5
            {
                get { return IsNull("Temp5") ? default(float) : (float)this["Temp5"]; }
                set { this["Temp5"] = value; }
            }

            public float Temp6
            {
                get { return IsNull("Temp6") ? default(float) : (float)this["Temp6"]; }
                set { this["Temp6"] = value; }
            }

            public float TempExt
            {
                get { return IsNull("TempExt") ? default(float) : (float)this["TempExt"]; }
                set { this["TempExt"] = value; }
            }

            /// <summary>
            /// TimeRel is kept as text and not as a time type, so this table does not check its
            /// format.
            /// </summary>
            public string TimeRel
            {
                get { return IsNull("TimeRel") ? null : (string)this["TimeRel"]; }
                set { this["TimeRel"] = (object)value ?? DBNull.Value; }
            }

            public int UUChannel
            {
                get { return IsNull("UUChannel") ? default(int) : (int)this["UUChannel"]; }
                set { this["UUChannel"] = value; }
            }

            public int WRHeaderId
            {
                get { return IsNull("WRHeaderId") ? default(int) : (int)this["WRHeaderId"]; }
                set { this["WRHeaderId"] = value; }
            }

            public string WS
            {
                get { return IsNull("WS") ? null : (string)this["WS"]; }
                set { this["WS"] = (object)value ?? DBNull.Value; }
            }

            public string Tap
            {
                get { return IsNull("Tap") ? null : (string)this["Tap"]; }
                set { this["Tap"] = (object)value ?? DBNull.Value; }
            }
        }

        /// <summary>
        /// Holds one graph image and caption per row. Several rows may share a TrafoCheckId, which
        /// links them to their check by value only.
        /// </summary>
        public class WRGraphDataTable : DataTable
        {
            public WRGraphDataTable()
                : base("WRGraph")
            {
                Columns.Add("TrafoCheckId", typeof(int));
                Columns.Add("Caption", typeof(string));
                Columns.Add("Image", typeof(byte[]));
            }

            public int Count => Rows.Count;

            public WRGraphRow NewWRGraphRow()
            {
                return (WRGraphRow)NewRow();
            }

            /// <summary>
            /// Appends a row made by NewWRGraphRow. The table does not limit the number of graphs
            /// per check.
            /// </summary>
            public void AddWRGraphRow(WRGraphRow row)
            {
                Rows.Add(row);
            }

            protected override Type GetRowType()
            {
                return typeof(WRGraphRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new WRGraphRow(builder);
            }
        }

        public partial class WRGraphRow : DataRow
        {
            internal WRGraphRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public int TrafoCheckId
            {
                get { return IsNull("TrafoCheckId") ? default(int) : (int)this["TrafoCheckId"]; }
                set { this["TrafoCheckId"] = value; }
            }

            public string Caption
            {
                get { return IsNull("Caption") ? null : (string)this["Caption"]; }
                set { this["Caption"] = (object)value ?? DBNull.Value; }
            }

            /// <summary>
            /// Returns null for a row without an image.
            /// </summary>
            public byte[] Image
            {
                get { return IsNull("Image") ? null : (byte[])this["Image"]; }
                set { this["Image"] = (object)value ?? DBNull.Value; }
            }
        }

        /// <summary>
        /// Parent table of the CTHeader_CtGroup relation. Its Id column is the parent key, and
        /// CtGroup rows find their header by matching CTHeaderId against it.
        /// </summary>
        public class CTHeaderDataTable : DataTable
        {
            public CTHeaderDataTable()
                : base("CTHeader")
            {
                // Id is the parent key of the relation but has no unique constraint, because the
                // relation was created without constraints.
                Columns.Add("Id", typeof(int));
                Columns.Add("TrafoCheckId", typeof(int));
                Columns.Add("Date", typeof(DateTime));
                Columns.Add("Guid", typeof(Guid));
                Columns.Add("LastChangeTime", typeof(DateTime));
                Columns.Add("Umax", typeof(string));
                Columns.Add("Imax", typeof(string));
                Columns.Add("MeasurementMode", typeof(string));
                Columns.Add("DeviceSerial", typeof(string));
                Columns.Add("DeviceName", typeof(string));
                // AlwaysGoToLimit and the four Show flags are bool columns that read false while
                // unset.
                Columns.Add("AlwaysGoToLimit", typeof(bool));
                Columns.Add("ShowSummaryData", typeof(bool));
                Columns.Add("ShowActData", typeof(bool));
                Columns.Add("ShowExcitationData", typeof(bool));
                Columns.Add("ShowTurnsrationData", typeof(bool));
            }

            public int Count => Rows.Count;

            public CTHeaderRow NewCTHeaderRow()
            {
                return (CTHeaderRow)NewRow();
            }

            public void AddCTHeaderRow(CTHeaderRow row)
            {
                Rows.Add(row);
            }

            protected override Type GetRowType()
            {
                return typeof(CTHeaderRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new CTHeaderRow(builder);
            }
        }

        public partial class CTHeaderRow : DataRow
        {
            internal CTHeaderRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            /// <summary>
            /// While this column is DBNull the property reads 0, but a CtGroup row with CTHeaderId
            /// 0 will not find this header, because the relation matches stored values and not the
            /// getter's default.
            /// </summary>
            public int Id
            {
                get { return IsNull("Id") ? default(int) : (int)this["Id"]; }
                set { this["Id"] = value; }
            }

            public int TrafoCheckId
            {
                get { return IsNull("TrafoCheckId") ? default(int) : (int)this["TrafoCheckId"]; }
                set { this["TrafoCheckId"] = value; }
            }

            public DateTime Date
            {
                get { return IsNull("Date") ? default(DateTime) : (DateTime)this["Date"]; }
                set { this["Date"] = value; }
            }

            public Guid Guid
            {
                get { return IsNull("Guid") ? default(Guid) : (Guid)this["Guid"]; }
                set { this["Guid"] = value; }
            }

            public DateTime LastChangeTime
            {
                get { return IsNull("LastChangeTime") ? default(DateTime) : (DateTime)this["LastChangeTime"]; }
                set { this["LastChangeTime"] = value; }
            }

            public string Umax
            {
                get { return IsNull("Umax") ? null : (string)this["Umax"]; }
                set { this["Umax"] = (object)value ?? DBNull.Value; }
            }

            public string Imax
            {
                get { return IsNull("Imax") ? null : (string)this["Imax"]; }
                set { this["Imax"] = (object)value ?? DBNull.Value; }
            }

            public string MeasurementMode
            {
                get { return IsNull("MeasurementMode") ? null : (string)this["MeasurementMode"]; }
                set { this["MeasurementMode"] = (object)value ?? DBNull.Value; }
            }

            public string DeviceSerial
            {
                get { return IsNull("DeviceSerial") ? null : (string)this["DeviceSerial"]; }
                set { this["DeviceSerial"] = (object)value ?? DBNull.Value; }
            }

            public string DeviceName
            {
                get { return IsNull("DeviceName") ? null : (string)this["DeviceName"]; }
                set { this["DeviceName"] = (object)value ?? DBNull.Value; }
            }

            public bool AlwaysGoToLimit
            {
                get { return IsNull("AlwaysGoToLimit") ? default(bool) : (bool)this["AlwaysGoToLimit"]; }
                set { this["AlwaysGoToLimit"] = value; }
            }

            public bool ShowSummaryData
            {
                get { return IsNull("ShowSummaryData") ? default(bool) : (bool)this["ShowSummaryData"]; }
                set { this["ShowSummaryData"] = value; }
            }

            public bool ShowActData
            {
                get { return IsNull("ShowActData") ? default(bool) : (bool)this["ShowActData"]; }
                set { this["ShowActData"] = value; }
            }

            public bool ShowExcitationData
            {
                get { return IsNull("ShowExcitationData") ? default(bool) : (bool)this["ShowExcitationData"]; }
                set { this["ShowExcitationData"] = value; }
            }

            public bool ShowTurnsrationData
            {
                get { return IsNull("ShowTurnsrationData") ? default(bool) : (bool)this["ShowTurnsrationData"]; }
                set { this["ShowTurnsrationData"] = value; }
            }
        }

        /// <summary>
        /// Middle table of the CT hierarchy: each row belongs to one CTHeader through CTHeaderId,
        /// and CtResults rows belong to it through CtGroupId. It also holds a graph image, a
        /// description and four captions.
        /// </summary>
        public class CtGroupDataTable : DataTable
        {
            public CtGroupDataTable()
                : base("CtGroup")
            {
                // CtGroupId numbers rows automatically from seed 1 with the default step of 1. The
                // first row created gets 1 and the second gets 2, and CtResults rows point at a
                // group by setting their CtGroupId to that number.
                Columns.Add(new DataColumn("CtGroupId", typeof(int)) { AutoIncrement = true, AutoIncrementSeed = 1 });
                // Must hold the Id of a CTHeader row for CTHeaderRow to find the header. Any other
                // value leaves the group without a parent, since no constraint rejects it.
                Columns.Add("CTHeaderId", typeof(int));
                Columns.Add("Description", typeof(string));
                // Graph holds raw image bytes and may stay DBNull, in which case the getter
                // returns null.
                Columns.Add("Graph", typeof(byte[]));
                Columns.Add("Caption1", typeof(string));
                Columns.Add("Caption2", typeof(string));
                Columns.Add("Caption3", typeof(string));
                Columns.Add("Caption4", typeof(string));
            }

            public int Count => Rows.Count;

            public CtGroupRow NewCtGroupRow()
            {
                return (CtGroupRow)NewRow();
            }

            /// <summary>
            /// Appends the row with the CtGroupId it already holds, so the id that CtResults rows
            /// use is fixed when the row is created, not when it is added.
            /// </summary>
            public void AddCtGroupRow(CtGroupRow row)
            {
                Rows.Add(row);
            }

            protected override Type GetRowType()
            {
                return typeof(CtGroupRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new CtGroupRow(builder);
            }
        }

        public partial class CtGroupRow : DataRow
        {
            internal CtGroupRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            /// <summary>
            /// Setting CtGroupId by hand replaces the automatic number. No unique constraint
            /// exists, so two groups could end up with the same id.
            /// </summary>
            public int CtGroupId
            {
                get { return IsNull("CtGroupId") ? default(int) : (int)this["CtGroupId"]; }
                set { this["CtGroupId"] = value; }
            }

            public int CTHeaderId
            {
                get { return IsNull("CTHeaderId") ? default(int) : (int)this["CTHeaderId"]; }
                set { this["CTHeaderId"] = value; }
            }

            public string Description
            {
                get { return IsNull("Description") ? null : (string)this["Description"]; }
                set { this["Description"] = (object)value ?? DBNull.Value; }
            }

            public byte[] Graph
            {
                get { return IsNull("Graph") ? null : (byte[])this["Graph"]; }
                set { this["Graph"] = (object)value ?? DBNull.Value; }
            }

            public string Caption1
            {
                get { return IsNull("Caption1") ? null : (string)this["Caption1"]; }
                set { this["Caption1"] = (object)value ?? DBNull.Value; }
            }

            public string Caption2
            {
                get { return IsNull("Caption2") ? null : (string)this["Caption2"]; }
                set { this["Caption2"] = (object)value ?? DBNull.Value; }
            }

            public string Caption3
            {
                get { return IsNull("Caption3") ? null : (string)this["Caption3"]; }
                set { this["Caption3"] = (object)value ?? DBNull.Value; }
            }

            public string Caption4
            {
                get { return IsNull("Caption4") ? null : (string)this["Caption4"]; }
                set { this["Caption4"] = (object)value ?? DBNull.Value; }
            }

            /// <summary>
            /// Navigates the CTHeader_CtGroup relation by name through the row's table and data
            /// set. The getter returns null when no header has a matching Id or when CTHeaderId is
            /// DBNull. The setter copies the header's Id into this row's CTHeaderId.
            /// </summary>
            public CTHeaderRow CTHeaderRow
            {
                get { return (CTHeaderRow)GetParentRow(Table.DataSet.Relations["CTHeader_CtGroup"]); }
                set { SetParentRow(value, Table.DataSet.Relations["CTHeader_CtGroup"]); }
            }
        }

        /// <summary>
        /// Holds the result lines of one CT group each. CtGroupId joins the row to its group
        /// through the CtGroup_CtResults relation, and the eight value columns are plain text.
        /// </summary>
        public class CtResultsDataTable : DataTable
        {
            public CtResultsDataTable()
                : base("CtResults")
            {
                // Unlike in CtGroup, CtGroupId is not auto-numbered here. It must be set to an
                // existing group's number, or CtGroupRow returns null.
                Columns.Add("CtGroupId", typeof(int));
                Columns.Add("ResultType", typeof(string));
                Columns.Add("GroupType", typeof(string));
                // All eight values are strings, so any number must be formatted before it is
                // stored.
                Columns.Add("Value1", typeof(string));
                Columns.Add("Value2", typeof(string));
                Columns.Add("Value3", typeof(string));
                Columns.Add("Value4", typeof(string));
                Columns.Add("Value5", typeof(string));
                Columns.Add("Value6", typeof(string));
                Columns.Add("Value7", typeof(string));
                Columns.Add("Value8", typeof(string));
            }

            public int Count => Rows.Count;

            public CtResultsRow NewCtResultsRow()
            {
                return (CtResultsRow)NewRow();
            }

            public void AddCtResultsRow(CtResultsRow row)
            {
                Rows.Add(row);
            }

            protected override Type GetRowType()
            {
                return typeof(CtResultsRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new CtResultsRow(builder);
            }
        }

        public partial class CtResultsRow : DataRow
        {
            internal CtResultsRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            /// <summary>
            /// An unset CtGroupId reads 0. The first auto-numbered group is 1, so 0 matches no
            /// group.
            /// </summary>
            public int CtGroupId
            {
                get { return IsNull("CtGroupId") ? default(int) : (int)this["CtGroupId"]; }
                set { this["CtGroupId"] = value; }
            }

            public string ResultType
            {
                get { return IsNull("ResultType") ? null : (string)this["ResultType"]; }
                set { this["ResultType"] = (object)value ?? DBNull.Value; }
            }

            public string GroupType
            {
                get { return IsNull("GroupType") ? null : (string)this["GroupType"]; }
                set { this["GroupType"] = (object)value ?? DBNull.Value; }
            }

            public string Value1
            {
                get { return IsNull("Value1") ? null : (string)this["Value1"]; }
                set { this["Value1"] = (object)value ?? DBNull.Value; }
            }

            public string Value2
            {
                get { return IsNull("Value2") ? null : (string)this["Value2"]; }
                set { this["Value2"] = (object)value ?? DBNull.Value; }
            }

            public string Value3
            {
                get { return IsNull("Value3") ? null : (string)this["Value3"]; }
                set { this["Value3"] = (object)value ?? DBNull.Value; }
            }

            public string Value4
            {
                get { return IsNull("Value4") ? null : (string)this["Value4"]; }
                set { this["Value4"] = (object)value ?? DBNull.Value; }
            }

            public string Value5
            {
                get { return IsNull("Value5") ? null : (string)this["Value5"]; }
                set { this["Value5"] = (object)value ?? DBNull.Value; }
            }

            public string Value6
            {
                get { return IsNull("Value6") ? null : (string)this["Value6"]; }
                set { this["Value6"] = (object)value ?? DBNull.Value; }
            }

            public string Value7
            {
                get { return IsNull("Value7") ? null : (string)this["Value7"]; }
                set { this["Value7"] = (object)value ?? DBNull.Value; }
            }

            public string Value8
            {
                get { return IsNull("Value8") ? null : (string)this["Value8"]; }
                set { this["Value8"] = (object)value ?? DBNull.Value; }
            }

            /// <summary>
            /// Resolves the parent group through the named relation. It returns null when the
            /// CtGroupId is DBNull or no group carries that number, and the setter copies the
            /// group's CtGroupId into this row.
            /// </summary>
            public CtGroupRow CtGroupRow
            {
                get { return (CtGroupRow)GetParentRow(Table.DataSet.Relations["CtGroup_CtResults"]); }
                set { SetParentRow(value, Table.DataSet.Relations["CtGroup_CtResults"]); }
            }
        }

        /// <summary>
        /// Holds CAPO values as text columns, plus PF2 as a double. CAPOHeaderRefID is a plain int
        /// with no relation to any other table in this set.
        /// </summary>
        public class CAPOHeaderDataTable : DataTable
        {
            public CAPOHeaderDataTable()
                : base("CAPOHeader")
            {
                // Reads 0 while unset, the same as a stored id of 0.
                Columns.Add("CAPOHeaderRefID", typeof(int));
                Columns.Add("Lx", typeof(string));
                Columns.Add("PF", typeof(string));
                Columns.Add("Tand", typeof(string));
                Columns.Add("Qind", typeof(string));
                Columns.Add("Pwr", typeof(string));
                Columns.Add("Pwr_10k", typeof(string));
                Columns.Add("I_NX", typeof(string));
                // PF is stored twice: as text in PF and as a double in PF2. Each has its own
                // setter, and this table does not derive one from the other.
                Columns.Add("PF2", typeof(double));
            }

            public int Count => Rows.Count;

            public CAPOHeaderRow NewCAPOHeaderRow()
            {
                return (CAPOHeaderRow)NewRow();
            }

            public void AddCAPOHeaderRow(CAPOHeaderRow row)
            {
                Rows.Add(row);
            }

            protected override Type GetRowType()
            {
                return typeof(CAPOHeaderRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new CAPOHeaderRow(builder);
            }
        }

        public partial class CAPOHeaderRow : DataRow
        {
            internal CAPOHeaderRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public int CAPOHeaderRefID
            {
                get { return IsNull("CAPOHeaderRefID") ? default(int) : (int)this["CAPOHeaderRefID"]; }
                set { this["CAPOHeaderRefID"] = value; }
            }

            public string Lx
            {
                get { return IsNull("Lx") ? null : (string)this["Lx"]; }
                set { this["Lx"] = (object)value ?? DBNull.Value; }
            }

            public string PF
            {
                get { return IsNull("PF") ? null : (string)this["PF"]; }
                set { this["PF"] = (object)value ?? DBNull.Value; }
            }

            public string Tand
            {
                get { return IsNull("Tand") ? null : (string)this["Tand"]; }
                set { this["Tand"] = (object)value ?? DBNull.Value; }
            }

            public string Qind
            {
                get { return IsNull("Qind") ? null : (string)this["Qind"]; }
                set { this["Qind"] = (object)value ?? DBNull.Value; }
            }

            public string Pwr
            {
                get { return IsNull("Pwr") ? null : (string)this["Pwr"]; }
                set { this["Pwr"] = (object)value ?? DBNull.Value; }
            }

            public string Pwr_10k
            {
                get { return IsNull("Pwr_10k") ? null : (string)this["Pwr_10k"]; }
                set { this["Pwr_10k"] = (object)value ?? DBNull.Value; }
            }

            /// <summary>
            /// I_NX is text like the other value columns, and null is stored as DBNull.
            /// </summary>
            public string I_NX
            {
                get { return IsNull("I_NX") ? null : (string)this["I_NX"]; }
                set { this["I_NX"] = (object)value ?? DBNull.Value; }
            }

            /// <summary>
            /// An unset PF2 reads 0.0, which cannot be told apart from a stored 0.0 through this
            /// property.
            /// </summary>
            public double PF2
            {
                get { return IsNull("PF2") ? default(double) : (double)this["PF2"]; }
                set { this["PF2"] = value; }
            }
        }
    }
}
