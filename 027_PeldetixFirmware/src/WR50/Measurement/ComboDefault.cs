namespace Peldetix.Firmware.WR50.Measurement
{
	/// <summary>
	/// Defines a class to converted simple labels into compound strings as required by ComboControl.
	/// </summary>
	public class ComboDefault
	{
		/// <summary>
		/// Define the individual labels
		/// </summary>
		public string[] Labels;
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param Name="Labels">Parameter with all labels</param>
		public ComboDefault(string[] Labels)
        {
			this.Labels = Labels;
		}
        /// <summary>
        /// Joins labels with "; " and trims the trailing separator, e.g. {"A","B"} gives "A; B"; no
        /// labels gives an empty string.
        /// </summary>
        public override string ToString()
        {
            string s = string.Empty;
            foreach (string t in this.Labels)
            {
                s += t + "; ";
            }
            return s.TrimEnd(' ', ';');
        }
	}

}
