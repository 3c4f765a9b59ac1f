/*
 * Carries one set of power-supply readings (operating mode, battery voltage, current and charge,
 * bus voltages, fan and alarm values) plus three temperatures, and turns them into display text
 * and threshold flags. Callers fill the public fields. ToString and TempToString format them,
 * while the Temp* properties compare them against fixed limits, the trafo ones through the larger
 * of the two internal sensors.
 */
#define Class512

using System;
using System.Text;
using System.Windows.Forms;
using Peldetix.Library.SerialDriver;
using Peldetix.Library.CE.DeviceControl;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Misc;
using Peldetix.Library.CE.Mathematics;
namespace Peldetix.Library.CTD.DeviceControl
{
    public class GotResultEventArgsOOC : EventArgs
    {
        public enum ePowerOperation
        {
            NoBat = 0,
            Mains = 1,
            MainsCharging = 2,
            Battery = 3,
            LowBattery = 4,
            MainsWorking = 5,
            BatteryWorking = 6
        };

        public ePowerOperation Operation;


        public int Ubat_mV;
        public int Ubat_korr_mV;
        public int Ubat_Percent;
        public int Ibat_mA;

        public float TempACS;
        public float TempIntOOC;
        public float TempIntMain;

        public enum eACS12State
        {
            NotAvailable = 0,
            ON = 1,
            Charging = 2,
            Stab1 = 3,
            Stab2 = 4,
            OFF = 5,
            ERROR = 6
        }
        public eACS12State ACS12_State;

		public float Ubus;
		public float U24;


        public int FanSpeed;
        public int AlarmSignal;
        public int ChargeStop;

        /// <summary>
        /// Ausgabe aktuelle SpaSt der Batt und Strom
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Millivolt and milliampere fields are scaled by 0.001, so Ubat_mV 12340, Ubat_Percent
            // 80 and Ibat_mA 1500 give "12.34V,80%,1.50A", with the decimal separator taken from
            // the current culture.
            return string.Format("{0:F2}V,{1}%,{2:F2}A", Ubat_mV * 0.001, Ubat_Percent, Ibat_mA * 0.001);
        }

        /// <summary>
        /// Ausgabe der 3 SpaStemp
        /// </summary>
        /// <param name="sb"></param>
        /// <param name="SepFirst"></param>
        /// <param name="Sep"></param>
        public void TempToString(StringBuilder sb, string SepFirst, string Sep)
        {
            // Separators are written even when a value is left out, so the column count stays
            // fixed: with SepFirst ";" and Sep ";", TempIntOOC 25.3, TempIntMain -30 and TempACS
            // 40 give ";25.3;;40.0".
            sb.Append(SepFirst);
            if (TempIntOOC > -20)
                sb.AppendFormat("{0:F1}", TempIntOOC);
            sb.Append(Sep);
            if (TempIntMain > -20)
                sb.AppendFormat("{0:F1}", TempIntMain);
            sb.Append(Sep);
            if (TempACS > -20)
                sb.AppendFormat("{0:F1}", TempACS);
        }

        /// <summary>
        /// Trafo-Intern-temp ermitteln max von 2 vorhandenen Sensoren
        /// </summary>
        /// <returns></returns>
        public float GetTempIntMax
        {
            // Both trafo limits use this, so one hot internal sensor is enough to trip them.
            get { return Math.Max(TempIntMain, TempIntOOC); }
        }

        /// <summary>
        /// SpaSt TempAcs > 60°C
        /// </summary>
        /// <returns></returns>
        public bool TempHotACS
        {
            get { return TempACS > 60; }
        }

        /// <summary>
        /// Trafo-Intern-Sensoren > 90°C
        /// </summary>
        /// <returns></returns>
        public bool TempHotTrafo
        {
            // Comparisons are strict: exactly 90 is not hot, and 100 is hot but not critical.
            get { return GetTempIntMax > 90; }
        }

        /// <summary>
        /// SpaSt TempAcs > 80°C
        /// </summary>
        /// <returns></returns>
        public bool TempKritACS
        {
            get { return TempACS > 80; }
        }

        /// <summary>
        /// Trafo-Intern-Sensoren > 100°C
        /// </summary>
        /// <returns></returns>
        public bool TempKritTrafo
        {
            get { return GetTempIntMax > 100; }
        }
    }
}
