/*
 * Models one state that may own a nested StateGroup, raising events on leaving and entering and
 * running ExecState handlers. StateGroup.NewState calls Leaving and Entering; these cascade into
 * the sub-group, so nested states are left first and, on entry, restarted at InitSubState.
 */
using System;

namespace Peldetix.Library.CE.DeviceControl
{
	public class StateItem
	{
		public String Name;
		public event delTransitions LeavingState;
		public event delTransitions EnteringState;
		public event delAction ExecState;
		public Object Item;
		public StateGroup OwnGrp;
		public StateGroup SubGrp;
		public static bool Report;

		public StateItem(String Name)
		{
			this.Name = Name;
		}

		public void Leaving(StateItem NewState)
		{
			if (SubGrp != null)
			{
				// Precondition: the sub-group has an active state. That state is left with a null
				// target, then the sub-group is cleared.
				SubGrp.Actual.Leaving(null);
				SubGrp.Actual = null;
			}
			if (LeavingState != null) LeavingState(this, NewState);
		}

		public void Entering(StateItem OldState)
		{
			if (EnteringState != null) EnteringState(OldState, this);
			if (SubGrp != null)
				SubGrp.NewState(SubGrp.InitSubState);
		}

		public bool isSubStateOf(StateGroup TopState)
		{
			return isSubStateOf(TopState.Actual);
		}

		public bool isSubStateOf(StateItem TopState)
		{
			StateItem s = TopState;
			// Walks down through the active sub-states starting at TopState. Example: if A is
			// active and holds active B, B.isSubStateOf(A) is true and A.isSubStateOf(B) is false.
			while (this != s)
			{
				if ((s == null) || (s.SubGrp == null)) return false;
				s = s.SubGrp.Actual;
			}
			return true;
		}

		public void Exec()
		{
			if (ExecState != null)
			{
				ExecState();
			}
			// The active sub-state runs after this state's own handler, also when it has none.
			if ((SubGrp != null) && (SubGrp.Actual != null))
				SubGrp.Actual.Exec();
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
