/*
 * Host command layer: each HostCMD subclass holds one or more SubCommand entries (a command code,
 * a description, the allowed HOption values and an optional form) and answers one request through
 * Execute. The non-virtual Execute first switches to remote mode when ForceRemote is set and
 * splits the raw parameter string with SplitParams. It then runs the virtual Execute either
 * directly or on the SubCommand form's thread. SetRemote_Invoke moves the shared static
 * RemoteCurrent between local and remote modes by releasing or taking the user lockout, or by
 * rebooting. Static tables map numeric ids to winding and voltage types and back.
 */
using System;
using Peldetix.Firmware.TR;
using Peldetix.Firmware.BaseBoards.TR;
using Peldetix.DataAdapter;
using static Peldetix.DataAdapter.ProfilTypes;
using Peldetix.Library.TR;
using System.Collections;

namespace Peldetix.Firmware.TR.Drivers.DrvHost.CMD
{
    public class HostCMD
    {
        /// <summary>
        /// Static initializers run in textual order, so _main must come before _dc and _dc before
        /// _Device, because each one reads the field above it when the type is first used.
        /// </summary>
        internal static Main _main = Main.GetInstance();
        internal static Config _config = Config.GetInstance;
        internal static IDeviceControl _dc = _main.DC;
        internal static DeviceParameter _Device = _dc.Device;

        /// <summary>
        /// Commands[0] supplies the text for ToString, so every instance needs at least one entry;
        /// the array given to the array constructor is stored as passed.
        /// </summary>
        internal SubCommand[] Commands;
        /// <summary>
        /// When true, the wrapper Execute puts the device in remote mode before the subclass
        /// override runs.
        /// </summary>
        internal bool ForceRemote = false;

        internal static bool CMDStart;
        internal static bool CMDStartShowResults;
        internal static bool CMDFullResults;
        internal static bool CMDStartOKSent;

        #region Constructors

        protected HostCMD(string Command, string Descprion, Boolean SetRemote, HOption Option)
            : this(new SubCommand(Command, Descprion, Option), SetRemote)
        {
        }

        protected HostCMD(string Command, string Descprion, Boolean SetRemote, params HOption[] Options)
            : this(new SubCommand(Command, Descprion, Options), SetRemote)
        {
        }

        protected HostCMD(string Command, string Descprion, Boolean SetRemote, HOption[] Options, System.Windows.Forms.Form InvokeForm)
            : this(new SubCommand(Command, Descprion, Options, InvokeForm), SetRemote)
        {
        }

        /// <summary>
        /// The other single-command constructors end here, which wraps their SubCommand in a
        /// one-element array.
        /// </summary>
        protected HostCMD(SubCommand Command, Boolean SetRemote)
        {
            this.Commands = new SubCommand[]{Command};
            this.ForceRemote = SetRemote;
        }

        protected HostCMD(SubCommand[] Commands, Boolean SetRemote)
        {
            this.Commands = Commands;
            this.ForceRemote = SetRemote;
        }
        #endregion


        /// <summary>
        /// non virtual wrapper for forms that needs InvokeRequired
        /// </summary>
        /// <param name="SubCommand"></param>
        /// <param name="Option"></param>
        /// <param name="prm"></param>
        /// <param name="resp"></param>
        internal void Execute(SubCommand SubCommand, HOption Option, String prm, ref String resp)
        {
            // The mode switch happens before parameters are parsed and before any thread hop, and
            // it always goes through _main.Invoke whichever form the command uses.
            if (ForceRemote)
                SetRemote_Invoke(eRemote.Remote);
            String[] prms = SplitParams(prm);

            // Only a command built with a form whose InvokeRequired is true is marshalled;
            // Form.Invoke is synchronous, so resp holds the override's reply once it returns.
            if (SubCommand.InvokeForm != null && SubCommand.InvokeForm.InvokeRequired)
            {
                // The delegate is created once per instance and reused on later calls.
                if (delExeInvoke == null)
                    delExeInvoke = new delExectuteInvoke(ExecuteInvoke);
                resp = (String)SubCommand.InvokeForm.Invoke(delExeInvoke, new object[] { SubCommand, Option, prms, prm });
            }
            else
                Execute(SubCommand, Option, prms, prm, ref resp);
        }

        private delegate String delExectuteInvoke(SubCommand SubCommand, HOption Option, String[] prms, String prm);        
        private delExectuteInvoke delExeInvoke;
        /// <summary>
        /// Runs on the form's thread and turns the ref result into a return value, because Invoke
        /// hands back only the delegate's return value.
        /// </summary>
        private String ExecuteInvoke(SubCommand SubCommand, HOption Option, String[] prms, String prm)
        {
            String resp = String.Empty;
            Execute(SubCommand, Option, prms, prm, ref resp);
            return resp;
        }


