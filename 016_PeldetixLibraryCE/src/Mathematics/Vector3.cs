/*
 * Holds three double components in a fixed array, read and written by index and printed as "(a; b;
 * c)".
 */
using System;

namespace Peldetix.Library.CE.Mathematics
{
    /// <summary>
    /// Vektor mit drei Komponenten (zu Matrix3).
    /// </summary>
    public class Vector3
    {
        private readonly double[] V = new double[3];

        public Vector3()
        {
        }

        public Vector3(double v0, double v1, double v2)
        {
            V[0] = v0;
            V[1] = v1;
            V[2] = v2;
        }

        /// <summary>
        /// Only indices 0 to 2 exist; any other index throws IndexOutOfRangeException from the
        /// array.
        /// </summary>
        public double this[int i]
        {
            get { return V[i]; }
            set { V[i] = value; }
        }

        public override string ToString()
        {
            return string.Format("({0}; {1}; {2})", V[0], V[1], V[2]);
        }
    }
}
