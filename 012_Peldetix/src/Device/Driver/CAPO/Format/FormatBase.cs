/*
 * Base for value formatters: a subclass turns a double into a number string and a unit string. The
 * Value delegate lets callers pass a result of type T, which is first reduced to the double those
 * methods take. Subclasses read the two flags to choose how many decimals to show.
 */
using System;
using Peldetix.Device.Driver.CAPO.Format;
using Peldetix.Library.CE.Misc;
using Peldetix.DataAdapter;

namespace Peldetix.Device.Driver.CAPO.Format
{
    public abstract class FormatBase<T>
    {
        public bool MoreResolution;
        public bool ReducedResolution;
        /// <summary>
        /// Maps a T to the double that the abstract Format and Unit receive; every T overload goes
        /// through it.
        /// </summary>
        public delGetValue<T> Value;
        public abstract string Format(double value);
        public abstract string Unit(double value);
        public FormatBase(delGetValue<T> getValue)
        {
            this.Value = getValue;
        }
        /// <summary>
        /// FmtMask receives the number as {0} and the unit as {1}. The T overload without a mask
        /// uses "{0}", so the unit is dropped.
        /// </summary>
        public string Format(double value,string FmtMask)
        {
            return string.Format(FmtMask,Format(value),Unit(value));
        }
        public string Unit(T result)
        {return Unit(Value(result));}
        public string Format(T result)
        {return Format(result, "{0}");}
        public string Format(T value,string FmtMask)
        {return string.Format(FmtMask,Format(Value(value)),Unit(Value(value)));}
        /// <summary>
        /// Digits -2 and -1 round to hundreds or tens with Math.Round's default to-even rule, so
        /// 1250 with -2 gives 12.5, then 12, then "1200". Digits 0 to 6 are fixed decimals, and any
        /// other count throws.
        /// </summary>
        public string FmtF(double d,int digits)
        {
            switch(digits)
            {
                case -2:
                    return (Math.Round(d/100.0)*100.0).ToString("F0");
                case -1:
                    return (Math.Round(d/10.0)*10.0).ToString("F0");
                case 0:
                    return d.ToString("F0");
                case 1:
                    return d.ToString("F1");
                case 2:
                    return d.ToString("F2");
                case 3:
                    return d.ToString("F3");
                case 4:
                    return d.ToString("F4");
                case 5:
                    return d.ToString("F5");
                case 6:
                    return d.ToString("F6");
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
