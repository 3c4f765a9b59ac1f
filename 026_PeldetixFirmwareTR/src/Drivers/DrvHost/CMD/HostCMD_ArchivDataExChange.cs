/*
 * Serves a host command that reads, lists, deletes and loads transformer profile data in three
 * archives: the internal device store, the USB key and the current measurement. Execute splits the
 * comma-separated parameter string, turns its first field into an archive, and then picks a data
 * adapter and transformer for the chosen option. Table rows are written as XML by SendDataRows and
 * SendDataRow straight onto the host serial port stream, and the response only carries the end
 * marker. File options pass paths to the last host command's copy helpers. Any exception is turned
 * into the reply "*4 Range".
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;
using Peldetix.DataAdapter;
using Peldetix.DataAdapter.Misc;
using Peldetix.Library.CE;
using Peldetix.Firmware.TR.DataAdapters;
using System.Data;
using System.Globalization;

namespace Peldetix.Firmware.TR.Drivers.DrvHost.CMD
{
    /// <summary>
    /// Host command for archive data exchange
    /// </summary>
    internal class HostCMD_ArchivDataExChange : HostCMD
    {
        #region ctros

        /// <summary>
        /// Execute tells options apart only by comparing strings with these names, so a new option
        /// here also needs a branch there; otherwise it reaches the final else and answers "*0 ok".
        /// </summary>
        internal HostCMD_ArchivDataExChange()
            : base("DATAEXCHANGE", "Data Exchange", false,
            new HOption[] {
                          new HOption("GETTRAFOS", true),
                          new HOption("GETDATA", true),
                          new HOption("DELETE", true),
                          new HOption("GETDIR", true),
                          new HOption("GETXMLFILE", true),
                          new HOption("GETFILE", true),
                          new HOption("GETXML", true),
                          new HOption("LOADPROFIL", true),
                  }
        ) {}

        #endregion

        #region Utils

        /// <summary>
        /// Builds one UTF-8 XML document with a "Structure" root and one child per row, and puts a
        /// CRLF after each row and after the document. The writer is flushed but never closed, so
        /// the passed stream, which may be the serial port stream, stays open for the reply that
        /// follows.
        /// </summary>
        protected static void SendDataRows(DataRow[] Rows, Stream stream)
        {
            XmlTextWriter xtw = new XmlTextWriter(stream, Encoding.UTF8);

            xtw.WriteStartDocument();
            xtw.WriteStartElement("Structure");

            foreach (DataRow row in Rows)
            {
                SendDataRow(row, xtw);
                // Puts each row on its own line in the output.
                xtw.WriteString("\r\n");
            }

            xtw.WriteEndElement();
            xtw.WriteEndDocument();
            xtw.WriteString("\r\n");
            
            xtw.Flush();
            xtw = null;
        }

        /// <summary>
        /// Runs the same serialization into a memory buffer and returns it as a string instead of
        /// writing it to a port.
        /// </summary>
        protected static void SendDataRows(DataRow[] Rows, ref string data)
        {
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
            {
                SendDataRows(Rows, stream);
                // The write leaves the position at the end, so without this rewind ReadToEnd would
                // return an empty string.
                stream.Position = 0;

                using (TextReader reader = new StreamReader(stream, Encoding.UTF8))
                {
                    data = reader.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// Writes a row as an element named after its table, with one child element per column
        /// named after the column and holding the value as text. A DBNull value gives an empty
        /// string from ToString, so its element comes out empty.
        /// </summary>
        protected static void SendDataRow(DataRow Row, XmlTextWriter xtw)
        {
            xtw.WriteStartElement(Row.Table.TableName);
            foreach (DataColumn Column in Row.Table.Columns)
            {
                xtw.WriteStartElement(Column.ColumnName);
                try 
                {
                    // DateTime values use the invariant culture, which gives the month/day/year
                    // hour:minute:second form whatever the device locale is. GETXML parses its
                    // timestamp field with the same culture, so a date read from GETDATA output
                    // can be sent back unchanged.
                    if (Row[Column].GetType() == typeof(DateTime))
                    {
                        DateTime value = (DateTime)Row[Column];
                        xtw.WriteString(value.ToString(CultureInfo.InvariantCulture));
                    }
                    else
                        xtw.WriteString(Row[Column].ToString());
                }
                catch 
                { 

                }

                // The end element sits outside the try, so start and end tags stay paired even
                // when reading a value throws and the element is left empty.
                xtw.WriteEndElement();
            }
            xtw.WriteEndElement();
        }

        #endregion

        /// <summary>
        /// The numeric values 0, 1 and 2 are what the first command field must carry. Any other
        /// number casts without error, and the switches send it to their default branch.
        /// </summary>
        protected enum eArchiv
        {
            Internal,
            USBKey,
            Actual
        }

        /// <summary>
        /// The incoming prms array is replaced by a fresh split of prm. Every branch reports its
        /// outcome only through resp.
        /// </summary>
        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
            //parse paramter
            try
            {
                // For example, "1,42,TrafoCheck,*" gives USB key, transformer 42, table TrafoCheck
                // and no filter. No field can contain a comma.
                prms = prm.Split(new char[] { ',' });

                eArchiv archiv;
                int guid;
                Transformer trafo;
                string[] files;

                #region *GETTRAFOS

                if (Option.strOption == "GETTRAFOS")
                {
                    // A field that is not a number makes Convert throw, and the outer catch
                    // answers "*4 Range".
                    archiv = (eArchiv)Convert.ToInt16(prms[0].ToString());

                    TrafoProfilStructure.ProfilesRow[] rows = null;
                    switch (archiv)
                    {
                        case eArchiv.Internal:
                            rows = DataAdapterDevice.GetInstance.GetProfiles();
                            break;
                        case eArchiv.USBKey:
                            rows = DataAdapterKey.GetInstance.GetProfiles();
                            break;
                        case eArchiv.Actual:
                            // The single current profile is wrapped in an array so that the same
                            // row serializer can be used.
                            rows = new TrafoProfilStructure.ProfilesRow[] {
                                DataAdapterMeasurement.GetInstance.Profil };
                            break;
                        default:
                            resp = "*4 Range";
                            return;
                    }
                   
                    // The XML goes directly to the base stream of the last host command's serial
                    // port, while the end marker below is only placed in resp.
                    SendDataRows(rows, HostDrv.LastCmdHost.PortHost._provider.SerPort.BaseStream);
                    
                    resp = "*eof*\r\n";
                }

                #endregion

                else if (Option.strOption == "GETDATA" || Option.strOption == "DELETE")
                {
                    // GETDATA and DELETE need four fields: archive, transformer id, table name and
                    // row filter. A missing field throws an index error, which ends up as "*4
                    // Range".
                    archiv = (eArchiv)Convert.ToInt16(prms[0].ToString());
                    guid = Convert.ToInt32(prms[1]);

                    trafo = null;

                    switch (archiv)
                    {
                        case eArchiv.Internal:
                            trafo = DataAdapterDevice.GetInstance.GetTransformer(guid);
                            break;
                        case eArchiv.USBKey:
                            trafo = DataAdapterKey.GetInstance.GetTransformer(guid);
                            break;
                        case eArchiv.Actual:
                            trafo = DataAdapterMeasurement.GetInstance;
                            break;
                        default:
                            resp = "*4 Range";
                            return;
                    }

                    // DataTableCollection returns null for an unknown table name, so the Select
                    // below throws and the reply becomes "*4 Range".
                    DataTable table = trafo._structure.Tables[prms[2]];
                    // Trafo checks of archived transformers are loaded here before filtering and
                    // released again at the end of this branch. The measurement instance is left
                    // as it is.
                    if (trafo != DataAdapterMeasurement.GetInstance)
                        trafo.LoadTrafoChecks(true);

                    // Spaces in the filter expression are sent as underscores, so "Guid_=_42"
                    // becomes "Guid = 42". A lone "*" becomes an empty filter, and Select with an
                    // empty filter returns every row.
                    string filter = prms[3].Replace('_', ' ');

                    if (filter == "*")
                        filter = String.Empty;
                    
                    DataRow[] rows = table.Select(filter);

                    if (Option.strOption == "GETDATA")
                    {
                        SendDataRows(rows, HostDrv.LastCmdHost.PortHost._provider.SerPort.BaseStream);
                        
                        resp = "*eof*\r\n";
                    }
                    else if (Option.strOption == "DELETE")
                    {
                        // The table name check ensures the cast only ever applies to rows of the
                        // TrafoCheck table.
                        if (prms[2] == "TrafoCheck")
                        {
                            foreach (DataRow row in rows)
                            {
                                TrafoProfilStructure.TrafoCheckRow tc =
                                    (TrafoProfilStructure.TrafoCheckRow)row;
                                trafo.DeleteTrafoCheck(tc);
                            }
                        }
                        // Deleting from Profiles removes the whole transformer through its
                        // archive's adapter. For Actual nothing is removed, yet the reply is still
                        // "*0 ok".
                        if (prms[2] == "Profiles")
                        {
                            switch (archiv)
                            {
                                case eArchiv.Internal:
                                    DataAdapterDevice.GetInstance.DeleteTransformer(trafo, true);
                                    break;
                                case eArchiv.USBKey:
                                    DataAdapterKey.GetInstance.DeleteTransformer(trafo, true);
                                    break;
                                case eArchiv.Actual:
                                    break;
                                default:
                                    resp = "*4 Range";
                                    return;
                            }
                        }
                        // This reply is also given when the table is neither TrafoCheck nor
                        // Profiles and nothing was deleted.
                        resp = "*0 ok";
                    }

                    if (trafo != DataAdapterMeasurement.GetInstance)
                        trafo.DeLoadTrafoChecks();
                }

                #region *GETXML
                else if (Option.strOption == "GETXML")
                {
                    // GETXML needs archive, transformer id and file kind. An optional fourth field
                    // holds a timestamp.
                    if (prms.Length < 3)
                    {
                        resp = "*2 Missing Parameter";
                        return;
                    }

                    archiv = (eArchiv)Convert.ToInt16(prms[0].ToString());
                    guid = Convert.ToInt32(prms[1]);

                    switch (archiv)
                    {
                        case eArchiv.Internal:
                            trafo = DataAdapterDevice.GetInstance.GetTransformer(guid);
                            break;
                        case eArchiv.USBKey:
                            trafo = DataAdapterKey.GetInstance.GetTransformer(guid);
                            break;
                        case eArchiv.Actual:
                            trafo = DataAdapterMeasurement.GetInstance;
                            break;
                        default:
                            resp = "*4 Range";
                            return;
                    }

                    // The array starts with one slot for a single path. Directory listings replace
                    // it, and an unknown file kind leaves the slot null.
                    files = new string[1];
                    switch (prms[2])
                    {
                        case "Profiles":
                            files[0] = trafo.ProfileFilePath;
                            break;

                        case "TrafoCheck":
                            // Without a timestamp, the file list is every file in the transformer
                            // folder matching "TC_*H.xml". With a timestamp, it is the one file
                            // named for that check.
                            if (archiv == eArchiv.Actual) //inActual is only one TrafoCheck
                                files[0] = trafo.GetTrafoCheckFileSRC(null);
                            else if (prms.Length > 3)
                            {
                                DateTime tcRef =
                                    DateTime.Parse(prms[3], CultureInfo.InvariantCulture);
                                files[0] =
                                    System.IO.Path.Combine(trafo.TransformerFolder,
                                        Transformer.GetTrafoCheckFileName(tcRef));
                            }
                            else
                                files = Directory.GetFiles(trafo.TransformerFolder, "TC_*H.xml");
                            break;

                        case "TRHeader":
                            // With a timestamp, the mask from GetMeasurementMask can match several
                            // measurement files. Without one, every "TC_*M.xml" file in the folder
                            // is sent.
                            if (archiv == eArchiv.Actual) //inActual is only one TRHeader
                                files[0] = trafo.GetMeasurementFileSRC(null);
                            else if (prms.Length > 3)
                            {
                                DateTime mRef =
                                    DateTime.Parse(prms[3], CultureInfo.InvariantCulture);
                                string mask = trafo.GetMeasurementMask(mRef);
                                files =
                                    Directory.GetFiles(trafo.TransformerFolder, mask);
                            }
                            else
                                files = Directory.GetFiles(trafo.TransformerFolder, "TC_*M.xml");
                            break;
                        default:
                            break;
                    }

                    HostDrv.LastCmdHost.CopyFilesXML(files);

                    resp = "*eof*\r\n";
                }
                #endregion

                #region *GETDIR
                else if (Option.strOption == "GETDIR")
                {
                    // GETDIR needs the transformer id even for Actual, because it is parsed as a
                    // number before the archive is checked.
                    if (prms.Length < 2)
                    {
                        resp = "*2 Missing Parameter";
                        return;
                    }

                    archiv = (eArchiv)Convert.ToInt16(prms[0].ToString());
                    guid = Convert.ToInt32(prms[1]);

                    string dir;
                    switch (archiv)
                    {
                        case eArchiv.Internal:
                            dir = DataAdapterDevice.GetInstance.GetTransformer(guid).TransformerFolder;
                            break;
                        case eArchiv.USBKey:
                            dir = DataAdapterKey.GetInstance.GetTransformer(guid).TransformerFolder;
                            break;
                        case eArchiv.Actual:
                            dir = DataAdapterMeasurement.GetInstance.TransformerFolder;
                            break;
                        default:
                            resp = "*4 Range";
                            return;
                    }

                    // The listing is not recursive and holds full paths. Unlike GETDATA, the list
                    // travels inside resp, one path per line, followed by the end marker.
                    files = Directory.GetFiles(dir, "*.*");

                    string flist = StringArray.ToString(files, "\r\n");

                    resp = flist + "\r\n*eof*\r\n";
                }
                #endregion

                #region *GETXMLFILE
                else if (Option.strOption == "GETXMLFILE")
                {
                    // The single field is used as the path, so it cannot contain a comma.
                    HostDrv.LastCmdHost.CopyFilesXML(prms[0]);

                    resp = "*eof*\r\n";
                }
                #endregion

                #region *GETFILE
                else if (Option.strOption == "GETFILE")
                {
                    HostDrv.LastCmdHost.CopyFiles(prms[0]);

                    resp = "*eof*\r\n";
                }
                #endregion

                #region *LOADPROFIL
                else if (Option.strOption == "LOADPROFIL")
                {
                    // The optional second field turns on overwriting when it contains "true" in
                    // any letter case, so "0,TRUE" overwrites and "0" refuses an existing profile.
                    archiv = (eArchiv)Convert.ToInt16(prms[0].ToString());
                    bool overwrite = ((prms.Length > 1) 
                        && (prms[1].ToLower().Contains("true")));

                    DataAdapter.DataAdapter adp;
                    
                    //from source: save in temp folder
                    Transformer trafoBase;                    
                    string traloadFile = @"\profil.xml";

                    // The profile must already sit in the root folder under this name; it is
                    // uploaded by a separate transfer before this command runs.
                    if (!File.Exists(traloadFile))
                    {
                        resp = "*4 File missing, use xfer first";
                        return;
                    }
                    //what is the destination
                    if (archiv == eArchiv.Internal)
                        adp = DataAdapterDevice.GetInstance;
                    else
                        adp = DataAdapterKey.GetInstance;
                    //where is it on the destination (is it already there?)
                    trafoBase = new Transformer(@"\",false, false, true);
                    // The profile in the root folder is read only to get its Guid. Any first field
                    // other than Internal, including Actual and out-of-range values, has selected
                    // the key adapter above.
                    trafo = adp.GetTransformer(trafoBase.Profil.Guid);
                    string[] destFolder = adp.GetProfilDirectory(trafoBase.Profil.Guid);
                    // Existing folders for the same Guid either cause a refusal or, with
                    // overwrite, are all removed before the new profile is written.
                    if (destFolder.Length > 0)
                    {
                        if (overwrite)
                        {
                            //loop over all available Profiles(Folders) and remove them
                            //first remove via adapter, but not xml file
                            trafo.DeleteProfile();
                            foreach (string dir in destFolder)
                            {
                                try
                                {
                                    // Directory.Delete without the recursive flag throws on a
                                    // folder that is not empty, so the folder is cleared first.
                                    // Failures are ignored per folder so the remaining folders are
                                    // still tried.
                                    FileSystem.ClearDirectory(dir);
                                    System.IO.Directory.Delete(dir);
                                }
                                catch{}
                            }
                        }
                        else
                        {
                            resp = "*4 Profil already exists, please delete first";
                            return;
                        }
                    }

                    //create new folder to save profil to
                    string destDir = Path.Combine(adp.DataBaseFolder,
                        Transformer.GetTransformerDirectoryName(trafoBase.Profil));
                    //create
                    if (!FileSystem.CheckAndCreateTransformerFolder(destDir))
                    {
                        resp = "*4 Could not Create Directory";
                        return;
                    }

                    //save xml file
                    string destFile = Path.Combine(destDir, "profil.xml");

                    //copy local file to new path
                    FileSystem.CopyFileIfNewer(traloadFile, destFile);

                    //create Transformer from new folder
                    trafoBase = new Transformer(destDir, false, false);
                    //save Profile
                    adp.AddTransformer(trafoBase);

                    // The transformer is built from the new folder after profil.xml has been
                    // copied there, so the adapter registers the stored copy and not the upload in
                    // the root folder.
                    resp = "*0 ok";
                }
                #endregion

                else
                    resp = "*0 ok";
            }
            catch (Exception ex)
            {
                // Parse errors, missing fields, missing tables and file errors all end here and
                // give the same reply, so the host cannot tell these causes apart.
                String message = ex.Message;
                resp = "*4 Range";
            }
            catch
            {
                // Also catches exceptions that are not derived from Exception, giving them the
                // same reply.
                resp = "*4 Range";
            }

        }
    }
}
