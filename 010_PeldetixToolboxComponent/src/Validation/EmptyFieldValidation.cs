namespace Peldetix.Toolbox.Component.Validation
{
    using System.Globalization;
    using System.Windows.Controls;

    /// <summary>This class validates if a given field is empty</summary>
    public class EmptyFieldValidation : ValidationRule
    {
        /// <summary>Minimum allowed Characters</summary>
        private int minimumLenght = -1;

        /// <summary>Maximum allowed Characters</summary>
        private int maximumLenght = -1;

        /// <summary>Error message</summary>
        private string errorMessage;

        /// <summary>
        ///  Gets or sets the minimum allowed number of characters.
        /// </summary>
        public int MinimumLenght
        {
            get { return this.minimumLenght; }
            set { this.minimumLenght = value; }
        }

        /// <summary>
        ///  Gets or sets the maximum allowed number of characters.
        /// </summary>
        public int MaximumLenght
        {
            get { return this.maximumLenght; }
            set { this.maximumLenght = value; }
        }

        /// <summary>
        ///  Gets or sets the error message to be displayed if validation fails.
        /// </summary>
        public string ErrorMessage
        {
            get { return this.errorMessage; }
            set { this.errorMessage = value; }
        }

        /// <summary>The Validate overload(paremeters: the value to check,the culture info)</summary>
        /// <param name="value">The value to check if its valid</param>
        /// <param name="cultureInfo">The culture info in which the information should be returned</param>
        /// <returns>Called to perform the validation</returns>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            ValidationResult result = ValidationResult.ValidResult;
            // A null value is treated as an empty string, so null and "" are checked alike.
            string fieldValue = (value ?? string.Empty).ToString();

            // A bound of -1 disables the minimum check, since no length is below it. An empty
            // field is never rejected by the maximum, and a negative maximum such as the
            // default of -1 disables the maximum check. For
            // example, with minimum 1 and maximum 5, "" and "abcdef" fail while "abc" passes.
            if (fieldValue.Length < this.minimumLenght || (fieldValue.Length > 0 && this.maximumLenght >= 0 && fieldValue.Length > this.maximumLenght))
            {
                result = new ValidationResult(false, this.ErrorMessage);
            }

            return result;
        }
    }
}
