using System;
using System.Collections.Generic;
using System.Text;
using Peldetix.Library.CT1.Devices;
using Peldetix.Library.CT1.MeasurementData;
using Peldetix.Library.CT1.MeasurementWinding;
using Peldetix.Library.CT1.Calculate;

namespace Peldetix.Library.CT1.DeviceControl
{
    public class GotResultEventArgs : EventArgs
    {
        // Not all result fields must be filled

        // common
        public string HostMsg;

        public CT1Cmd_MeasureType MeasureType;
        public MeasurementState MeasureState;

        public double TimeRel;
        // alle Spannungen grundsätzlich in V, weil Display entsprechend umgeschaltet wird (siehe ToString())
        public double Ux_V;
        public double Ux_Vsign;
        public double Ix_A;

        public double Uh_V;
        public double Uh_VDC;
        public double UxSet_V;
        public double Slope; // in A/V, In CT usinished unit A.U.is used, in CTS unit A/V (Ampere/Volt) should be used 

        public double TrafoRange;
        public double UhInt_V;
        public double IxInt_A;
        public double Uearth;
        public double Rx;
        public double Rx_30;
        public double Rx_11;
        public double TR;
        public double Angle;

        public double KP45_V_rought;
        public bool BelowKP45;
        public bool BelowKP30;
        public bool BelowKP11;
        public bool EqualTestVoltage;
        public Winding Wndg;

        public string Setup;
        public double TempTrafo;

        // parameters of AC working mode, Spannungsmodul
        public int ExciPhase; // measured phase difference between Ux and Ix

        // Keys and Encoder
        public int EncoderStepsInc;
        public int EncoderStepsAbs;
        public bool EncoderPressed;

        // Factory Calibration, PreProduction
        public int CalibState;

        // CalcResult  
        public MeasurementResultValues ResultValues;
        public string DeviceMsg;

        public bool bLastResult;

        public IList<CalcKnP> ResultKP;

        public double TRabs
        {
            get { return Math.Abs(this.TR); }
        }
        public bool TRPolarityNeg
        {
            get
            {
                return this.TR < 0;
            }
        }
        /// <summary>
        /// These four start as NaN to mean undefined; the other doubles start at 0, not NaN.
        /// </summary>
        public GotResultEventArgs()
        {
            // bias of NaN = undefined
            UhInt_V = double.NaN;
            IxInt_A = double.NaN;
            Uearth = double.NaN;
            Uh_VDC = double.NaN;
        }

        /// <summary>
        /// Rx is only computed when not already set; Rx_30 and Rx_11 are always recomputed from Ux
        /// over Ix raised to 0.57735 and 0.2, e.g. Ux 10, Ix 1 gives 10 for both.
        /// </summary>
        public void Calc()
        {
            if (!double.IsNaN(Ux_V) && !double.IsNaN(Ix_A))
            {
                if (double.IsNaN(Rx) || Rx == 0)
                {
                    Rx = Ux_V / Ix_A;
                }
                Rx_30 = Ux_V / Math.Pow(Ix_A, 0.57735);
                Rx_11 = Ux_V / Math.Pow(Ix_A, 0.2);
            }
            // TR needs a nonzero Uh and is kept if already set, e.g. Ux 100, Uh 1 gives TR 100.
            if (!double.IsNaN(Ux_V) && !double.IsNaN(Uh_V) && Uh_V != 0 && (double.IsNaN(TR) || TR == 0))
            {
                TR = Ux_V / Uh_V;
            }
        }

        public override string ToString()
        {
            return string.Format("t={0:F1} Ux={1:F1} Ix={2:F2}", TimeRel, Ux_V, Ix_A);
        }
    }
}
