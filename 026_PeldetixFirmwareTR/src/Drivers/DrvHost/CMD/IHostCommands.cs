/*
 * Defines host commands. Each one is a HostCMD subclass whose constructor registers its command
 * text and its allowed options, and whose Execute writes the reply into resp. A reply either
 * echoes the command followed by values, or is a numbered status such as "*0 ok", "*1 unkn", "*4
 * Range" or "*6 Wait". The measure command checks the device state, then sets the
 * CMDStartShowResults, CMDFullResults, CMDStart and CMDStartOKSent flags inherited from HostCMD
 * before starting a run through Main; STOP clears the first two of these flags. The tap and
 * vector-group commands pass parsed parameters to Main and turn any exception into "*4 Range". The
 * tap-changer command drives the tap output on _dc and reports the tap input.
 */
using System;

namespace Peldetix.Firmware.TR.Drivers.DrvHost.CMD
{
    /// <summary>
    /// Measurement
    /// </summary>
    class HostCMD_Measure : HostCMD
    {
        /// <summary>
        /// Registers "M" with the options A, B, C and F, each built with true.
        /// </summary>
        internal HostCMD_Measure()
            : base("M", "Measure",
            true,
            new HOption[]{
                        new HOption("A", true),
                        new HOption("B", true),
                        new HOption("C", true),
                        new HOption("F", true)
                        }
                         
                )
        {
        }
        /// <summary>
        /// prms[0] selects the mode. Missing, empty or "0" turns result display off; "1" turns it
        /// on; "11" turns it on and also switches continuous mode on after the start. Anything else
        /// replies "*1 unkn". For example "11,full" shows full results continuously.
        /// </summary>
        internal override void Execute(SubCommand SubCommand, HostCMD.HOption Option, string[] prms, string prm, ref string resp)
        {
            // \,11,full oder \,0 oder \,1 oder \,1,full
            Peldetix.Library.TR.IDeviceControl dc = Main.GetInstance().DC;
            // The emergency check comes first, so in that state no flag or device setting is
            // touched.
            if (dc.cActState.Minor == Peldetix.Library.TR.Status.eMinorState.Emer)
            {
                resp = "*3 Emerg";
                return;
            }
            if (prms.Length == 0 || string.IsNullOrEmpty(prms[0]) || prms[0] == "0")
            {
                CMDStartShowResults = false;
            }
            else if (prms[0] == "1")
            {
                CMDStartShowResults = true;
            }
            else if (prms[0] == "11")
            {
                CMDStartShowResults = true;
            }
            else
            {
                resp = "*1 unkn";
                return;
            }

            // Reset on every call so that a "full" from an earlier command does not carry over.
            CMDFullResults = false;
            if (prms.Length > 1 && prms[1] == "full")
            {
                CMDFullResults = true;

            }
            // Continuous mode and AvgInversRatio are cleared before starting; for "11" continuous
            // mode is set again only after the start request.
            dc.Continious = false;
            dc.AvgInversRatio = false;
            try
            {
                switch (Option.strOption)
                {
                    case "A":
                        // The option letter itself is passed as the phase character.
                        Main.GetInstance().StartInvoke(Main.eStart.GoPhase, Option.strOption.ToCharArray()[0]);
                        break;
                    case "B":
                    case "C":
                        // Phases B and C are refused for a one-limb winding combination; by this
                        // point the display flags have already been updated.
                        if (Main.GetInstance().CurrentWindingCombi.Limbs == 1)
                        {
                            resp = "*2 Error";
                            return;
                        }
                        Main.GetInstance().StartInvoke(Main.eStart.GoPhase, Option.strOption.ToCharArray()[0]);
                        break;
                    case "F":
                        Main.GetInstance().StartInvoke(Main.eStart.GoABC, 'F');
                        break;
                    // An unlisted option starts nothing but still ends with CMDStart set and "*6
                    // Wait".
                    default:
                        break;
                }
            }
            catch
            {
                // Any exception thrown while starting is reported as an emergency, and CMDStart
                // stays unset.
                resp = "*3 Emerg";
                return;
            }
            if (prms.Length > 0 && prms[0] == "11")
            {
                // Waits 100 ms after the start request before switching continuous mode on.
                System.Threading.Thread.Sleep(100);
                dc.Continious = true;
            }

            // Only a start that passed every check gets here: CMDStart is set, CMDStartOKSent is
            // cleared, and the reply is "*6 Wait".
            CMDStart = true;
            CMDStartOKSent = false;
            resp = "*6 Wait";
        }
    }

    /// <summary>
    /// /TS  Tap-Setting
    /// </summary>
    class HostCMD_SetTap : HostCMD
    {

        internal HostCMD_SetTap()
            : base("TS", "Set Tap", false, new HOption[] { HOption.Option_Empty_Params }, Main.GetInstance())
        {
        }

