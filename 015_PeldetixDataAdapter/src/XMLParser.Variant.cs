/*
 * Writes DataSet rows to XML and reads them back into a DataSet. Tables listed in NameTables use a
 * compact layout: a table element holding one DATAROWHEADER line of comma-separated column
 * captions, then one DATARROW line of comma-separated values per row. Every other table gets one
 * element per row, with a child element for each non-empty column. WriteXML starts from one row
 * and follows child relations depth-first through AddRelation, so each child block follows the
 * parent row it belongs to. LoadXML reverses both layouts, keeping the current table, the
 * caption-to-column map and a static fallback date between reads.
 */
using System;
using System.Data;
using System.Xml;
using System.IO;

namespace Peldetix.DataAdapter
{
    public class XMLParser
    {
      
        /// <summary>
        /// The reader looks for these same element names, so changing either one changes the file
        /// format for both writing and loading.
        /// </summary>
        private static string NAMEHEADERRESULTS = "DATAROWHEADER";
        private static string NAMERESULTS = "DATARROW";

        /// <summary>
        /// Load only the this Tables
        /// </summary>
        public static string[] NameTables = new string[] { "TRResults", 
                                                      "SetupTaps", 
                                                      "VGRelaisConfs", 
                                                      "WindingSystem", 
                                                      "WRHeader", 
                                                      "WRResults", 
                                                      "VectorGroups", 
                                                      "CAPOHeader", 
                                                      "CAPOResult",
                                                      "CTHeader",
                                                      "CTResults" };

        /// <summary>
        /// WRResults is the one compact table that is written even when no row matches, which gives
        /// a block holding only a header.
        /// </summary>
        public static string[] NameTableWRHO = new string[] { "WRResults" };

        private static bool TableContains(string[] Tables, DataTable refTable)
        {
            return TableContains(Tables, refTable.TableName);
        }

        /// <summary>
        /// The comparison is exact and case-sensitive; an empty list never matches.
        /// </summary>
        private static bool TableContains(string[] Tables, string refTable)
        {
            foreach (string s in Tables)
            {
                if (s == refTable) return true;
            }
            return false;
        }

        
        /// <summary>
        /// Closing-tag text for the WRResults element, and the same text followed by the closing
        /// tag of a TrafoProfilStructure root, with a tab indent and CRLF line ends.
        /// </summary>
        public const string XMLEndOfWRResults = "</WRResults>";
        public const string XMLEndOfFileWRResults = "\t</WRResults>\r\n</TrafoProfilStructure>\r\n";

        /// <summary>
        /// Each call wraps the stream in a new writer and flushes it without closing it, so the
        /// stream stays open and later header or row calls can append to it.
        /// </summary>
        public static void XMLAddDataRowHeader(Stream streamOut, DataTable table)
        {
            XmlTextWriter xtw = new XmlTextWriter(new StreamWriter(streamOut, System.Text.Encoding.UTF8));
            XMLAddDataRowHeader(xtw, table);
            xtw.Flush();
        }

        public static void XMLAddDataRowHeader(XmlTextWriter xtw, DataTable table)
        {
            int icount = table.Columns.Count;
            // The table element is still open when this method returns, so rows can follow inside
            // it; XMLAddTable and WriteDataRow write the matching WriteEndElement after their
            // rows.
            xtw.WriteStartElement(table.TableName);

            xtw.WriteStartElement( NAMEHEADERRESULTS );
            for (int j = 0; j < icount; j++)
            {
                if (j != 0) xtw.WriteRaw( "," );
                // Captions are written raw, without escaping, and joined by commas: captions Id,
                // Name and Value give "Id,Name,Value". The loader maps fields back to columns by
                // these captions.
                xtw.WriteRaw(string.Format(System.Globalization.CultureInfo.InvariantCulture, 
                    "{0}",
                     table.Columns[j].Caption));
             }

            xtw.WriteEndElement();
        }
        
