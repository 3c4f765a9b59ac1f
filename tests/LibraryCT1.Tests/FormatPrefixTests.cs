/*
 * Pins FormatPrefix.FormatNumber's output for two format commands: leading space, digits, then
 * trailing padding or the prefix letter.
 */
using Peldetix.Device.Driver.CTxx.Format;
using Xunit;

public class FormatPrefixTests
{
    [Fact]
    public void DecimalsEndWithTheLastDigit()
    {
        Assert.Equal(" 0.95000  ", FormatPrefix.FormatNumber(0.95f, FormatPrefix.FormatCmd.Format10000_S));
        Assert.Equal(" 1.234 k", FormatPrefix.FormatNumber(1234f, FormatPrefix.FormatCmd.Format1000_S));
    }
}
