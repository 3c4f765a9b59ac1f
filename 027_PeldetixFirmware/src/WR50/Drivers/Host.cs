/*
 * Receives text commands on two serial host ports and answers them. CreateInstance builds the
 * single instance, which opens both ports and starts a background thread that polls them. Each
 * received line goes to Execute, which splits it into a command word and comma-separated
 * parameters and answers RESETWD and XHELP itself. Other words are mapped through _Commands to a
 * Command and passed to the CommandReceived subscriber. Reply writes the data and then the status
 * line "*n text", or ends lists and files with "*eof*". The static LastCmdHost records the port of
 * the last recognised command, and HostWriteLine sends to that port.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;

using Peldetix.Firmware.WR50.Drivers.Base;

namespace Peldetix.Firmware.WR50.Drivers
{
    /// <summary>
    /// Host-Kommandos vom PC: liest die Zeilen der beiden Host-Schnittstellen (PC-COM-Port und
    /// USB-Seriell), setzt den Kommandotext in ein Command um, lässt es über CommandReceived
    /// ausführen (Main.HostCommandWork) und schreibt die Antwort zurück: Datenzeile(n), dann die
    /// Statuszeile "*n Text" (n = CommandReturn); Dateien und Listen enden mit "*eof*".
    /// </summary>
    public class Host
    {
        #region Types
        /// <summary>
        /// These values are internal only; the wire text lives in _Commands. A new command needs an
        /// enum value, a dictionary entry and handling in the CommandReceived subscriber.
        /// </summary>
        public enum Command
        {
            Start,
            StartResults,
            StartNoSave,
            StartDemag,
            GetDemag,
            Stop,
            AutoStopResults,
            Store,
            SetTimer,
            GetTimer,
            SetRange,
            GetRange,
            GetStatus0,
            GetStatus1,
            GetStatus2,
            GetResultsFull,
            GetResultsFullWD,
            GetStatusS,
            GetStatusSF,
            GetStatusI,
            GetQuality,
            GetVersion,
            SetTempCorr,
            GetTempCorr,
            MsgBox,
            SetWatchdog,
            SetMode,
            GetMode,
            Database,
            DBProfile,
            SelectGUID,
            Reboot,
            UnzipFirmwareUpdate,
            GetCFPlatform,
            SetTime,
            GetTime,
            GetLicense,
            GetChannels,
            SetLengthCorr,
            GetLengthCorr,
            SetRemote,
            GetRemote,
            SetLocal,
            SetCaption,
            GetCaption,
            SetChannel,
            GetChannel,
            SetMux,
            SetMux1,
            GetMux,
            GetMuxInputs,
            qNewData,
            qNewDataClr,
        }

        /// <summary>
        /// Statuscodes der Antwortzeile "*n"; EOF, FileCopy und FileCopyXML schicken erst die
        /// Daten (Zeilen, Datei) und dann "*eof*".
        /// </summary>
        public enum CommandReturn
        {
            /// <summary>
            /// The numbers are sent verbatim after "*" in the status line. Changing a value changes
            /// what the PC receives.
            /// </summary>
            Ok = 1,
            Unknown = 2,
            Range = 3,
            Failed = 4,
            MissingParameter = 5,
            TooManyParameter = 6,
            RangeInvalidMeas = 7,
            InvalidLicense = 9,
            EOF = 100,
            FileCopy = 101,
            FileCopyXML = 102,
        }

        /// <summary>
        /// The handler receives the port the command came on, the command, and its trimmed
        /// parameters. It returns the status and fills strResult with the data to send, which Reply
        /// interprets according to that status.
        /// </summary>
        public delegate CommandReturn CommandReceivedDelegate(Host2 host, Command cmd, string[] prms, out string strResult);
        #endregion

        #region Statics
        /// <summary>
        /// This line terminates every EOF, FileCopy and FileCopyXML reply.
        /// </summary>
        private const string END_OF_LIST = "*eof*";

        /// <summary>
        /// Kommandotext (Großschreibung) zu Command; die Texte schickt der PC (Peldetix.Device.WRxx,
        /// T-Base Lite, Toolbox).
        /// </summary>
        private static readonly Dictionary<string, Command> _Commands = new Dictionary<string, Command>()
        {
            { "CSTART", Command.Start },
            { "CSTARTRES", Command.StartResults },
            { "CSTARTNOS", Command.StartNoSave },
            { "CDEMAG", Command.StartDemag },
            { "?DEMAG", Command.GetDemag },
            { "CSTOP", Command.Stop },
            { "CSTOPRES", Command.AutoStopResults },
            { "CSTORE", Command.Store },
            { "TIMER", Command.SetTimer },
            { "?TIMER", Command.GetTimer },
            { "SETIR", Command.SetRange },
            { "?SETIR", Command.GetRange },
            { "?GRES0", Command.GetStatus0 },
            { "?GRES1", Command.GetStatus1 },
            { "?GRES2", Command.GetStatus2 },
            { "?GRESALL", Command.GetResultsFull },
            { "?GRESALLWD", Command.GetResultsFullWD },
            { "?GRESS", Command.GetStatusS },
            { "?GRESSF", Command.GetStatusSF },
            { "?GRESI", Command.GetStatusI },
            { "?GQUALITY", Command.GetQuality },
            { "?SIVER", Command.GetVersion },
            { "SETTC", Command.SetTempCorr },
            { "?SETTC", Command.GetTempCorr },
            { "MSGBOX", Command.MsgBox },
            { "SETWD", Command.SetWatchdog },
            { "SETMODE", Command.SetMode },
            { "?SETMODE", Command.GetMode },
            { "DB", Command.Database },
            { "DATAEXCHANGE", Command.DBProfile },
            { "SELECT", Command.SelectGUID },
            { "REBOOT", Command.Reboot },
            { "UNZIPFU", Command.UnzipFirmwareUpdate },
            { "GETCFPLATFORM", Command.GetCFPlatform },
            { "TIME", Command.SetTime },
            { "?TIME", Command.GetTime },
            { "GETLICENSE", Command.GetLicense },
            { "?CHANNELS", Command.GetChannels },
            { "SETLENCORR", Command.SetLengthCorr },
            { "?SETLENCORR", Command.GetLengthCorr },
            { "SETREMOTE", Command.SetRemote },
            { "?SETREMOTE", Command.GetRemote },
            { "SETLOCAL", Command.SetLocal },
            { "SETCAPTION", Command.SetCaption },
            { "?SETCAPTION", Command.GetCaption },
            { "SETCH", Command.SetChannel },
            { "?SETCH", Command.GetChannel },
            { "SETMUX", Command.SetMux },
            { "SETMUX1", Command.SetMux1 },
            { "?SETMUX", Command.GetMux },
            { "?MUX", Command.GetMuxInputs },
            { "??NEWDATA", Command.qNewData },
            { "??NEWDATACLR", Command.qNewDataClr },
        };

        /// <summary>
        /// The single instance is created lazily by CreateInstance.
        /// </summary>
        private static Host _this = null;
        /// <summary>
        /// This lock object makes sure concurrent CreateInstance calls construct only one Host, and
        /// so start only one polling thread.
        /// </summary>
        private static readonly object mutex = new object();

        /// <summary>Die Ergebnisse jeder neuen Messung gehen an LastCmdHost (CSTARTRES).</summary>
        public static bool SendResults = false;

        /// <summary>Die Schnittstelle, über die das letzte Kommando kam.</summary>
        public static Host2 LastCmdHost = null;
        #endregion

        /// <summary>
        /// Without a subscriber, every recognised command is answered "*4 Fail".
        /// </summary>
        public event CommandReceivedDelegate CommandReceived;

        private readonly Host2 _Host1;
        private readonly Host2 _Host2;
        private Thread _thdHost;

        /// <summary>PC-Schnittstelle (COM-Port des PCs).</summary>
        public Host2 Host1 { get { return _Host1; } }
        /// <summary>USB-Seriell-Schnittstelle.</summary>
        public Host2 Host2 { get { return _Host2; } }

        private Host()
        {
            // Both ports are fixed at construction from the configuration. The PC port also
            // receives a configuration flag; the USB port always receives false.
            Config cfg = Config.GetInstance;
            _Host1 = new Host2(cfg.ComPortPC, cfg.bDranoniaMR50);
            _Host2 = new Host2(cfg.ComPortUSB, false);
            // The PC port is the default target, so HostWriteLine has somewhere to write before
            // any command arrives.
            LastCmdHost = _Host1;

            _thdHost = new Thread(HostThread);
            _thdHost.Name = "Host()";
            // As a background thread, the endless loop does not keep the process alive at
            // shutdown.
            _thdHost.IsBackground = true;
            _thdHost.Start();
        }

        public static Host CreateInstance()
        {
            lock (mutex)
            {
                // The check runs inside the lock, so a second caller gets the instance the first
                // one built.
                if (_this == null)
                    _this = new Host();
            }
            return _this;
        }

        /// <summary>
        /// Schreibt eine Zeile an die Schnittstelle des letzten Kommandos.
        /// </summary>
        public static void HostWriteLine(string Line)
        {
            // LastCmdHost is null only before the first Host is constructed. Until then, lines are
            // silently dropped.
            if (LastCmdHost != null)
                LastCmdHost.WriteLine(Line);
        }

        /// <summary>
        /// Each pass handles at most one line per port, in order: PC port first, then USB. The
        /// thread sleeps 20 ms only when neither port had a waiting line, so a busy port is drained
        /// without delay.
        /// </summary>
        private void HostThread()
        {
            while (true)
            {
                bool idle = true;
                foreach (Host2 h in new Host2[] { _Host1, _Host2 })
                {
                    // Der Empfangsthread des Providers sammelt ganze Zeilen: InBufferCount zählt sie
                    if (h != null && h.IsPortOpen() && h.PortHost.InBufferCount > 0)
                    {
                        idle = false;
                        string line = h.PortHost.ReadLineLF(200);
                        try
                        {
                            // Exceptions are caught per line, so the thread keeps running. The
                            // sender gets "*4 Fail" followed by the exception message.
                            Execute(h, line);
                        }
                        catch (Exception ex)
                        {
                            h.WriteLine(StatusLine(CommandReturn.Failed) + " " + ex.Message);
                        }
                    }
                }
                if (idle) Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Zerlegt die Zeile in Kommandowort und Parameter ("SETCH 1, True": Wort bis zum ersten
        /// Leerzeichen, Parameter durch Komma getrennt) und beantwortet sie.
        /// </summary>
        public void Execute(Host2 host, string line)
        {
            // Null and blank lines are ignored and get no reply at all.
            if (line == null) return;
            line = line.Trim('\r', '\n', ' ', '\0');
            if (line.Length == 0) return;

            string word = line;
            string rest = string.Empty;
            // After the trim, a space can never be at index 0, so blank > 0 means there are
            // parameters. For example, "SETCH 1, True" gives word "SETCH" and rest "1, True".
            int blank = line.IndexOf(' ');
            if (blank > 0)
            {
                word = line.Substring(0, blank);
                rest = line.Substring(blank + 1).Trim();
            }

            // Matching ignores case, so "setch" selects the same command as "SETCH".
            string upper = word.ToUpperInvariant();
            // Zwei Kommandos des PCs beantwortet der Treiber selbst: RESETWD (Lebenszeichen des PCs,
            // hält den mit SETWD gestellten Watchdog auf) und XHELP (Liste der Kommandos).
            if (upper == "RESETWD")
            {
                Main m = Main.GetInstance();
                if (m != null) m.HostWatchdog.Reset();
                // RESETWD also moves the reply target to this port.
                LastCmdHost = host;
                Reply(host, CommandReturn.Ok, string.Empty);
                return;
            }
            if (upper == "XHELP")
            {
                // The help list is the dictionary keys plus the two built-in words. It is sent as
                // an EOF reply, so it ends with "*eof*" and has no "*1" status.
                List<string> names = new List<string>(_Commands.Keys);
                names.Add("RESETWD");
                names.Add("XHELP");
                LastCmdHost = host;
                Reply(host, CommandReturn.EOF, string.Join("\r\n", names.ToArray()));
                return;
            }

            Command cmd;
            // An unknown word is answered "*2 Syntax error" and does not change LastCmdHost.
            if (!_Commands.TryGetValue(upper, out cmd))
            {
                Reply(host, CommandReturn.Unknown, string.Empty);
                return;
            }

            // An empty rest gives zero parameters rather than one empty string. "1, True" gives
            // ["1", "True"], while "1,,2" keeps an empty middle entry.
            string[] prms = rest.Length == 0 ? new string[0] : rest.Split(',');
            for (int i = 0; i < prms.Length; i++) prms[i] = prms[i].Trim();

            // LastCmdHost is set before the handler runs, so anything the handler sends through
            // HostWriteLine reaches this port.
            LastCmdHost = host;
            string strResult = string.Empty;
            CommandReturn ret = CommandReturn.Failed;
            // The event is copied to a local before the null check, so an unsubscribe between the
            // check and the call cannot leave a null delegate.
            CommandReceivedDelegate dlg = CommandReceived;
            if (dlg != null)
                ret = dlg(host, cmd, prms, out strResult);

            Reply(host, ret, strResult);
        }

        /// <summary>
        /// Statuszeile mit den Texten, die der PC kennt (Peldetix.Device.Driver.WRxx.WRxxResponse).
        /// </summary>
        public static string StatusLine(CommandReturn ret)
        {
            // These fixed texts are what the PC side expects. Any unlisted value falls to the
            // default and prints its number and enum name, for example "*100 EOF".
            switch (ret)
            {
                case CommandReturn.Ok: return "*1 Ok";
                case CommandReturn.Unknown: return "*2 Syntax error";
                case CommandReturn.Range: return "*3 Out of range";
                case CommandReturn.Failed: return "*4 Fail";
                case CommandReturn.MissingParameter: return "*5 Missing parameter";
                case CommandReturn.TooManyParameter: return "*6 Too many parameter";
                case CommandReturn.RangeInvalidMeas: return "*7 Out of Range meas";
                case CommandReturn.InvalidLicense: return "*9 Invalid Licencse";
                default: return string.Format("*{0} {1}", (int)ret, ret);
            }
        }

        private static void Reply(Host2 host, CommandReturn ret, string strResult)
        {
            switch (ret)
            {
                // The result text, which may hold several CRLF-separated lines, is followed by
                // "*eof*" with no status line.
                case CommandReturn.EOF:
                    if (!string.IsNullOrEmpty(strResult)) host.WriteLine(strResult);
                    host.WriteLine(END_OF_LIST);
                    return;

                case CommandReturn.FileCopy:
                case CommandReturn.FileCopyXML:
                    // strResult is a ';'-separated list of paths. Empty entries and nonexistent
                    // files are skipped without notice. Each file is read as UTF-8 and its empty
                    // lines are not sent. "*eof*" follows even when nothing was sent.
                    foreach (string file in (strResult ?? string.Empty).Split(';'))
                    {
                        if (file.Length > 0 && File.Exists(file))
                        {
                            using (StreamReader sr = new StreamReader(file, Encoding.UTF8))
                            {
                                string l;
                                while ((l = sr.ReadLine()) != null)
                                    if (l.Length > 0) host.WriteLine(l);
                            }
                        }
                    }
                    host.WriteLine(END_OF_LIST);
                    return;

                case CommandReturn.Ok:
                    // Eine fertige Statuszeile ("*4 ...") geht allein hinaus
                    if (!string.IsNullOrEmpty(strResult) && strResult.StartsWith("*"))
                    {
                        host.WriteLine(strResult);
                        return;
                    }
                    if (!string.IsNullOrEmpty(strResult)) host.WriteLine(strResult);
                    host.WriteLine(StatusLine(ret));
                    return;

                default:
                    // Every other status sends the optional data line first and then the matching
                    // status line.
                    if (!string.IsNullOrEmpty(strResult)) host.WriteLine(strResult);
                    host.WriteLine(StatusLine(ret));
                    return;
            }
        }
    }
}
