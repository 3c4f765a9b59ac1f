/*
 * Plain data holder for a fitted curve, with its validity flag, limit values, factor, Cor value
 * and formula strings, plus an enum naming linear or exponential curve shapes.
 */
using static LevenbergMarquardt;

namespace Peldetix.Toolbox.Graphics.Common.HRT
{
    public struct Approximation
    {
        public bool Valid;

        public LevenbergMarquardt.Curve curve;

        public double dRt0;
        public string strRt0;

        public char cUnit;

        public double dRMax;

        public double dRMin;

        public double dRMaxA;
        public double dRMinA;
        public double dFactor;
        public double Cor;

        public string strFormula;
        public string strFormulaShort;
    }

    public enum CurveType
    {
        Linear,
        Exp
    }
}
