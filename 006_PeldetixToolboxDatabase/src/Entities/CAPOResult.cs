namespace Peldetix.Toolbox.Database.Entities {
    using System;
    using System.Diagnostics;
    
    /// <summary>
    /// The debugger display string carries an extra closing brace, which appears verbatim when
    /// debugging.
    /// </summary>
    [DebuggerDisplay("Id={Id}}")]
    public class CAPOResult {

        #region Properties

        public int Id { get; set; }

        public DateTime Date { get; set; }

        public int CAPOHeaderId { get; set; }

        public double TimeRel { get; set; }

        public string Config { get; set; }

        public string Terminals { get; set; }

        public string FreqRange { get; set; }

        public string UtestRange { get; set; }

        public float Utest { get; set; }

        public float Freq { get; set; }

        public string Cx { get; set; }

        public string Tand { get; set; }

        public float It { get; set; }

        public float In { get; set; }

        public float Ix { get; set; }

        public float FCx { get; set; }

        public float FTand { get; set; }

        public float Temp { get; set; }

        public string Caption { get; set; }

        public bool TempUser { get; set; }

        public bool OilTempCorr { get; set; }

        public float OilCorrFactor { get; set; }

        public Guid Guid { get; set; }

        public DateTime LastChangeTime { get; set; }

        #region Navigation properties

        /// <summary>
        /// Navigation property for <see cref="CAPOHeader"/>
        /// </summary>
        public virtual CAPOHeader CAPOHeader { get; set; }
        #endregion

        #endregion

        #region Calculated properties

        /// <summary>
        /// Power factor = sin(D) where D = dissipation factor = tand
        /// https://en.wikibooks.org/wiki/Power_Electronics/Measurements
        /// </summary>
        public double PF
        {
            get
            {
                // PF is derived from FTand, the numeric tan-delta, not from the text field Tand.
                return tan2sin(FTand);
            }
        }

        /// <summary>
        /// Apparent power (Ix * Utest)
        /// </summary>
        public double S
        {
            get
            {
                // Ix times Utest times 0.001, with the sign dropped. Example: Ix 20, Utest 10000
                // gives 200.
                return Math.Abs(Ix * Utest * 0.001);
            }
        }

        /// <summary>
        /// Active Power (S*cos(phi))
        /// </summary>
        public double P
        {
            get
            {
                return S * PF;
            }
        }

        /// <summary>
        /// Tangens D corrected for temperature
        /// </summary>
        public float FTandCorr
        {
            get
            {
                return GetTanCorrected();
            }
        }

        /// <summary>
        /// Power factor = sin(D) where D = dissipation factor = tand (For corrected tan data)
        /// </summary>
        public double PFCorr
        {
            get
            {
                return tan2sin(FTandCorr);
            }
        }

        /// <summary>
        /// Apparent power (Ix * U=10 kV)
        /// </summary>
        public double S_at_10kV
        {
            get
            {

                // Without this guard the formula would divide by a zero test voltage. The guard
                // returns +infinity instead.
                if (Utest == 0f)
                {
                    return double.PositiveInfinity;
                }
                // Scales S to 10 kV: Ix*0.001*10000*10000/Utest. Example: Ix 20, Utest 5000 gives
                // 400, which is S at 5 kV (100) times 10000/5000 squared.
                return Math.Abs((double)(Ix * 0.001 * 10000 * 10000 / Utest));
            }
        }



        /// <summary>
        /// Active Power (Ap(phi) * 10kVrms^2)
        /// </summary>
        public double P_at_10kV
        {
            get
            {
                return S_at_10kV * PF;
            }
        }

        /// <summary>
        /// Korrigierter Wirkstrom
        /// </summary>
        public double Ife_mA
        {
            get
            {
                // Splits Ix into an in-phase part. Example: FTand 0.75 gives a sine of 0.6, so Ix
                // 10 yields 6.
                return Ix * tan2sin(FTand);
            }
        }

        /// <summary>
        /// Korrigierter Blindstrom
        /// </summary>
        public double Im_mA
        {
            get
            {
                // Quadrature part of Ix. Example: FTand 0.75 gives a cosine of 0.8, so Ix 10
                // yields 8.
                return Ix * tan2cos(FTand);
            }
        }

        /// <summary>
        /// Equivalient inductance for capacitance Cx for configuration CChl
        /// </summary>
        public double LXp
        {
            get
            {
                return CalculateLx(FCxp, Freq);
            }
        }

        /// <summary>
        /// Equivalient inductance for capacitance Cx for configuration GstH
        /// </summary>
        public double LXs
        {
            get
            {
                return CalculateLx(FCxs, Freq);
            }
        }

        /// <summary>
        /// Equivalent parallel capacity (the measured capacity)
        /// </summary>
        public double FCxp
        {
            get
            {
                return FCx;
            }
        }

        /// <summary>
        /// Calculates the equivalent series capacity based on the formula 
        /// Cs = Cp * (1+tand^2)
        /// </summary>
        public double FCxs
        {
            get
            {
                // Example: FCx 1e-9 and FTand 0.1 give 1.01e-9.
                return (FCxp) * (1 + FTand * FTand);
            }
        }

        public double Q_ind
        {
            get
            {
                // Zero tan-delta returns +infinity instead of dividing by zero. Other values
                // return the absolute reciprocal, computed in float precision.
                return FTand == 0 ? float.PositiveInfinity : Math.Abs(1 / (float)FTand);
            }
        }

        public bool IsInductive
        {
            get
            {
                // A negative FCx per frequency below the threshold counts as inductive. A zero
                // Freq yields an infinity or NaN, and a NaN makes this false.
                return (FCx / Freq) < -0.0000000000002;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Converts tan to sin through tan/sqrt(1+tan²). Infinite input is mapped explicitly to ±1,
        /// because the formula would give NaN for it.
        /// </summary>
        public static double tan2sin(double tan)
        {

            if (double.IsPositiveInfinity(tan))
            {
                return 1;
            }
            if (double.IsNegativeInfinity(tan))
            {
                return -1;
            }

            // Example: tan 0.75 gives 0.75/1.25, which is 0.6.
            return tan / Math.Sqrt(1 + tan * tan);

        }

        public static double tan2cos(double tan)
        {
            if (Double.IsInfinity(tan))
                return 0;

            // Example: tan 0.75 gives 1/1.25, which is 0.8. NaN input passes through as NaN.
            return 1 / Math.Sqrt(1 + tan * tan);
        }

        private float GetTanCorrected()
        {
            // NaN marks that no oil correction applies, so PFCorr is NaN as well.
            if (!OilTempCorr)
            {
                return float.NaN;
            }

            // A missing or zero factor yields +infinity instead of dividing, and PFCorr then
            // becomes 1.
            if (float.IsNaN(OilCorrFactor) || OilCorrFactor == 0)
            {
                return float.PositiveInfinity;
            }
            var result = FTand / OilCorrFactor;

            return result;
        }

        /// <summary>
        /// Calculates the necessary inductivity for given C (measurement frequency) and capacity.
        /// </summary>
        /// <param name="cx">Capacity at <paramref name="freq"/>.</param>
        /// <param name="freq">Measurement frequency.</param>
        private static double CalculateLx(double cx, float freq)
        {
            if (cx == 0)
            {
                return double.PositiveInfinity;
            }
            var omega = 2 * Math.PI * freq;
            // L = -1/(C·ω²) with ω = 2πf. The negative sign is part of the result. A zero freq
            // gives -infinity.
            return -1 / (cx * omega * omega);
        }
        #endregion
    }
}
