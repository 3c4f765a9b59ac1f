/*
 * Converts DataSet rows to and from XML in two layouts. Tables in NameTables get one DATAROWHEADER
 * line of comma-separated captions and one DATARROW line of comma-separated values per row; all
 * others get one element per row, with a child for each non-empty column. WriteXML starts at one
 * row and recurses through child relations via AddRelation. LoadXML reads a file, a directory or a
 * stream, keeping the current table, its caption map and a static fallback date between reads.
 */
namespace Peldetix.DataAdapter {
	using System;
    using System.IO;
	using System.Text;
	using System.Xml;
	using System.Data;
	using System.Diagnostics;
	using TrafoProfilStructureUtil;
	using System.Globalization;

	/// <summary>
	/// Summary description for XMLParser.
	/// </summary>
	public class XMLParser {
		/// <summary>
		/// Closing-tag text for WRResults, and the same text followed by the closing tag of a
		/// TrafoProfilStructure root, with a tab indent and CRLF line ends.
		/// </summary>
		public const string XMLEndOfWRResults = "</WRResults>";
		public const string XMLEndOfFileWRResults = "\t</WRResults>\r\n</TrafoProfilStructure>\r\n";

		public static string[] NameTables = {
			"TRResults", "SetupTaps", "VGRelaisConfs",	"WindingSystem",
			"WRHeader", "WRResults", "VectorGroups", "CAPOHeader",
			"CAPOResult", "CTHeader", "CTResults"
		};
		/// <summary>
		/// WRResults is the only compact table written even when no row matches.
		/// </summary>
		public static string[] NameTableWRHO = { "WRResults" };

		/// <summary>
		/// Fallback for empty or unparsable dates. Because it is static, a header date read in one
		/// load carries over into later ones.
		/// </summary>
		private static DateTime DefaultDateTime = new DateTime();

		/// <summary>
		/// Element names shared by writer and loader; changing one changes the file format in both
		/// directions.
		/// </summary>
		private static string		NAMEHEADERRESULTS = "DATAROWHEADER";
		private static string		NAMERESULTS = "DATARROW";

        private static bool TableContains(string[] Tables, DataTable refTable) {
            return TableContains(Tables, refTable.TableName);
        }

        /// <summary>
        /// Exact, case-sensitive comparison; an empty list matches nothing.
        /// </summary>
        private static bool TableContains(string[] Tables, string refTable) {
            foreach (string str in Tables) {
                if (str == refTable) {
                    return true;
                }
            }

            return false;
        }

		/// <summary>
		/// Each call wraps the stream in a new writer and flushes it without closing it, so further
		/// header or row calls can append to the same stream.
		/// </summary>
		public static void XMLAddDataRowHeader(Stream streamOut, DataTable table) {
			StreamWriter swOut = new StreamWriter(streamOut, Encoding.UTF8);
			XmlTextWriter xtw = new	XmlTextWriter(swOut);
			XMLAddDataRowHeader(xtw, table);
			xtw.Flush();
		}

		public static void XMLAddDataRowHeader(XmlTextWriter xtw, DataTable table) {
			int iColumns = table.Columns.Count;
			// The table element stays open after this method returns; XMLAddTable and WriteDataRow
			// close it after writing their rows.
			xtw.WriteStartElement(table.TableName);
			xtw.WriteStartElement(NAMEHEADERRESULTS);
			for (int i = 0; i < iColumns; i++) {
				if (i != 0) {
					xtw.WriteRaw(",");
				}
				// Captions go out raw, unescaped and comma-joined, for example "Id,Name,Value";
				// the loader matches columns by these captions.
				xtw.WriteRaw(String.Format(CultureInfo.InvariantCulture,"{0}", table.Columns[i].Caption));
			}
			xtw.WriteEndElement();
		}
		
		public static void XMLAddDataRow(Stream streamOut, DataRow row, DataTable table) {
			StreamWriter swOut = new StreamWriter(streamOut, Encoding.UTF8);
			XmlTextWriter xtw = new	XmlTextWriter(swOut);
			XMLAddDataRow(xtw, row, table);
			xtw.Flush();
		}

