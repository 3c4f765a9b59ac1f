/*
 * Base for the unit formatters used by ValFmt: subclasses turn a double into number text and a
 * unit, and Prefix defaults to empty. The T overloads read the double from a result object through
 * the Value delegate; dummy is an empty type used for T.
 */
namespace Peldetix.Device.Driver.CTxx.Format
{
    public class dummy { } // dummy class


    public abstract class FormatBase<T>

    { 
        public bool MoreResolution = false; // default

        public  delGetValue<T> Value;


        protected FormatBase(delGetValue<T> getValue)
        {
            this.Value = getValue;
        }

        public virtual string Prefix(double value) { return ""; }

        public abstract string Format(double value);
        public abstract string Unit(double value);

        public string Format(double value, string FmtMask)
        {
            // Mask placeholders: {0} number, {1} unit, {2} prefix.
            return string.Format (FmtMask, Format(value), Unit(value), Prefix(value));
        }

        public string Unit(T result)
        {
            return Unit(Value(result));
        }

        public string Format(T result)
        {
            return Format(result, "{0}");
        }

        public string Format(T value, string FmtMask)
        {
            // Value is invoked once per placeholder, three times in all.
            return string.Format(FmtMask, this.Format(Value(value)), Unit(Value(value)), Prefix(Value(value)));
        }
    }
}
