using Peldetix.DataAdapter;
using static Peldetix.DataAdapter.TrafoProfilStructure;
using Peldetix.Library.CE.Misc;

namespace Peldetix.Firmware.Capo.MeasurementData
{
    /// <summary>
    /// Checks a stored transformer for missing parts and can repair some of them.
    /// </summary>
    public static class Archive2
    {
        /// <summary>
        /// Überprüfung/Korrektur eines Transformators
        /// </summary>
        /// <param name="trafo">Der zu prüfende Transformator</param>
        /// <param name="fix">Nach einen Test wird der Transformator korrigiert</param>
        /// <returns>
        ///  0: Trafo: OK
        ///  4: Trafo: no windingsystem found
        /// -4: Trafo: no taps found
        ///  5: Trafo: Vectorgroup not found
        /// -2: Trafo: no trafocheck found
        ///  3: Trafo: no measurement found
        /// </returns>
        public static int CheckTrafo(Transformer trafo, bool fix)
        {
            Zeitmessung zmat = new Zeitmessung();

            // Later checks overwrite earlier codes, so only the last failing check is returned;
            // for example, missing vector groups return 5, not 1, and missing CAPO headers
            // override everything as 3.
            int ReturnValue = 0;
            bool ClearAndFix = false;

            // no vector group => (1)
            if (trafo.VectorGroups == null || trafo.VectorGroups.Length == 0)
            {
                ClearAndFix = true;
                ReturnValue = 1;
            }
            zmat.Capture(1);
            
            // no windings => no taps (4)
            if (trafo.WindingSystems == null || trafo.WindingSystems.Length == 0)
            {
                ClearAndFix = true;
                ReturnValue = 4;
            }

            // windingsystem without taps (-4)
            if (trafo.WindingSystems != null)
            {
                foreach (WindingSystemRow rWS in trafo.WindingSystems)
                {
                    if (trafo.GetTaps(rWS).Length == 0)
                    {
                        // A winding system with no taps gets a single tap 1..1 so the later steps
                        // always have a tap.
                        if (fix)
                            // no taps found
                            trafo.AddTaps(rWS, 1, 1);

                        ReturnValue = -4;
                    }
                }
            }
            
            // no vector group => (5)
            if (trafo.VectorGroups == null || trafo.VectorGroups.Length == 0)
            {
                ClearAndFix = true;
                ReturnValue = 5;
            }
            zmat.Capture(2);

            // if flag for clearing found (no vec.group, winding.sys.) => create base transformer
            if (fix & ClearAndFix) 
                Archive.CreateDefaultTransformer();           
            
            // no measurements => only taps
            if (trafo.TrafoChecks == null || trafo.TrafoChecks.Length == 0)
            {
                // The repair adds a check and CAPO header to trafo, so the header test below then
                // passes, but the return code is still -2.
                if (fix)
                    Archive.AddMeasurement(trafo);

                ReturnValue = -2;
            }

            // no capo measurements
            if (trafo.GetCAPOHeaders().Length == 0)
                ReturnValue = 3;
            
            zmat.Capture(3);
            zmat.Capture(4);

            return ReturnValue;
        }
    }
}