        /// <summary>
        /// Like the header overload, this flushes a fresh writer and leaves the stream open.
        /// </summary>
        public static void XMLAddDataRow(Stream streamOut, DataRow row, DataTable table)
        {
            XmlTextWriter xtw = new XmlTextWriter(new StreamWriter(streamOut, System.Text.Encoding.UTF8));
            XMLAddDataRow(xtw, row, table);
            xtw.Flush();
            
        }
        
        
        public static void XMLAddDataRow(XmlTextWriter xtw, DataRow row, DataTable table)
        {
            int icount = table.Columns.Count;
            xtw.WriteStartElement( NAMERESULTS );
            for (int j = 0; j < icount; j++)
            {
                // The separator is written before the NaN check, so a blank value still takes its
                // slot: values 1, NaN and 2 give "1,,2".
                if (j != 0) xtw.WriteRaw( ",");

                
                // A DBNull value formats as an empty string and so also gives an empty field.
                object value = row[table.Columns[j].ColumnName];

                // if not NAN add the data, otherwise empty result
                bool isNAN = (value.GetType() == typeof(float) &&
                              float.IsNaN((float)value));

                // Only a Single NaN is left blank. A Double NaN is written as the text NaN, which
                // the loader also turns back into NaN.
                if (!isNAN)
                {
                    // Use format string for using the right Floating-Point conversion
                    string s = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}", value);
                    // don't use , or &
                    if (s.IndexOf(',') != -1) s = s.Replace(",", ";");
                    // Commas become semicolons so that the loader's comma split keeps every field
                    // in its position; loading does not turn them back. WriteRaw does no escaping,
                    // so the XML characters are escaped by hand, & first. Traced: "a<b,c&d"
                    // becomes "a<b;c&d", then "a<b;c&amp;d", then "a&lt;b;c&amp;d".
                    if (s.IndexOf('&') != -1) s = s.Replace("&", "&amp;");
                    if (s.IndexOf('<') != -1) s = s.Replace("<", "&lt;");
                    if (s.IndexOf('>') != -1) s = s.Replace(">", "&gt;");
                    if (s.IndexOf('"') != -1) s = s.Replace("\"", "&quot;");
                    if (s.IndexOf('\'') != -1) s = s.Replace("'", "&apos;");

                    // The reader decodes these entities on load, so "&amp;" comes back as "&",
                    // while the semicolon stays a semicolon.
                    xtw.WriteRaw( s );
                }
            }

            xtw.WriteEndElement();        
        }


