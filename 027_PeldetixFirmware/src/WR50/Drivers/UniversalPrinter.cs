/*
 * Routes print jobs to a USB printer or a serial printer and holds them back while the device is
 * busy. One shared instance creates both printers once. Most print methods check PrintingPossible
 * and then use the USB printer when PrinterUSB.IsAvailable, or else the serial one. Plain text,
 * the measurement header and the measurement detail go only to the serial printer.
 */
using System.Drawing;

namespace Peldetix.Firmware.WR50.Drivers {
    internal class UniversalPrinter {
        #region Fields ========================================================

        public enum Printers {
            Serial,
            USB
        }
        /// <summary>
        /// The single shared instance, created on the first call to getInstance and reused after
        /// that.
        /// </summary>
        private static UniversalPrinter _this;
        private PrinterUSB _PrinterUSB;
        private Printer _PrinterSerial;

        #endregion Fields

        #region Properties ====================================================

        /// <summary>
        /// Reads the device status again on each access. The status values On, Charge, Demag,
        /// Discharge and ChangeIset block printing, and any other status allows it.
        /// </summary>
        public static bool PrintingPossible {
            get {
                DeviceControl deviceControl = DeviceControl.GetInstance();

                if (deviceControl.Status == DeviceControl.DeviceStatus.On ||
                    deviceControl.Status == DeviceControl.DeviceStatus.Charge ||
                    deviceControl.Status == DeviceControl.DeviceStatus.Demag ||
                    deviceControl.Status == DeviceControl.DeviceStatus.Discharge ||
                    deviceControl.Status == DeviceControl.DeviceStatus.ChangeIset) {
                    return false;
                }
                else {
                    return true;
                }
            }
        }

        #endregion Properties

        #region Methods =======================================================

        /// <summary>
        /// Both printer objects are created here, whichever one later gets used.
        /// </summary>
        private UniversalPrinter() {
            _PrinterSerial = Printer.CreateInstance();
            _PrinterUSB = PrinterUSB.getInstance();
        }

        public static UniversalPrinter getInstance() {
            if (_this == null) {
                _this = new UniversalPrinter();
            }
            return _this;
        }

        public void PrintSomeText(string Text) {
            PrintSomeText(Text, false);
        }

        /// <summary>
        /// Setting forceprinting skips the status check. With status Charge, PrintingPossible is
        /// false, but forceprinting true still prints. The non-short-circuit | still evaluates
        /// PrintingPossible.
        /// </summary>
        public void PrintSomeText(string Text, bool forceprinting) {
            if (PrintingPossible | forceprinting) {
                _PrinterSerial.PrintSomeText(Text);
            }
        }

        /// <summary>
        /// Only the USB path receives CurrentDBF; the serial path prints from bmp and opt alone.
        /// </summary>
        public void PrintHRT(Bitmap bmp, string opt, string CurrentDBF) {
            if (PrintingPossible) {
                if (PrinterUSB.IsAvailable) {
                    _PrinterUSB.PrintHRT(bmp, opt, CurrentDBF);
                }
                else {
                    _PrinterSerial.PrintHRT(bmp, opt);
                }
            }
        }

        public void PrintDiagnostics(string txtInfo) {
            if (PrintingPossible) {
                if (PrinterUSB.IsAvailable) {
                    _PrinterUSB.PrintDiagnostics(txtInfo);
                }
                else {
                    _PrinterSerial.PrintDiagnostics(txtInfo);
                }
            }
        }

        public void PrintMeasurementAll() {
            if (PrintingPossible) {
                if (PrinterUSB.IsAvailable) {
                    _PrinterUSB.PrintMeasurementAll();
                }
                else {
                    _PrinterSerial.PrintMeasurementAll();
                }
            }
        }

        public void PrintMeasurement(string strDBF) {
            if (PrintingPossible) {
                if (PrinterUSB.IsAvailable) {
                    _PrinterUSB.PrintMeasurement(strDBF);
                }
                else {
                    _PrinterSerial.PrintMeasurement(strDBF);
                }
            }
        }

        /// <summary>
        /// Has no PrintingPossible check. It prints the logo first, then the header with an empty
        /// string.
        /// </summary>
        public void PrintMeasurementHeader() {
            _PrinterSerial.PrintLogo();
            _PrinterSerial.PrintMeasurementHeader(string.Empty);
        }

        /// <summary>
        /// Also unchecked; nPosition is passed through unchanged with an empty string.
        /// </summary>
        public void PrintMeasurementDetail(int nPosition) {
            _PrinterSerial.PrintMeasurementDetail(string.Empty, nPosition);
        }

        #endregion // Methods
    }
}
