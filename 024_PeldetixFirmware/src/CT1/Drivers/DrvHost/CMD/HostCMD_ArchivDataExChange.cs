/*
 * Serves the DATAEXCHANGE host command, which lets a host read measurement archives over the
 * serial link. Transformer profiles and check tables are serialised to XML straight onto the
 * serial port stream, archive files are listed or copied, rows can be deleted, and a profile file
 * already in the root folder can be imported. Execute parses the comma-separated parameter string
 * and resolves the archive with SearchAdapter or SearchTransformer. It answers "*eof*" after
 * streamed data, "*0 ok" after changes, or a "*4"/"*5" error text, and any exception becomes "*4
 * Range".
 */
using System;
using System.Text;
using System.Data;
using Peldetix.DataAdapter;
using Peldetix.DataAdapter.Misc;
using Peldetix.Firmware.CT1.DataAdapters;
using Peldetix.Firmware.DataAdapters;
using System.Xml;
using System.IO;
using System.Globalization;

namespace Peldetix.Firmware.CT1.Drivers.DrvHost.CMD
{
    internal class HostCMD_ArchivDataExChange : HostCMD
    {
        internal HostCMD_ArchivDataExChange()
            : base("DATAEXCHANGE", "Data Exchange", false,
            new HostCMD.HOption("GETTRAFOS", true),
            new HostCMD.HOption("GETDATA", true),
            new HostCMD.HOption("DELETE", true),
            new HostCMD.HOption("GETDIR", true),
            new HostCMD.HOption("GETXMLFILE", true),
            new HostCMD.HOption("GETFILE", true),
            new HostCMD.HOption("GETXML", true),
            new HostCMD.HOption("LOADPROFIL", true)
            )
        {
        }

        /// <summary>
        /// Archive selector sent as the first parameter and parsed from an Int16: 0 and 1 pick the
        /// internal or USB key data adapter, and 2 picks the transformer currently being measured.
        /// Numbers outside these reach the default branches, which throw and end as "*4 Range".
        /// </summary>
        protected enum eArchiv
        {
            Internal = 0,
            USBKey = 1,
            Actual = 2
        }

        /// <summary>
        /// Writes the rows as one UTF-8 XML document with a "Structure" root and one child per row,
        /// with a CRLF after each row and after the document. The writer is flushed but not closed,
        /// because closing an XmlTextWriter also closes the stream it wraps, which Execute passes
        /// as the serial port stream.
        /// </summary>
        protected static void SendDataRows(DataRow[] Rows, Stream stream)
        {
            XmlTextWriter xtw = new XmlTextWriter(stream, System.Text.Encoding.UTF8);
            xtw.WriteStartDocument();
            xtw.WriteStartElement("Structure");

            foreach (DataRow item in Rows)
            {
                SendDataRow(item, xtw);
                xtw.WriteString("\r\n");
            }

            xtw.WriteEndElement();
            xtw.WriteEndDocument();
            xtw.WriteString("\r\n");
            xtw.Flush();
            xtw = null;
        }