        /// <summary>
        /// filter is a DataTable.Select expression. The rows it picks are written in the compact
        /// layout when the table is in NameTables, and as separate row elements otherwise.
        /// </summary>
        private static void XMLAddTable(XmlTextWriter xtw, DataTable dT, string filter)
        {
            if (TableContains(NameTables, dT.TableName))
            {
                DataRow[] rows = dT.Select(filter);
                int iColumnCount = dT.Columns.Count;

                // A compact table with no matching row is left out entirely, except WRResults,
                // which still gets its element and header line.
                if (rows.Length == 0 && !TableContains(NameTableWRHO, dT.TableName) )
                {
                    return;
                }
                XMLAddDataRowHeader(xtw, dT);
                for (int i = 0; i < rows.Length; i++)
                {
                    XMLAddDataRow(xtw, rows[i], dT);
                }

                xtw.WriteEndElement();
            }
            else 
            {
                DataRow[] rows = dT.Select(filter);
                for (int i = 0; i < rows.Length; i++)
                {
                    DataRow row = rows[i];
                    // Each row becomes an element named after the table, with one child for each
                    // column whose invariant-formatted value is non-empty; DBNull and empty
                    // strings leave no child. WriteString escapes the text here.
                    xtw.WriteStartElement(dT.TableName);
                    foreach (DataColumn c in row.Table.Columns)
                    {
                        string s = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}", row[c.ColumnName]);
                        if (!String.IsNullOrEmpty(s))
                        {
                            xtw.WriteStartElement(c.ColumnName);
                            xtw.WriteString( s );
                            xtw.WriteEndElement();
                        }
                    }
                    xtw.WriteEndElement();
                }
            }        
        }

        /// <summary>
        /// Writes any set of rows in the compact layout, with CRLF text after the header and after
        /// each row. The columns come from the first row's table, so all rows are expected to
        /// belong to it. An empty array writes nothing, not even the table element.
        /// </summary>
        public static void WriteDataRow(XmlTextWriter xtw, DataRow[] rows)
        {
            if (rows.Length == 0) return;
            DataTable dT = rows[0].Table;

            XMLAddDataRowHeader( xtw, dT );
            xtw.WriteString( "\r\n" );
            for (int i = 0; i < rows.Length; i++)
            {
                XMLAddDataRow(xtw, rows[i], dT);
                xtw.WriteString( "\r\n" );
            }

            xtw.WriteEndElement();
        }

        /// <summary>
        /// Returns the column captions in ordinal order, the same list the header line holds.
        /// </summary>
        private static string [] DataRowHeaders(DataRow row)
        {
            string [] columns = new string [row.Table.Columns.Count];

            for (int j = 0; j < columns.Length; j++)
            {
                columns[j] = row.Table.Columns[j].Caption;
            }
            return columns;
        }


       
        /// <summary>
        /// find duplicate relations for a table, where there are more then one relations
        /// to a table. e.g x [1--*] y[1--*] z && x [1--1] z
        /// return true if test is duplicate otherwise false
        /// </summary>
        /// <param name="test"></param>
        /// <returns></returns>
        private static bool IsRelationDuplicate(DataRelation test)
        {
            // Walks the parent's child relations in collection order and stops when it reaches
            // test itself, so only earlier relations count. With R1 as P→C and R3 as P→C again, R3
            // reports a duplicate and R1 does not, so the first relation to each child table is
            // the one that is kept.
            foreach (DataRelation relation in test.ParentTable.ChildRelations)
            {
                // return when test is found
                if ( relation.RelationName == test.RelationName)  break;
                    
                if (relation.ChildTable == test.ChildTable) return true;
            }
            return false;
        }
      
        /// <summary>
        /// This routine takes an known table x and search for table y where
        /// childTable == x extend this to a recutive search for z where
        /// z.childTable = y 
        /// all fond rows are added to the xmlStream
        /// </summary>
        private static void AddRelation(XmlTextWriter xtw, string[] Tables, DataRelation CurrentDataRelation, DataRow ParentRow)
        {
            // A relation made without constraints has no child key constraint, and nothing of its
            // branch is written. Only the first column pair of the key builds the filter, so a
            // multi-column relation matches on its first column alone.
            ForeignKeyConstraint Fk = CurrentDataRelation.ChildKeyConstraint;
            if (Fk != null)
            {
                // sometimes there are duplicate Relation found, e.g.
                // CTHeader_TrafoProfiles RelatedTable=CTHeader, table=TrafoProfiles
                // and the relation FK_CTHeader_TrafoProfiles
                string s = Transformer.Select(Fk.Columns[0], ParentRow[Fk.RelatedColumns[0]]);

                // The matching child rows are written first, then each of them is used as the
                // parent for the next level. With two matching child rows, a compact grandchild
                // table gets two separate blocks, each with its own header.
                XMLAddTable(xtw, Fk.Table, s);
                   
                foreach (DataRow row in Fk.Table.Select(s))
                {
                    foreach (DataRelation rel in CurrentDataRelation.ChildTable.ChildRelations)
                    {
                        if (IsRelationDuplicate(rel)) continue;

                        // Nested relations are not followed, and a child table is visited only
                        // when it is listed in Tables.
                        if (!rel.Nested && TableContains(Tables, rel.ChildTable))
                        {
                            AddRelation(xtw, Tables, rel, row);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This routine takes the root data-Table (relationRow.Table).
        /// Go recursive trough all dataRelations where the found table contains in Tables
        /// the found rows will written to the XMLFile
        /// </summary>
        public static void WriteXML(string FileName, string[] Tables, DataRow RelationRow)
        {
            // The file is overwritten, not appended to. Errors from opening or writing it reach
            // the caller; only the folder-attribute step below ignores its errors.
            using (StreamWriter StreamOut = new StreamWriter(FileName, false, System.Text.Encoding.UTF8))
            {
                    XmlTextWriter xtw = new XmlTextWriter(StreamOut);
                    WriteXML(xtw, Tables, RelationRow);
                if (StreamOut.BaseStream != null)
                {
                    StreamOut.Flush();
                    StreamOut.Close(); 
                }
            }
            try
            {
                DirectoryInfo DIRXML = new DirectoryInfo(Path.GetDirectoryName(FileName));
                // Sets the Archive flag on the folder that holds the file, unless that folder is a
                // root with no parent.
                if (DIRXML.Parent != null) DIRXML.Attributes |=  FileAttributes.Archive;
            }
            catch
            {
            }
        }

        public static void WriteXML(XmlTextWriter xtw, string[] Tables, DataRow RelationRow)
        {
            try
            {
                // Output is indented with one tab per nesting level.
                xtw.Indentation = 1;
                xtw.IndentChar = '\t';
                xtw.Formatting = Formatting.Indented;
                xtw.WriteStartDocument();

                // The root element takes the DataSet's name and the table's namespace; a table
                // that belongs to no DataSet gets the fixed name instead.
                string str = RelationRow.Table.DataSet ==null ? "TrafoProfileStructure" : RelationRow.Table.DataSet.DataSetName;
                xtw.WriteStartElement(str, RelationRow.Table.Namespace);


                // The root table needs a primary key, and only its first column selects the row.
                // Without a key the error reaches the caller.
                DataColumn DCID = RelationRow.Table.PrimaryKey[0];
                // The start row is written only if its own table is listed, but its child
                // relations are followed either way.
                if (TableContains(Tables, RelationRow.Table))
                {
                    string s = Transformer.Select(DCID, RelationRow[DCID.ColumnName]);
                    XMLAddTable(xtw, RelationRow.Table, s);
                }
                
                // At this top level, child relations are followed without the duplicate and Nested
                // checks that AddRelation applies further down.
                foreach (DataRelation Relation in RelationRow.Table.ChildRelations)
                {
                    if (TableContains(Tables, Relation.ChildTable))
                    {
                        AddRelation(xtw, Tables, Relation, RelationRow);
                    }
                }

                xtw.WriteEndElement();

                xtw.WriteEndDocument();
            }
            finally
            {
                // A full garbage collection is forced after every write, including one that
                // failed.
                GC.Collect();
            }
        }

        /// <summary>
        /// Find all XML files in DirPath
        /// this files will be load in the order of the created dates.
        /// The newer file will overload table entries from the the
        /// older file
        /// </summary>
        public static void LoadXML(string DirPath, string FileNamePattern, string[] Tables, DataSet RelStruct)
        {
            // FirstRowExit is false, so every requested table block is loaded.
            LoadXML(DirPath, FileNamePattern, Tables, RelStruct, false);
        }

        /// <summary>
        /// Find all XML files in DirPath
        /// this files will be load in the order of the created dates.
        /// The newer file will overload table entries from the the
        /// older file
        /// </summary>
        public static void LoadXML(string DirPath, string FileNamePattern, string[] Tables, DataSet RelStruct, bool FirstRowExit)
        {
            // Files are loaded in the order Directory.GetFiles returns them, with no sorting here.
            // All files load into the same DataSet, so their rows accumulate.
            string[] FileNames = Directory.GetFiles(DirPath, FileNamePattern);
           
            foreach (string s in FileNames)
            {
                LoadXML(s, Tables, RelStruct, FirstRowExit);
            }
        }
      
        public static void LoadXML(string FileName, string[] Tables, DataSet RelStruct)
        {
            LoadXML(FileName, Tables, RelStruct, false);
        }

        public static void LoadXML(Stream InputStream, string[] Tables, DataSet RelStruct)
        {
            // A null file name makes the private overload read this stream. Closing its
            // StreamReader at the end also closes the caller's stream.
            LoadXML(null, InputStream, Tables, RelStruct, false);
        }
        
        public static void LoadXML(string FileName, string[] Tables, DataSet RelStruct, bool FirstRowExit)
        {
            // Stream.Null is ignored once a file name is given; an empty name reads Stream.Null
            // and loads nothing.
            LoadXML(FileName, Stream.Null, Tables, RelStruct, FirstRowExit);
        }

        /// <summary>
        /// Fallback for empty or unparsable dates. Header ID dates overwrite it, and because it is
        /// static, that date carries over into later files and calls.
        /// </summary>
        static DateTime DefaultDateTime = default(DateTime);
 
        private static void LoadXML(string FileName, Stream InputStream, string[] Tables, DataSet RelStruct, bool FirstRowExit)
        {
            int tickTime = Environment.TickCount;

            StreamReader Reader = null;

            // A missing file, or one that cannot be opened, makes the method return without
            // loading anything.
            if (!String.IsNullOrEmpty(FileName))
            {
                if (!File.Exists(FileName))
                {
                    return;
                }

                try
                {
                    Reader = new StreamReader(FileName, System.Text.Encoding.UTF8);
                }
                catch
                {
                    return;
                }
            }
            else
            {
                try
                {
                    Reader = new StreamReader(InputStream, System.Text.Encoding.UTF8);
                }
                catch
                {
                    return;
                }
            }
            
            // FileName: = null; load stream
            // FileName != null; InputStream = empty;

           
            
            XmlTextReader xtr = null;
            try
            {
                xtr = new XmlTextReader(Reader);
                // A null resolver keeps the reader from fetching external DTDs or entities.
                xtr.XmlResolver = null;

                // State kept across loop passes: Header and ColHeader map compact fields to
                // columns; tableName is the requested table being read and is empty outside one;
                // row gathers an element-layout row until its table's end tag.
                string[] Header = new string[0];
                string tableName = string.Empty;
                object[] row = null;
                bool _filterFirst = false;
                bool EndOfFile = false;
                DataColumn[] ColHeader = null;
                do
                {
                    try
                    {
                        xtr.Read();
                        string s = xtr.Name;
                        // Whitespace nodes between elements are skipped; continue goes straight to
                        // the loop condition.
                        if (xtr.NodeType == XmlNodeType.Whitespace)
                        {
                            continue;
                        }
                        else if (xtr.NodeType == XmlNodeType.Element && s == NAMEHEADERRESULTS && !String.IsNullOrEmpty(tableName))
                        {
                            // Each caption in the header line is matched to the column with that
                            // caption. A caption with no column leaves a null slot whose field is
                            // ignored, and if two columns share a caption, the later one wins.
                            Header = xtr.ReadElementContentAsString().Split(new char[] { ',' });
                            RelStruct.Tables[tableName].NewRow();

                            DataColumnCollection cols = RelStruct.Tables[tableName].Columns;
                            ColHeader = new DataColumn[Header.Length];
                            for (int i = 0; i < Header.Length; i++)
                            {
                                foreach (DataColumn col in cols)
                                {
                                    if (col.Caption == Header[i])
                                    {
                                        ColHeader[i] = col;
                                    }
                                }
                            }
                            // row is cleared so that the table's end tag does not add the empty
                            // array created when the table started.
                            row = null;
                            continue;
                        }
                        else if (xtr.NodeType == XmlNodeType.Element && s == NAMERESULTS && !String.IsNullOrEmpty(tableName))
                        {
                            // Value lines are dropped until a header has been read in this load.
                            if (ColHeader ==null) continue;

                            string[] fields = xtr.ReadElementContentAsString().Split(new char[]{','});

                            // Fields are placed by header position into an array indexed by column
                            // ordinal, shared with the value array. A shorter row throws, and it is not added.
                            row = new object[RelStruct.Tables[tableName].Columns.Count];
                            string[] rows = new string[row.Length];
                            for (int i = 0; i < ColHeader.Length; i++)
                            {
                                if (ColHeader[i] != null) rows[ColHeader[i].Ordinal] = fields[i];
                            }

                            foreach (DataColumn col in ColHeader)
                            {
                                if (col is null) continue;

                                int j = col.Ordinal;
                                var dataType = col.DataType;
                                // Empty or unparsable text gives 0: both "" and "x" store 0.
                                if (dataType.Name == "Int32")
                                {
                                    try
                                    {
                                        row[j] = String.IsNullOrEmpty(rows[j]) ? 0 : int.Parse(rows[j], System.Globalization.CultureInfo.InvariantCulture);
                                    }
                                    catch
                                    {
                                        row[j] = 0;
                                    }
                                }
                                else if (dataType.Name == "Int16")
                                {
                                    try
                                    {
                                        // short.Parse gets no culture argument here, so it uses
                                        // the current culture; empty or bad text gives 0.
                                        row[j] = String.IsNullOrEmpty(rows[j]) ? (short)0 : short.Parse(rows[j]);
                                    }
                                    catch
                                    {
                                        row[j] = 0;
                                    }
                                }
                                else if (dataType.Name == "DateTime")
                                {
                                    // The ID date of a CTHeader, CAPOHeader or WRHeader row
                                    // becomes the fallback for later empty or bad dates, both in
                                    // this file and in later loads.
                                    DateTime dt =  ParseDateTime( rows[j] );
                                    row[j] = dt;

                                    if ( (tableName == "CTHeader" && col.Caption == "CTHeaderId") ||
                                         (tableName == "CAPOHeader" && col.Caption == "CAPOHeaderId") ||
                                         (tableName == "WRHeader" && col.Caption == "HeaderId") )
                                         DefaultDateTime = dt;
                                }
                                else if (dataType.Name == "String")
                                {
                                    // Strings are stored as read: the reader has already decoded
                                    // entities, but semicolons that replaced commas stay
                                    // semicolons.
                                    row[j] = rows[j];
                                }
                                else if (dataType.Name == "Char")
                                {
                                    // A Char column takes the first character of the field, or the
                                    // character '0' when the field is empty.
                                    row[j] = rows[j].Length > 0 ? rows[j][0] :'0';
                                }
                                else if (dataType.Name == "Boolean")
                                {
                                    // Only text that starts with "True", in any case, gives true;
                                    // "1", "yes" and an empty field all give false.
                                    row[j] = rows[j].StartsWith("True", StringComparison.InvariantCultureIgnoreCase);
                                }
                                else if (dataType.Name == "Single")
                                {
                                    try
                                    {
                                        // An empty field, any text containing "NaN", and text that
                                        // does not parse, such as "1;5", all become NaN.
                                        if (String.IsNullOrEmpty(rows[j]) || rows[j].IndexOf("NaN") >= 0 )
                                        {
                                            row[j] = Single.NaN;
                                        }
                                        else
                                        {
                                            row[j] = Convert.ToSingle(rows[j], System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                    }
                                    catch
                                    {
                                        row[j] = Single.NaN;
                                    }
                                }
                                else if (dataType.Name == "Double")
                                {
                                    try
                                    {
                                        if (String.IsNullOrEmpty(rows[j]) || rows[j].IndexOf("NaN") >= 0)
                                        {
                                            row[j] = Double.NaN;
                                        }
                                        else
                                        {
                                            row[j] = Convert.ToDouble(rows[j], System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                    }
                                    catch
                                    {
                                        row[j] = Double.NaN;
                                    }
                                }
                                else if (dataType.Name == "TimeSpan")
                                {
                                    // TimeSpan fields are stored as their raw text.
                                    row[j] = rows[j];
                                }
                            }

                            // Rows.Add applies the table's constraints, so the catch blocks below
                            // decide whether this row is dropped or the rest of the file is.
                            RelStruct.Tables[tableName].Rows.Add(row);
                            row = null;
                        }
                        else if (xtr.NodeType == XmlNodeType.Element && TableContains(Tables, s))
                        {
                            // With FirstRowExit, reading stops at the start of the second
                            // requested table, so only the first requested table block is loaded.
                            if (_filterFirst) break;
                            tableName = s;
                            // A fresh value array for the element layout; the compact branches
                            // clear it so it is not added a second time.
                            row = new object[RelStruct.Tables[tableName].Columns.Count];
                            
                            if (FirstRowExit) _filterFirst = true;
                        }
                        else if (xtr.NodeType == XmlNodeType.EndElement && !String.IsNullOrEmpty(tableName))
                        {
                            // The column and line elements are consumed together with their end
                            // tags, so the end tag seen here is normally the table's own. It adds
                            // the gathered element-layout row, if there is one.
                            if ((object)row != null) RelStruct.Tables[tableName].Rows.Add( row );
                            tableName = string.Empty;
                            row = null;
                            continue;
                        }
                        else if (!String.IsNullOrEmpty(s) && !String.IsNullOrEmpty(tableName) && RelStruct.Tables[tableName].Columns.Contains(s))
                        {
                            Object readValue;
                            var dataType = RelStruct.Tables[tableName].Columns[s].DataType;
                            if (dataType.Name == "DateTime")
                            {
                                readValue = ParseDateTime(xtr.ReadElementContentAsString());
                                // A HeaderId date in a TRHeader or WRHeader row also becomes the
                                // fallback date.
                                if ((s == "HeaderId") && (tableName == "TRHeader" || tableName == "WRHeader")) DefaultDateTime = (DateTime)readValue;
                            }
                            else if (dataType.Name == "Single" )
                            {
                                string NANTest = xtr.ReadElementContentAsString();
                                // Empty text makes the conversion throw, and the general catch
                                // below then skips ahead.
                                readValue = Convert.ToSingle(NANTest, System.Globalization.CultureInfo.InvariantCulture);
                            }                                
                            else
                            {
                                // Other column types are read as untyped text, and the table
                                // converts them when the row is added.
                                readValue = xtr.ReadElementContentAsObject();
                            }

                            row[RelStruct.Tables[tableName].Columns.IndexOf(s)] = readValue;
                        }
                        else if (xtr.NodeType == XmlNodeType.Element && String.IsNullOrEmpty(tableName) && !TableContains(Tables, s) && TableContains(NameTables, s))
                        {
                            // skip header information for XML without real raw data
                            xtr.Skip();
                        }

                    }
                    catch (System.Data.InvalidConstraintException)
                    {
                        // reload file with double rows triggert (e.g. WSPhase)
                        // constraint violation, just ignore this row
                    }
                    catch (System.Data.ConstraintException)
                    {
                        // constraint violation, just exit this file reading, just ignore remaining data
                        EndOfFile = true;
                    }
                    catch (System.IO.IOException)
                    {
                        // read error, just exit this file reading, just ignore remaining data
                        EndOfFile = true;
                    }
                    catch (Exception ex)
                    {
                        // Any other error, such as a bad number in an element-layout column or a
                        // value line with fewer fields than the header, skips the current node and
                        // its subtree; reading then goes on.
                        string e = ex.Message;
                        xtr.Skip();
                    }
                    // The loop ends once the reader is at end of file, in the error state or
                    // closed.
                    if (xtr.ReadState != System.Xml.ReadState.Interactive && xtr.ReadState != System.Xml.ReadState.Initial) break;
                } while (!EndOfFile);
            }
            catch ( Exception )
            {

            }

            // Errors that escaped the loop were swallowed above, so loading never reports a
            // failure. The readers are closed anyway, and a reader that was never created throws
            // inside the guarded call, which is ignored.
            try
            {
                xtr.Close();
            }
            catch
            {
            }

            xtr = null;

            try
            {
                // Closing the StreamReader also closes the file, or the stream the caller passed
                // in.
                Reader.Close();
            }
            catch
            {
            }

            Reader = null;

            

            // A full collection is forced after every load, as in WriteXML.
            GC.Collect();
        }

        private static DateTime ParseDateTime( string s )
        {
            // Empty text returns the current fallback, which is DateTime.MinValue until a header
            // date has been read.
            if (String.IsNullOrEmpty( s ) ) return DefaultDateTime;

            try
            {
                // Text ending in AM or PM is parsed with en-US rules, month before day on a
                // 12-hour clock; all other text is parsed with the invariant culture.
                if ((s.EndsWith("PM") || s.EndsWith("AM")))
                { return Convert.ToDateTime(s, System.Globalization.CultureInfo.CreateSpecificCulture("en-us")); }
                else 
                { return Convert.ToDateTime(s, System.Globalization.CultureInfo.InvariantCulture); }
            }
            catch (FormatException)
            {
                // Unparsable text also returns the fallback date instead of failing the row.
                return DefaultDateTime;
            }

        }
    }

   

}
