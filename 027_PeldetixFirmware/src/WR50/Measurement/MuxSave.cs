/*
 * Captures the relay configuration of up to four multiplexers on construction and writes it back
 * in MuxRestore. Slots whose multiplexer is missing or not present become null and are skipped;
 * the restore waits for the remaining ones only after all writes are issued.
 */
using Peldetix.Library.CE.SerialPort.WR;

namespace Peldetix.Firmware.WR50.Measurement
{
    public class MuxSave
    {
        string[] SavedConfig;
        WRMUX[] AllMux;
        #region Konstruktoren

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="MuxSave"/>-Klasse. 
        /// </summary>
        public MuxSave()
        {
            SavedConfig = new string[4];
            AllMux = new WRMUX[4];
            AllMux[0] = WRMUX.WrMux_A;
            AllMux[1] = WRMUX.WrMux_B;
            AllMux[2] = WRMUX.WrMux_C;
            AllMux[3] = WRMUX.WrMux_D;
            for (int i = 0; i < 4; i++)
            {
                if (AllMux[i] != null && AllMux[i].boolPresent)
                {
                    SavedConfig[i] = AllMux[i].RelaisConfig;
                }
                else
                {
                    AllMux[i] = null;
                }
            }
        }

        #endregion

        public void MuxRestore()
        {
            if (AllMux == null)
                return;
            for (int i = 0; i < 4; i++)
            {
                if (AllMux[i] != null && AllMux[i].boolPresent)
                {
                    AllMux[i].RelaisConfig = SavedConfig[i];
                }
                else
                {
                    // A multiplexer that is no longer present at restore time is dropped, so later
                    // calls skip it as well.
                    AllMux[i] = null;
                }
            }
            // Waiting happens in a separate pass, so every write is issued before any wait begins.
            for (int i = 0; i < 4; i++)
            {
                if (AllMux[i] != null)
                {
                    AllMux[i].WaitUntilFinish();
                }
            }
        }
    }
}