		public static void XMLAddDataRow(XmlTextWriter xtw, DataRow row, DataTable table) {
			int iColumns = table.Columns.Count;
			xtw.WriteStartElement(NAMERESULTS);
			for (int i = 0; i < iColumns; i++) {
				if (i != 0) {
					// The separator comes before the NaN check, so a skipped value keeps its slot:
					// 1, NaN and 2 give "1,,2".
					xtw.WriteRaw(",");
				}
				object o = row[table.Columns[i].ColumnName];

				// Only a Single NaN is left blank. DBNull formats as empty text, and a Double NaN
				// is written as "NaN", which the loader reads back as NaN.
				bool isNAN = o.GetType() == typeof(System.Single) && Single.IsNaN((System.Single)o);
				if (isNAN) continue;

				string s = String.Format(CultureInfo.InvariantCulture, "{0}", o);
				// Commas become semicolons so the loader's comma split keeps every field in place;
				// loading does not turn them back.
				if (s.IndexOf(',') != -1) s = s.Replace(",", ";");
                // The ampersand must be escaped before the other characters, or "&lt;" would turn
                // into "&amp;lt;".
                if (s.IndexOf('&') != -1) s = s.Replace("&", "&amp;");
                if (s.IndexOf('<') != -1) s = s.Replace("<", "&lt;");
                if (s.IndexOf('>') != -1) s = s.Replace(">", "&gt;");
                if (s.IndexOf('"') != -1) s = s.Replace("\"", "&quot;");
                if (s.IndexOf('\'') != -1) s = s.Replace("'", "&apos;");
                
                // The text is written raw, which is why it is escaped by hand above: "x>0" goes
                // out as "x&gt;0".
                xtw.WriteRaw(s);
			}
			xtw.WriteEndElement();
		}

        private static void XMLAddTable(XmlTextWriter xtw, DataTable dT, string filter) {
            DataRow[] rows;

            if (TableContains(NameTables, dT.TableName)) {
                rows = dT.Select(filter);
                int columns = dT.Columns.Count;
                // A compact table with no matching row is left out, except WRResults, which still
                // gets its element and header.
                if ((rows.Length == 0) && (!TableContains(NameTableWRHO, dT.TableName))) {
                    return;
                }
                XMLAddDataRowHeader(xtw, dT);
                for (int i = 0; i < rows.Length; i++) {
                    XMLAddDataRow(xtw, rows[i], dT);
                }
                xtw.WriteEndElement();
            } else {
                DataRow[] childRows = dT.Select(filter);
                foreach (DataRow row in childRows) {
                    // Each row becomes an element named after the table, with one child per column
                    // whose formatted value is non-empty; WriteString escapes the text here.
                    xtw.WriteStartElement(dT.TableName);
                    foreach (DataColumn pCol in row.Table.Columns) {
                        string val = String.Format(CultureInfo.InvariantCulture, "{0}", row[pCol.ColumnName]);
                        if (!String.IsNullOrEmpty(val)) {
                            xtw.WriteStartElement(pCol.ColumnName);
                            xtw.WriteString(val);
                            xtw.WriteEndElement();
                        }
                    }
                    xtw.WriteEndElement();
                }
            }
        }

		/// <summary>
		/// Columns come from the first row's table, so all rows are expected to belong to it. CRLF
		/// text follows the header and each row, and an empty array writes nothing.
		/// </summary>
		public static void WriteDataRow(XmlTextWriter xtw, DataRow[] rows) {
			if (rows.Length == 0) return;
			DataTable dataTable = rows[0].Table;
			XMLAddDataRowHeader(xtw, dataTable);
			xtw.WriteString("\r\n");
			for (int i = 0; i < rows.Length; i++) {
				XMLAddDataRow(xtw, rows[i], dataTable);
				xtw.WriteString("\r\n");
			}
			xtw.WriteEndElement();
		}

		private static string[] DataRowHeaders(DataRow row) {
			string[] dataRowHeaders = new string[row.Table.Columns.Count];

			for (int z = 0; z < dataRowHeaders.Length; z++)
				dataRowHeaders[z] = row.Table.Columns[z].Caption;
			return dataRowHeaders;
		}

