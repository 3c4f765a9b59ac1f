using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using DeviceDriver.Tests.Sim;
using Peldetix.DataAdapter;

namespace ToolboxLite.Tests.Sim
{
    /// <summary>
    /// A TR Mark III with stored data, as T-Base Lite meets it over USB: the host protocol of the
    /// firmware (026 HostDrv) for connect, licence, the new-data flag and the data exchange
    /// commands. Its archive is one profile with one trafo check and one TR measurement; the
    /// GETXML answers are the archive files as the firmware writes them (XMLParser) and sends them
    /// (Host.CopyFilesXML: line by line, indentation stripped), each followed by "*eof*".
    /// </summary>
    internal sealed class TrMark3LiteInstrument : Instrument
    {
        public const string PRODUCT = "TR-Mark III,4711";
        public const int GUID = 1661441836;
        public static readonly DateTime CheckId = new DateTime(2022, 8, 25, 16, 9, 17);
        public static readonly DateTime HeaderId = new DateTime(2022, 8, 25, 16, 12, 40);

        private readonly TrafoProfilStructure archive;

        public TrMark3LiteInstrument()
        {
            archive = Archive();
        }

        public string License { get; set; } = "0:Firmware:FULL,1:Remote Toolbox:FULL";

        /// <summary>
        /// The new-data flag, set when a measurement ends; ??NEWDATACLR clears it.
        /// </summary>
        public bool NewData { get; set; }

        public LibUsbDotNet.LibUsb.LibUsbDevice Plug()
        {
            return PlugUsb(5840, 1447, PRODUCT, "4711");
        }

        /// <summary>
        /// The sample archive: profile "T1" (guid 1661441836), one trafo check and one TR header
        /// with three phase results.
        /// </summary>
        public static TrafoProfilStructure Archive()
        {
            var ds = new TrafoProfilStructure();
            var p = ds.Profiles.NewProfilesRow();
            p.Name = "T1";
            p.Guid = GUID;
            p.AddInfoTrafoType = "ONAN";
            ds.Profiles.AddProfilesRow(p);
            var hv = ds.WindingSystem.AddWindingSystemRow(p, "YN", 1, 234.5f, "", 75f, "", "");
            var lv = ds.WindingSystem.AddWindingSystemRow(p, "yn", 2, 234.5f, "", 75f, "", "");
            var hvTap = ds.SetupTaps.AddSetupTapsRow(hv, "1", 10000f, float.NaN, float.NaN);
            var lvTap = ds.SetupTaps.AddSetupTapsRow(lv, "1", 1000f, float.NaN, float.NaN);
            var vg = ds.VectorGroups.AddVectorGroupsRow(hv, lv, "0", 1, "8V", 10f, p, "YNyn0");
            var check = ds.TrafoCheck.AddTrafoCheckRow(CheckId, p, CheckId, "40", "20", "Anna", "Muster", "");
            var header = ds.TRHeader.AddTRHeaderRow(HeaderId, check, HeaderId, "TR III", "4711", "8V", "");
            foreach (char phase in "ABC")
            {
                ds.TRResults.AddTRResultsRow(header, vg, hvTap, lvTap, phase, "8V", 2.5f, 0.05f, 10.012f, "", "10.012", "2.5", "0.05", 8f);
            }

            return ds;
        }

        protected override void Answer(string c)
        {
            string cmd = c.ToUpperInvariant();
            string[] field = c.Split(',');
            if (cmd == "GV 2")
            {
                Reply("TRMk3,3127,4711");
            }
            else if (cmd == "GETLICENSE")
            {
                Reply(License);
            }
            else if (cmd == "XPARAGET OPT250V")
            {
                Reply("False");
            }
            else if (cmd == "??NEWDATA" || cmd == "??NEWDATACLR")
            {
                // As the firmware: flag, profile guid and check id (invariant culture); CLR answers
                // the state it then clears.
                Reply(NewData
                    ? $"??NEWDATA,1,{GUID},{CheckId.ToString(System.Globalization.CultureInfo.InvariantCulture)}"
                    : $"??NEWDATA,0,0,{DateTime.MinValue.ToString(System.Globalization.CultureInfo.InvariantCulture)}");
                if (cmd == "??NEWDATACLR")
                {
                    NewData = false;
                }
            }
            else if (cmd == "DATAEXCHANGEGETTRAFOS 0")
            {
                Reply($"<?xml version=\"1.0\" encoding=\"utf-8\"?><Structure><Profiles><Name>T1</Name><Guid>{GUID}</Guid></Profiles>", "</Structure>", "*eof*");
            }
            else if (cmd.StartsWith("DATAEXCHANGEGETXML,", StringComparison.Ordinal) && field.Length > 3)
            {
                // 0 = archive, 2 = the current measurement (the same data here)
                Reply(File(field[3]).Concat(new[] { "*eof*" }).ToArray());
            }
            else if (cmd.StartsWith("DATAEXCHANGEGETDIR,0,", StringComparison.Ordinal))
            {
                string folder = $"\\Storage\\Profiles\\{GUID}\\";
                Reply(folder + "Profil.xml", folder + Transformer.GetTrafoCheckFileName(CheckId),
                    folder + Transformer.GetMeasurementFileName(CheckId, HeaderId), "*eof*");
            }
            else if (cmd == "STOP" || cmd == "RM" || cmd == "SL" || cmd.StartsWith("DATAEXCHANGEDELETE ", StringComparison.Ordinal)
                || cmd == "GETEMERG")
            {
                Reply("*0 ok");
            }
            else
            {
                Reply("*1 unkn");
            }
        }

        /// <summary>
        /// The archive file holding the table: Profil.xml, the trafo check file (TC_..H.xml) or the
        /// measurement file (TC_..M.xml).
        /// </summary>
        private IEnumerable<string> File(string table)
        {
            DataRow profile = archive.Profiles[0];
            switch (table)
            {
                case "Profiles":
                    return Write(new[] { "Profiles", "WindingSystem", "SetupTaps", "VectorGroups", "VGRelaisConfs" }, profile);
                case "TrafoCheck":
                    return Write(new[] { "TrafoCheck" }, profile);
                default:
                    return Write(new[] { "TRHeader", "TRResults" }, archive.TrafoCheck[0]);
            }
        }

        private static IEnumerable<string> Write(string[] tables, DataRow row)
        {
            using (var stream = new MemoryStream())
            {
                var writer = new XmlTextWriter(stream, new UTF8Encoding(false));
                XMLParser.WriteXML(writer, tables, row);
                writer.Flush();
                return Encoding.UTF8.GetString(stream.ToArray())
                    .Split(new[] { "\r\n", "\n" }, StringSplitOptions.None)
                    .Select(l => l.TrimStart())
                    .ToList();
            }
        }
    }
}
