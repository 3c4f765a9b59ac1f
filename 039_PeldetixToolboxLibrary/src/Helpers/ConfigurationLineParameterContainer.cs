/*
 * Holds four settable float values, X1, X2, Y1 and Y2, with no logic of its own.
 */
namespace Peldetix.Toolbox.Library.Helpers
{
    public class ConfigurationLineParameterContainer
    {
        public float X1 { get; set; }
        public float X2 { get; set; }
        public float Y1 { get; set; }
        public float Y2 { get; set; }
    }
}
