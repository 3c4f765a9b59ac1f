using System;
using System.IO.Ports;

namespace Peldetix.Device.Driver.Flash
{
    /// <summary>
    /// Loader-Seite für den RX660 (512 KB Flash ab 0xFFF80000): das Image liegt blockweise in
    /// MotHexRX, programmiert wird wie beim RX210 vom Bootloader (DownloadA20Prog bleibt leer).
    /// </summary>
    public class RXLoader_RX660 : RXLoader_RX210
    {
        /// <param name="_ser">Port der kommuniziert werden soll</param>
        /// <param name="_ctr">uC zu diesem Port</param>
        public RXLoader_RX660(SerialPort _ser, TargetController _ctr)
            : base(_ser, _ctr, 0u, 0u)
        {
            // 512 KB passen nicht in den festen MotHex-Puffer (max. 256 KB): nur belegte 256-Byte-Blöcke halten
            data = new MotHexRX(256);
        }
    }
}
