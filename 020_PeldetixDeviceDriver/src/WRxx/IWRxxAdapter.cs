/*
 * Extends IDriverBase with the WR series' channel, watchdog, Demag, multiplexer, relay, caption,
 * timer and keep-alive calls. Relays are addressed through a MuxInfo, which GetMuxInfo returns for
 * one char key and GetCompleteMuxInfos returns for all keys. Channel switching, caption, watchdog
 * and timer calls report a bool, while Demag, SetRelay and SetRelayConfig return nothing.
 */
using Peldetix.Device.Driver.Common;
using Peldetix.Device.Driver.InformationHandling;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Peldetix.Device.Driver.WRxx
{
    /// <summary>
    /// Interface for all WR Series to decouple WRAdapter from drivers.
    /// </summary>
    public interface IWRxxAdapter : IDriverBase, IDisposable
    {
        int Channels { get; }

        bool SetWatchDog(float reloadTime);

        bool ResetWatchDog();

        WRxxDemag GetDemagResult();

        float[] DefaultRangeValues { get; }

        int DefaultRangeIndexSelection { get; }

        float MinimumRangeValue { get; }
        float MaximumRangeValue { get; }

        void Demag(float value);

        float[] DemagParameterValues { get; }

        event EventHandler<WRxxDemagResultArgs> DemagResultReceived;

        string GetMux();

        MuxInfo GetMuxInfo(char arg1);

        IDictionary<char, MuxInfo> GetCompleteMuxInfos();

        WRDeviceType DeviceType { get; }

        bool SetChannelOn(int channel);

        bool SetChannelOff(int channel);

        void SetRelay(MuxInfo arg, WRxxMuxRelays relay, bool setrelay);
        /// <summary>
        /// The two SetRelay overloads differ only in the third parameter, so a bool argument
        /// selects the switching form and a float selects the time_s form.
        /// </summary>
        void SetRelay(MuxInfo arg, WRxxMuxRelays relay, float time_s);
        bool GetRelay(MuxInfo arg, WRxxMuxRelays relay);


        void SetRelayConfig(MuxInfo arg, string RelaisConfigString);

        string GetRelayConfig(MuxInfo arg, string RelaisConfigString);

        bool SetCaption(int channel, string caption);

        bool StartTimer();

        bool StopTimer();

        WRxxMeasurement GetCurrentMeasurement();

        void StartKeepAliveService();

        void StopKeepAliveService();

        bool KeepAliveIsRunning { get; }
    }
}
