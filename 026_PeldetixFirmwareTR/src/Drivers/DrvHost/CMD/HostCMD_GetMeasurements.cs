/*
 * Answers host queries for transformer ratio measurement results. ?TM returns ratio, angle and
 * current for all three phases, either for one tap pair or, with option A, for every tap pair. G
 * returns those values for a single phase. Execute picks a branch by comparing the incoming sub
 * command with the static SubCommand fields, which the constructor also registers with the base
 * class. Result rows come either from the main unit's current results or from the configured
 * transformer's stored results for a chosen primary/secondary tap pair, with the taps taken from
 * the current vector's winding sides. GetTMResults turns one tap pair's rows into a single
 * comma-separated line.
 */
using System;
using System.Text;
using System.Globalization;
using Peldetix.Firmware.TR.Drivers.DrvHost.CMD;
using static Peldetix.DataAdapter.TrafoProfilStructure;

namespace Peldetix.Firmware.TR.Drivers.DrvHost.CMD
{
    //(ThreadSafe) Methods called from an instance of HostCMD
    internal class HostCMD_GetMeasurements : HostCMD
    {
        #region ThreadSafe Interface Methods

        #region Sub Commands

        /// <summary>
        /// Static, so Execute can identify the request by reference; ?TM takes either empty
        /// parameters or option A.
        /// </summary>
        internal static SubCommand subCmd_GetActualMeasurements = new SubCommand(
        "?TM",
        "Get Actual Measurements",
        HostCMD.HOption.Option_Empty_Params,
        new HostCMD.HOption("A", false));

        internal static SubCommand subCmd_GetResultsArchiv = new SubCommand(
        "?DM",
        "Get Measurements from Archiv",
        HostCMD.HOption.Option_Empty_Params);

        /// <summary>
        /// G must carry a phase letter A, B or C, which Execute later compares with each result
        /// row's phase.
        /// </summary>
        internal static SubCommand subCmd_GetResultsPhase = new SubCommand(
        "G",
        "Get Results of Phase",
        new HostCMD.HOption("A", true),
        new HostCMD.HOption("B", true),
        new HostCMD.HOption("C", true));

        #endregion

        /// <summary>
        /// Registers the three sub commands with the base class; Execute receives whichever one
        /// matched.
        /// </summary>
        internal HostCMD_GetMeasurements() : base(new SubCommand[] { subCmd_GetActualMeasurements, subCmd_GetResultsArchiv, subCmd_GetResultsPhase }, false)
        { 
        }

        /// <summary>
        /// Writes "?TM,&lt;tap&gt;," followed by ratio, angle and current for phases A, B and C:
        /// nine values, with no trailing separator or line end. A phase missing from Results is
        /// written as 0, the last row wins when several rows share a phase, and other phase letters
        /// are ignored. Example: tap "1/2" with rows A(1.5, 0.2, 3) and C(2, 0, 1) gives
        /// "?TM,1/2,1.5,0.2,3,0,0,0,2,0,1".
        /// </summary>
        internal static void GetTMResults(StringBuilder sb, string tap, TRResultsRow[] Results)
        {
            float fRatioMeasA = 0;
            float fTimeA = 0;
            float fCurrentA = 0;

            float fRatioMeasB = 0;
            float fTimeB = 0;
            float fCurrentB = 0;

            float fRatioMeasC = 0;
            float fTimeC = 0;
            float fCurrentC = 0;

            foreach (TRResultsRow r in Results)
            {
                switch (r.Phase)
                {
                    case 'A':
                        //TMA
                        fRatioMeasA = r.RatioMeasValue;
                        fTimeA = r.AngleValue;
                        fCurrentA = r.CurrentValue;
                        break;
                    case 'B':
                        //TMB
                        fRatioMeasB = r.RatioMeasValue;
                        fTimeB = r.AngleValue;
                        fCurrentB = r.CurrentValue;
                        break;
                    case 'C':
                        //TMC
                        fRatioMeasC = r.RatioMeasValue;
                        fTimeC = r.AngleValue;
                        fCurrentC = r.CurrentValue;
                        break;
                }
            }

            sb.Append(subCmd_GetActualMeasurements.Command);
            sb.Append(',');
            sb.Append(tap);
            sb.Append(',');
            // Floats are appended with the invariant culture, so the decimal separator never
            // clashes with the field separators.
            sb.Append(fRatioMeasA.ToString(CultureInfo.InvariantCulture));
            sb.Append(',');
            sb.Append(fTimeA.ToString(CultureInfo.InvariantCulture));
            sb.Append(',');
            sb.Append(fCurrentA.ToString(CultureInfo.InvariantCulture));
            sb.Append(',');

            sb.Append(fRatioMeasB.ToString(CultureInfo.InvariantCulture));
            sb.Append(',');
            sb.Append(fTimeB.ToString(CultureInfo.InvariantCulture));
            sb.Append(',');
            sb.Append(fCurrentB.ToString(CultureInfo.InvariantCulture));
            sb.Append(',');

            sb.Append(fRatioMeasC.ToString(CultureInfo.InvariantCulture));
            sb.Append(',');
            sb.Append(fTimeC.ToString(CultureInfo.InvariantCulture));
            sb.Append(',');
            sb.Append(fCurrentC.ToString(CultureInfo.InvariantCulture));

        }

