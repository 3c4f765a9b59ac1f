/*
 * Loads one profile's fields from an XML file into a typed data row without building a full
 * Transformer, and can delete a profile's check and measurement files. LoadXML records file name,
 * folder and timestamp, walks the elements inside Profiles and lets LoadValue store each one whose
 * name matches a column, converting by column type. _Successful tells whether the file could be
 * read, and LoadTransformer opens the full object from the same folder.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;

namespace Peldetix.DataAdapter
{
    public class TransformerFast: TransformerBase
    {
        /// <summary>
        /// Folder of _FileName, which LoadXML sets.
        /// </summary>
        public string _DirName => Path.GetDirectoryName(_FileName);
        public DateTime _FileDate { get; set; }
        public string _FileName { get; set; }
        public bool _Successful { get; set; }

        public TrafoProfilStructure.ProfilesRow ProfilRow;

        public TransformerFast(TrafoProfilStructure.ProfilesDataTable tabelle)
        {
            _Successful = false;
            // The row takes the table's schema but is not added to it, so column lookups work
            // while the table stays unchanged.
            ProfilRow = tabelle.NewProfilesRow();
        }

        public void DeleteTrafoCheckAll()
        {
            this.DeleteFiles(this.GetXMLFilesTrafoCheck());
            this.DeleteFiles(this.GetXMLFilesMeasurement());
            // Clears the last-result date to DateTime.MinValue once the result files are gone.
            this.ProfilRow.DateLastResult = default(DateTime);
        }

        public override bool isTemplate()
        {
            // A missing row counts as no template; the prefix test ignores case.
            return ((ProfilRow != null) && ProfilRow.AddInfoTrafoSN.StartsWith(TransformerBase.STR_TEMPLATE, StringComparison.OrdinalIgnoreCase));
        }

        public Transformer LoadTransformer(bool ProfilTableOnly)
        {
            return new Transformer(_DirName, false, false, ProfilTableOnly);
        }

        public void LoadValue(string name, XmlTextReader xtr)
        {
            // Elements without a matching column, or with a column type not listed below, are left
            // unread, so the caller's next Read moves into their content.
            System.Data.DataColumn dataColumn = ProfilRow.Table.Columns[name];
            if (dataColumn != null)
            {
                switch (dataColumn.DataType.Name)
                {
                    case "Int32":
                        // Each ReadElementContentAs call consumes the whole element and leaves the
                        // reader on the node after its end tag; conversion errors reach LoadXML as
                        // exceptions.
                        Int32 Value_i = xtr.ReadElementContentAsInt();
                        ProfilRow[dataColumn] = Value_i;
                        break;
                    case "String":
                        String Value_S = xtr.ReadElementContentAsString();
                        ProfilRow[dataColumn] = Value_S;
                        break;
                    case "Boolean": //bei Update manuelle Änderung !!!
                        bool Value_B = xtr.ReadElementContentAsBoolean();
                        ProfilRow[dataColumn] = Value_B;
                        break;
                    case "Single":
                        Single Value_f = xtr.ReadElementContentAsFloat();
                        ProfilRow[dataColumn] = Value_f;
                        break;
                    case "Int16":
                        Int16 Value_s = (Int16)xtr.ReadElementContentAsInt();
                        ProfilRow[dataColumn] = Value_s;
                        break;
                    default:
                        break;
                }
            }
        }
        public void LoadXML(string FileName)
        {
            _FileName = FileName;
            // Name and folder are stored before opening, so they stay set even if reading fails.
            TransformerFolderSET = Path.GetDirectoryName(FileName);
            try
            {
                using (StreamReader streamReader = new StreamReader(FileName, Encoding.UTF8))
                {
                    _FileDate = File.GetLastWriteTime(FileName);
                    using (XmlTextReader xmlTextReader = new XmlTextReader(streamReader))
                    {
                        // With no resolver, external DTDs and entities referenced by the file are
                        // not fetched.
                        xmlTextReader.XmlResolver = null;
                        bool IOFehler = false;
                        bool ProfileStart = false;
                        while (true)
                        {
                            try
                            {
                                xmlTextReader.Read();
                                string Name = xmlTextReader.Name;
                                // Elements are stored only between the Profiles start and end
                                // tags; the end tag stops reading, so later content is ignored.
                                if (xmlTextReader.NodeType == System.Xml.XmlNodeType.Element && Name == "Profiles")
                                {
                                    ProfileStart = true;
                                }
                                else
                                {
                                    if (xmlTextReader.NodeType == System.Xml.XmlNodeType.EndElement && Name == "Profiles")
                                    {
                                        ProfileStart = false;
                                        break;
                                    }
                                    else if (xmlTextReader.NodeType == System.Xml.XmlNodeType.Element)
                                    {
                                        if (ProfileStart)
                                        {
                                            LoadValue(Name, xmlTextReader);
                                        }
                                    }
                                }
                            }
                            catch (IOException)
                            {
                                // An I/O failure ends the loop after this pass; other exceptions
                                // from a single node are swallowed and reading continues.
                                IOFehler = true;
                            }
                            catch
                            {
                            }
                            // Ends at end of file, after an XML error puts the reader in the Error
                            // state, or when it is closed.
                            if ((xmlTextReader.ReadState != System.Xml.ReadState.Interactive)
                                    && (xmlTextReader.ReadState != System.Xml.ReadState.Initial))
                            {
                                break;
                            }
                            if (IOFehler)
                            {
                                break;
                            }
                        }
                    }
                }
                // Success only means the file opened and the loop ended without an escaping
                // exception; a file without a Profiles element also counts.
                this._Successful = true;
            }
            catch
            {
                this._Successful = false;
            }
        }
        #region Private Methoden

        private void DeleteFile(string File)
        {
            try
            {
                FileInfo fileinfo = new FileInfo(File);
                // Resetting the attributes lets read-only files be deleted; any failure, including
                // a missing file, is ignored.
                fileinfo.Attributes = FileAttributes.Normal; // ReadOnly = false
                System.IO.File.Delete(File);
            }
            catch
            { }
        }

        private void DeleteFiles(string[] Files)
        {
            foreach (string File in Files)
            {
                // Each file is tried independently, so one failure does not stop the rest.
                this.DeleteFile(File);
            }
        }

        #endregion Private Methoden
    }
}
