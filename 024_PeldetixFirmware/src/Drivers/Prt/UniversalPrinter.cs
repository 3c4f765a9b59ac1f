/*
 * Singleton that forwards diagnostic printouts either to the USB printer or to the serial printer.
 * Both printers are fetched through their own GetInstance on every access, and USB availability is
 * checked again on each print. The class keeps no state of its own.
 */
namespace Peldetix.Firmware.Drivers.Prt
{
    /// <summary>
    /// Universaldrucker im Gerät: der USB-Drucker, wenn einer angeschlossen ist, sonst der
    /// serielle Drucker.
    /// </summary>
    public class UniversalPrinter
    {
        private static UniversalPrinter _this;
        private static object mutex = new object();

        private Peldetix.Firmware.CT1.Drivers.Prt.PrinterUSB _PrinterUSB { get { return Peldetix.Firmware.CT1.Drivers.Prt.PrinterUSB.GetInstance; } }
        private Printer _PrinterSerial { get { return Printer.GetInstance; } }

        private UniversalPrinter()
        {
        }

        public static UniversalPrinter GetInstance
        {
            get
            {
                if (_this == null)
                {
                    lock (mutex)
                    {
                        if (_this == null)
                            _this = new UniversalPrinter();
                    }
                }
                return _this;
            }
        }

        public void PrintDiagnostics(string txtInfo)
        {
            // The choice is made per call, so plugging in or removing the USB printer takes effect
            // on the next printout.
            if (_PrinterUSB.IsAvailable)
            {
                // Only the USB path adds a resource title and the flag true. The serial printer
                // receives just the text.
                _PrinterUSB.PrintDiagnostics(Peldetix.Firmware.CT1.Res.MainResCT.Debug_PrintDiagnosticsTitle, txtInfo, true);
            }
            else
            {
                _PrinterSerial.PrintDiagnostics(txtInfo);
            }
        }
    }
}
