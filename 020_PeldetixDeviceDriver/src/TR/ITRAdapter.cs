/*
 * Adds the TR family's tap calls and a bool option flag to IDriverBase.
 */
using Peldetix.Device.Driver.Common;
using System;

namespace Peldetix.Device.Driver.TR
{
    public interface ITRAdapter : IDriverBase, IDisposable
    {
        bool SetTap(TRTapSetup setup);

        bool GetTap();

        bool Is250VoltOption { get; }
    }
}
