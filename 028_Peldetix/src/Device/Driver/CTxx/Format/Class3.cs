using System;

namespace Peldetix.Device.Driver.CTxx.Format
{
    public class dummy
    {
    }

    /// <summary>
    /// Basisklasse für die formatierung einer Größe (V, mA oder Ratio)
    /// </summary>
    /// 
    /// <remarks>
    /// <para>Die Ausgabe kann abhängig vom Wert durch verschieden Formatierungsstrings
    /// Strings formatiert werden</para>
    /// <para>Handelt es sich dabei um Spannungswerte so wird in den meisten fällen zusätzlich noch
    /// eine 1000ter Kennung verwendet (z.B. mV, kV)</para>
    /// <para>Bei Strom oder Ratios ist diese verwendung nicht üblich, hier kann deshalb ein fester sring für
    /// die Einheitenkennung mitgegben werden</para>
    /// </remarks>
    public abstract class FormatBase<T>
    {
        #region Falg für Auflösung
        // Für einige Messgrößen (z.B. Ratio) kann es sein, dass immer eine bestimmte Auflösung gewollt ist
        // in diesem Fall kann dieses Flag auf true gesetzt werden

        /// <summary>
        /// beeinflusst die Auflösung des Formaters
        /// </summary>
        public bool MoreResolution = false;
        #endregion

        #region Konstruktor

        #region Delegate für die Funktion zur Extraktion der Messgröße aus dem GotResult-Event

        /// <summary>
        /// Delegate zum Auswählen des Wertes aus dem Resultat der Messung
        /// </summary>
        public delGetValue<T> Value;

        #endregion

        /// <summary>
        /// The delegate is stored as given and is invoked on every call that takes a T, so a null
        /// delegate only fails there.
        /// </summary>
        protected FormatBase(delGetValue<T> getValue)
        {
            Value = getValue;
        }
        #endregion

        /// <summary>
        /// The range-dependent number text. Its counterpart Unit must be computed from the same
        /// value so that digits and unit stay consistent.
        /// </summary>
        public abstract string Format(double value);
        public abstract string Unit(double value);


        /// <summary>
        /// The base class adds no prefix. Subclasses that use a thousands prefix such as mV or kV
        /// override this.
        /// </summary>
        public virtual string Prefix(double value)
        {
            return "";
        }


        /// <summary>
        /// In the mask, {0} is the number, {1} the unit and {2} the prefix. For example, "{2}{0}
        /// {1}" puts the prefix first.
        /// </summary>
        public string Format(double value, string FmtMask)
        {
            return string.Format(FmtMask, Format(value), Unit(value), Prefix(value));
        }

        public string Unit(T result)
        {
            return Unit(Value(result));
        }
        /// <summary>
        /// The mask "{0}" takes only the number, so the result carries no unit.
        /// </summary>
        public string Format(T result)
        {
            return Format(result, "{0}");
        }

        /// <summary>
        /// {0} (the number), {1} (the unit) and {2} (the prefix) are passed here, as in the double
        /// overload.
        /// </summary>
        public string Format(T value, string FmtMask)
        {
            return Format(Value(value), FmtMask);
        }
    }
}
