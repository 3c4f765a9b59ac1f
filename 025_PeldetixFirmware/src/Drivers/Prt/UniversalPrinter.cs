/*
 * Single entry point for printing. Each job goes to the USB printer when that printer reports
 * itself available, and otherwise to the serial printer. Both printers are fetched from their own
 * singletons on every access, and plain text always goes to the serial printer. For result detail
 * on the serial printer, the class remembers the last transformer printed, so transformer data is
 * printed once per new transformer.
 */
using Peldetix.DataAdapter;
using Peldetix.Firmware.Drivers.Prt.CAPO;

namespace Peldetix.Firmware.Drivers.Prt
{
    /// <summary>
    /// Universaldrucker im Universalgerät
    /// </summary>
    public class UniversalPrinter
    {
        public enum Printers : int
        {
            Serial = 0,
            USB = 1
        }

        private static UniversalPrinter _this;
        private static object mutex = new object();             // mutex for thread protection

        /// <summary>
        /// Last transformer passed to PrintMeasurementDetail; decides whether the transformer block
        /// is printed again.
        /// </summary>
        private Peldetix.DataAdapter.Transformer autoPrintTrafoOld;

        private PrinterUSB _PrinterUSB { get { return PrinterUSB.GetInstance; } }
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

        /// <summary>
        /// Always true here, so every print method goes on to the printer checks.
        /// </summary>
        public static bool PrintingPossible
        {
            get
            {
                return true;
            }
        }

        public void PrintSomeText(string Text)
        {
            if (PrintingPossible)
            {
                _PrinterSerial.PrintSomeText(Text);
            }
        }

        public void PrintDiagnostics(string txtInfo)
        {
            PrintDiagnostics(txtInfo, Res.MainRes.Debug_PrintDiagnosticsTitle, true);
        }

        public void PrintDiagnostics(string txtInfo, string Title, bool bPrintDate)
        {
            if (PrintingPossible)
            {
                if (_PrinterUSB.IsAvailable)
                {
                    _PrinterUSB.PrintDiagnostics(Title, txtInfo, bPrintDate);
                }
                else
                {
                    // The serial path ends with three empty lines after the diagnostics block; the
                    // USB path adds none.
                    _PrinterSerial.PrintDiagnostics(Title, txtInfo, bPrintDate);
                    _PrinterSerial.WriteLine();
                    _PrinterSerial.WriteLine();
                    _PrinterSerial.WriteLine();
                }
            }
        }

        public void PrintMeasurement(Transformer Transformer, TrafoProfilStructure.CAPOHeaderRow[] Headers, bool Compact)
        {
            if (PrintingPossible)
            {
                // The USB printer receives no Compact flag; only the serial path uses it.
                if (_PrinterUSB.IsAvailable)
                {
                    _PrinterUSB.PrintMeasurement(Transformer, Headers);
                }
                else
                {
                    _PrinterSerial.PrintMeasurementComp(Transformer, Headers, null, true, Compact);
                }
            }
        }

        public void PrintResults(Transformer Transformer, TrafoProfilStructure.CAPOResultRow[] headers)
        {
            if (PrintingPossible)
            {
                // On USB only the header row of the first result is printed; the serial path
                // prints every result in detail.
                if (_PrinterUSB.IsAvailable)
                {
                    _PrinterUSB.PrintMeasurement(Transformer, new TrafoProfilStructure.CAPOHeaderRow[] { headers[0].CAPOHeaderRow });
                }
                else
                {
                    PrintMeasurementDetail(Transformer, headers);
                }
            }
        }

        public void PrintMeasurementDetail(Transformer Transformer, TrafoProfilStructure.CAPOResultRow[] Results)
        {
            // Nothing is printed without at least one result, because the header row is taken from
            // the first result.
            if (Results == null || Results.Length == 0 || Results[0] == null)
            {
                return;
            }

            // first auto printing after each new Transformer
            bool bprintTrafo = false;
            // E.g. printing results for transformer A twice and then for B prints A's data, skips
            // it the second time, then prints B's.
            if (autoPrintTrafoOld == null || autoPrintTrafoOld != Transformer)
            {
                autoPrintTrafoOld = Transformer;
                bprintTrafo = true;
            }
            _PrinterSerial.PrintMeasurementComp(Transformer, new TrafoProfilStructure.CAPOHeaderRow[] { Results[0].CAPOHeaderRow }, Results, bprintTrafo, false);
        }
    }
}
