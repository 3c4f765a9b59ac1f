/*
 * Accepts a range value from 0.024 to 100 inclusive, parsed with the invariant culture, so "0.5"
 * passes, "abc" fails to parse, "0.02" is too low and "150" is too high. Each failure returns its
 * own message.
 */
using System.Globalization;
using System.Windows.Controls;

namespace Peldetix.Toolbox.Module.Sequence.Editors.Misc
{
    /// <summary>
    /// Handles ValidationRule for MeasurementRange.
    /// </summary>
    class WrMeasurementRangeValidation : ValidationRule
    {
        #region Methods

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // NumberStyles.Number allows a sign, a decimal point, thousands separators and
            // surrounding spaces.
            var success = float.TryParse((string)value, NumberStyles.Number, CultureInfo.InvariantCulture, out float propValue);
            ValidationResult result = new ValidationResult(true, null);

            if(!success)
            {
                result = new ValidationResult(false, "Invalid number");
            }
            else if(propValue < 0.024f)
            {
                result = new ValidationResult(false, "Value too low, min. 0.024");
            }
            else if(propValue > 100)
            {
                result = new ValidationResult(false, "Value too high, max. 100");
            }

            return result;
        }

        #endregion
    }
}
