/*
 * Converts measurement results between DataTables and a semicolon-separated text file, in both
 * directions. Saving writes each table as one header line tagged H plus a block number, then one
 * line per row tagged D plus the same number. Block 0 holds the header rows and block 1 the detail
 * rows, written in the system ANSI encoding after μ and Ω are spelled out. Loading reverses this:
 * an optional version line, then H lines that set the column names for the D lines after them,
 * with ANSItoUTF restoring the unit symbols. Both directions share the line layout and the Sep
 * character, so a change on one side must be mirrored on the other.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Peldetix.Library.CE.Forms;
using System.Windows.Forms;
using Peldetix.Firmware.WR50.ResWR;
using System.IO;
using System.Collections;
using Peldetix.Library.CE;
using System.Text;
namespace Peldetix.Firmware.WR50.MeasurementData {

    public class DataLoadSave {

        /// <summary>
        /// Replaces single Characters in text
        /// μ is replaced by u
        /// </summary>
        /// <param name="sb">the sentence SB</param>
        public static StringBuilder UTFtoANSI(StringBuilder sb) {
            // Files are written with Encoding.Default, so the symbols are spelled out: "5 μΩ"
            // becomes "5 uΩ" and then "5 uOhm", which ANSItoUTF turns back into "5 μΩ".
            sb.Replace('μ', 'u');
            sb.Replace("Ω", "Ohm");
            return sb;
        }
        public static string UTFtoANSI(string sb) {
            return UTFtoANSI(new StringBuilder(sb)).ToString();
        }

        /// <summary>
        /// Replaces single Characters in text.
        /// µ is replaced by μ
        /// </summary>
        public static StringBuilder ANSItoUTF(StringBuilder sb) {
            // The micro sign is first unified to Greek mu. Order matters: "uOhm" must be replaced
            // before "Ohm", or "3 uOhm" would end as "3 uΩ" instead of "3 μΩ". The short forms
            // "uO" and "mO" run after their long forms so that "mOhm" is not cut to "mΩhm".
            sb.Replace('µ', 'μ');
            sb.Replace("uOhm", "μΩ");
            sb.Replace("uO", "μΩ");
            sb.Replace("mOhm", "mΩ");
            sb.Replace("mO", "mΩ");
            sb.Replace("Ohm", "Ω");
            return sb;
        }
        public static string ANSItoUTF(string sb) {
            return ANSItoUTF(new StringBuilder(sb)).ToString();
        }

        #region deleting files
        /// <summary>
        /// Removes both the .csv and the .xml file with the same directory and base name as s, so
        /// saving "data.csv" also deletes "data.xml"; missing files are skipped and delete errors
        /// are ignored.
        /// </summary>
        static void DeleteFile(string s) {
            string s1 = Path.Combine(Path.GetDirectoryName(s), Path.GetFileNameWithoutExtension(s));
            string[] fn = new string[] {s1 + ".csv",
                s1 + ".xml"
            };
            foreach (var x in fn) {
                if (File.Exists(x))
                    try {
                        File.Delete(x);
                    } catch { }
            }
        }
        #endregion deleting files

        #region saving file

        /// <summary>
        /// Writing passes this string to StringBuilderSep, while ExtractColNames and
        /// LoadMeasurementCSV split on its first character, so it must stay a single character.
        /// </summary>
        static string Sep = ";";

        #region CSV Writing
        /// <summary>
        /// write col names of the datatable
        /// </summary>
        public static void WriteHeader(StringBuilderSep sb, int N, DataTable tbl) {
            // The first field is the line tag the loader switches on, and the captions follow from
            // field 1 on; with WriteHeaderRow's ';' a two-column block 1 gives e.g.
            // "H1;Name;Value".
            sb.Append("H");
            sb.Append(N);
            foreach (DataColumn col in tbl.Columns) {
                sb.AppendSep();
                sb.Append(col.Caption);
            }
        }
        public static void WriteHeader(StringBuilderSep sb, int N, IEnumerable<string> tbl) {
            sb.Append("H");
            sb.Append(N);
            foreach (string col in tbl) {
                sb.AppendSep();
                sb.Append(col);
            }
        }
        public static string[] ColNames(DataTable tbl) {
            int N0 = tbl.Columns.Count;
            // Same layout as a split header line: index 0 holds the "H" marker, so table column i
            // sits at index i + 1, matching the loops that start at 1.
            string[] cols = new string[N0 + 1];
            cols[0] = "H";
            for (int i = 0; i < N0; i++) {
                cols[i + 1] = tbl.Columns[i].ToString();
            }
            return cols;
        }
        /// <summary>
        /// formats float and string values correctly for csv files
        /// </summary>
        public static void FormatObject(StringBuilderSep sb, object o) {
            FormatObject(sb.sb, o);
        }
        public static void FormatObject(StringBuilder sb, object o) {
            // Dispatches on the runtime type name, and a null o throws here. A NaN float writes
            // nothing, leaving an empty field that LoadMeasurementCSV reads back as "0" for a
            // non-string column.
            switch (o.GetType().Name) {
                case "Single":
                    float f = (float)o;
                    if (float.IsNaN(f)) return;
                    sb.Append(f.ToString());
                    return;
                case "String":
                    string s = (string)o;
                    // CSV-Sep is ';' instead of ','
                    // avoid lines being pushed over more cols
                    sb.Append(s.Replace(';', '|'));
                    return;
            }
            sb.Append(o.ToString());
        }
        /// <summary>
        /// writes a row of the result object
        /// </summary>
        public static void WriteRow(StringBuilderSep sb, int N,
        IList<string> colNames, DataRow row) {
            // Index 0 of colNames is the header tag, so values start at index 1 and are looked up
            // in the row by the header's names. The "D" plus N prefix pairs this line with the "H"
            // line of the same block.
            sb.Append("D");
            sb.Append(N);
            for (int i = 1; i < colNames.Count; i++) {
                sb.AppendSep();
                object c = row[colNames[i]];
                FormatObject(sb, c);
            }

        }
        public static string[] ExtractColNames(StringBuilderSep sb) {
            // The split uses only the first separator character; a ';' inside a value would shift
            // the fields, which is why FormatObject replaces it in strings.
            return sb.ToString().Split(sb.Sep[0]);
        }

        /// <summary>
        /// Saves a row array to a formated csv file
        /// </summary>
        public static void WriteHeaderRow(TextWriter sw,
        int N, System.Collections.IList rows) {

            // A null or empty list writes nothing, not even a header line. All rows are taken to
            // share the table of the first row, whose columns form the header.
            if (rows == null || rows.Count == 0) return;
            StringBuilderSep sb = new StringBuilderSep(Sep);
            DataTable tbl = ((DataRow)rows[0]).Table;

            sb.Clear();
            WriteHeader(sb, N, tbl);
            // The names are taken before UTFtoANSI converts the builder in place, so row lookups
            // use the captions as the table holds them.
            string[] cols = ExtractColNames(sb);

            sw.WriteLine(UTFtoANSI(sb.sb).ToString());
            foreach (DataRow r in rows) {
                sb.Clear();
                WriteRow(sb, N, cols, r);
                // Data rows go through UTFtoANSI as well, like the header line.
                sw.WriteLine(UTFtoANSI(sb.sb).ToString());
            }
        }
        public static void SaveMeasurementCSV(string strFileName, string DBF,
            DataRow[] Header, DataRow[] details) {

            // EndsWith is case-sensitive, so a name ending in ".CSV" is rejected.
            if (!strFileName.EndsWith(".csv"))
                throw new ArgumentException("Wrong Extension");

            if (!Directory.Exists(ResultOld.DATABASE_FOLDER)) {
                Directory.CreateDirectory(ResultOld.DATABASE_FOLDER);
            }
            // Any existing file is removed before writing; write errors are passed on to the
            // caller.
            DeleteFile(strFileName);

            try {
                // Encoding.Default is the same encoding LoadMeasurementCSV reads with. No version
                // line is written, so the loader takes its rewind path for these files.
                using (StreamWriter sw = new StreamWriter(strFileName, false, Encoding.Default)) {
                    WriteHeaderRow(sw, 0, Header);
                    WriteHeaderRow(sw, 1, details);
                }
            } catch { throw; } 
        }


        
        #endregion CSV Writing

        #region CSV Reading
        /// <summary>
        /// Rows are appended to the given tables. The method only adds paths to
        /// InvalidFilesToDelete, for an unsupported version line or when the user agrees after a
        /// read error.
        /// </summary>
        public static void LoadMeasurementCSV(string File,
        DataTable tblHeader, DataTable tblDetail,
        ArrayList InvalidFilesToDelete) {

            string strFileName = File;
            string DBF=Path.GetFileName(strFileName);

            string[] names = new string[0];
            StreamReader sr = null;
            String csv = null;
            try {
                sr = new StreamReader(File, Encoding.Default);
                csv = sr.ReadLine();
                // A first line starting with "V" is a version tag: only "V1" is accepted, and any
                // other version shows a message, lists the file and stops. An empty file makes
                // ReadLine return null and ends in the outer catch.
                if (csv.StartsWith("V"))
                {
                    if (csv == "V1") { }
                    else {
                        MessageBox1.Show("Different Version");
                        InvalidFilesToDelete.Add(File);
                        return;
                    }
                } else {
                    // Without a version line the first line is a header or data line, so the
                    // reader rewinds. DiscardBufferedData is needed because the StreamReader has
                    // already buffered past that line.
                    sr.BaseStream.Position = 0;
                    sr.DiscardBufferedData();
                }

                while (!sr.EndOfStream) {
                    csv = sr.ReadLine();

                    try {
                        string[] cols = ANSItoUTF(csv).Split(Sep[0]);
                        DataTable tb = null;
                        switch (cols[0]) {
                            case "H0":
                            case "H1":
                                // An H line replaces the current names, and each following D line
                                // maps its field i to names[i]. A D line before any H line hits
                                // the empty array, throws, and is skipped by the inner catch.
                                names = cols;
                                break;
                            case "D0":
                            case "D1":
                                if (cols[0] == "D0") {
                                    tb = tblHeader;
                                    // With no header table, D0 lines are skipped, but with no
                                    // detail table the first D1 line ends the whole load; the
                                    // finally block still closes the reader.
                                    if (tb == null) break;
                                } else {
                                    tb = tblDetail;
                                    if (tb == null) return;
                                }

                                DataRow val = tb.NewRow();
                                for (int i = 1; i < cols.Length; i++) {
                                    string n = names[i];
                                    DataColumn col = tb.Columns[n];

                                    // db.Header "s" does not really stand for datatable string
                                    // (do NOT confuse with string.empty)
                                    // its for filename and folder
                                    if (n == "DBF") cols[i] = DBF; //5.5 start always with dataare in own folder

                                    // filling empty fields with 0 and false
                                    // these fields ("") can result of changing the databasefile genrated wiothin the WRTM
                                    if (col.DataType != typeof(string) && cols[i].Length == 0) {
                                        // For example, an empty Single field becomes "0" and an
                                        // empty bool field becomes "false".
                                        if (col.DataType != typeof(bool))
                                            cols[i] = "0";
                                        else
                                            cols[i] = "false";
                                    }
                                    // The text is converted to the column's DataType by the
                                    // library helper. A conversion error aborts only this line,
                                    // and since the row is added after the loop, no partial row
                                    // reaches the table.
                                    val[n] = Peldetix.Library.CE.XmlTextReader.GetType(col.DataType, cols[i]);
                                }
                                tb.Rows.Add(val);
                                break;
                        }
                    } catch { }
                }
            } catch {
                // Reached when opening or reading the file fails. The user is asked, with No as
                // the default button, whether the file should be listed for deletion.
                string s = String.Format(MainRes.Result_InvalidDatabaseFile, Path.GetFileName(strFileName));
                if (MessageBox1.Show(s,
                        MainRes.Result_DatabaseError,
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                    if (InvalidFilesToDelete != null)
                        InvalidFilesToDelete.Add(strFileName);
            } finally {
                if (sr != null) sr.Close();
            }
        }
        #endregion
        #endregion
    }
}
