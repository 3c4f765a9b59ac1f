/*
 * Computes a length-correction factor from a unit multiplier and a cable length, keeping the
 * on/off switch, length and unit index in the shared Config. Each property setter writes Config
 * and then recomputes LengthCorrectionFactor, so the public field follows the latest setting.
 * TabCorr holds the unit multipliers, and FillCbx lists its per-length entries in a combo box.
 * GetInstance lazily creates one shared instance.
 */
using System;

using System.Xml.XPath;

using System.Windows.Forms;

using Microsoft.WindowsCE.Forms;

namespace Peldetix.Firmware.WR50.RLength
{
    public class RLenCorr
    {
        /// <summary>
        /// Table entry: N is its index in TabCorr, Bez the padded text shown by ToString, Bez2 a
        /// compact label that falls back to Bez when null, BezOhneOhm that label without the Ω
        /// sign, Faktor the unit multiplier.
        /// </summary>
        public struct RLCorrection
        {
            public int N;
            public string Bez;
            public string Bez2;
            public string BezOhneOhm;
            public float Faktor;

            public RLCorrection(int _N, string _Bez, float _F)
            {
                this.N = _N;
                this.Bez = _Bez;
                this.Bez2 = _Bez;
                this.Faktor = _F;
                this.BezOhneOhm = _Bez.Replace("Ω", "");
            }

            public RLCorrection(int _N, string _Bez, string _Bez2, float _F)
            {
                this.N = _N;
                this.Bez = _Bez;
                this.Bez2 = _Bez2 == null ? _Bez : _Bez2;
                this.Faktor = _F;
                this.BezOhneOhm = this.Bez2.Replace("Ω", "");
            }

            public override string ToString()
            {
                return this.Bez;
            }
        }
		
		/// <summary>
		/// Upper bound used by the RLC_Length setter; its lower bound of 0.001 keeps that setter
		/// from storing a zero divisor for UpdateLengthCorrectionFactor.
		/// </summary>
		private const float MAXCORRECTIONLENGTH = 20000f;
        /// <summary>
        /// Entry order must match N, because ActiveRLC indexes this array directly with the stored
        /// unit number.
        /// </summary>
        private static RLCorrection[] TabCorr = new RLCorrection[]{
            new RLCorrection(0, "Ω        ", "Ω", 1f),
            new RLCorrection(1, " Ω/m     ", "Ω/m", 1f),			// Ω/m
            new RLCorrection(2, " Ω/100m  ", "Ω/100m", 100f),	    // Ω/100m
            new RLCorrection(3, " Ω/km    ", "Ω/km", 1000f),			// Ω/km
            new RLCorrection(4, " Ω/ft    ", "Ω/ft", 0.3048f),		// Ω/feet
			new RLCorrection(5, " Ω/100ft ", "Ω/100ft", 30.48f),	// Ω/100 feet
			new RLCorrection(6, " Ω/kft   ", "Ω/kft", 304.800018f),	// Ω/1000 feet
        };
		private const float ft = 0.3048f;
		
        private Config _cfg;

        private static RLenCorr _rlc;
        /// <summary>
        /// Cached result of UpdateLengthCorrectionFactor; it is 1.0 while correction is off.
        /// </summary>
        public float LengthCorrectionFactor;
        public RLenCorr()
        {
            _cfg = Config.GetInstance;
        }

        public static RLenCorr GetInstance()
        {
            if (_rlc == null) _rlc = new RLenCorr();
            return _rlc;
        }

        public bool Active
        {
            get
            {
                return _cfg.RLC_Active.Value;
            }
            set
            {
                _cfg.RLC_Active.Value = value;
                UpdateLengthCorrectionFactor();
            }
        }


        public string RLC_Length
        {
            get
            {
                return _cfg.RLC_Length.ToString();
            }
            set
            {
                try
                {
					// Parses and clamps the text, so "50000" stores 20000 and "0" stores 0.001;
					// text that Convert.ToSingle rejects goes to the catch and stores 1.0.
					_cfg.RLC_Length.Value = Math.Max(0.001f, Math.Min(MAXCORRECTIONLENGTH, Convert.ToSingle(value)));
                }
                catch
                {
                    _cfg.RLC_Length.Value = 1.0f;
                }
                UpdateLengthCorrectionFactor();
            }
        }

        public int RLC_Unit
        {
            get
            {
                return _cfg.RLC_Unit.Value;
            }
            set
            {
                _cfg.RLC_Unit.Value = Math.Max(0, Math.Min(TabCorr.Length, value));
                UpdateLengthCorrectionFactor();
            }
        }

        public float UpdateLengthCorrectionFactor()
        {
            if (_cfg.RLC_Active.Value)
            {
                // For example, unit 3 (Ω/km, multiplier 1000) with a length of 250 gives 1000 /
                // 250 = 4.
                LengthCorrectionFactor = ActiveRLC(_cfg.RLC_Unit.Value).Faktor / _cfg.RLC_Length.Value;
            }
            else
            {
                LengthCorrectionFactor = 1.0f;
            }
            return LengthCorrectionFactor;
        }

        public RLCorrection ActiveRLC()
        {
            return ActiveRLC(_cfg.RLC_Unit.Value);
        }

        /// <summary>
        /// Gives the entry for n only while correction is active and n is a per-length unit;
        /// otherwise it gives the Ω/m entry at index 1, whose multiplier is 1.
        /// </summary>
        public RLCorrection ActiveRLC(int n)
        {
            if (_cfg.RLC_Active.Value && n > 0 && n < TabCorr.Length)
            {
                return TabCorr[n];
            }
            else
            {
                return TabCorr[1];
            }
        }

        public static void FillCbx(ComboBox cbx)
        {
            cbx.Items.Clear();
            foreach (RLCorrection rlc in TabCorr)
            {
                // Entry 0 (plain Ω) is skipped, so each combo box position is one less than its
                // entry's N.
                if (rlc.N > 0)
                {
                    cbx.Items.Add(rlc);
                }
            }
        }

        public static string FormatRLlength(float len)
        {
            // Concatenation uses the float's default ToString formatting for the current culture.
            return "" + len;
        }
    }
}