        #endregion

        #region ThreadSafe Callbacks
        /// <summary>
        /// Each branch writes its answer into resp and returns; resp is only assigned where a
        /// branch produces a reply or an error text.
        /// </summary>
        internal override void Execute(SubCommand SubCommand, HOption Option, string[] prms, string prm, ref string resp)
        {
            StringBuilder sb = new StringBuilder();

            #region GetActualMeasurements

            //GetActualMeasurements
            if (SubCommand == subCmd_GetActualMeasurements)
            {
                // With no option, an empty prms[0] selects the main unit's current results, and
                // otherwise the parameters pick a tap pair by index.
                if (string.IsNullOrEmpty(Option.strOption))
                {
                    TRResultsRow[] Results;
                    if (string.IsNullOrEmpty(prms[0]))
                    {
                        Results = HostCMD._main.CurrentResults;
                        // The tap label comes from the first result row's primary and secondary
                        // tap names.
                        GetTMResults(sb, Results[0].SetupTapPrim.Bezeichnung + "/" + Results[0].SetupTapSec.Bezeichnung, Results);
                        resp = sb.ToString();
                    }
                    else
                    {
                        int nPrim = 0;
                        int nSec = 0;
                        // A non-numeric value or a missing second parameter throws here and is
                        // swallowed, leaving the index at 0. For example, "3" alone sets nPrim to
                        // 3; reading prms[1] then throws, so nSec stays 0.
                        try
                        {
                            nPrim = Convert.ToInt32(prms[0]);
                            nSec = Convert.ToInt32(prms[1]);

                        }
                        catch { }

                        SetupTapsRow[] rowsTapPrimary = HostCMD._config.CurrentTransformer.GetTaps(HostCMD._main.CurrentVector.WSPrimary);
                        SetupTapsRow[] rowsTapSecondary = HostCMD._config.CurrentTransformer.GetTaps(HostCMD._main.CurrentVector.WSSecondary);
                        // One parameter, a single primary tap and several secondary taps: the
                        // number is read as the secondary index, so "3" becomes primary 0,
                        // secondary 3.
                        if (prms.Length == 1 && rowsTapPrimary.Length == 1 && rowsTapSecondary.Length > 1 )
                        {
                            nSec = nPrim;
                            nPrim = 0;
                        }

                        // Indices outside either tap list get "*4 Range" before the arrays are
                        // indexed.
                        if (nPrim < 0 || nPrim >= rowsTapPrimary.Length || nSec < 0 || nSec >= rowsTapSecondary.Length)
                        {
                            resp = "*4 Range";
                            return;
                        }

                        SetupTapsRow rowTapPrimary = rowsTapPrimary[nPrim];
                        SetupTapsRow rowTapSecondary = rowsTapSecondary[nSec];

                        Results = HostCMD._config.CurrentTransformer.GetResultsTR(HostCMD._config.CurrentMeasurement, rowTapPrimary, rowTapSecondary);
                        GetTMResults(sb, rowTapPrimary.Bezeichnung + "/" + rowTapSecondary.Bezeichnung, Results);

                        resp = sb.ToString();

                    }
                    return;
                }

                // Emits one GetTMResults line per tap pair, with the primary taps as the outer
                // loop and each line ended by '\n', then "*0 ok". With 2 primary and 3 secondary
                // taps that makes six lines.
                if (Option.strOption == "A")
                {
                    SetupTapsRow[] rowsTapPrimary = HostCMD._config.CurrentTransformer.GetTaps(HostCMD._main.CurrentVector.WSPrimary);
                    SetupTapsRow[] rowsTapSecondary = HostCMD._config.CurrentTransformer.GetTaps(HostCMD._main.CurrentVector.WSSecondary);

                    foreach (SetupTapsRow rowPrim in rowsTapPrimary)
                    {
                        foreach (SetupTapsRow rowSec in rowsTapSecondary)
                        {
                            TRResultsRow[] Results;
                            Results = HostCMD._config.CurrentTransformer.GetResultsTR(HostCMD._config.CurrentMeasurement, rowPrim, rowSec);
                            GetTMResults(sb, rowPrim.Bezeichnung + "/" + rowSec.Bezeichnung, Results);
                            sb.Append('\n');

                        }
                    }
                    sb.Append("*0 ok");
                    resp = sb.ToString();
                    return;
                }

                return;
            }
            #endregion

            #region GetResultsArchiv

            //GetResultsArchiv
            if (SubCommand == subCmd_GetResultsArchiv)
            {
                
                return;
            }

            #endregion

            #region GetResultsOfPhase

            //Get Result
            if (SubCommand == subCmd_GetResultsPhase)
            {
                // Any exception in this block, such as a non-numeric index or an index past the
                // end of a tap array, is answered with "*4 Range".
                try
                {
                    TRResultsRow[] Results;

                    if (!string.IsNullOrEmpty(prms[0]))
                    {
                        int nPrim = 0;
                        int nSec = 0;

                        // With only one parameter, the secondary index stays 0.
                        nPrim = Convert.ToInt32(prms[0]);
                        //NEW Syntax is "G? 1;2" 
                        if (prms.Length > 1)
                        {
                            nPrim = Convert.ToInt32(prms[0]);
                            nSec = Convert.ToInt32(prms[1]);
                        }

                        SetupTapsRow[] rowsTapPrimary = HostCMD._config.CurrentTransformer.GetTaps(HostCMD._main.CurrentVector.WSPrimary);
                        SetupTapsRow[] rowsTapSecondary = HostCMD._config.CurrentTransformer.GetTaps(HostCMD._main.CurrentVector.WSSecondary);

                        Results = HostCMD._config.CurrentTransformer.GetResultsTR(HostCMD._config.CurrentMeasurement, rowsTapPrimary[nPrim], rowsTapSecondary[nSec]);
                    }
                    else
                    {
                        Results = HostCMD._main.CurrentResults;
                    }
                    foreach (TRResultsRow r in Results)
                    {
                        // Phases are compared case-insensitively. The first matching row answers
                        // as "M<option>,<ratio>,<angle>,<current>" with invariant formatting, e.g.
                        // "MA,1.5,0.2,3".
                        if (r.Phase.ToString().ToUpper() == Option.strOption.ToUpper(CultureInfo.InvariantCulture))
                        {
                            resp = string.Format(CultureInfo.InvariantCulture, "M{0},{1},{2},{3}", Option.strOption, r.RatioMeasValue, r.AngleValue, r.CurrentValue);
                            return;
                        }
                    }
                }
                catch
                {
                    resp = "*4 Range";
                    return;
                }

                
                // If no row has the requested phase, resp keeps the value it came in with.
                return;
            }
            
            #endregion
        }
        #endregion
    }
}
