/*
 * Checks a loaded transformer for parts that a usable profile needs and returns a code for the
 * problem found, with 0 meaning none. Each check that fails overwrites the code, so the returned
 * value is the last failing check. With fix set, some problems are also repaired through Archive
 * on the shared measurement adapter.
 */
using Peldetix.DataAdapter;
using Peldetix.Library.CE.Misc;

namespace Peldetix.Firmware.CT1.MeasurementData
{
    public static class Archive2
    {
        /// <summary>
        /// Codes: 1 or 5 no vector groups, 4 no winding systems, -4 a winding system without taps,
        /// -2 no trafo checks, 3 no CT headers. For example, a transformer lacking only vector
        /// groups gets 1, then 5 at the recheck, and returns 5.
        /// </summary>
        public static int CheckTrafo(Transformer trafo, bool fix)
        {
            //tracing
            Peldetix.Library.CE.Misc.Zeitmessung ZM = new Peldetix.Library.CE.Misc.Zeitmessung();
            int error = 0;

            bool profilecreate = false;

            if (trafo.VectorGroups == null || trafo.VectorGroups.Length == 0)
            {
                profilecreate = true;
                error = 1;
            }
            ZM.Capture(1);

            if (trafo.WindingSystems == null || trafo.WindingSystems.Length == 0)
            {
                profilecreate = true;
                error = 4;
            }
            else
            {
                //die WindingSysteme Pruefen
                foreach (TrafoProfilStructure.WindingSystemRow ws in trafo.WindingSystems)
                {
                    if (trafo.GetTaps(ws).Length == 0)
                    {
                        // With fix, one tap entry is added to each winding system that has none;
                        // the code is still set to -4.
                        if (fix)
                            trafo.AddTaps(ws, 1, 1);

                        error = -4;
                    }
                }
            }
            if (trafo.VectorGroups == null || trafo.VectorGroups.Length == 0)
            {
                profilecreate = true;
                error = 5;
            }
            ZM.Capture(2);

            // CreateDefaultTransformer rebuilds the default profile in the shared measurement
            // adapter, not inside trafo, so the passed transformer still lacks what was reported
            // missing.
            if (fix && profilecreate)
                Peldetix.Firmware.CT1.MeasurementData.Archive.CreateDefaultTransformer();


            if (trafo.TrafoChecks == null || trafo.TrafoChecks.Length == 0)
            {
                if (fix)
                    Peldetix.Firmware.CT1.MeasurementData.Archive.AddMeasurement(trafo);
                error = -2;
            }


            // GetCTHeaders is read after a possible fix, so a header added by AddMeasurement above
            // can keep the code from becoming 3.
            if (trafo.GetCTHeaders().Length == 0)
            {
                error = 3;
            }
            ZM.Capture(3);

            //Zeit messungen stoppen
            ZM.Capture(4);

            return error;
        }


    }
}