        /// <summary>
        /// Splits on space, comma, colon, semicolon and dash. Separators around a token are
        /// dropped, e.g. "10, 20" gives ["10","20"]; a leading '-' stays, so "-1" keeps its sign.
        /// If nothing is found it returns the input unchanged, so "" gives [""], never an empty
        /// array. A '-' right after a token still splits, e.g. "10-20" gives ["10","20"].
        /// </summary>
        internal String[] SplitParams(String prm)
        {
            ArrayList list = new ArrayList();
            Char[] seps = new char[] { ' ', ',', ':', ';', '-' };
            Int32 pos = 0, prev = 0;
            Boolean FoundSep;
            Boolean isEnd;
            // pos runs one past the last character so the final token is flushed at the end; prm
            // must not be null, since its Length is read on the first pass.
            for (; pos <= prm.Length; pos++)
            {
                FoundSep = false;
                isEnd = prm.Length == pos;
                // prev advances only after a non-empty token, so a run of separators stays inside
                // the next slice and is trimmed off there: for "a,,b" the end slice is ",b", which
                // gives "b".
                String temp = prm.Substring(prev, pos - prev);
                // The TrimStart set leaves out '-', so a sign survives, while TrimEnd strips it:
                // "5 -3" yields ["5","-3"].
                temp = temp.TrimStart(' ', ',', ':', ';').TrimEnd(seps);
                if (!isEnd)
                    foreach (char c in seps)
                        if (c == prm[pos])
                            FoundSep = true;

                if ((FoundSep || isEnd))
                    if (!String.IsNullOrEmpty(temp))
                    {
                        prev = pos + 1;
                        list.Add(temp);
                    }
            }
            if (list.Count > 0)
                return (String[])list.ToArray(typeof(String));
            else
                return new String[] { prm };
        }


        /// <summary>
        /// The base version gives an empty reply; subclasses override it to act on the chosen
        /// SubCommand and Option.
        /// </summary>
        internal virtual void Execute(SubCommand SubCommand, HOption Option, String[] prms, String prm, ref String resp)
        {
            resp = String.Empty;
        }



        /// <summary>
        /// An option code that a SubCommand accepts, with a Parameters flag; both shared static
        /// instances carry an empty code, which HostCMD_SetLocal treats as the plain command.
        /// </summary>
        public class HOption
        {
            public static readonly HOption Option_Empty_Params = new HOption(string.Empty, true);
            public static readonly HOption Option_Empty_NoParams = new HOption(string.Empty, false);
            public String strOption;
            public Boolean Parameters;

            public HOption(String strOption, Boolean Parameters)
            {
                this.strOption = strOption;
                this.Parameters = Parameters;
            }

            public override string ToString()
            {
                return this.strOption;
            }
        }

        /// <summary>
        /// Describes one command: its code, its description (also returned by ToString), its
        /// options, and the form whose thread Execute must use, or null for none.
        /// </summary>
        public class SubCommand
        {
            public String Command;
            public String Description;
            public HOption[] Options;
            public System.Windows.Forms.Form InvokeForm;

            public SubCommand(String Command, String Description, HOption Option)
                : this(Command, Description, new HOption[] { Option }, null) { }
            
            public SubCommand(String Command, String Description, params HOption[] Options)
                : this(Command, Description, Options, null) { }

            public SubCommand(String Command, String Description, HOption[] Options, System.Windows.Forms.Form InvokeForm)
            {
                this.Command = Command;
                this.Description = Description;
                this.Options = Options;
                this.InvokeForm = InvokeForm;
            }
            public override string ToString()
            {
                return Description;
            }

        }

        /// <summary>
        /// Modes set through SetRemote_Invoke; the three local values differ only in the action
        /// taken when entering them.
        /// </summary>
        public enum eRemote
        {
            Local,
            LocalNewTrafo,
            LocalWarmBoot,
            Remote
        }

        /// <summary>
        /// Shared by all commands and written after the chosen mode's action has run.
        /// </summary>
        internal static eRemote RemoteCurrent = eRemote.Local;
        private delegate void delSetRemote(eRemote Mode);

        /// <summary>
        /// Marshals SetRemote through _main.Invoke, so the lockout and reboot calls run on _main's
        /// thread.
        /// </summary>
        internal static void SetRemote_Invoke(eRemote Mode)
        {
            _main.Invoke(new delSetRemote(SetRemote), new object[] { Mode });
        }

