/*
 * Bundles one curve approximation with its fitted curve and the values read from it. As a struct,
 * a default instance has Valid false and null strings.
 */
using Peldetix.Library.CE.Mathematics; // for using Peldetix.Library.CE.Mathematics.LevenbergMarquardt.Curve;

namespace Peldetix.Firmware.WR50.HRTCalc
{
    public struct Approximation1
    {
        /// <summary>
        /// Read the other fields only when this is true.
        /// </summary>
        public bool Valid;

        public Peldetix.Library.CE.Mathematics.LevenbergMarquardt.Curve curve;

        public double dRt0;
        public string strRt0;
        public char cUnit;

        public float dRMax;
        public float dRMin;

        public float dRMaxA;
        public float dRMinA;

        public float dFactor;
        public double Cor;

        public string strFormula;
        public string strFormulaShort;
    }
}
