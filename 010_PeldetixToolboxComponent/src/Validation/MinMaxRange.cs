namespace Peldetix.Toolbox.Component.Validation
{
    /// <summary>
    /// Range for the number validation rules (their content in XAML); a null bound or digit count
    /// is not checked.
    /// </summary>
    public class MinMaxRange
    {
        public double? MinimumValue { get; set; }

        public double? MaximumValue { get; set; }

        public int? DecimalDigits { get; set; }
    }
}
