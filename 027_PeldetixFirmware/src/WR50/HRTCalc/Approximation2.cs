/*
 * Holds the result of one curve approximation: validity flag, fitted LevenbergMarquardt curve,
 * value at t0 as number and text, min/max ranges, factor, correlation and formula text.
 */
using System;
using Peldetix.Library.CE.Mathematics;


namespace Peldetix.Firmware.WR50.HRTCalc
{
    public class Approximation2
    {

        public bool Valid;

        public LevenbergMarquardt.Curve curve;

        public double Y_t0;
        public String strY_t0; 

        public char cUnit;

        public MinMax mmR = new MinMax();
        public MinMax mmRapp= new MinMax();
        public MinMax mmTemp= new MinMax();
        public MinMax mmTempApp= new MinMax();
        public MinMax mmTempOil= new MinMax();

        public float dFactor;
        public Double Cor;
        public string strFormula;
        public string strFormulaShort;   
    }
}
