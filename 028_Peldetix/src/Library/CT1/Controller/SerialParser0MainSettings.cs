using System;
using System.Globalization;
using Peldetix.Library.SerialDriver;

namespace Peldetix.Library.CT1.Controller
{
    /// <summary>
    /// Each setter stores the value locally before sending, so Settings reflects what was requested
    /// even if the controller rejected it.
    /// </summary>
    public class SerialParser0MainSettings : SerialParserDriver
    {
        /// <summary>
        /// The numeric value is sent as is in gSAGL, so the order of these members is part of the
        /// protocol.
        /// </summary>
        public enum eGotoLimits { Normal = 0, Extended1, Extended2, Full, None = Normal, Voltage = Full };     // Selbst vereinbart

        public struct CT1Settings
        {
            public float Ix_max;
            public float Ux_max;
            public float QualFactor;
            public uint DegaussWaitCount;
            public uint MeasValCountMax;
            public float StartVoltage;
            public bool IncludeTR;
            public bool IncludeEXCI;
            public eGotoLimits GotoLimit;
        }

        /// <summary>
        /// Static, so all instances share one copy of the last values sent.
        /// </summary>
        public static CT1Settings Settings;

        //-------------------------------------------------------------------------------
        // device specific parsing methods of the CT1 protocol (Main Controller)
        /*
         * Auf Main Controller (FMS spec 3.1) setzen:
         *  gSI; --> Max. Current (mA)
         *  gSU: --> Max. Voltage (V)
         *  gST: --> Periods count: how many periods do we measure and calculate average
         *  gSD: --> Degauss Wait counter: how long do we open the valves (I+U relais)
         *  gSM: --> Messages count: How many measurement do we send (all measurements will be calculated
         *           into this number of messages??? (Needed for Analyzer
         *  gSS: --> Start Voltage, this is the voltage where we start the measurement        
         *           
         *  gSITR: Include TurnsRatio measurement (MUST BE 0)
         *  gSIEXCI: NOT IMPLEMENTED; MUST BE ZERO!
         *  gSAGL: (optional!) Always go to Current or Voltage limit
         */


        public void SetLimitCurrentMax(float Ix_max)
        {
            Settings.Ix_max = Ix_max;
            // Sent with two decimals, e.g. 1.5 goes out as "gSI,1.50"; the decimal separator
            // is always a point.
            SndMainCommand(String.Format(CultureInfo.InvariantCulture, "gSI,{0:F2}", Ix_max));

        }
        public void SetLimitVoltageMax(float Ux_max)
        {
            Settings.Ux_max = Ux_max;
            SndMainCommand(String.Format(CultureInfo.InvariantCulture, "gSU,{0:F2}", Ux_max));
            return;
        }

        public void SetTiming(UInt32 PeriodsCount, float QualFactor)
        {
            Settings.QualFactor = QualFactor;
            // PeriodsCount is sent but not kept in Settings; QualFactor is sent with default
            // formatting, not a fixed number of decimals.
            SndMainCommand(String.Format(CultureInfo.InvariantCulture, "gST,{0},{1}", PeriodsCount, QualFactor));
            return;
        }

        public void SetDegaussWait(UInt32 DegaussWaitCount)
        {
            Settings.DegaussWaitCount = DegaussWaitCount;
            SndMainCommand(String.Format("gSD,{0}", DegaussWaitCount));
            return;
        }

        public void SetMeasurementCountMax(UInt32 MeasValsCountMax)
        {
            Settings.MeasValCountMax = MeasValsCountMax;
            SndMainCommand(String.Format("gSM,{0}", MeasValsCountMax));
            return;
        }

        public void SetStartVoltage(float StartVoltage)
        {
            Settings.StartVoltage = StartVoltage;
            // Only one decimal is sent, e.g. 12.34 goes out as "gSS,12.3", while Settings keeps
            // 12.34.
            SndMainCommand(String.Format(CultureInfo.InvariantCulture, "gSS,{0:F1}", StartVoltage));
            return;
        }
        /// <summary>
        /// Marked as an error, so any call fails to compile; the header comment requires turns
        /// ratio to stay at 0.
        /// </summary>
        [Obsolete("nicht mehr verwenden", true)]
        public void SetIncludeTurnsratio(bool IncludeTR)
        {
            Settings.IncludeTR = IncludeTR;
            SndMainCommand(String.Format("gSITR,{0}", IncludeTR ? 1 : 0));
            return;
        }
        [Obsolete("nicht mehr verwenden", true)]
        public void SetIncludeExci(bool IncludeEXCI)
        {
        }

        public void SetAlwaysGotoLimit(eGotoLimits GotoLimit)
        {
            Settings.GotoLimit = GotoLimit;
            // Sent as the enum's integer, e.g. Full goes out as "gSAGL,3".
            SndMainCommand(String.Format("gSAGL,{0}", (int)GotoLimit));
            return;
        }
    }
}
