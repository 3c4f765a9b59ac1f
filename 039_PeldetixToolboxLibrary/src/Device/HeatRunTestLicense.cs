/*
 * Holds one heat-run-test license record for a serial number. Create stamps it with the manager's
 * machine-and-user LicenseId and computes the days left only once, at creation. The instance is
 * binary-serializable, so the stored DaysRemaining travels with it. IsValid checks that stored
 * count, not a fresh one, together with the Id match.
 */
namespace Peldetix.Toolbox.Library.Device
{
    #region Type definitions

    using System;

    [Serializable]
    public class HeatRunTestLicense : IHeatRunTestLicense
    {
        #region Constructors

        private HeatRunTestLicense()
        { }

        #endregion

        #region Factory methods

        public static IHeatRunTestLicense Create(int serial, DateTime date, int duration)
        {
            return new HeatRunTestLicense
            {
                Id = HeatRunTestLicenseManager.LicenseId,
                Serial = serial,
                Date = date,
                Duration = duration,
                DaysRemaining = CalculateDuration(date, duration)
            };
        }

        #endregion

        #region Properties

        public string Id { get; private set; }

        public int Serial { get; private set; }

        public DateTime Date { get; private set; }

        public int Duration { get; private set; }

        public int DaysRemaining { get; private set; }

        public bool IsValid
        {
            get { return Id.Equals(HeatRunTestLicenseManager.LicenseId, StringComparison.Ordinal) && DaysRemaining > 0; }
        }

        /// <summary>
        /// Returns the days left and counts a partial day as a whole one. An expiration 2.5 days
        /// after now gives Days 2, plus 1, so 3. An expiration at or before now gives 0.
        /// </summary>
        private static int CalculateDuration(DateTime entryDate, int licenseDuration)
        {
            var expirationDate = entryDate.AddDays(licenseDuration);
            var daysRemaining = 0;

            if (expirationDate > DateTime.Now)
            {
                daysRemaining = (expirationDate - DateTime.Now).Days + 1;
            }

            return daysRemaining;
        }

        public bool IsPermanent => Duration >= 999;

        #endregion
    }
    #endregion
}
