/*
 * Holds a firmware's name, RAN and version string plus the version as a float, and joins them into
 * one text line.
 */
using System;
using System.Linq;
using System.Text;

namespace Peldetix.Device.Driver.Flash
{
    public class FWInfo
    {
        public string Name = String.Empty;
        public string RAN = String.Empty;
        public string Vers = String.Empty;
        public float fVers;

        /// <summary>
        /// Skips empty parts, so Name "b", RAN "80059" and Vers "1.20" give "b,80059-1.20", and
        /// with both empty only Vers remains.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            if (!String.IsNullOrEmpty(Name))
            {
                sb.Append(Name);
                sb.Append(',');
            }
            if (!String.IsNullOrEmpty(RAN))
            {
                sb.Append(RAN);
                sb.Append('-');
            }
            sb.Append(Vers);
            return sb.ToString();
        }

    }
}
