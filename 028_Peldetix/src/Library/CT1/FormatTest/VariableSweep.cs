using System;

namespace Peldetix.Library.CT1.FormatTest
{
    /// <summary>
    /// Implements a simple for loop across a sweep
    /// [First, Factor On, Last]
    /// [First, Step, Last]
    /// [15,  //15.5,  1,5,9,1,5,9... 999]
    /// [15 , 16, 17, 18, 18, 20... 900]
    /// [15 , 16, 17, 18, 18, 20... 900]
    /// </summary>
    public class VariableSweep
    {
        public enum Stepping
        {
            Log,
            Lin,
            Spez_3
        }
        /// <summary>
        /// [15->30000] ; Log->Faktor
        /// </summary>
        public float First, Last;
        /// <summary>
        /// Multiply each time
        /// </summary>
        public float Fak;
        /// <summary>
        /// Add Each Step
        /// </summary>
        public float Step;
        /// <summary>
        /// Actual Running Values
        /// </summary>
        public float Value;
        /// <summary>
        /// Counter Value
        /// </summary>
        public int i;
        /// <summary>
        /// steppingType determines the way the step will progress.
        /// Log: each run the values will be MULTIPLIED by specified step.
        /// Lin: each run the value will be ADD by  specified step.
        /// Spez-3: output values =(1,1.5,2,3,4,5,6,7,8,9)(10^Counter)
        /// </summary>
        public Stepping steppingType;
        /// <summary>
        /// String Unit
        /// </summary>
        public string Unit;
        /// <summary>
        /// mask to show output as string
        /// </summary>
        public string FormatMask;
        /// <summary>
        /// basic CAption
        /// </summary>
        public string Caption;

        private float[] arr = new float[] { 1, 1.5f, 2, 3, 4, 5, 6, 7, 8, 9 };


        /// <summary>
        /// 
        /// add Logarithmic Stepping
        /// </summary>
        /// <param name="Caption"></param>
        /// <param name="first"></param>
        /// <param name="last"></param>
        /// <param name="N"></param>
        /// <param name="stepping"></param>
        /// <param name="unit"></param>
        /// <param name="FmtMask"></param>
        public VariableSweep(string Caption, float first, float last, int N, Stepping stepping, string unit, string FmtMask)
        {
            this.Caption = Caption;
            this.First = first;
            this.steppingType = stepping;
            this.Unit = unit;
            this.FormatMask = FmtMask;

            // For Lin, Fak is 1, so Next only adds Step; Last gets half a step of slack so float
            // rounding cannot drop the final point. Example: 0 to 10 with N 4 gives step 2.5 and
            // Last 11.25. The First field is set to 1 here, not the sweep start.
            if (this.steppingType == Stepping.Lin)//Lineares Wachstum
            {
                this.Step = (last - first) / N;
                this.First = 1;
                this.Value = first;
                this.Last = last + this.Step / 2;//wird nun nicht mehr angegeben
                this.Fak = 1;
            }
            else if (this.steppingType == Stepping.Log)//logarithmisches Wachstum
            {
                // The Nth root of last/first, so N multiplications reach last. Example: 10 to 1000
                // with N 2 gives factor 10; Last is raised by sqrt(factor) as tolerance. Step
                // stays 0, so Next only multiplies.
                this.Fak = (float)Math.Exp(Math.Log(last / first) / N);
                this.Step = 0;
                this.Value = first;
                this.Last = last * (float)Math.Sqrt(Fak);//wird nun nicht mehr angegeben
            }
            else//spez Wachstum
            {
                // In Spez_3 First holds an offset of one third added to each table entry, and the
                // sweep starts at 1.333 regardless of first.
                this.First = 0.33333334F;
                this.i = 0;
                this.Value = 1 + this.First;
                this.Last = last * (1.001f);//wird nun nicht mehr angegeben
            }
        }
        /// <summary>
        /// proceed to next step
        /// </summary>
        public void Next()
        {

            if (this.steppingType == Stepping.Spez_3)
            {
                this.i++;
                // i / 10 is integer division, so the decade rises every ten steps while i % 10
                // picks the mantissa, e.g. i 12 gives 10 * (2 + 1/3).
                this.Value = (float)Math.Pow(10, this.i / 10) * (this.arr[this.i % 10] + this.First);
            }
            else//linear oder logarithmisch
            {
                this.Value *= this.Fak;
                this.Value += this.Step;
            }
        }
        /// <summary>
        /// might never change
        /// </summary>
        public bool isLast
        {
            get
            {
                return Value >= Last;
            }
        }
        /// <summary>
        /// string interpr
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return this.Value.ToString(FormatMask);
        }
    }
}
