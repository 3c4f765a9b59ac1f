/*
 * Pairs a set current with a range byte.
 */
using System;


namespace Peldetix.Firmware.WR50.Commands
{
    public struct IsetRng
    {
        public float Iset;
        public byte Range;
    }
}
