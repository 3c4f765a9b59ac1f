/*
 * Contracts for workflow statements: custom tracking given the native activity context and extra
 * arguments, and extended activity state with a Changed event, async, master and busy flags, and a
 * sync messenger.
 */
using System;
using System.Activities;
using GalaSoft.MvvmLight.Messaging;

namespace Peldetix.Toolbox.Module.Sequence.Statements
{
    public interface ICustomTracking
    {
        void Track(NativeActivityContext context, params object[] args);
    }

    public interface IExtendedActivity
    {
        event EventHandler Changed;
        bool IsAsync { get; }
        bool IsMaster { get; }
        IMessenger SyncMessenger { get; }
        bool IsBusy { get; }
    }
}
