/*
 * Accepts winding system input that begins with the whole word "off" in any letter case, or with a
 * single digit 1 to 3 standing alone as a word. Text after that is not checked, so "OFF" and "1
 * yn" pass, while "4", "12" and "offx" fail with the message built in ErrorText.
 */
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace Peldetix.Toolbox.Module.Sequence.Editors.Misc
{
    /// <summary>
    /// Handles ValidationRule for WindingSystemEditor.
    /// </summary>
    class WsEditorValidationRule : ValidationRule
    {
        #region ~Constants

        private const string OFF = "off";

        #endregion

        #region Methods

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string inputValue = (string)value;
            Regex checkInput = new Regex(@"^(?i)\boff\b|^\b[1-3]\b",
                                    RegexOptions.Compiled | RegexOptions.CultureInvariant);

            if(!checkInput.IsMatch(inputValue))
            {
                return new ValidationResult(false, ErrorText);
            }

           return ValidationResult.ValidResult;
        }

        #endregion

        #region Properties
        private static string ErrorText
        {
            get
            {
                // AppendLine ends each line with Environment.NewLine, so the message shows as two
                // lines.
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("Invalid WS value. Valid values are \"off\" or numbers 1-3.");
                sb.AppendLine("Examples: \"off\"; \"OFF\"; \"1\"; \"1 yn\"; \"2\"; etc.");

                return sb.ToString();
            }
        }  
        #endregion
    }
}