        /// <summary>
        /// Produces the same XML as text by writing it into a memory stream. The stream is rewound
        /// before reading because writing leaves the position at the end, and ReadToEnd would
        /// otherwise return nothing.
        /// </summary>
        protected static void SendDataRows(DataRow[] Rows, ref string data)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {

                SendDataRows(Rows, memoryStream);
                memoryStream.Position = 0;
                using (TextReader reader = new StreamReader(memoryStream, System.Text.Encoding.UTF8))
                {
                    data = reader.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// Emits the row as an element named after its table, with one child element per column
        /// holding the value as text; for example a "Profiles" row with Guid 5 becomes
        /// &lt;Profiles&gt;&lt;Guid&gt;5&lt;/Guid&gt;...&lt;/Profiles&gt;.
        /// </summary>
        protected static void SendDataRow(DataRow Row, XmlTextWriter xtw)
        {
            xtw.WriteStartElement(Row.Table.TableName);
            foreach (DataColumn column in Row.Table.Columns)
            {
                xtw.WriteStartElement(column.ColumnName);
                try
                {
                    // DateTime values are formatted with the invariant culture so their text does
                    // not depend on the device culture. DBNull becomes an empty element through
                    // ToString, and an exception leaves the element empty instead of aborting the
                    // document.
                    if (Row[column].GetType() == typeof(DateTime))
                    {
                        DateTime d = (DateTime)Row[column];
                        xtw.WriteString(d.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        xtw.WriteString(Row[column].ToString());
                    }
                }
                catch
                {
                }
                xtw.WriteEndElement();
            }
            xtw.WriteEndElement();
        }

        /// <summary>
        /// Parameters arrive in prm as one comma-separated string and are split here, replacing the
        /// prms passed in. Each handled option returns, and an option none of the checks matches
        /// falls through to "*0 ok". Missing parameters, number format errors and failed lookups
        /// all throw and are reported as "*4 Range" by the catch blocks.
        /// </summary>
        internal override void Execute(HostCMD.SubCommand SubCommand,
                             HostCMD.HOption Option,
                             string[] prms, string prm, ref string resp)
        {
            try 
            {
                prms = prm.Split(',');

                if (Option.strOption == "GETTRAFOS")
                {
                    eArchiv Archiv = (eArchiv)System.Convert.ToInt16(prms[0].ToString());
                    TrafoProfilStructure.ProfilesRow[] datarows = null;
                    switch (Archiv)
                    {
                        case eArchiv.Internal:
                        case eArchiv.USBKey:
                        // Any archive number other than Actual uses that archive's adapter, and
                        // SearchAdapter throws for values other than Internal and USBKey.
                        default:
                            {
                                DataAdapterFast DA = SearchAdapter(Archiv);
                                datarows = DA.GetProfiles();
                                break;
                            }
                        // The live measurement has only its currently loaded profile, which is
                        // sent as a one-row result.
                        case eArchiv.Actual:
                            {
                                datarows = new TrafoProfilStructure.ProfilesRow[] { DataAdapterMeasurement.GetInstance.Profil };
                                break;
                            }
                    }
                    // The XML goes straight onto the serial port stream ahead of the response, so
                    // resp carries only the end marker.
                    SendDataRows(datarows, HostDrv.LastCmdHost.PortHost._provider.SerPort.BaseStream);
                    resp = "*eof*\r\n";
                    return;
                }

                if (Option.strOption == "GETDATA" || Option.strOption == "DELETE")
                { 
                    eArchiv Archiv = (eArchiv)System.Convert.ToInt16(prms[0].ToString());
                    int Guid = System.Convert.ToInt32(prms[1]);
                    Transformer TRAFO = null;
                    TRAFO = SearchTransformer(Archiv, Guid);

                    // prms[2] names a table of the transformer's data set; an unknown name gives
                    // null here, and the Select below then throws and the reply is "*4 Range".
                    DataTable dt = TRAFO._structure.Tables[prms[2]];
                    if (TRAFO != DataAdapterMeasurement.GetInstance)
                    {
                        // For an archived transformer the check rows are loaded before selecting
                        // and unloaded again at the end; the live measurement object is neither
                        // loaded nor unloaded.
                        TRAFO.LoadTrafoChecks(true);
                    }

                    // The host writes spaces in the filter as underscores, which are turned back
                    // here, so "Guid_=_5" becomes "Guid = 5". A "*" means no filter, and
                    // DataTable.Select with an empty expression returns every row.
                    string filter = prms[3].Replace('_', ' ');
                    if (filter == "*")
                        filter = string.Empty;
                    DataRow[] rows = dt.Select(filter);

                    if (Option.strOption == "GETDATA")
                    {
                        SendDataRows(rows, HostDrv.LastCmdHost.PortHost._provider.SerPort.BaseStream); 
                        resp = "*eof*\r\n";
                    }
                    else //Delete
                    {
                        // Only the TrafoCheck and Profiles tables have a delete path; check rows
                        // are removed one by one through the transformer.
                        if (prms[2] == "TrafoCheck")
                        {
                            foreach (DataRow row in rows)
                            {
                                TrafoProfilStructure.TrafoCheckRow TRow = (TrafoProfilStructure.TrafoCheckRow)row;
                                TRAFO.DeleteTrafoCheck(TRow);
                            }
                        }
                        // Deleting a profile removes the whole transformer from its archive
                        // adapter, looked up again by the profile's Guid; with the Actual archive
                        // SearchAdapter throws and the reply is "*4 Range".
                        if (prms[2] == "Profiles")
                        {  
                            DataAdapterFast dafa = SearchAdapter(Archiv);
                            dafa.DeleteTransformer(dafa.GetTransformer(TRAFO.Profil.Guid), true);
                        }
                        resp = "*0 ok";
                    }
                    if (TRAFO != DataAdapterMeasurement.GetInstance)
                    {
                        TRAFO.DeLoadTrafoChecks();
                    }
                    return;
                }

                /// Parameter Guid, TableName
                if (Option.strOption == "GETXML")
                {
                    // Expects archive, Guid and table name, plus an optional date in prms[3],
                    // parsed with the invariant culture, that narrows the result to one check or
                    // measurement.
                    if (prms.Length < 3)
                    {
                        resp = "*5 Missing Parameter";
                        return;
                    }

                    eArchiv Archiv = (eArchiv)System.Convert.ToInt16(prms[0].ToString());
                    int Guid = System.Convert.ToInt32(prms[1]);
                    Transformer TRAFO = SearchTransformer(Archiv, Guid);
                    // Holds one path by default; the TrafoCheck and CTHeader branches without a
                    // date replace it with every matching file in the transformer folder.
                    string[] files = new string[1];
                    switch (prms[2])
                    {
                        case "Profiles":
                            {
                                files[0] = TRAFO.ProfileFilePath;
                                break;
                            }
                        case "TrafoCheck":
                            {
                                // For the live measurement the current source file is used, and
                                // any date parameter is ignored.
                                if (Archiv == eArchiv.Actual)
                                {
                                    files[0] = TRAFO.GetTrafoCheckFileSRC(null);
                                }
                                else
                                {
                                    if (prms.Length > 3)
                                    {
                                        DateTime dt = DateTime.Parse(prms[3], System.Globalization.CultureInfo.InvariantCulture);
                                        files[0] = Path.Combine(TRAFO.TransformerFolder,
                                                                Transformer.GetTrafoCheckFileName(dt));
                                    }
                                    else
                                    {
                                        files = Directory.GetFiles(TRAFO.TransformerFolder, "TC_*H.xml");
                                    }
                                }
                                break;
                            }
                        case "CTHeader":
                            {
                                if (Archiv == eArchiv.Actual)
                                {
                                    files[0] = TRAFO.GetMeasurementFileSRC(null);
                                }
                                else
                                {
                                    if (prms.Length > 3)
                                    {
                                        DateTime dt = DateTime.Parse(prms[3], System.Globalization.CultureInfo.InvariantCulture);
                                        string Mask = TRAFO.GetMeasurementMask(dt);
                                        // A measurement date yields a file mask, which may match
                                        // several files.
                                        files = Directory.GetFiles(TRAFO.TransformerFolder, Mask);
                                    }
                                    else
                                    {
                                        files = Directory.GetFiles(TRAFO.TransformerFolder, "TC_*M.xml");
                                    }
                                }
                                break;
                            }
                    }
                    // CopyFilesXML sends the selected files to the host that issued the last
                    // command; the response then only ends the transfer.
                    HostDrv.LastCmdHost.CopyFilesXML(files);
                    resp = "*eof*\r\n";
                    return;
                }

                /// Parameter Guid
                if (Option.strOption == "GETDIR")
                {
                    if (prms.Length < 2)
                    {
                        resp = "*5 Missing Parameter";
                        return;
                    }

                    eArchiv Archiv = (eArchiv)System.Convert.ToInt16(prms[0].ToString());
                    int Guid = System.Convert.ToInt32(prms[1]);
                    Transformer TRAFO = SearchTransformer(Archiv, Guid);
                    string Folder = TRAFO.TransformerFolder;
                    // Lists every file in the transformer folder, one path per line, followed by
                    // the end marker.
                    string[] dirs = Directory.GetFiles(Folder, "*.*");
                    string dirsDT = StringArray.ToString(dirs, "\r\n");
                    resp = dirsDT + "\r\n*eof*\r\n";
                    return;
                }
                /// Parameter FilePath
                if (Option.strOption == "GETXMLFILE")
                {
                    // prms[0] is a file path on the device; GETXMLFILE and GETFILE differ only in
                    // whether CopyFilesXML or CopyFiles sends it.
                    HostDrv.LastCmdHost.CopyFilesXML(prms[0]);
                    resp = "*eof*\r\n";
                    return;
                }
                /// Parameter FilePath
                if (Option.strOption == "GETFILE")
                {
                    HostDrv.LastCmdHost.CopyFiles(prms[0]);
                    resp = "*eof*\r\n";
                    return;
                }
                // Parameter Archive (USB)
                if (Option.strOption == "LOADPROFIL")
                {
                    eArchiv Archiv = (eArchiv)System.Convert.ToInt16(prms[0].ToString());
                    // The optional second parameter turns overwrite on when it contains "true" in
                    // any letter case, such as "True" or "TRUE".
                    bool overwrite = prms.Length > 1 && prms[1].ToLower().Contains("true");

                    // The profile must already sit in the root folder as profil.xml, placed there
                    // by a separate transfer, as the error text says.
                    string file = @"\profil.xml";
                    if (File.Exists(file) == false)
                    {
                        resp = "*4 File missing, use xfer first";
                        return;
                    }
                    DataAdapterFast DA = SearchAdapter(Archiv);
                    // Builds a Transformer on the root folder to read the uploaded profile's Guid,
                    // which decides whether the archive already holds this transformer.
                    Transformer trafo = new Transformer(@"\", false, false, true);
                    DA.GetTransformer(trafo.Profil.Guid);
                    string[] dirs = DA.GetProfilDirectory(trafo.Profil.Guid);

                    if (dirs.Length > 0)
                    {
                        // Existing directories for that Guid are emptied and removed only when
                        // overwrite was requested; a directory that fails to clear or delete is
                        // passed over without an error reply.
                        if (overwrite)
                        {
                            foreach (string d in dirs)
                            {
                                try
                                {
                                    Peldetix.Library.CE.FileSystem.ClearDirectory(d);
                                    Directory.Delete(d);
                                }
                                catch { }
                            }
                        }
                        else
                        {
                            resp = "*4 Profil already exists, please delete first";
                            return;
                        }
                    }

                    // The new folder lies under the adapter's database folder, with a name derived
                    // from the profile. The file is copied there as profil.xml and then registered
                    // with the adapter.
                    string dir = Path.Combine(DA.DataBaseFolder, Transformer.GetTransformerDirectoryName(trafo.Profil));
                    if (!Peldetix.Library.CE.FileSystem.CheckAndCreateTransformerFolder(dir))
                    {
                        resp = "*4 Could not Create Directory";
                        return;
                    }
                    string destName = Path.Combine(dir, "profil.xml");
                    Peldetix.Library.CE.FileSystem.CopyFileIfNewer(file, destName);
                    DA.AddTransformer(destName);
                    resp = "*0 ok";
                    return;
                }

                // Reached only by an option that none of the checks above handles.
                resp = "*0 ok";
            }
            catch (Exception ex) 
            {
                string msg = ex.Message;
                // The exception text is not sent; every failure gives the same reply.
                resp = "*4 Range";
            }
            catch
            {
                resp = "*4 Range";
            }
        }

        /// <summary>
        /// Maps an archive to its data adapter singleton. Only Internal and USBKey have one, so
        /// Actual and unknown values throw.
        /// </summary>
        private DataAdapterFast SearchAdapter(eArchiv Arch)
        {
            DataAdapterFast DA = null;
            switch (Arch)
            {
                case eArchiv.Internal:
                    DA = DataAdapterDeviceFast.GetInstance;
                    break;
                case eArchiv.USBKey:
                    DA = DataAdapterKeyFast.GetInstance;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("*4 Range");

            }
            return DA;
        }

        /// <summary>
        /// Loads the transformer with the given Guid from the internal or USB key archive, or
        /// returns the live measurement object for Actual, in which case the Guid is ignored.
        /// </summary>
        private Transformer SearchTransformer(eArchiv Arch, int Guid)
        {
            Transformer TRAFO = null;
            switch (Arch)
            {
                case eArchiv.Internal:
                    TRAFO = DataAdapterDeviceFast.GetInstance.GetTransformer(Guid).LoadTransformer(false);
                    break;
                case eArchiv.USBKey:
                    TRAFO = DataAdapterKeyFast.GetInstance.GetTransformer(Guid).LoadTransformer(false);
                    break;
                case eArchiv.Actual:
                    TRAFO = DataAdapterMeasurement.GetInstance;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("*4 Range");

            }
            return TRAFO;
        }
    }
}
