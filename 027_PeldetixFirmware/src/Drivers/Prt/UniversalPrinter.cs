/*
 * Routes print requests either to the USB report printer or to the serial printer. Each routing
 * method first checks PrintingPossible, then uses the USB driver when its IsAvailable is true and
 * otherwise falls back to the serial driver, which often gets extra empty lines afterwards. Both
 * drivers are fetched from their singleton accessors on every use. PrintMeasurementDetail writes
 * only to the serial driver and keeps state between calls, so the profile header and results
 * header are reprinted only when the profile or header changes. Check4MeasuredResults is a static
 * helper that checks whether any transformer-ratio result holds a usable value.
 */
using System;
using System.Drawing;

using Peldetix.Firmware.WR.Drivers.Prt;
using Peldetix.Firmware.WR50;
using Peldetix.Firmware.TR.Res;

using WRHeaderRow = Peldetix.DataAdapter.TrafoProfilStructure.WRHeaderRow;
using Transformer = Peldetix.DataAdapter.Transformer;
using TrafoProfilStructure = Peldetix.DataAdapter.TrafoProfilStructure;

namespace Peldetix.Firmware.Drivers.Prt
{
    public class UniversalPrinter
    {
        /// <summary>
        /// Single shared instance, created on the first read of GetInstance.
        /// </summary>
        private static UniversalPrinter _this;
        private static object mutex = new object();

        private Peldetix.Firmware.WR50.Config _cfg;

        /// <summary>
        /// Header of the previous PrintMeasurementDetail batch; a different header triggers a new
        /// results header on the serial printer.
        /// </summary>
        private WRHeaderRow autoPrintHeaderOld;
        /// <summary>
        /// Profile Guid last announced by PrintMeasurementDetail; 0 means no profile header has
        /// been printed yet.
        /// </summary>
        private int autoPrintTrafoGuid;

        /// <summary>
        /// Read through the serial driver's own singleton on each access rather than stored in a
        /// field.
        /// </summary>
        private Printer _PrinterSerial
        {
            get
            {
                return Peldetix.Firmware.WR.Drivers.Prt.Printer.GetInstance;
            }
        }

        private PrinterUSB _PrinterUSB
        {
            get 
            { 
                return PrinterUSB.GetInstance; 
            }
        }

