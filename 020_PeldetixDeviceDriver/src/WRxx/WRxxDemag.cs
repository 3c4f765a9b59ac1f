/*
 * Parses a device answer of two comma-separated integers into a demagnetization result and state,
 * so "1,0" gives Result 1 and State 0; any other shape throws ArgumentException.
 */
namespace Peldetix.Device.Driver.WRxx
{
    using System;
    using System.Globalization;

    /// <summary>
    /// Defines demagnetization result value.
    /// </summary>
    public class WRxxDemag
    {
        /// <summary>
        /// Initializes new instance.
        /// </summary>
        /// <param name="rowAnswer">Raw answer data.</param>
        public WRxxDemag(string rowAnswer)
        {
            var answers = rowAnswer.Split(',');
            // Exactly two fields are accepted, so "1,0,2" and "1" are both rejected.
            if (answers.Length != 2)
            {
                throw new ArgumentException("Invalid parameter", "rowAnswer");
            }

            int parsed;
            // Invariant-culture integers with leading or trailing spaces allowed; any number is
            // cast to the enum, even one that names no member.
            if (int.TryParse(answers[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out parsed))
            {
                this.Result = (WRxxDemagResult)parsed;
            }
            else
            {
                throw new ArgumentException("Failed to parse demab result value", "rowAnswer");
            }

            if (int.TryParse(answers[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out parsed))
            {
                this.State = (WRxxDemagState)parsed;
            }
            else
            {
                throw new ArgumentException("Failed to parse demag stat value", "rowAnswer");
            }
        }

        /// <summary>
        /// Gets demagnetization result value.
        /// </summary>
        public WRxxDemagResult Result { get; private set; }

        /// <summary>
        /// Gets demagnetization process state.
        /// </summary>
        public WRxxDemagState State { get; private set; }
    }
}
