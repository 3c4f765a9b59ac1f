/*
 * Abstract base for value formatters: a subclass supplies Format(double) and Unit(double), and the
 * base adds overloads that accept a T, convert it through the Value delegate, and combine number
 * and unit through a composite format mask.
 */
using System;

namespace Peldetix.Device.Driver.CAPO.Format
{
    public class dummy
    {
    }

    public abstract class FormatBase<T>
    {
        /// <summary>
        /// Public switches that subclasses read to choose more or fewer decimals; both default to
        /// false.
        /// </summary>
        public bool MoreResolution;
        public bool ReducedResolution;
        public delGetValue<T> Value;

        public abstract string Format(double value);

        public abstract string Unit(double value);

        public FormatBase(delGetValue<T> getValue)
        {
            Value = getValue;
        }




        /// <summary>
        /// The mask receives the number text as {0} and the unit as {1}, so "{0} {1}" gives
        /// something like "4.7000 nF".
        /// </summary>
        public string Format(double value, string FmtMask)
        {
            return string.Format(FmtMask, Format(value), Unit(value));
        }

        public string Unit(T result)
        {
            return this.Unit(Value(result));
        }

        /// <summary>
        /// The default mask "{0}" leaves the unit out.
        /// </summary>
        public string Format(T result)
        {
            return Format(result, "{0}");
        }

        public string Format(T value, string FmtMask)
        {
            return string.Format(FmtMask, Format(Value(value)), Unit(Value(value)));
        }

        /// <summary>
        /// Digits 0 to 6 give fixed decimals, and -1 or -2 round to tens or hundreds. Math.Round
        /// rounds halves to even, so FmtF(1250, -2) computes 12.5, rounds it to 12 and returns
        /// "1200". Any other digits value throws ArgumentOutOfRangeException.
        /// </summary>
        public string FmtF(double d, int digits)
        {
            if (digits == -2)
            {
                return (Math.Round(d / 100) * 100).ToString("F0");
            }
            if (digits == -1)
            {
                return (Math.Round(d / 10) * 10).ToString("F0");
            }
            if (digits < 0 || digits > 6) throw new ArgumentOutOfRangeException("digits");

            return d.ToString("F" + digits);
        }

        /// <summary>
        /// Both base versions throw NotImplementedException unless a subclass overrides them.
        /// </summary>
        public virtual string FormatCond(double value, double p1)
        {
            throw new NotImplementedException();
        }

        public virtual string FormatCond(double value, double p1, double p2)
        {
            throw new NotImplementedException();
        }
    }
}
