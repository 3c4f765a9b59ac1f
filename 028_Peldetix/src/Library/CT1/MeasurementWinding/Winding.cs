using System;

using Peldetix.Library.CT1.Devices;
using Peldetix.Library.CT1.Helper;

namespace Peldetix.Library.CT1.MeasurementWinding
{
    /// <summary>
    /// class that handles all details about ratio/tap combinations
    /// </summary>
    public class Winding
    {
        public Winding(char s, int th, int tl)
        {
            Side = char.ToUpper(s);

            // tap high limits
            if (1 <= th && th <= 4)
            {
                TapHigh = th;
            }

            // tap low limits
            if (2 <= tl && tl <= 5)
            {
                TapLow = tl;
            }

            Inom = "";
        }
        public Winding(int th, int tl)
            : this('X', th, tl)
        {
        }
        /// <summary>
        /// copy constructor from CT1Cmd_Outputs
        /// </summary>
        /// <param name="outputs"></param>
        public Winding(CT1Cmd_Outputs outputs)
            : this(outputs.High, outputs.Low)
        {
        }
        /// <summary>
        /// copy constructor
        /// </summary>
        /// <param name="wndng"></param>
        public Winding(Winding wndng)
        {
            Side = wndng.Side;
            TapHigh = wndng.TapHigh;
            TapLow = wndng.TapLow;

            // A null Inom becomes "" in the copy.
            if (String.IsNullOrEmpty(wndng.Inom))
            {
                Inom = "";
            }
            else
            {
                Inom = wndng.Inom;
            }
        }
        public Winding(string wndng)
        {
            if (String.IsNullOrEmpty(wndng))
                return;

            // Strips every "X", "-" and ":", so "X1-X2" or "1:2" leaves "12", giving TapHigh 1 and
            // TapLow 2; taps are not range-checked here.
            string buffer = wndng.Replace("X", "").Replace("-", "").Replace(":", "");

            // Null, empty or not exactly two remaining characters leaves Side '\0', both taps 0
            // and Inom null.
            if (buffer.Length != 2)
                return;

            TapHigh = Convert.ToInt32(buffer.Substring(0, 1));
            TapLow = Convert.ToInt32(buffer.Substring(1, 1));
            Side = 'X';
            Inom = "";
        }
        public Winding()
        {
        }

        /// <summary>
        /// winding side
        /// </summary>
        public char Side { get; private set; }

        /// <summary>
        /// tap high
        /// </summary>
        public int TapHigh { get; private set; }

        /// <summary>
        /// tap low
        /// </summary>
        public int TapLow { get; private set; }

        /// <summary>
        /// rated current
        /// </summary>
        public string Inom { get; set; }

        /// <summary>
        /// return winding ratio
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // With Side 'X', taps 1 and 2 give "X1-X2".
            return Side + TapHigh.ToString() + "-" + Side + TapLow.ToString();
        }

        /// <summary>
        /// return winding ration with a delimiter setting
        /// </summary>
        /// <param name="delimiter"></param>
        /// <returns></returns>
        public string ToStringDelimiter(char delimiter)
        {
            return TapHigh.ToString() + delimiter + TapLow.ToString();
        }

        /// <summary>
        /// test for self equality
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {

            // Requires the exact type, so an instance of a derived class never equals a Winding.
            return obj != null && obj.GetType() == typeof(Winding) && this == (Winding)obj;
        }

        public static bool operator ==(Winding w1, Winding w2)
        {
            if (ReferenceEquals(w1, null))
                return ReferenceEquals(w2, null);

            if (ReferenceEquals(w2, null))
                return false;

            // Inom is not compared, so windings differing only in rated current are equal.
            return (w1.Side == w2.Side) && (w1.TapHigh == w2.TapHigh) && (w1.TapLow == w2.TapLow);
        }

        public static bool operator !=(Winding w1, Winding w2)
        {
            return !(w1 == w2);
        }

        public override int GetHashCode()
        {
            // Built from the same three fields as ==, so equal windings hash alike; taps 1 and 2
            // add 12.
            return (100 * CharHelper.ToInt(Side)) + (10 * TapHigh) + (TapLow);
        }
    }
}
