namespace Peldetix.Device.Driver.Common
{
    /// <summary>
    /// The values are the strings sent to the device.
    /// </summary>
    public static class TestVoltage
    {
        public const string value_1V = "1";
        public const string value_10V = "10";
        /// <summary>
        /// value_40V sends "100", which does not match its name. Other code uses this constant by
        /// name, so change the two only together.
        /// </summary>
        public const string value_40V = "100";
        public const string value_250V = "250";

        /// <summary>
        /// A and E are the letters used for automatic and external test voltage.
        /// </summary>
        public const string Auto = "A";
        public const string Ext = "E";
    }

    /// <summary>
    /// Winding system codes used in the secondary setup. The case differs between members, so
    /// compare them case-sensitively.
    /// </summary>
    public static class SecondarySetupParams
    {
        public const string y = "y";
        public const string yn = "yn";
        public const string ya = "ya";
        public const string z = "z";
        public const string zn = "zn";
        public const string d = "d";
        public const string S = "S";
        public const string C = "C";
        public const string _3p = "3p";
        public const string Sa = "Sa";
    }

    /// <summary>
    /// Allows to maintain different export types since TRMarkII has a different layout.
    /// </summary>
    public enum DriverExportType
    {
        /// <summary>
        /// Standard export type for all devices except TRMarkII.
        /// </summary>
        Standard,
        /// <summary>
        /// Export type for TRMarkII devices.
        /// </summary>
        TRMarkII,
    }

    /// <summary>
    /// These are the texts sent with SETSTD and stored in ITRConfiguration.Standard.
    /// </summary>
    public static class Standard
    {
        public const string IEC = "IEC";
        public const string ANSI = "ANSI";
        public const string Australian = "Australian";
    }
}
