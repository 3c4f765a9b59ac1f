using System;

namespace Peldetix.Library.CE.Mathematics
{
    /// <summary>
    /// Stellt einige grundlegende statistische Operationen zur Verfügung.
    /// </summary>
    public class Statistics
    {

        /// <summary>
        /// Summe der einzelnen x-Größen
        /// </summary>
        public double sum_x
        { get; set; }

        /// <summary>
        /// Summe der einzelnen quadratischen x-Größen
        /// </summary>
        public double sum_x2
        { get; set; }

        /// <summary>
        /// Anzahl der x-Größen
        /// </summary>
        public int N
        { get; set; }

        /// <summary>
        /// Konstruktor, es wird die Statistik über das übergebene Array aufgebaut.
        /// </summary>
        /// <param name="X">Array aus x-Größen</param>
        public Statistics(double[] X)
        {
            sum_x = Summe(X);
            // Multiplying the array with itself gives the sum of squares. An empty array yields 0
            // here.
            sum_x2 = SummeProd(X, X);
            N = X.Length;
            // An empty array leaves N at 1, so any later division by N stays finite while sum_x
            // and sum_x2 are both 0.
            if (N == 0)
                N = 1;
        }

        /// <summary>
        /// Berechne die Summe über das Array
        /// </summary>
        /// <param name="x">Array</param>
        /// <returns>Summe des Arrays</returns>
        public static double Summe(double[] x)
        {
            double summe = 0;
            for (int i = 0; i < x.Length; i++)
            {
                summe = summe + x[i];
            }
            return summe;
        }

        /// <summary>
        /// Berechne die Summe der einzelnen Produkte
        /// </summary>
        /// <param name="x">Array x</param>
        /// <param name="y">Array y</param>
        /// <returns>Summe der einzelnen Produkte</returns>
        public static double SummeProd(double[] x, double[] y)
        {
            // Empty or unequal-length arrays give 0.0 instead of an exception, so callers cannot
            // tell them apart from a true zero sum.
            if (x.Length == 0 || y.Length == 0 || x.Length != y.Length)
                return 0.0;
            double result = 0;
            for (int i = 0; i < x.Length; i++)
            {
                result += x[i] * y[i];
            }
            return result;
        }

        /// <summary>
        /// Berechne die Kowarianz der beiden Arrays x und y
        /// </summary>
        /// <param name="x">Array x</param>
        /// <param name="y">Array y</param>
        /// <returns>Kowarianz</returns>
        public static double CoVar(double[] x, double[] y)
        {
            if (x.Length == 0 || y.Length == 0 || x.Length != y.Length)
                return 0.0;

            double result = 0;
            // The means are taken only after the length check, so the division never has a zero
            // length.
            double meanX = Summe(x) / x.Length;
            double meanY = Summe(y) / y.Length;

            for (int i = 0; i < x.Length; i++)
            {
                result += (x[i] - meanX) * (y[i] - meanY);
            }
            // This divides by n, not n-1. For x={1,2,3} and y={2,4,6}, the means are 2 and 4, the
            // products sum to 2+0+2=4, and the result is 4/3≈1.333.
            return result / x.Length;
        }

        /// <summary>
        /// Berechne den Korrelationskoeffizienten aus den beiden Arrays x und y
        /// </summary>
        /// <param name="x">Array x</param>
        /// <param name="y">Array y</param>
        /// <returns>Kor-Koeffizient</returns>
        public static double Kor(double[] x, double[] y)
        {
            double zaehler = 0.0;
            double nennerX = 0.0;
            double nennerY = 0.0;
            double result;

            double meanX = Summe(x) / x.Length;
            double meanY = Summe(y) / y.Length;

            double DX, DY;

            for (int i = 0; i < x.Length; i++)
            {
                DX = (x[i] - meanX);
                DY = (y[i] - meanY);
                zaehler += DX * DY;
                nennerX += DX * DX;
                nennerY += DY * DY;
            }

            // Taking the root of the product keeps the result in [-1, 1]. For x={1,2,3} and
            // y={2,4,6}, zaehler=4 and nenner=√(2·8)=4, which gives 1.
            double nenner = Math.Sqrt(nennerX * nennerY);
            // A constant series makes the denominator 0. Returning 0.0 here gives a defined value
            // instead of NaN.
            if (nenner == 0)
            {
                return 0.0;
            }

            result = zaehler / nenner;

            return result;
        }

        /// <summary>
        /// Berechne die Varianz von x
        /// </summary>
        [Obsolete("warnung: Vorzeichen ist falsch")]
        private double VarianzX
        {
            get
            {
                return ((double)N * sum_x2 - sum_x * sum_x) / (N * (N - 1));
            }
        }


    }


}