        /// <summary>
        /// With two parameters, direction and step go straight to SetTap. With one, the parameter
        /// is a tap label, turned into an offset from the first primary tap's label: if that label
        /// is "1", input "5" gives iDirect 4. A missing parameter, text that is not a number, or a
        /// value outside the Int16 range throws and replies "*4 Range".
        /// </summary>
        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
            try
            {
                if (prms.Length > 1)
                {
                    int iDirect = System.Convert.ToInt16(prms[0]);
                    int iStep = System.Convert.ToInt16(prms[1]);

                    _main.SetTap(iDirect, iStep);
                }
                else
                {
                    int iBez = System.Convert.ToInt16(prms[0]);
                    int iDirect = iBez - System.Convert.ToInt16(_main.tapChanger.TapsPrimary[0].Bezeichnung);

                    _main.SetTap(iDirect);
                }
                resp = "*0 ok";

            }
            catch
            {
                resp = "*4 Range";
            }
        }
    }


    class HostCMD_SetTapChanger : HostCMD
    {
        /// <summary>
        /// Registers "TC" with no option or the options 0, 1 and 2.
        /// </summary>
        internal HostCMD_SetTapChanger()
            : base("TC", "Set Tap", false, new HOption[]{
                HOption.Option_Empty_NoParams,
                new HOption("0",false),
                new HOption("1",false),
                new HOption("2",false)}
                
                )
        {
        }

        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
            // "0" sets the output to 0; "1" sets it to -1 and "2" to +1, both also clearing
            // TapInput. With no option nothing changes and the current state is only reported.
            switch (Option.strOption)
            {
                case "0":
                    _dc.TapOutput = 0f;
                    break;
                case "1":
                    _dc.TapOutput = -1f;
                    _dc.TapInput = false;
                    break;
                case "2":
                    _dc.TapOutput = 1f;
                    _dc.TapInput = false;
                    break;
                default:
                    break;
            }
            // Reply is the command and TapInput as 1 or 0, for example "TC,0".
            resp = string.Format("{0},{1}", SubCommand.Command, System.Convert.ToInt16(_dc.TapInput));
        }
    }



    class HostCMD_STOP : HostCMD
    {
        internal HostCMD_STOP()
            : base("STOP", "Stop", false, new HOption[] { HOption.Option_Empty_NoParams })
        {
        }

        /// <summary>
        /// Clears the display and full-result flags and AvgInversRatio; CMDStart and continuous
        /// mode are left as they are.
        /// </summary>
        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
            CMDStartShowResults = false;
            CMDFullResults = false;
            _dc.AvgInversRatio = false;
            resp = "*0 ok";
        }
    }



    /// <summary>
    /// STV  Set vector group
    /// </summary>
    class HostCMD_SetVector : HostCMD
    {

        internal HostCMD_SetVector()
            : base("STV", "Set Vector Group", false, new HOption[] { HOption.Option_Empty_Params }, Main.GetInstance())
        {
        }

        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
            try
            {
                // Casting an integer to the enum does not check that it is defined, so only a
                // missing or unparsable parameter, or an exception from SetVectorGroup, gives "*4
                // Range".
                _main.SetVectorGroup((Peldetix.DataAdapter.DataAdapter.WS)System.Convert.ToInt16(prms[0]));
                resp = "*0 ok";
            }
            catch
            {
                resp = "*4 Range";
            }
        }
    }


    /// <summary>
    /// ?STV  Get vector group
    /// </summary>
    class HostCMD_GetVector : HostCMD
    {

        internal HostCMD_GetVector()
            : base("?STV", "Get Vector Group", false, new HOption[] { HOption.Option_Empty_NoParams }, Main.GetInstance())
        {
        }

        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
            try
            {
                int iWS;
                string sWS;
                _main.GetVectorGroup(out iWS, out sWS);

                // Reply is the command, the group number and its text, comma separated.
                resp = string.Format("{0},{1},{2}", SubCommand.Command, iWS, sWS);
            }
            catch
            {
                resp = "*4 Range";
            }
        }
    }

    class HostCMD_NewDataFlag : HostCMD
    {

        internal HostCMD_NewDataFlag()
            : base("??NEWDATA", "Get NewDataFlag", false, new HOption[] { HOption.Option_Empty_NoParams, new HOption("CLR", false) })
        {
        }

        /// <summary>
        /// With no option, reports the new-data flag, the Guid and TrafoCheckId; "CLR" sends the
        /// same report and then clears the data.
        /// </summary>
        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
            try
            {
                Main m = Peldetix.Firmware.TR.Main.GetInstance();
                switch (Option.strOption)
                {
                    case "":
                    case "CLR":
                        DateTime id = m.FlagNewData.TrafoCheckId;
                        // The timestamp is formatted with the invariant culture so the host always
                        // gets the same format.
                        resp = string.Format("{0},{1},{2},{3}",
                            SubCommand.Command,
                            m.FlagNewData.NewData ? 1 : 0,
                            m.FlagNewData.Guid,
                            m.FlagNewData.TrafoCheckId.ToString(System.Globalization.CultureInfo.InvariantCulture)
                        );
                        // Clearing comes after the reply is built, so the reply still shows the
                        // state from before the clear.
                        if (Option.strOption == "CLR")
                            m.FlagNewData.ClrData();
                        break;
                    default:
                        resp = "*1 unkn";
                        break;
                }


            }
            catch
            {
                // Any exception while reading or clearing the flag gives "*8 Err".
                resp = "*8 Err";
            }
        }
    }

}
