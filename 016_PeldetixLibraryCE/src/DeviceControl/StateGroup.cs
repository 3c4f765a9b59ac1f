/*
 * Manages one level of a nested state machine: a set of StateItem members of which Actual is the
 * active one. The constructor links the group to its parent state's SubGrp and to each member's
 * OwnGrp, so groups and items form one shared tree. NewState leaves the old state, updates Actual,
 * raises StateChange, then enters the new state, whose own sub-group restarts at InitSubState.
 */
using System;

namespace Peldetix.Library.CE.DeviceControl
{
	public class StateGroup
	{
		public String Name;
		public StateItem Actual;
		public StateItem[] Members;
		public StateItem InitSubState;
		public StateItem ParentState;
		public event delTransitions StateChange;

		public StateGroup(String Name, StateItem parentstate, params StateItem[] group)
		{
			this.Name = Name;
			if (group == null)
				throw new NotImplementedException("Gruppe muss definiert sein");
			Members = group;
			ParentState = parentstate;
			if (ParentState!=null) ParentState.SubGrp = this;
			foreach (StateItem si in group)
				si.OwnGrp = this;
			// An empty group throws here, because the first member always becomes InitSubState.
			InitSubState = group[0];
		}

		public bool isAllowed(StateItem newstate)
		{
			// Null is always allowed, so a group can drop to having no active state.
			if (newstate == null) return true;
			foreach (StateItem si in Members)
				if (si == newstate)
					return true;
			return false;
		}

		public void NewState(StateItem NewState)
		{
			if (NewState == Actual) return;
			StateItem oldstate = Actual;
			if (oldstate!=null)
			{
				if (!oldstate.OwnGrp.isAllowed(NewState))
					throw new NotImplementedException(String.Format("NA: {0} ->{1} ",oldstate.ToString(),NewState.ToString()));
				oldstate.Leaving(NewState);
			}
			Actual = NewState;
			// Listeners run after Actual has changed but before the new state's Entering handlers.
			if (StateChange != null) StateChange(oldstate, NewState);
			if (NewState != null)
			{
				NewState.Entering(oldstate);
				if (NewState.SubGrp != null)
					NewState.SubGrp.Actual = NewState.SubGrp.InitSubState;
			}
		}

		public override string ToString()
		{
			try
			{
				if (Actual == null) return "?";
				if (Actual.SubGrp == null) return Actual.Name; else
					return Actual.Name + "/" + Actual.SubGrp.ToString();
			}
			catch (NullReferenceException)
			{
				return Actual.Name;
			}
		}
	}
}
