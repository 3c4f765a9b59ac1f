/*
 * Turns float readings into display strings, with fewer decimals as magnitude grows and a dash for
 * zero.
 */
using System;

namespace Peldetix.DataAdapter.Format {
    public class FormatTR {
        public static string FormatRatio(float Number) {
            float ABS_Number = Math.Abs(Number);

            if (ABS_Number == 0)
                return "-";

            // Bands test the absolute value, so negatives match positives: -5.5 gives "-5.5000",
            // 250 gives "250.00".
            if (ABS_Number < 10)
                return Number.ToString("#0.0000");
            if (ABS_Number < 100)
                return Number.ToString("#0.000");
            if (ABS_Number < 1000)
                return Number.ToString("#0.00");

            return Number.ToString("#0.0");
        }

        public static string FormatVoltage(float Number) {
            if (Number == 0)
                return "-";

            // The signed value is compared, so every negative voltage takes three decimals.
            if (Number < 100)
                return Number.ToString("#0.000");
            
            return Number.ToString("#0.00");
        }
    }
}
