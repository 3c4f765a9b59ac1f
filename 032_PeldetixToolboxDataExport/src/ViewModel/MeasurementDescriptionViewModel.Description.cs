using System.Linq;
using System.Text;

namespace Peldetix.Toolbox.DataExport.ViewModel
{
    internal partial class MeasurementDescriptionViewModel
    {
        /// <summary>
        /// The transformer lines of the report header (ProfileDescription): type, serial number,
        /// manufacturer, rating and location of the stored profile, each only when set.
        /// </summary>
        private void GetTransformerDescription()
        {
            var dbProfile = this.context.Profiles.Single(p => p.Id == this.profile.Id);
            var text = new StringBuilder();
            AppendLine(text, "Type", dbProfile.AddInfoTrafoType);
            AppendLine(text, "Serial number", dbProfile.AddInfoTrafoSN);
            AppendLine(text, "Manufacturer", dbProfile.AddInfoTrafoManufacturer);
            AppendLine(text, "Rating", dbProfile.AddInfoTrafoRating);
            AppendLine(text, "Location", dbProfile.AddInfoTrafoLocation);
            this.ProfileDescription = text.ToString().TrimEnd();
        }

        private static void AppendLine(StringBuilder text, string label, string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                text.AppendLine(label + ": " + value);
            }
        }
    }
}