        /// <summary>
        /// Checks if a duplicate relation with the ChildTable is known.
        /// </summary>
        /// <returns></returns>
        private static bool IsRelationDuplicate(DataRelation test) {
            // Only relations that come before test in the parent's collection count: with R1 and
            // R3 both P→C, R3 is a duplicate and R1 is not, so the first relation to each child
            // table is kept.
            foreach (DataRelation krel in test.ParentTable.ChildRelations) {
                if (krel.RelationName == test.RelationName)
                    break;
                // we have a duplicate child relarion
                if (krel.ChildTable == test.ChildTable) return true;
            }
            return false;
        }

		private static void AddRelation(XmlTextWriter xtw, string[] Tables, DataRelation CurrentDataRelation, DataRow ParentRow) {
			// A relation made without constraints has no child key constraint, and its branch is
			// not written. Only the first column pair of the key forms the filter.
			ForeignKeyConstraint fkc = CurrentDataRelation.ChildKeyConstraint;
            if (fkc != null) {
                DataColumn childColumn = fkc.Columns[0];
                DataColumn parentColumn = fkc.RelatedColumns[0];
                string filter = Transformer.Select(childColumn, ParentRow[parentColumn]);

                // Child rows are written before any grandchildren. With two matching child rows, a
                // compact grandchild table gets two blocks, each with its own header.
                XMLAddTable(xtw, fkc.Table, filter);

                DataRow[] rows = fkc.Table.Select(filter);
                foreach (DataRow row in rows) {
                    foreach (DataRelation krel in CurrentDataRelation.ChildTable.ChildRelations) {
                        if (!IsRelationDuplicate(krel) &&
                            krel.Nested == false &&
                            TableContains(Tables, krel.ChildTable)) {
                            // Process the relation like a Parent.
                            AddRelation(xtw, Tables, krel, row);
                        }
                    }
                }
            }
		}

		/// <summary>
		/// Errors opening, writing, flushing or closing the file reach the caller. Afterwards the folder gets
		/// the Archive flag unless it is a root.
		/// </summary>
		public static void WriteXML(string FileName, string[] Tables, DataRow RelationRow) {
			using (StreamWriter sw = new StreamWriter(FileName, false, Encoding.UTF8)) {
				XmlTextWriter xtw = new XmlTextWriter(sw);
				WriteXML(xtw, Tables, RelationRow);
				if (sw.BaseStream != null) {
					sw.Flush();
					sw.Close();
				}
			}
			// For a bare file name, GetDirectoryName returns an empty string, DirectoryInfo
			// throws, and the empty catch absorbs the error.
			try {
				string dir = Path.GetDirectoryName(FileName);
				DirectoryInfo folder = new DirectoryInfo(dir);
				if (folder.Parent != null) {
					folder.Attributes = folder.Attributes | FileAttributes.Archive;
				}
			} catch {
			}
		}
		/// <summary>
		/// The row's table needs a primary key. If it has none, PrimaryKey[0] throws and the error
		/// reaches the caller, as does any other write failure.
		/// </summary>
		public static void WriteXML(XmlTextWriter xtw, string[] Tables, DataRow RelationRow) {
			try {
				// write some customizations
				xtw.Indentation = 1;
				xtw.IndentChar = '\t';
				xtw.Formatting = Formatting.Indented;
		
				xtw.WriteStartDocument();

	            // Without a DataSet, the root element gets the fixed name.
	            string dsname = RelationRow.Table.DataSet != null ? RelationRow.Table.DataSet.DataSetName : "TrafoProfileStructure";
	            xtw.WriteStartElement(dsname, RelationRow.Table.Namespace);
				
				// get the primary key column
				DataColumn primaryKeyColumn = RelationRow.Table.PrimaryKey[0];
				// check if root element is contained in Table list
				if (TableContains(Tables, RelationRow.Table)) {
					XMLAddTable(xtw, RelationRow.Table, Transformer.Select(primaryKeyColumn, RelationRow[primaryKeyColumn.ColumnName]));
				}
				// Top-level relations are followed without the duplicate and Nested checks that
				// AddRelation applies further down.
				foreach (DataRelation dr in RelationRow.Table.ChildRelations) {
					if (TableContains(Tables, dr.ChildTable)) {
						AddRelation(xtw, Tables, dr, RelationRow);
					}
				}

				xtw.WriteEndElement();
				xtw.WriteEndDocument();
			} finally {
				// A full garbage collection is forced after every write, including one that
				// failed.
				GC.Collect();
			}
		}

