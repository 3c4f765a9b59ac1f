/*
 * Holds a multiplexer's address, channel and relay settings, parsed from comma-separated strings.
 * Create reads the channel from a six-field string. ParseMuxParameters then fills the relay fields
 * of an existing instance from a separate string. Empty returns a new instance with a null channel
 * each time it is read.
 */
using System;
using System.Globalization;

namespace Peldetix.Device.Driver.InformationHandling
{
    public class MuxInfo
    {
        #region .CTOR Private
        private  MuxInfo()
        { }
        #endregion

        #region Static Factory Methods
        public static MuxInfo Empty
        {
            get { return new MuxInfo(); }
        }
        #endregion

        #region Public Methods
        public static MuxInfo Create(char adresse, string muxInfoString)
         {

             if (string.IsNullOrEmpty(muxInfoString))
             {
                 throw new ArgumentException("Invalid mux info string, null", nameof(muxInfoString));
             }
             var chunks = muxInfoString.Split(',');
             // Example: "a,b,c,d,e,3" gives Channel 3; only the sixth field is read, and the other
             // five only count toward this length check.
             if (chunks.Length != 6)
             {
                 throw new ArgumentException("Invalid mux info string lenght", nameof(muxInfoString));
             }

             return new MuxInfo
             {
                 Channel = GetInt(chunks[5]),
                 Adress = adresse,
             };
         }

        /// <summary>
        /// All hardware configurations
        /// </summary>
        /// <param name="muxParameter"></param>
        public void ParseMuxParameters(string muxParameter)
        {
            try
            {
                // Field 0 is kept as RelayConfig. The first four characters of field 1 set Relay10
                // to Relay13, with '1' meaning true, so "1010" gives true, false, true, false.
                string[] multiplexerParambber = muxParameter.Split(',');
                RelayConfig = multiplexerParambber[0];
                Relay10 = multiplexerParambber[1][0] == '1';
                Relay11 = multiplexerParambber[1][1] == '1';
                Relay12 = multiplexerParambber[1][2] == '1';
                Relay13 = multiplexerParambber[1][3] == '1';
            }
            catch (Exception)
            {
                // Any failure, such as a null string, a missing second field or one shorter than
                // four characters, becomes this ArgumentException; properties assigned before the
                // failure keep their new values.
                throw new ArgumentException("?Getmux " + Adress);
            }
        }
        #endregion

        #region Public Properties
        public int? Channel { get; private set; }

        public char Adress { get; private set; }

        public string RelayConfig { get; set; }

        public bool Relay10 { get; set; }

        public bool Relay11 { get; set; }

        public bool Relay12 { get; set; }

        public bool Relay13 { get; set; }
        #endregion

        #region Private Methods
        /// <summary>
        /// Returns null for text that is not a number and for -1, so "-1" and "x" both leave
        /// Channel null.
        /// </summary>
        private static int? GetInt(string arg)
        {
            var i = -1;
            if (int.TryParse(arg, NumberStyles.Integer, CultureInfo.InvariantCulture, out i) && i!=-1)
            {
                return i;
            }
            return null;
        }
        #endregion
    }
}
