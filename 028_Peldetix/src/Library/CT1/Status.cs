/*
 * Tracks a major state (Init, Ready, Working, Test, Error) in one StateGroup and forwards its
 * changes as the StateChanged event with old and new state. The state items are static and shared
 * by every Status instance, and the is... queries compare Major.Actual against them. A second
 * group is built from Error and the items ErrGen, ErrEmergency and ErrNoCom.
 */
using System;
using Peldetix.Library.CE.DeviceControl;

namespace Peldetix.Library.CT1
{
  public class Status
  {
    public event StateEventHandler StateChanged;

    private StateGroup _Major = new StateGroup("DcState", null, new StateItem[] { Init, Ready, Working, Test, Error });
    private StateGroup _Errors = new StateGroup("DcError", Error, new StateItem[] { ErrGen, ErrEmergency, ErrNoCom });

    public Status()
    {
      // The handler is copied to a local before the null test, so an unsubscribe between test and
      // call cannot cause a NullReferenceException. The initial Init transition happens before
      // anyone can subscribe.
      _Major.StateChange += (oldState, newState) =>
      {
        var handler = StateChanged;
        if (handler != null)
          handler(this, new StateEventArgs(oldState, newState));
      };
      _Major.NewState(Init);
    }

    public StateGroup Major
    {
      get { return _Major; }
    }

    public void Set(StateItem newState)
    {
      Major.NewState(newState);
    }

    /// <summary>
    /// Sets the major state first, so the sub-state goes to the new state's group.
    /// </summary>
    public void Set(StateItem newstate, StateItem newSubState)
    {
      Major.NewState(newstate);
      SetSubState(newSubState);
    }

    /// <summary>
    /// Requires the current major state to carry a SubGrp.
    /// </summary>
    public void SetSubState(StateItem substate)
    {
      Major.Actual.SubGrp.NewState(substate);
    }

    public bool isReady()
    {
      return Major.Actual == Ready;
    }

    public bool isError()
    {
      return Major.Actual == Error;
    }

    public bool isInit()
    {
      return Major.Actual == Init;
    }

    public bool isWorking()
    {
      return Major.Actual == Working;
    }

    public bool isErrorEmergency()
    {
      return Major.Actual == Error && Major.Actual.SubGrp != null && Major.Actual.SubGrp.Actual == ErrEmergency;
    }

    public override string ToString()
    {
      return Major.ToString();
    }

    public static StateItem Init = new StateItem("Init");
    public static StateItem Ready = new StateItem("Ready");
    public static StateItem Working = new StateItem("Working");
    public static StateItem Test = new StateItem("Test");
    public static StateItem Error = new StateItem("Error");
    public static StateItem ErrGen = new StateItem("ErrGen");
    public static StateItem ErrEmergency = new StateItem("ErrEmerg");
    public static StateItem ErrNoCom = new StateItem("ErrNoCom");

    public class StateEventArgs : EventArgs
    {
      public StateItem NewState;
      public StateItem OldState;

      public StateEventArgs(StateItem OldState, StateItem NewState)
      {
        this.NewState = NewState;
        this.OldState = OldState;
      }

      public StateEventArgs(StateItem NewState)
      {
        this.NewState = NewState;
        OldState = null;
      }
    }

    public delegate void StateEventHandler(object sender, StateEventArgs e);
  }
}