		public static void LoadXML(string DirPath, string FileNamePattern, string[] Tables, DataSet RelStruct) {
			LoadXML(DirPath, FileNamePattern, Tables, RelStruct, false);
		}
  
		public static void LoadXML(string DirPath, string FileNamePattern, string[] Tables,
			DataSet RelStruct, bool FirstRowExit){
			// Files load in the order GetFiles returns them, with no sorting here, and their rows
			// accumulate in the same DataSet.
			string[] Files = Directory.GetFiles(DirPath, FileNamePattern);
			foreach (string FullFileName in Files) {
				LoadXML(FullFileName, Tables, RelStruct, FirstRowExit);
			}
		}
  
		public static void LoadXML(string FileName, string[] Tables, DataSet RelStruct) {
			LoadXML(FileName, Tables, RelStruct, false);
		}
		/// <summary>
		/// A null name makes the private overload read this stream; closing its reader at the end
		/// also closes the stream.
		/// </summary>
		public static void LoadXML(Stream InputStream, string[] Tables, DataSet RelStruct) {
			LoadXML(null, InputStream, Tables, RelStruct, false);
		}

		public static void LoadXML(string FileName, string[] Tables, DataSet RelStruct, bool FirstRowExit) {
			// Stream.Null is ignored once a name is given; an empty name loads nothing.
			LoadXML(FileName, Stream.Null, Tables, RelStruct, FirstRowExit);
		}

