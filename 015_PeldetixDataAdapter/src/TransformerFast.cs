/*
 * Reads one Profiles record from a transformer XML file into a typed row that is never added to
 * its table, and deletes the folder's TC_ check and measurement files. LoadXML walks the file
 * forward-only and passes each element inside Profiles to LoadValue, which converts the text to
 * the matching column's type; reading stops at the closing Profiles tag. LoadXML also sets the
 * search folder from the file's path, so DeleteTrafoCheckAll and LoadTransformer depend on it, or
 * on TransformerFolderSET, being called first.
 */
using System;
using System.Text;
using System.IO;
using System.Xml;
using System.Data;

namespace Peldetix.DataAdapter
{
    public class TransformerFast : TransformerBase
    {
        /// <summary>
        /// The row comes from the table's NewProfilesRow, and this class never adds it to the
        /// table, so ProfilRow only carries the loaded values.
        /// </summary>
        public TransformerFast( TrafoProfilStructure.ProfilesDataTable tabelle)
        {
            _Successful = false;
            ProfilRow = tabelle.NewProfilesRow();
        }

        public TrafoProfilStructure.ProfilesRow ProfilRow;

        public string _FileName { get; set; }

        public string _DirName { get { return Path.GetDirectoryName(_FileName); } }

        public DateTime _FileDate { get; set; }

        public bool _Successful { get; set; }

        public void DeleteTrafoCheckAll()
        {
            DeleteFiles(GetXMLFilesTrafoCheck());
            DeleteFiles(GetXMLFilesMeasurement());
            // After the files are removed, the last-result date is reset to DateTime.MinValue.
            ProfilRow.DateLastResult = default(DateTime);
        }

        /// <summary>
        /// return true if ProfilRow contains relevant data
        /// TC_*ProTemplate.xml
        /// </summary>
        /// <returns></returns>
        public override bool isTemplate()
        {
            // The prefix test ignores case: a serial of "TEMPLATE_A" or "template" counts, while
            // "MyTemplate" does not.
            return ProfilRow != null && ProfilRow.AddInfoTrafoSN.StartsWith(TransformerBase.STR_TEMPLATE, StringComparison.OrdinalIgnoreCase);
        }

        public Transformer LoadTransformer(bool ProfilTableOnly)
        {
            // _DirName is the folder of the file last given to LoadXML; before any load _FileName
            // is null and Path.GetDirectoryName returns null.
            return new Transformer(_DirName, false, false, ProfilTableOnly);
        }

        public void LoadValue(string name, XmlTextReader xtr)
        {
            // The column is looked up by the element's name. An element with no such column, or
            // whose column type is not one of the five below, is left unread, and the caller's
            // next Read steps into its content.
            DataColumn colNew = ProfilRow.Table.Columns[name];
            if (colNew != null)
            {
                // Each ReadElementContentAs call moves the reader past the element's end tag. Text
                // that does not convert throws; LoadXML's catch drops the error, and that column
                // keeps its previous value.
                switch (colNew.DataType.Name)
                {
                    case "Int32":
                        int i = xtr.ReadElementContentAsInt();
                        ProfilRow[colNew] = i;
                        break;
                    case "String":
                        string s = xtr.ReadElementContentAsString();
                        ProfilRow[colNew] = s;
                        break;
                    case "Boolean":
                        bool b = xtr.ReadElementContentAsBoolean();
                        ProfilRow[colNew] = b;
                        break;
                    case "Single":
                        float f = xtr.ReadElementContentAsFloat();
                        ProfilRow[colNew] = f;
                        break;
                    case "Int16":
                        // The value is read as Int32 and cast to short. Unless the build uses
                        // checked arithmetic, 40000 wraps to -25536 instead of failing.
                        short sh = (short)xtr.ReadElementContentAsInt();
                        ProfilRow[colNew] = sh;
                        break;
                }
            }
            
        }

        public void LoadXML(string FileName)
        {            
            int tickTime = Environment.TickCount;
            _FileName = FileName;
            // The loaded file's folder becomes the folder that the TC_ file searches use.
            TransformerFolderSET = Path.GetDirectoryName(FileName);
            try {
                string NodeName;
                StreamReader reader = new StreamReader(FileName, System.Text.Encoding.UTF8);
                try
                {
                    _FileDate = System.IO.File.GetLastWriteTime(FileName);
                    XmlTextReader xtr = new XmlTextReader(reader);
                    // With a null resolver the reader does not fetch external DTDs or entities.
                    xtr.XmlResolver = null;
                    try
                    {

                        bool endOfFile = false;
                        bool IsProfilesTable = false;
                        bool skipRead = false;

                        do
                        {
                            try
                            {
                                // skipRead is set when LoadValue consumed an element: the read
                                // leaves the reader on the node after the end tag, and a further
                                // Read would step over that node.
                                if (!skipRead) xtr.Read();
                                skipRead = false;
                                NodeName = xtr.Name;
                                if (xtr.NodeType == XmlNodeType.Element && NodeName == "Profiles")
                                {
                                    IsProfilesTable = true;
                                    // In a do-while, continue jumps straight to the loop
                                    // condition, so the ReadState check below is not reached from
                                    // these branches.
                                    continue;
                                }
                                else if (xtr.NodeType == XmlNodeType.EndElement && NodeName == "Profiles")
                                {
                                    IsProfilesTable = false;
                                    // Only the first Profiles element is read; anything after its
                                    // end tag is ignored.
                                    break;
                                }
                                else if (xtr.NodeType == XmlNodeType.Element & IsProfilesTable)
                                {
                                    int line = xtr.LineNumber, pos = xtr.LinePosition;
                                    LoadValue(NodeName, xtr);
                                    // Comparing line and column shows whether LoadValue moved the
                                    // reader. A consumed element leaves the reader at a later
                                    // position, so the next pass starts from there; an unknown
                                    // element leaves the position unchanged, and Read continues
                                    // normally.
                                    skipRead = xtr.LineNumber != line || xtr.LinePosition != pos;
                                    continue;
                                }

                            }
                            catch (System.IO.IOException)
                            {
                                // An IO error ends the loop. Any other error, such as text that
                                // does not fit the column type or malformed XML, is dropped, and
                                // the ReadState check decides whether to go on.
                                endOfFile = true;
                            }
                            catch
                            {
                                ;
                            }
                            // The loop stops when the reader reaches end of file, enters the error
                            // state or is closed. This also ends it for files that have no
                            // Profiles element.
                            if (xtr.ReadState != System.Xml.ReadState.Interactive && xtr.ReadState != System.Xml.ReadState.Initial)
                            {
                                break;
                            }
                        } while (!endOfFile);

                    }
                    finally
                    {
                        if (xtr != null) xtr.Dispose();
                    }

                    // This is reached whenever the reader was created, even for malformed XML or a
                    // file without Profiles. Only errors that occur while opening the file,
                    // reading its date or building the reader reach the outer catch and leave it
                    // false.
                    _Successful = true;
                }
                finally
                {
                    if ( reader != null ) reader.Dispose();
                }
            }
            catch
            {
                _Successful = false;
            }

        }


       

    

        private void DeleteFile(string File)
        {
            try
            {
                // Resetting the attributes first clears a read-only flag, which would otherwise
                // make File.Delete throw. Errors are ignored, so the remaining files are still
                // tried.
                new FileInfo(File).Attributes = FileAttributes.Normal;
                System.IO.File.Delete(File);
            }
            catch
            {

            }
        }

        private void DeleteFiles(string[] Files)
        {
            foreach (string s in Files)
            {
                DeleteFile(s);
            }
        }
    }
}
