namespace Peldetix.Toolbox.Component.Validation
{
    using System;
    using System.Windows.Controls;
    using System.Globalization;
    using System.Windows.Markup;

    /// <summary>Summary for the NumberValidation class</summary>
    [ContentProperty("Range")]
    public class NumberValidation : ValidationRule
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
            double decimalValue;
            ValidationResult errorResult = new ValidationResult(false, this.ErrorMessage);

            // Digits, a decimal point, a leading sign and surrounding spaces are accepted, always
            // with '.' regardless of the UI culture. Thousands separators and exponents fail.
            if (!double.TryParse((value ?? string.Empty).ToString(), NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out decimalValue))
            {
                return errorResult;
            }
            else
            {
                // Without a Range, any parsable number is valid.
                if (this.Range != null)
                {
                    if (double.IsNaN(decimalValue))
                    {
                        return errorResult;
                    }

                    // A null bound in the range skips that check, so one-sided ranges work.
                    if (this.Range.MinimumValue != null && decimalValue < this.Range.MinimumValue)
                    {
                        return errorResult;
                    }

                    if (this.Range.MaximumValue != null && decimalValue > this.Range.MaximumValue)
                    {
                        return errorResult;
                    }

                    // The number of decimal places is measured on the parsed double. For example,
                    // "1.25" has 2 places, so it fails when DecimalDigits is 1.
                    if (this.Range.DecimalDigits != null && GetDecimalCount(decimalValue) > this.Range.DecimalDigits)
                    {
                        return errorResult;
                    }
                }
            }

            return ValidationResult.ValidResult;
        }

        /// <summary>Gets the decimal count for the given double value.</summary>
        /// <param name="value">The value to get decimal count for</param>
        /// <returns>Number of decimal places in value</returns>
        private static int GetDecimalCount(double value)
        {
            int count = 0;

            while (count < 15 && Math.Round(value, count) != value)
            {
                count++;
            }

            return count;
        }
    }
}
