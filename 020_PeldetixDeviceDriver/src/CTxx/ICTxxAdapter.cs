/*
 * CTxx driver contract with the same members as ICapoAdapter, except that StartMeasure takes one
 * CTxxConfiguration rather than a list.
 */
using Peldetix.Device.Driver.Common;
using Peldetix.Device.Driver.Scheduling;
using System;

namespace Peldetix.Device.Driver.CTxx
{
    public interface ICTxxAdapter : IDriverBase, IDisposable
    {
        bool IsTriggerSwitchClose { get; }
        bool IsHVLoopOpen { get; }
        bool IsCTxxUnSafe { get; }
        string State { get; }
        Tasker StatusChecker { get; }
        void GetStatus();
        void StartMeasure(CTxxConfiguration CmdList);
    }
}
