using System;
using System.Drawing;

using Peldetix.DataAdapter;
using Peldetix.Library.CE.Forms;
using Peldetix.Firmware.TR;
using Peldetix.Firmware.TR.Res;

using SerialPrinter = Peldetix.Firmware.TR.Drivers.Prt.Printer;
using USBPrinter = Peldetix.Firmware.TR.Drivers.Prt.PrinterUSB;

namespace Peldetix.Firmware.Drivers.Prt
{
    /// <summary>
    /// Universaldrucker des TR: schickt jeden Druck an den USB-Drucker, wenn einer da ist, sonst an
    /// den seriellen Thermodrucker. Die "WithMenu"-Drucke fragen bei vorhandenem USB-Drucker, auf
    /// welchem Drucker gedruckt werden soll.
    /// </summary>
    public class UniversalPrinter
    {
        public enum Printers : int
        {
            Serial = 0,
            USB = 1
        }

        private static UniversalPrinter _this;
        private static object mutex = new object();

        /// <summary>
        /// Guid des zuletzt automatisch gedruckten Profils; ein neues Profil druckt zuerst seinen Kopf.
        /// </summary>
        private int autoPrintTrafoGuid;
        /// <summary>
        /// Messgruppe (Vektorgruppe) des zuletzt automatisch gedruckten Ergebnisses; eine neue Gruppe
        /// druckt zuerst ihren Tabellenkopf.
        /// </summary>
        private TrafoProfilStructure.VectorGroupsRow autoPrintVectorOld;

        private SerialPrinter _PrinterSerial { get { return SerialPrinter.GetInstance; } }
        private USBPrinter _PrinterUSB { get { return USBPrinter.GetInstance; } }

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
                        _this = new UniversalPrinter();
                    }
                }
                return _this;
            }
        }

        public static bool PrintingPossible
        {
            get { return true; }
        }

        /// <summary>
        /// USB, wenn ein USB-Drucker da ist und der Benutzer ihn wählt; ohne USB-Drucker seriell,
        /// null wenn der Benutzer abbricht.
        /// </summary>
        private Printers? SelectPrinter()
        {
            if (!_PrinterUSB.IsAvailable)
                return Printers.Serial;
            int i = PopUpButtons.ShowForm(Config.GetInstance, MainRes.Printing_StatusTitle,
                new string[] { MainRes.Setup_lbl_PrinterThermal, MainRes.Setup_lbl_PrinterUSB });
            switch (i)
            {
                case 0: return Printers.Serial;
                case 1: return Printers.USB;
                default: return null;
            }
        }

        public void PrintSomeText(string Text)
        {
            if (PrintingPossible)
                _PrinterSerial.PrintSomeText(Text);
        }

        public void PrintDiagnostics(string txtInfo)
        {
            if (PrintingPossible)
            {
                if (_PrinterUSB.IsAvailable)
                    _PrinterUSB.PrintDiagnostics(MainRes.Debug_PrintDiagnosticsTitle, txtInfo);
                else
                    _PrinterSerial.PrintDiagnostics(txtInfo);
            }
        }

        /// <summary>
        /// Ganze Messung (alle Vektorgruppen mit Ergebnissen) auf dem gewählten Drucker.
        /// </summary>
        public void PrintMeasurementWithMenu(Transformer Transformer, TrafoProfilStructure.TRHeaderRow Header)
        {
            Printers? prt = SelectPrinter();
            if (prt == Printers.USB)
                _PrinterUSB.PrintMeasurement(Transformer, Header);
            else if (prt == Printers.Serial)
                _PrinterSerial.PrintMeasurement(Transformer, Header);
        }

        /// <summary>
        /// Übersetzungs- und Abweichungsdiagramm auf dem gewählten Drucker.
        /// </summary>
        public void PrintDiagrammWithMenu(Transformer Transformer, TrafoProfilStructure.TRHeaderRow Header,
            TrafoProfilStructure.VectorGroupsRow Vector, DataAdapter.DataAdapter.WS TCSide,
            TrafoProfilStructure.SetupTapsRow TapSec, Bitmap BDiagramRatio, Bitmap BDiagramDeviation)
        {
            Printers? prt = SelectPrinter();
            if (prt == Printers.USB)
                _PrinterUSB.PrintDiagrams(Transformer, Header, Vector, TCSide, BDiagramRatio, BDiagramDeviation);
            else if (prt == Printers.Serial)
                _PrinterSerial.PrintDiagrams(Transformer, Header, Vector, TCSide, BDiagramRatio, BDiagramDeviation);
        }

        /// <summary>
        /// Die Ergebnisse einer Stufe (Taste Print im Messfenster).
        /// </summary>
        public void PrintResults(Transformer Transformer, TrafoProfilStructure.TRResultsRow[] Results)
        {
            if (Results == null || Results.Length == 0 || !PrintingPossible)
                return;
            if (_PrinterUSB.IsAvailable)
            {
                _PrinterUSB.PrintResults(Transformer, Results);
            }
            else
            {
                _PrinterSerial.PrintMeasurementHeader(Transformer, Results[0].TRHeaderRow);
                _PrinterSerial.PrintMeasurementDetailHeader(Results[0].VectorGroupsRow, Results);
                foreach (TrafoProfilStructure.TRResultsRow r in Results)
                    _PrinterSerial.PrintMeasurementDetail(Transformer, r);
                _PrinterSerial.PrintLineFeed();
            }
        }

        /// <summary>
        /// Automatischer Druck nach einer Messung (Config.AutoPrintResults) auf dem seriellen
        /// Drucker: Kopf bei neuem Profil, Tabellenkopf bei neuer Vektorgruppe, dann die Zeilen.
        /// </summary>
        public void PrintMeasurementDetail(Transformer Transformer, TrafoProfilStructure.TRResultsRow[] Results)
        {
            if (Results == null || Results.Length == 0 || Results[0] == null)
                return;
            if (autoPrintTrafoGuid == 0 || autoPrintTrafoGuid != Transformer.Profil.Guid)
            {
                _PrinterSerial.PrintMeasurementHeader(Transformer, Results[0].TRHeaderRow);
                autoPrintTrafoGuid = Transformer.Profil.Guid;
                autoPrintVectorOld = null;
            }
            if (autoPrintVectorOld != Results[0].VectorGroupsRow)
            {
                _PrinterSerial.PrintMeasurementDetailHeader(Results[0].VectorGroupsRow, Results);
                autoPrintVectorOld = Results[0].VectorGroupsRow;
            }
            foreach (TrafoProfilStructure.TRResultsRow r in Results)
                _PrinterSerial.PrintMeasurementDetail(Transformer, r);
        }

        /// <summary>
        /// True, sobald ein Ergebnis der Vektorgruppe gemessen ist (nicht leer, nicht NaN, nicht 0).
        /// </summary>
        public static bool Check4MeasuredResults(Transformer Transformer, TrafoProfilStructure.TRHeaderRow Header, TrafoProfilStructure.VectorGroupsRow Vector)
        {
            foreach (TrafoProfilStructure.TRResultsRow res in Transformer.GetResultsTR(Header, Vector))
            {
                if (!res.IsRatioMeasNull() && !float.IsNaN(res.RatioMeasValue) && res.RatioMeasValue != 0) return true;
            }
            return false;
        }
    }
}
