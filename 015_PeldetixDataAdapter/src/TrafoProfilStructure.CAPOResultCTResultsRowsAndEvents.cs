/*
 * Provides typed read and write access to the CAPOResult and CTResults rows of the
 * TrafoProfilStructure DataSet, and event-argument classes that pair a row with a DataRowAction
 * for many of its tables. Each typed property reads or writes the row through the DataRow indexer,
 * using a column object taken from the row's owning typed table. Getters for value-type columns
 * unbox the stored object and turn a failed cast into StrongTypingException. Callers are expected
 * to test a column with its Is…Null method before reading it. Set…Null writes DBNull, and the
 * parent-row properties follow named relations in the DataSet.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Xml.Serialization;
namespace Peldetix.DataAdapter {
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class TrafoProfilStructure : DataSet
    {
        /// <summary>
        /// Signature for handlers of CAPOHeader row notifications; the handler receives the sender
        /// and a CAPOHeaderRowChangeEvent that carries the affected row and the DataRowAction that
        /// was applied to it.
        /// </summary>
        public delegate void CAPOHeaderRowChangeEventHandler(object sender, CAPOHeaderRowChangeEvent e);
        
        /// <summary>
        /// Signature for handlers of CAPOResult row notifications; the event object carries the
        /// CAPOResultRow and its DataRowAction, so one handler can tell an add from a change or a
        /// delete.
        /// </summary>
        public delegate void CAPOResultRowChangeEventHandler(object sender, CAPOResultRowChangeEvent e);

        /// <summary>
        /// Signature for handlers of CTHeader row notifications, pairing the sender with a
        /// CTHeaderRowChangeEvent that exposes the row and its action.
        /// </summary>
        public delegate void CTHeaderRowChangeEventHandler(object sender, CTHeaderRowChangeEvent e);

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class CAPOResultRow : DataRow
        {
            
            /// <summary>
            /// Ix reads IxColumn through the row indexer and unboxes the result as float. When the
            /// column holds DBNull, the unboxing cast throws InvalidCastException; the getter
            /// rethrows it as StrongTypingException with a German message naming the column and
            /// table, and keeps the original exception as InnerException. Example: after
            /// SetIxNull(), IsIxNull() returns true, and reading Ix throws instead of returning 0.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public float Ix {
                get {
                    try {
                        // Unboxing succeeds only when the stored object is exactly a boxed float.
                        // Any other stored type lands in the same catch and gets the same DBNull
                        // message, not just a real DBNull.
                        return ((float)(this[this.tableCAPOResult.IxColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Der Wert für Spalte Ix in Tabelle CAPOResult ist DBNull.", e);
                    }
                }
                set {
                    // Assignment goes through the DataRow indexer, so the column's DataType
                    // conversion, its constraints and the table's row change events all apply.
                    // Nothing here checks the value's range.
                    this[this.tableCAPOResult.IxColumn] = value;
                }
            }
            
            /// <summary>
            /// fCx follows the same pattern as Ix: float unboxing, with DBNull reported as
            /// StrongTypingException. Test it with IsfCxNull and clear it with SetfCxNull.
            /// </summary>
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
            
            /// <summary>
            /// ftand reads ftandColumn as float. A DBNull there throws StrongTypingException, so
            /// check IsftandNull before reading; SetftandNull stores DBNull again.
            /// </summary>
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
            
            /// <summary>
            /// Temp is read as float from TempColumn, with the same DBNull-to-StrongTypingException
            /// rule. IsTempNull and SetTempNull form the null pair for this column.
            /// </summary>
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
            
            /// <summary>
            /// Unlike the float getters, Caption checks for null first and returns string.Empty, so
            /// it never throws on DBNull. As a result, an empty string and a DBNull caption look
            /// the same here, and only IsCaptionNull tells them apart. Because there is no
            /// try/catch, a stored value that is not a string would surface as a plain
            /// InvalidCastException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Caption {
                get {
                    if (this.IsCaptionNull()) {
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
            
            /// <summary>
            /// bTempUser has no try/catch. A DBNull in bTempUserColumn therefore surfaces as a
            /// plain InvalidCastException from the unboxing cast, not as StrongTypingException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool bTempUser {
                get {
                    return ((bool)(this[this.tableCAPOResult.bTempUserColumn]));
                }
                set {
                    this[this.tableCAPOResult.bTempUserColumn] = value;
                }
            }
            
            /// <summary>
            /// bOilTempCorr unboxes a bool and wraps a failed cast in StrongTypingException. Check
            /// IsbOilTempCorrNull first, because a DBNull here does not read as false.
            /// </summary>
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
            
            /// <summary>
            /// fOilCorrFactor is read as float, and DBNull is reported as StrongTypingException.
            /// SetfOilCorrFactorNull clears it, and IsfOilCorrFactorNull tests it.
            /// </summary>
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
            
            /// <summary>
            /// Navigates from this result row to its header row through the relation named
            /// "CAPOHeader_CAPOResult". Both the getter and the setter look the relation up by that
            /// name in the table's ParentRelations on every access.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CAPOHeaderRow CAPOHeaderRow {
                get {
                    // GetParentRow matches this row's child-key values against the parent table
                    // and returns null when nothing matches, for example while the key columns
                    // hold DBNull. The cast assumes the parent table produces CAPOHeaderRow
                    // objects.
                    return ((CAPOHeaderRow)(this.GetParentRow(this.Table.ParentRelations["CAPOHeader_CAPOResult"])));
                }
                set {
                    // SetParentRow copies the key values of the given header row into this row's
                    // child-key columns of the named relation. From then on, the getter above
                    // resolves to that header row.
                    this.SetParentRow(value, this.Table.ParentRelations["CAPOHeader_CAPOResult"]);
                }
            }
            
            /// <summary>
            /// DataRow.IsNull returns true when CAPOResultIdColumn holds DBNull. This is the test
            /// to make before reading that column through a typed getter.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCAPOResultIdNull() {
                return this.IsNull(this.tableCAPOResult.CAPOResultIdColumn);
            }
            
            /// <summary>
            /// Writes Convert.DBNull, which is DBNull.Value, through the indexer, so it counts as a
            /// normal edit: change events fire and the RowState is updated. If the column's
            /// AllowDBNull is false, DataRow rejects the write.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCAPOResultIdNull() {
                this[this.tableCAPOResult.CAPOResultIdColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// True when TimeRelColumn holds DBNull. Use it before any typed read of that column.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTimeRelNull() {
                return this.IsNull(this.tableCAPOResult.TimeRelColumn);
            }
            
            /// <summary>
            /// Clears TimeRelColumn by storing DBNull; afterwards IsTimeRelNull returns true.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTimeRelNull() {
                this[this.tableCAPOResult.TimeRelColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// Tests ConfigColumn for DBNull through DataRow.IsNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsConfigNull() {
                return this.IsNull(this.tableCAPOResult.ConfigColumn);
            }
            
            /// <summary>
            /// Stores DBNull in ConfigColumn, with the same change tracking as any other
            /// assignment.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetConfigNull() {
                this[this.tableCAPOResult.ConfigColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// True when TerminalsColumn holds DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTerminalsNull() {
                return this.IsNull(this.tableCAPOResult.TerminalsColumn);
            }
            
            /// <summary>
            /// Sets TerminalsColumn to DBNull, so IsTerminalsNull reports true until a value is
            /// assigned again.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTerminalsNull() {
                this[this.tableCAPOResult.TerminalsColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// Tests FreqRangeColumn for DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsFreqRangeNull() {
                return this.IsNull(this.tableCAPOResult.FreqRangeColumn);
            }
            
            /// <summary>
            /// Clears FreqRangeColumn by writing Convert.DBNull through the row indexer.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetFreqRangeNull() {
                this[this.tableCAPOResult.FreqRangeColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// True when UtestRangeColumn holds DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsUtestRangeNull() {
                return this.IsNull(this.tableCAPOResult.UtestRangeColumn);
            }
            
            /// <summary>
            /// Stores DBNull in UtestRangeColumn; a column that disallows nulls rejects the write.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetUtestRangeNull() {
                this[this.tableCAPOResult.UtestRangeColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// Tests UtestColumn for DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsUtestNull() {
                return this.IsNull(this.tableCAPOResult.UtestColumn);
            }
            
            /// <summary>
            /// Clears UtestColumn to DBNull through the indexer.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetUtestNull() {
                this[this.tableCAPOResult.UtestColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// True when FreqColumn holds DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsFreqNull() {
                return this.IsNull(this.tableCAPOResult.FreqColumn);
            }
            
            /// <summary>
            /// Writes DBNull into FreqColumn, after which IsFreqNull returns true.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetFreqNull() {
                this[this.tableCAPOResult.FreqColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// Tests CxColumn, which is a separate column from fCxColumn, for DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCxNull() {
                return this.IsNull(this.tableCAPOResult.CxColumn);
            }
            
            /// <summary>
            /// Clears CxColumn; this leaves fCx untouched, since that property uses its own column.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCxNull() {
                this[this.tableCAPOResult.CxColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// The method name is IstandNull, with no separating capital, and it tests tandColumn,
            /// which is distinct from ftandColumn. Keep the name as it is, because callers bind to
            /// it.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IstandNull() {
                return this.IsNull(this.tableCAPOResult.tandColumn);
            }
            
            /// <summary>
            /// Stores DBNull in tandColumn only; ftand is not affected.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SettandNull() {
                this[this.tableCAPOResult.tandColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// True when ItColumn holds DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsItNull() {
                return this.IsNull(this.tableCAPOResult.ItColumn);
            }
            
            /// <summary>
            /// Clears ItColumn to DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetItNull() {
                this[this.tableCAPOResult.ItColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// Tests InColumn for DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsInNull() {
                return this.IsNull(this.tableCAPOResult.InColumn);
            }
            
            /// <summary>
            /// Writes DBNull into InColumn through the row indexer.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetInNull() {
                this[this.tableCAPOResult.InColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// The guard for the Ix getter: when this returns true, reading Ix throws
            /// StrongTypingException.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIxNull() {
                return this.IsNull(this.tableCAPOResult.IxColumn);
            }
            
            /// <summary>
            /// After this call the Ix getter throws until a float is assigned again.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIxNull() {
                this[this.tableCAPOResult.IxColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// The guard for fCx; true means the fCx getter would throw.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsfCxNull() {
                return this.IsNull(this.tableCAPOResult.fCxColumn);
            }
            
            /// <summary>
            /// Clears fCxColumn, so the fCx getter throws StrongTypingException on its next read.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetfCxNull() {
                this[this.tableCAPOResult.fCxColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// The guard for ftand; test it before reading ftand.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsftandNull() {
                return this.IsNull(this.tableCAPOResult.ftandColumn);
            }
            
            /// <summary>
            /// Stores DBNull in ftandColumn.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetftandNull() {
                this[this.tableCAPOResult.ftandColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// The guard for Temp; true means the Temp getter would throw.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTempNull() {
                return this.IsNull(this.tableCAPOResult.TempColumn);
            }
            
            /// <summary>
            /// Clears TempColumn to DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTempNull() {
                this[this.tableCAPOResult.TempColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// The only way to tell a DBNull caption from an empty one, because the Caption getter
            /// returns string.Empty in both cases.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCaptionNull() {
                return this.IsNull(this.tableCAPOResult.CaptionColumn);
            }
            
            /// <summary>
            /// After this call the Caption getter returns string.Empty rather than throwing.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCaptionNull() {
                this[this.tableCAPOResult.CaptionColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// The guard for bOilTempCorr; a DBNull there makes the getter throw instead of
            /// returning false.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsbOilTempCorrNull() {
                return this.IsNull(this.tableCAPOResult.bOilTempCorrColumn);
            }
            
            /// <summary>
            /// Stores DBNull in bOilTempCorrColumn.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetbOilTempCorrNull() {
                this[this.tableCAPOResult.bOilTempCorrColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// The guard for fOilCorrFactor; test it before reading the factor.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsfOilCorrFactorNull() {
                return this.IsNull(this.tableCAPOResult.fOilCorrFactorColumn);
            }
            
            /// <summary>
            /// Clears fOilCorrFactorColumn, so reading fOilCorrFactor throws StrongTypingException
            /// until it is set again.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetfOilCorrFactorNull() {
                this[this.tableCAPOResult.fOilCorrFactorColumn] = global::System.Convert.DBNull;
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public class CTResultsRow : DataRow
        {
            
            /// <summary>
            /// Typed reference to the owning CTResults table, set once in the constructor. Every
            /// property uses it to reach its column objects without a lookup by name.
            /// </summary>
            private CTResultsDataTable tableCTResults;

            /// <summary>
            /// The constructor is internal and needs a DataRowBuilder, which a DataTable supplies
            /// when it creates a row. Code outside the assembly therefore gets these rows from the
            /// table, not by calling new.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal CTResultsRow(DataRowBuilder rb) : 
                    base(rb) {
                // The cast throws InvalidCastException if the builder belongs to a table that is
                // not a CTResultsDataTable, so such a row can never hold a wrong table reference.
                this.tableCTResults = ((CTResultsDataTable)(this.Table));
            }

            /// <summary>
            /// CTHeaderId is unboxed as DateTime, and a DBNull becomes StrongTypingException; check
            /// IsCTHeaderIdNull first.
            /// </summary>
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
            /// SetupTapId is unboxed as int. DBNull, or any stored type that is not a boxed int,
            /// ends in StrongTypingException.
            /// </summary>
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
            /// ResultType casts to string. A string cast of DBNull throws InvalidCastException, so
            /// this getter throws StrongTypingException too, unlike Caption, which returns
            /// string.Empty.
            /// </summary>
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
            /// Value1 is read as double, with DBNull reported as StrongTypingException. Test it
            /// with IsValue1Null before reading.
            /// </summary>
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
            /// Unit1 casts to string and throws StrongTypingException on DBNull instead of
            /// returning an empty string.
            /// </summary>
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
            /// Value2 is read as double, with the same null rule as Value1.
            /// </summary>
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
            /// Unit2 casts to string and throws StrongTypingException on DBNull.
            /// </summary>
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
            /// Value3 is read as double and throws StrongTypingException when DBNull.
            /// </summary>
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
            /// Unit3 casts to string; check IsUnit3Null before reading.
            /// </summary>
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
            /// Value4 is read as double; check IsValue4Null before reading.
            /// </summary>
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
            /// Unit4 casts to string, and DBNull raises StrongTypingException.
            /// </summary>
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
            /// Resolves the CTHeaderRow through the relation named "CTHeaders_CTResults". The
            /// getter returns null when this row's key values match no header row.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CTHeaderRow CTHeaderRow {
                get {
                    return ((CTHeaderRow)(this.GetParentRow(this.Table.ParentRelations["CTHeaders_CTResults"])));
                }
                set {
                    // Copies the given header row's key values into this row's child-key columns
                    // of that relation.
                    this.SetParentRow(value, this.Table.ParentRelations["CTHeaders_CTResults"]);
                }
            }

            /// <summary>
            /// A second parent, reached through "SetupTaps_CTResults". One result row can be linked
            /// to both a header row and a setup-tap row.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SetupTapsRow SetupTapsRow {
                get {
                    return ((SetupTapsRow)(this.GetParentRow(this.Table.ParentRelations["SetupTaps_CTResults"])));
                }
                set {
                    // Writes the given SetupTapsRow's key values into this row's child-key columns
                    // of the "SetupTaps_CTResults" relation.
                    this.SetParentRow(value, this.Table.ParentRelations["SetupTaps_CTResults"]);
                }
            }
            
            /// <summary>
            /// True when CTHeaderIdColumn holds DBNull. The CTHeaderId getter throws in that case.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCTHeaderIdNull() {
                return this.IsNull(this.tableCTResults.CTHeaderIdColumn);
            }
            
            /// <summary>
            /// Clears CTHeaderIdColumn to DBNull through the indexer.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCTHeaderIdNull() {
                this[this.tableCTResults.CTHeaderIdColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// True when SetupTapIdColumn holds DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSetupTapIdNull() {
                return this.IsNull(this.tableCTResults.SetupTapIdColumn);
            }
            
            /// <summary>
            /// Stores DBNull in SetupTapIdColumn.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSetupTapIdNull() {
                this[this.tableCTResults.SetupTapIdColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// Tests ResultTypeColumn for DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsResultTypeNull() {
                return this.IsNull(this.tableCTResults.ResultTypeColumn);
            }
            
            /// <summary>
            /// Clears ResultTypeColumn, after which the ResultType getter throws.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetResultTypeNull() {
                this[this.tableCTResults.ResultTypeColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// Guard for Value1.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsValue1Null() {
                return this.IsNull(this.tableCTResults.Value1Column);
            }
            
            /// <summary>
            /// Clears Value1Column to DBNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetValue1Null() {
                this[this.tableCTResults.Value1Column] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// Guard for Unit1.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsUnit1Null() {
                return this.IsNull(this.tableCTResults.Unit1Column);
            }
            
            /// <summary>
            /// Stores DBNull in Unit1Column.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetUnit1Null() {
                this[this.tableCTResults.Unit1Column] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// Guard for Value2.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsValue2Null() {
                return this.IsNull(this.tableCTResults.Value2Column);
            }
            
            /// <summary>
            /// Clears Value2Column.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetValue2Null() {
                this[this.tableCTResults.Value2Column] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// Guard for Unit2.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsUnit2Null() {
                return this.IsNull(this.tableCTResults.Unit2Column);
            }
            
            /// <summary>
            /// Stores DBNull in Unit2Column.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetUnit2Null() {
                this[this.tableCTResults.Unit2Column] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// Guard for Value3.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsValue3Null() {
                return this.IsNull(this.tableCTResults.Value3Column);
            }
            
            /// <summary>
            /// Clears Value3Column.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetValue3Null() {
                this[this.tableCTResults.Value3Column] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// Guard for Unit3.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsUnit3Null() {
                return this.IsNull(this.tableCTResults.Unit3Column);
            }
            
            /// <summary>
            /// Stores DBNull in Unit3Column.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetUnit3Null() {
                this[this.tableCTResults.Unit3Column] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// Guard for Value4.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsValue4Null() {
                return this.IsNull(this.tableCTResults.Value4Column);
            }
            
            /// <summary>
            /// Clears Value4Column.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetValue4Null() {
                this[this.tableCTResults.Value4Column] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// Guard for Unit4.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsUnit4Null() {
                return this.IsNull(this.tableCTResults.Unit4Column);
            }
            
            /// <summary>
            /// Stores DBNull in Unit4Column.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetUnit4Null() {
                this[this.tableCTResults.Unit4Column] = global::System.Convert.DBNull;
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        public class TRResultsRowChangeEvent : EventArgs {
            
            /// <summary>
            /// The row the notification is about. It is set only in the constructor and exposed
            /// read-only, so a handler cannot swap it.
            /// </summary>
            private TRResultsRow eventRow;

            /// <summary>
            /// The DataRowAction recorded for the notification, such as Add, Change or Delete.
            /// </summary>
            private DataRowAction eventAction;

            /// <summary>
            /// Stores the row and the action exactly as given. A null row is not checked and would
            /// come back from Row as null.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TRResultsRowChangeEvent(TRResultsRow row, DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            /// <summary>
            /// Returns the row captured at construction.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TRResultsRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            /// <summary>
            /// Returns the action captured at construction, so a handler can branch on the kind of
            /// change.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        public class ProfilesRowChangeEvent : EventArgs {
            
            /// <summary>
            /// The ProfilesRow that the notification concerns; it never changes after construction.
            /// </summary>
            private ProfilesRow eventRow;

            private DataRowAction eventAction;

            /// <summary>
            /// Captures the row and the action without validating either.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ProfilesRowChangeEvent(ProfilesRow row, DataRowAction action) {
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
            public DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        public class VectorGroupsRowChangeEvent : EventArgs {
            
            /// <summary>
            /// The VectorGroupsRow that the notification concerns, fixed at construction.
            /// </summary>
            private VectorGroupsRow eventRow;

            private DataRowAction eventAction;

            /// <summary>
            /// Stores the row and the action as given; both are read-only afterwards.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public VectorGroupsRowChangeEvent(VectorGroupsRow row, DataRowAction action) {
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
            public DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        public class SetupTapsRowChangeEvent : EventArgs {
            
            /// <summary>
            /// The SetupTapsRow carried by the notification.
            /// </summary>
            private SetupTapsRow eventRow;

            private DataRowAction eventAction;

            /// <summary>
            /// Captures the row and the action; there is no null check.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public SetupTapsRowChangeEvent(SetupTapsRow row, DataRowAction action) {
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
            public DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        public class TrafoCheckRowChangeEvent : EventArgs {
            
            /// <summary>
            /// The TrafoCheckRow carried by the notification.
            /// </summary>
            private TrafoCheckRow eventRow;

            private DataRowAction eventAction;

            /// <summary>
            /// Stores the row and the action as given.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TrafoCheckRowChangeEvent(TrafoCheckRow row, DataRowAction action) {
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
            public DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        public class WindingSystemRowChangeEvent : EventArgs {
            
            /// <summary>
            /// The WindingSystemRow carried by the notification.
            /// </summary>
            private WindingSystemRow eventRow;

            private DataRowAction eventAction;

            /// <summary>
            /// Captures the row and the action for read-only access.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WindingSystemRowChangeEvent(WindingSystemRow row, DataRowAction action) {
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
            public DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        public class WRResultsRowChangeEvent : EventArgs {
            
            /// <summary>
            /// The WRResultsRow carried by the notification.
            /// </summary>
            private WRResultsRow eventRow;

            private DataRowAction eventAction;

            /// <summary>
            /// Stores the row and the action without validating them.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WRResultsRowChangeEvent(WRResultsRow row, DataRowAction action) {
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
            public DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        public class WRHeaderRowChangeEvent : EventArgs {

            /// <summary>
            /// The WRHeaderRow carried by the notification.
            /// </summary>
            private WRHeaderRow eventRow;

            private DataRowAction eventAction;

            /// <summary>
            /// Captures the row and the action as given.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WRHeaderRowChangeEvent(WRHeaderRow row, DataRowAction action) {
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
            public DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        public class TRHeaderRowChangeEvent : EventArgs {

            /// <summary>
            /// The TRHeaderRow carried by the notification.
            /// </summary>
            private TRHeaderRow eventRow;

            private DataRowAction eventAction;

            /// <summary>
            /// Stores the row and the action; both are exposed read-only.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public TRHeaderRowChangeEvent(TRHeaderRow row, DataRowAction action) {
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
            public DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        public class VGRelaisConfsRowChangeEvent : EventArgs {
            
            /// <summary>
            /// The VGRelaisConfsRow carried by the notification.
            /// </summary>
            private VGRelaisConfsRow eventRow;

            private DataRowAction eventAction;

            /// <summary>
            /// Captures the row and the action without a null check.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public VGRelaisConfsRowChangeEvent(VGRelaisConfsRow row, DataRowAction action) {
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
            public DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        public class WSPhaseRowChangeEvent : EventArgs {
            
            /// <summary>
            /// The WSPhaseRow carried by the notification.
            /// </summary>
            private WSPhaseRow eventRow;

            private DataRowAction eventAction;

            /// <summary>
            /// Stores the row and the action as given.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public WSPhaseRowChangeEvent(WSPhaseRow row, DataRowAction action) {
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
            public DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        public class CAPOHeaderRowChangeEvent : EventArgs {
            
            /// <summary>
            /// The CAPOHeaderRow that handlers declared with CAPOHeaderRowChangeEventHandler
            /// receive.
            /// </summary>
            private CAPOHeaderRow eventRow;

            private DataRowAction eventAction;

            /// <summary>
            /// Captures the row and the action for CAPOHeaderRowChangeEventHandler callbacks.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CAPOHeaderRowChangeEvent(CAPOHeaderRow row, DataRowAction action) {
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
            public DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        public class CAPOResultRowChangeEvent : EventArgs {
            
            /// <summary>
            /// The CAPOResultRow that handlers declared with CAPOResultRowChangeEventHandler
            /// receive.
            /// </summary>
            private CAPOResultRow eventRow;

            private DataRowAction eventAction;

            /// <summary>
            /// Captures the row and the action for CAPOResultRowChangeEventHandler callbacks.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CAPOResultRowChangeEvent(CAPOResultRow row, DataRowAction action) {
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
            public DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        public class CTHeaderRowChangeEvent : EventArgs {
            
            /// <summary>
            /// The CTHeaderRow that handlers declared with CTHeaderRowChangeEventHandler receive.
            /// </summary>
            private CTHeaderRow eventRow;

            private DataRowAction eventAction;

            /// <summary>
            /// Stores the row and the action for CTHeaderRowChangeEventHandler callbacks.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CTHeaderRowChangeEvent(CTHeaderRow row, DataRowAction action) {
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
            public DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        public class CTResultsRowChangeEvent : EventArgs {

            /// <summary>
            /// The CTResultsRow carried by the notification, fixed at construction.
            /// </summary>
            private CTResultsRow eventRow;

            private DataRowAction eventAction;

            /// <summary>
            /// Captures the row and the action; a null row passes through unchanged.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CTResultsRowChangeEvent(CTResultsRow row, DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            /// <summary>
            /// Returns the CTResultsRow captured at construction.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CTResultsRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            /// <summary>
            /// Returns the DataRowAction captured at construction.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
    }
}
#pragma warning restore 1591