        private UniversalPrinter()
        {
            _cfg = Peldetix.Firmware.WR50.Config.GetInstance;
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

        /// <summary>
        /// The guard in every routing method reads this, so none of them skips output while it
        /// returns true.
        /// </summary>
        public static bool PrintingPossible
        {
            get
            {
                // Dieser Drucker ist immer möglich
                return true;
            }
        }

        /// <summary>
        /// Schreibt Text auf den Drucker
        /// </summary>
        public void PrintSomeText(string Text)
        {
            // Text goes to the serial driver only, even when a USB printer is available.
            if (PrintingPossible)
            {
                _PrinterSerial.PrintSomeText(Text);
            }
        }

        public void PrintDiagnostics(string txtInfo)
        {
            if (PrintingPossible)
            {
                // The USB printer takes precedence whenever it reports itself available.
                if (_PrinterUSB.IsAvailable) 
                {
                    _PrinterUSB.PrintDiagnostics(Peldetix.Firmware.TR.Res.MainRes.Debug_PrintDiagnosticsTitle, txtInfo);
                }
                else
                {
                    _PrinterSerial.PrintDiagnostics(txtInfo);

                    // Three empty lines follow the serial diagnostics output.
                    _PrinterSerial.WriteLine();
                    _PrinterSerial.WriteLine();
                    _PrinterSerial.WriteLine();
                }
            }
        }


        /// <summary>
        /// Mehrere Header drucken
        /// </summary>
        public void Print_ProfilHeader_WRHeaders(Transformer Transformer, WRHeaderRow[] Headers)
        {
            // A null or empty array returns before any driver is touched.
            if (Headers == null || Headers.Length == 0) return;
            if (PrintingPossible)
            {
                if (_PrinterUSB.IsAvailable)
                {
                    _PrinterUSB.Print_ProfilHeader_WRHeaders(Transformer, Headers);
                }
                else
                {
                    // On the serial path, the logo and profile header print only when the
                    // ProfilesOn setting is enabled. The USB driver always prints its own profile
                    // header.
                    if (Peldetix.Firmware.WR50.Config.GetInstance.ProfilesOn.Value) 
                    {
                        _PrinterSerial.PrintLogo();
                        _PrinterSerial.Print_ProfilHeader(Transformer, null);
                    }

                    // Each header prints its results header directly followed by its results, in
                    // array order.
                    foreach (WRHeaderRow Header in Headers)
                    {
                        _PrinterSerial.Print_WRResultsHeaderT(Transformer, Header);
                        _PrinterSerial.Print_WRResultsT(Transformer, Header);
                    }

                    _PrinterSerial.WriteLine();
                    _PrinterSerial.WriteLine();
                    _PrinterSerial.WriteLine();
                }
            }
        }

        /// <summary>
        /// 1 Header drucken
        /// </summary>
        public void Print_ProfilHeader_WRHeader(Transformer Transformer, WRHeaderRow Header)
        {
            // The single header is wrapped in a one-element array, so a null Header still passes
            // the empty check above and reaches the driver.
            Print_ProfilHeader_WRHeaders(Transformer, new WRHeaderRow[]{Header});
        }

        public void PrintDiagrams(
            Transformer Transformer,
            WRHeaderRow Header,
            string strHeader, 
            string[] info,
            TrafoProfilStructure.SetupTapsRow SetupTapRow,
            Bitmap BDiagramRatio,
            Bitmap BDiagramDeviation)
        {
            if (PrintingPossible)
            {
                if (_PrinterUSB.IsAvailable)
                {
                    _PrinterUSB.Print_ProfilHeader_Diagrams(Transformer, Header, strHeader, info, SetupTapRow, BDiagramRatio, BDiagramDeviation);
                }
                else
                {
                    // The serial variant receives neither Header nor any header date block.
                    _PrinterSerial.PrintDiagrams(Transformer, strHeader, info, SetupTapRow, BDiagramRatio, BDiagramDeviation);
                }
            }
        }

        public void PrintFCIDDiagrams(
            Transformer Transformer,
            string strSetup1,
            string strSetup2,
            string taptap,
            Bitmap bmp)
        {
            if (PrintingPossible)
            {
                if (_PrinterUSB.IsAvailable)
                {
                    _PrinterUSB.PrintFCIDDiagrams(Transformer, strSetup1, strSetup2, taptap, bmp);
                }
                else
                {
                    _PrinterSerial.PrintFCIDDiagrams(Transformer, strSetup1, strSetup2, taptap, bmp);
                }
            }
        }


        public void Print_ProfileHeader_WRResults(
            Transformer Transformer,
            TrafoProfilStructure.WRResultsRow[] WRResults)
        {
            if (PrintingPossible)
            {
                if (_PrinterUSB.IsAvailable)
                {
                    _PrinterUSB.Print_ProfilHeader_WRResults(Transformer, WRResults);
                }
                else
                {
                    // Unlike the multi-header path, the serial path here prints the logo and
                    // profile header without checking ProfilesOn.
                    _PrinterSerial.PrintLogo();
                    _PrinterSerial.Print_ProfilHeader(Transformer, null);
                    _PrinterSerial.Print_WRResultsT(Transformer, WRResults);
                    _PrinterSerial.PrintLineFeed();
                }
            }
        }

        /// <summary>
        /// Drucker startet automatisch, sobald Messpunkt erfolgreich gemessen wurde
        /// </summary>
        public void PrintMeasurementDetail(
                Transformer Transformer, 
                TrafoProfilStructure.WRResultsRow[] Results)
        {
            // An empty batch prints nothing; a null Results throws here.
            if (Results.Length == 0) return;
            // The first row's header stands for the whole batch.
            WRHeaderRow header = Results[0].WRHeaderRow;
            // Example: the first call with profile Guid 42 prints the profile header (if
            // ProfilesOn) and stores 42, later calls with 42 skip it, and a call with 57 prints it
            // again. For a profile whose Guid is 0 the stored value stays 0, so this branch runs
            // on every call.
            if (autoPrintTrafoGuid == 0 || autoPrintTrafoGuid != Transformer.Profil.Guid)
            {
                if (Peldetix.Firmware.WR50.Config.GetInstance.ProfilesOn.Value)
                {
                    _PrinterSerial.Print_ProfilHeader(Transformer, null);
                }
                autoPrintTrafoGuid = Transformer.Profil.Guid;
            }

            // The second argument is true when the batch header differs from the previous call's
            // header, and false for consecutive batches of the same header.
            if (autoPrintHeaderOld == null || autoPrintHeaderOld != header)
            {
                _PrinterSerial.Print_WRResultsTemp(Results, true);
            }
            else
            {
                _PrinterSerial.Print_WRResultsTemp(Results, false);
            }

            autoPrintHeaderOld = header;
        }

        /// <summary>
        /// Returns true as soon as one ratio result for this header and vector group has a measured
        /// ratio that is not null, not NaN and not zero. Returns false when no row qualifies or
        /// there are no rows.
        /// </summary>
        public static bool Check4MeasuredResults(Transformer Transformer, TrafoProfilStructure.TRHeaderRow Header, TrafoProfilStructure.VectorGroupsRow Vector)
        {
            foreach (TrafoProfilStructure.TRResultsRow res in Transformer.GetResultsTR(Header, Vector))
            {
                if (!res.IsRatioMeasNull() && !float.IsNaN(res.RatioMeasValue) && res.RatioMeasValue != 0) return true;
            }
            return false;
        }

        public enum Printers
        {
            Serial,
            USB
        }
    }
}
