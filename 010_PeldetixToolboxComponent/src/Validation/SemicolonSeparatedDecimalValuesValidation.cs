namespace Peldetix.Toolbox.Component.Validation
{
    using System;
    using System.Windows.Controls;
    using System.Globalization;
    using System.Windows.Markup;

    /// <summary>Summary for the SemicolonSeparatedDecimalValuesValidation class</summary>
    [ContentProperty("Range")]
    public class SemicolonSeparatedDecimalValuesValidation : ValidationRule
    {
        /// <summary>Gets or sets the error message to be displayed if validation fails</summary>
        public string ErrorMessage { get; set; }

        /// <summary>Gets or sets the range used for validation</summary>
        public MinMaxRange Range { get; set; }

        /// <summary>The Validate overload(paremeters: the value to check,the culture info)</summary>
        /// <param name="value">The value to check if its valid</param>
        /// <param name="cultureInfo">The culture info in which the information should be returned</param>
        /// <returns>Called to perform the validation</returns>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // Every failure returns this result, which carries the ErrorMessage set on this rule.
            var result = new ValidationResult(false, ErrorMessage);
            var valuesString = (value ?? string.Empty).ToString();

            // Empty or blank input fails, and so does a leading or trailing ';'.
            if (valuesString.Trim().Length == 0 || valuesString.EndsWith(";") || valuesString.StartsWith(";"))
            {
                return result;
            }

            var decimalValidation = new NumberValidation { Range = this.Range, ErrorMessage = ErrorMessage };
            // An empty entry between two separators, as in "1;;2", is caught by the blank check
            // inside the loop.
            var values = valuesString.Split(new[] { ';' });

            foreach (var decimalValueString in values)
            {
                if (decimalValueString.Trim().Length == 0)
                {
                    return result;
                }

                try
                {
                    double dValue = 0d;
                    // This parse uses the invariant culture, as NumberValidation does. An entry
                    // must pass both.
                    if (!double.TryParse(decimalValueString, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValue))
                    {
                        return result;
                    }

                    if (decimalValidation.Validate(decimalValueString, cultureInfo) != ValidationResult.ValidResult)
                    {
                        return result;
                    }
                }
                catch (Exception)
                {
                    return result;
                }
            }

            return ValidationResult.ValidResult;
        }
    }
}
