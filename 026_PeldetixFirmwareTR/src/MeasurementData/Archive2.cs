using System;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Misc;
using Peldetix.DataAdapter;
using ce = Peldetix.Firmware.TR;
using Res = Peldetix.Firmware.TR.Res;
using slib = System.String;

namespace Peldetix.Firmware.TR.MeasurementData
{
    public static class Archive2
    {
        ///<summary>
        ///Documentation of the results 
        ///0   all ok transformer
        ///1   missing VectorGroup
        ///-2  missing measurement trafo[0] repair
        ///3   missing measurement form
        ///4   missing winding systems
        ///-4  missing taps
        ///5   missing VectorGroup
        ///</summary>
        public static int CheckTrafo(Transformer trafo, bool fix)
        {
            Zeitmessung z = new Zeitmessung();
            int retval = 0;
            bool createTR = false;
            //Vector group
            if (trafo.VectorGroups == null || trafo.VectorGroups.Length == 0)
            {
                createTR = true;
                retval = 1;
            }

            z.Capture(1);
            //winding systems
            if (trafo.WindingSystems == null || trafo.WindingSystems.Length == 0)
            {
                createTR = true;
                retval = 4;
            }
            //Taps
            if (trafo.WindingSystems != null)
            foreach (TrafoProfilStructure.WindingSystemRow ws in trafo.WindingSystems)
            {
                if (trafo.GetTaps(ws).Length == 0)
                {
                    // Adds one tap per empty winding system, using the arguments 1 and 1.
                    if (fix) trafo.AddTaps(ws, 1, 1);
                    retval = -4;
                }
            }
            //Vector group
            if (trafo.VectorGroups == null || trafo.VectorGroups.Length == 0)
            {
                createTR = true;
                retval = 5;
            }
            z.Capture(2);
            //if transformer mask could not be read, create standard transformer
            if (fix && createTR)
            {
                // The default transformer is created through Archive, not on trafo, so trafo
                // itself still lacks vector groups or windings afterwards.
                Archive.CreateDefaultTransformer();
            }
            //measurement array
            if (trafo.TrafoChecks == null || trafo.TrafoChecks.Length == 0)
            {
                if (fix) Archive.AddMeasurement(trafo);
                retval = -2;
            }
            // Checked even after AddMeasurement, so a repaired record can still report 3 and hide
            // the -2.
            if (trafo.GetMeasurementsTR().Length == 0)
            {
                retval = 3;
            }

            z.Capture(3);
            z.Capture(4);
            return retval;
        }
    }
}
