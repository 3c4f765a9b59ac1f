/*
 * Turns one comma-separated demagnetization answer into event data. A null or empty answer only
 * sets HasErrors. Otherwise field 1 and a status field go to SetStatus, and if the process is
 * still running, fields 2 and 3 are parsed as floats after their first three characters are
 * removed.
 */
namespace Peldetix.Device.Driver.WRxx
{
    using System;
    using System.Globalization;

    /// <summary>
    /// Defines WRxx demagnetization result value event args.
    /// </summary>
    public class WRxxDemagResultArgs : EventArgs
    {
        /// <summary>
        /// Initializes new instance.
        /// </summary>
        /// <param name="arg">Read values.</param>
        public WRxxDemagResultArgs(string arg)
        {
            this.HasErrors = string.IsNullOrEmpty(arg);

            if (!this.HasErrors)
            {
                this.IsRunning = true;
                // The answer needs at least four fields, and each field whose prefix is cut needs
                // at least three characters, or indexing or Remove throws.
                var values = arg.Split(',');

                // With five or more fields the status comes from field 4, otherwise from field 3,
                // which is then also read as a measured value.
                this.SetStatus(values[1], (values.Length > 4) ? values[4] : values[3]);

                if (this.IsRunning && !this.HasErrors)
                {
                    string strIx = values[2].Remove(0, 3);
                    string strUx = values[3].Remove(0, 3);

                    this.SetValues(strUx, strIx);
                }
            }
        }

        /// <summary>
        /// Current component 'Ix' value.
        /// </summary>
        public float Ix { get; private set; }

        /// <summary>
        /// Voltage component 'Ux' value.
        /// </summary>
        public float Ux { get; private set; }

        /// <summary>
        /// Demagnetization status value.
        /// </summary>
        public WRxxDemagState Status { get; private set; }

        /// <summary>
        /// Demagnetization result value.
        /// </summary>
        public string DemagResult { get; private set; }

        /// <summary>
        /// Value that indicates if Demag is running.
        /// </summary>
        public bool IsRunning { get; private set; }

        /// <summary>
        /// Value that indicates if Demag has errors.
        /// </summary>
        public bool HasErrors { get; private set; }

        /// <summary>
        /// Throws FormatException for a value that is not an invariant-culture float; if the second
        /// fails, the first is already stored.
        /// </summary>
        private void SetValues(string ix, string ux)
        {
            float parsed = float.NaN;
            if (!float.TryParse(ix, NumberStyles.Float, CultureInfo.InvariantCulture, out parsed))
            {
                throw new FormatException("Invalid [Ix] demag result parameter format");
            }

            this.Ix = parsed;

            if (!float.TryParse(ux, NumberStyles.Float, CultureInfo.InvariantCulture, out parsed))
            {
                throw new FormatException("Invalid [Ux] demag result parameter format");
            }

            this.Ux = parsed;
        }

        private void SetStatus(string arg1, string arg2)
        {
            int status = -1;
            string strStatus = string.Empty;
            if (!string.IsNullOrEmpty(arg2))
            {
                strStatus = arg2.Remove(0, 3);
            }

            // A field 1 of "demag end" in any letter case ends the run: Status becomes Idle, the
            // unstripped status field becomes DemagResult, and no values are parsed.
            if (arg1.ToLower() == "demag end")
            {
                this.IsRunning = false;
                this.Status = WRxxDemagState.Idle;
                this.DemagResult = arg2;
            }
            else
            {
                // Otherwise the text after the first three characters is parsed as an integer, so
                // a remainder of 2 gives Status 2; unparsable text leaves Status unchanged.
                if (int.TryParse(strStatus, NumberStyles.Integer, CultureInfo.InvariantCulture, out status))
                {
                    this.Status = (WRxxDemagState)status;
                }
            }
        }
    }
}
