/*
 * Checks a text entry that should hold a float against optional lower and upper bounds and a limit
 * on decimal digits, returning an MvvmValidation RuleResult; every failure reports the same
 * ErrorMessage.
 */
using MvvmValidation;
using Peldetix.Toolbox.Module.Profile.Resources;
using System;


namespace Peldetix.Toolbox.Module.Profile.Validation
{
    public class FloatValidationRule
    {
        public FloatValidationRule(float? minimumValue = null, float? maximumValue = null, int? decimalDigits = null,
            bool canBeNull = false, string errorMessage = null)
        {
            MinimumValue = minimumValue;
            MaximumValue = maximumValue;

            DecimalDigits = decimalDigits;

            CanBeNull = canBeNull;

            // A null message falls back to the shared invalid-value resource text.
            ErrorMessage = errorMessage ?? StaticUi.INVALID_VALUE;
        }

        public float? MinimumValue { get; }

        public float? MaximumValue { get; }

        public int? DecimalDigits { get; }

        public bool CanBeNull { get; }

        public string ErrorMessage { get; }

        public RuleResult Validate(string value)
        {
            var notValidVoltage = RuleResult.Invalid(ErrorMessage);
            if (string.IsNullOrWhiteSpace(value))
            {
                // Empty or whitespace input is accepted only when CanBeNull is set.
                if (!CanBeNull) return notValidVoltage;

                return RuleResult.Valid();
            }

            float enteredValue;
            // Parsing uses the current culture; NaN is rejected because every comparison with NaN
            // is false, so it would pass both bound checks.
            if (!float.TryParse(value, out enteredValue) || float.IsNaN(enteredValue)) return notValidVoltage;

            // Both bounds are inclusive: with minimum 0 and maximum 10, the values 0 and 10 pass
            // while -0.1 fails.
            if (MinimumValue.HasValue && enteredValue < MinimumValue) return notValidVoltage;

            if (MaximumValue.HasValue && enteredValue > MaximumValue) return notValidVoltage;

            if (DecimalDigits != null)
            {
                // The value passes when rounding it to N digits, taken back to float, gives the value itself.
                // With N = 2, 1.25 passes, while 1.257 gives 1.26 against 1.257 and fails.
                // Float-to-double widening can make some short decimals look longer than they are.
                if ((float)Math.Round(enteredValue, DecimalDigits.Value) != enteredValue)
                {
                    return notValidVoltage;
                }
            }

            return RuleResult.Valid();
        }
    }
}