		private static void LoadXML(string FileName, Stream InputStream, string[] Tables, DataSet RelStruct, bool FirstRowExit) {
			int start = System.Environment.TickCount;
			string TableName = string.Empty;
			string[] DataRowHeader = new string[0];

			object[] row = null;
			
			DataColumn[] ColHeader = null;

			StreamReader sr = null;

            if (!String.IsNullOrEmpty(FileName)) {
                // A missing file, or one that cannot be opened, returns without loading anything.
                if (!File.Exists(FileName)) return;
                try {
                    sr = new StreamReader(FileName, Encoding.UTF8);
                } catch {
                    return;
                }
            } else {
                try {
                    sr = new StreamReader(InputStream, Encoding.UTF8);
                } catch {
                    return;
                }
            }
			XmlTextReader xtr = null;

			try {
				xtr = new XmlTextReader(sr);
				// A null resolver keeps the reader from fetching external DTDs or entities.
				xtr.XmlResolver = null;
			
				bool stopAtNextTable = false;
				bool stopReading = false;
				do {
					try {
	                	xtr.Read();
						string Name = xtr.Name;
						// The XML declaration is passed over. Whitespace nodes have an empty name,
						// so they match no branch below.
						if ((xtr.NodeType != System.Xml.XmlNodeType.XmlDeclaration)) {

	                        // Header TABLE
	                        if (xtr.NodeType==XmlNodeType.Element && NAMEHEADERRESULTS==Name && !String.IsNullOrEmpty(TableName) ){
								// reading header must be the first row
								DataRowHeader = xtr.ReadElementContentAsString().Split(new char[]{','});
								DataTable table = RelStruct.Tables[TableName];
								table.NewRow();
								DataColumnCollection dataColumns = table.Columns;
								// Each caption is mapped to the column with that caption. Unknown
								// captions leave null slots whose fields are ignored, and when
								// captions repeat, the later column wins.
								ColHeader = new DataColumn[DataRowHeader.Length];
								for (int i = 0; i < DataRowHeader.Length; i++) {
									foreach (DataColumn pCol in dataColumns) {
										if (pCol.Caption == DataRowHeader[i]) ColHeader[i] = pCol;
									}
								}
								// Clearing row keeps the table's end tag from adding the empty
								// array created when the table started.
								row = null;

							// Values of  new DataRow (table row)
	                        } else if (xtr.NodeType==XmlNodeType.Element && NAMERESULTS==Name && !String.IsNullOrEmpty(TableName)){
								// table row of values
								if (null == ColHeader) continue;
								// Value lines are dropped until a header has been read in this
								// load.
								string[] fields = xtr.ReadElementContentAsString().Split(new char[]{','});
								// This array is sized by the header's field count, and each column
								// reads and fills the slot at its own ordinal. That only lines up
								// when the header lists the columns in ordinal order, as
								// XMLAddDataRowHeader writes them. A line with too few fields
								// throws, the general catch skips it, and the row is not added.
								row = new object[DataRowHeader.Length];
								foreach (DataColumn pCol in ColHeader) {
									if (null != pCol) {
										int idxDataRow= pCol.Ordinal;
										Type tDataType = pCol.DataType;
										// type peek
										if (tDataType.Name=="Int32") {
											try {
												// Empty or unparsable text gives 0: both "" and "x"
												// store 0.
												row[idxDataRow] = string.IsNullOrEmpty(fields[idxDataRow]) ? 0:int.Parse(fields[idxDataRow], CultureInfo.InvariantCulture);
											} catch {
												row[idxDataRow] = 0;
											}
											continue;
										}
										if (tDataType.Name=="Int16") {
											try {
												// short.Parse uses the current culture here; empty
												// or bad text gives 0.
												row[idxDataRow] = string.IsNullOrEmpty(fields[idxDataRow]) ? (Int16)0:Int16.Parse(fields[idxDataRow]);
											} catch {
												row[idxDataRow] = 0;
											}
											continue;
										}
										if (tDataType.Name=="DateTime") {
											DateTime d = ParseDateTime(fields[idxDataRow]);
											row[idxDataRow] = d;
											// The header text at the column's ordinal names the
											// column here, which relies on the same ordering. The
											// ID dates of these three headers become the fallback
											// for later empty or bad dates.
											if ((TableName=="CTHeader" && DataRowHeader[idxDataRow]=="CTHeaderId") ||
												(TableName=="CAPOHeader" && DataRowHeader[idxDataRow]=="CAPOHeaderId") ||
												(TableName=="WRHeader" && DataRowHeader[idxDataRow]=="HeaderId")) {
												DefaultDateTime = d;
											}
											continue;
										}
										if (tDataType.Name=="String") {
											// Entities are already decoded by the reader, but
											// semicolons that replaced commas stay semicolons.
											row[idxDataRow] = fields[idxDataRow];
											continue;
										}
										if (tDataType.Name=="Char") {
											// A Char column takes the first character of the
											// field, or '0' when the field is empty.
											row[idxDataRow] = fields[idxDataRow].Length>0? fields[idxDataRow][0]: '0';
											continue;
										}
										if (tDataType.Name=="Boolean") {
											// Only text starting with "True", in any case, gives
											// true; "1" and an empty field give false.
											row[idxDataRow] = fields[idxDataRow].StartsWith("True", StringComparison.InvariantCultureIgnoreCase);
											continue;
										}
										if (tDataType.Name=="Single") {
											try {
												// An empty field, text containing "NaN", and
												// unparsable text such as "1;5" all become NaN.
												if (string.IsNullOrEmpty(fields[idxDataRow]) || fields[idxDataRow].IndexOf("NaN") >= 0) {
													row[idxDataRow] = Single.NaN;
												} else {
													row[idxDataRow] = System.Convert.ToSingle(fields[idxDataRow], CultureInfo.InvariantCulture);
												}
											} catch {
												row[idxDataRow] = Single.NaN;
											}
											continue;
										}
										if (tDataType.Name=="Double") {
											try {
												if (string.IsNullOrEmpty(fields[idxDataRow]) || fields[idxDataRow].IndexOf("NaN") >= 0) {
													row[idxDataRow] = Double.NaN;
												} else {
													row[idxDataRow] = System.Convert.ToDouble(fields[idxDataRow], CultureInfo.InvariantCulture);
												}
											} catch {
												row[idxDataRow] = Double.NaN;
											}
											continue;
										}
										if (tDataType.Name=="TimeSpan") {
											// TimeSpan fields are kept as their raw text.
											row[idxDataRow] = fields[idxDataRow];
											continue;
										}
									}
								}

								// Rows.Add applies the table's constraints, so the catch blocks
								// below decide whether this row is dropped or the rest of the file
								// is.
								RelStruct.Tables[TableName].Rows.Add(row);
						        row = null;
							} else if (xtr.NodeType==XmlNodeType.Element && TableContains(Tables, Name)){
								// header start
								if (stopAtNextTable) break;
								// With FirstRowExit, the start of the second requested table stops
								// reading, so only the first requested table block loads.
								TableName = Name;
								row = new object[RelStruct.Tables[TableName].Columns.Count];
								if (FirstRowExit) stopAtNextTable = true;

							} else if (xtr.NodeType==XmlNodeType.EndElement && !string.IsNullOrEmpty(TableName)) {
								// add row
								if (null!=row) RelStruct.Tables[TableName].Rows.Add(row);
								// Column elements are consumed together with their end tags, so
								// the end tag seen here is normally the table's own. It adds any
								// gathered element-layout row.
								TableName = string.Empty;
								row = null;
							} else if (!string.IsNullOrEmpty(Name) && !string.IsNullOrEmpty(TableName) && RelStruct.Tables[TableName].Columns.Contains(Name)) {
								Type tDataType = RelStruct.Tables[TableName].Columns[Name].DataType;
								object value;
								if (tDataType.Name=="DateTime") {
									value = ParseDateTime(xtr.ReadElementContentAsString());
									// A HeaderId date in TRHeader or WRHeader also becomes the
									// fallback date.
									if ("HeaderId"==Name && ("TRHeader"==TableName || "WRHeader"==TableName)) {
										DefaultDateTime = (DateTime)value;
									}
								} else if (tDataType.Name=="Single") {
									// Empty text makes the conversion throw, and the general catch
									// then skips the node.
									value = System.Convert.ToSingle(xtr.ReadElementContentAsString(), CultureInfo.InvariantCulture);
								} else {
									// Other types are read as untyped text, and the table converts
									// them when the row is added.
									value = xtr.ReadElementContentAsObject();
								}
								row[RelStruct.Tables[TableName].Columns.IndexOf(Name)] = value;
				            } else if (xtr.NodeType==XmlNodeType.Element  && string.IsNullOrEmpty(TableName) && !TableContains(Tables,Name) && TableContains(NameTables,Name))
				            {
				                // Blocks of compact tables that were not requested are skipped
				                // whole.
				                xtr.Skip();
							}
						}
                    } catch (InvalidConstraintException) {
                    } catch (ConstraintException) {
                        // A ConstraintException, such as a key already present from an earlier
                        // file, ends this file and keeps the rows already added. The
                        // InvalidConstraintException catch above drops only that one row.
                        stopReading = true;
                    } catch (IOException) {
                        stopReading = true;
                    } catch (Exception ex) {
                        // Skip unknown nodes an log
                        System.Diagnostics.Debug.WriteLine(ex.Message);
                        xtr.Skip();
                    }
                    // The loop ends at end of file, on a reader error or once the reader is
                    // closed.
                    if (xtr.ReadState != ReadState.Interactive && xtr.ReadState != ReadState.Initial) break;
                } while (!stopReading);
			} catch {
			}
			// Errors that escaped the loop were swallowed, so loading never reports a failure.
			// Close errors, including those from a reader that was never created, are ignored.
			try {
				xtr.Close();
			} catch {
			}
			xtr = null;
			try {
				// Closing the StreamReader also closes the file, or the stream the caller passed
				// in.
				sr.Close();
			} catch {
			}
			sr = null;
			// A full collection is forced after every load.
			GC.Collect();
		}

		private static System.DateTime ParseDateTime(string s) {
			// Empty text returns the current fallback, which is DateTime.MinValue until a header
			// date has been read.
			if (string.IsNullOrEmpty(s)) {
				return DefaultDateTime;
			}
			try {
			    DateTime d;
				// A trailing AM or PM selects en-US parsing, month before day on a 12-hour clock;
				// all other text is parsed with the invariant culture.
				if (s.EndsWith("PM") || s.EndsWith("AM")) {
					d = Convert.ToDateTime(s, CultureInfo.CreateSpecificCulture("en-us"));
				} else {
					d = Convert.ToDateTime(s, CultureInfo.InvariantCulture);
				}
				return d;
			} catch (System.FormatException) {
				// Unparsable text returns the fallback date instead of failing the row.
				return DefaultDateTime;
			}
		}
	}
}