        static void SetRemote(eRemote Mode)
        {
            switch (Mode)
            {
                // Both local modes release the user lockout, and LocalNewTrafo takes no other
                // action here.
                case eRemote.Local:
                case eRemote.LocalNewTrafo:
                    UserLockOut.ReleaseLock();
                    break;
                case eRemote.LocalWarmBoot:
                    Peldetix.Library.CE.WinCE.Reboot();
                    break;
                case eRemote.Remote:
                    {
                        // The lockout is taken only once: a repeated remote request finds it
                        // active and does not cancel a transformer addition again.
                        if (!UserLockOut.isActive)
                        {
                            MeasurementData.AddTransformer.GetInstance.Cancel();
                            UserLockOut.LockOut();
                        }

                    }
                    break;
            }
            RemoteCurrent = Mode;
        }

        /// <summary>
        /// Id is a position in WindingsMark2, e.g. 0 gives Winding_D_ and 1 gives Winding_Yn; an id
        /// outside 0..7 throws inside the try and yields null, as does any other exception.
        /// </summary>
        public static strWinding GetWinding(Int32 Id)
        {
            try { return WindingsMark2[Id]; }
            catch { return null; }
        }

        /// <summary>
        /// Reverses GetWinding by linear search with ==; a winding that is absent from the table
        /// throws NotImplementedException rather than returning a sentinel.
        /// </summary>
        public static Int32 GetWindingId(strWinding Winding)
        {
            for (Int32 id = 0; id < WindingsMark2.Length; id++)
                if (Winding == WindingsMark2[id])
                    return id;

            throw new NotImplementedException("Mark 2 does not support this Winding");
        }

        /// <summary>
        /// Voltages use the same scheme: 0 gives Voltage_100V, 5 gives Voltage_Auto, and any id
        /// outside 0..5 gives null.
        /// </summary>
        public static VoltageType GetVoltage(Int32 Id)
        {
            try { return VoltagesMark2[Id]; }
            catch { return null; }
        }

        public static Int32 GetVoltageId(VoltageType Voltage)
        {
            for (Int32 id = 0; id < VoltagesMark2.Length; id++)
                if (Voltage == VoltagesMark2[id])
                    return id;

            throw new NotImplementedException("Mark 2 does not support this Voltage");
        }

        /// <summary>
        /// The array order defines the numeric ids, so reordering or inserting entries changes what
        /// existing ids map to in both directions.
        /// </summary>
        private static strWinding[] WindingsMark2 = { strWinding.Winding_D_, strWinding.Winding_Yn,
             strWinding.Winding_Y_, strWinding.Winding_S_, strWinding.Winding_ZN,
                strWinding.Winding_3P, strWinding.Winding_C_, strWinding.Winding_Z_ };

        private static VoltageType[] VoltagesMark2 = { VoltageType.Voltage_100V, VoltageType.Voltage_40V, VoltageType.Voltage_10V,
                                                       VoltageType.Voltage_1V, VoltageType.Voltage_Ext, VoltageType.Voltage_Auto};

        public override string ToString()
        {
            return this.Commands[0].Description;
        }
    }

    internal class HostCMD_SetLocal : HostCMD
    {
        /// <summary>
        /// Accepts no option, R or X; ForceRemote is false, so the wrapper does not switch to
        /// remote first.
        /// </summary>
        internal HostCMD_SetLocal()
            : base("SL", "Set Local", false, new HOption[] { HOption.Option_Empty_NoParams, new HOption("R", false), new HOption("X", false) }) { }

        internal override void Execute(SubCommand SubCommand, HOption Option, String[] prms, String prm, ref String resp)
        {
            // Any other option string changes no mode but still gets the ok reply, and the reply
            // is written only after the mode call has returned, including for the reboot under X.
            if (String.IsNullOrEmpty(Option.strOption))
                SetRemote_Invoke(eRemote.Local);
            else if (Option.strOption == "R")
                SetRemote_Invoke(eRemote.LocalNewTrafo);
            else if (Option.strOption == "X")
                SetRemote_Invoke(eRemote.LocalWarmBoot);
            resp = "*0 ok";
        }
    }

    internal class HostCMD_SetRemote : HostCMD
    {
        /// <summary>
        /// ForceRemote is true, so the wrapper Execute has already switched to remote before this
        /// override runs, and the override only builds the reply.
        /// </summary>
        internal HostCMD_SetRemote()
            : base("RM", "Set Remote", true, HOption.Option_Empty_NoParams) { }

        internal override void Execute(SubCommand SubCommand, HOption Option, String[] prms, String prm, ref String resp)
        {
            resp = "*0 ok";
        }
    }    

}
