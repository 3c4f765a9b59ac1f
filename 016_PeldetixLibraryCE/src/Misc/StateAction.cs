/*
 * Holds state-machine data over an IConvertible state type. StateAction ties a state to an
 * optional name and a handler that takes and returns a T. Transition records a named action for
 * leaving one state and entering another.
 */
using System;

namespace Peldetix.Library.CE.Misc
{
    public class StateAction<T> where T : IConvertible
    {
        public delegate T ExecuteP(T p);

        public T State;
        public ExecuteP _exec;
        public string Name;
        public StateAction(T state, ExecuteP action)
        {
            this.State = state;
            this._exec = action;
            Name = "";
        }

        public StateAction(T state, string Name, ExecuteP action)
        {
            this.State = state;
            this._exec = action;
            this.Name = Name;
        }

        public override string ToString()
        {
            // With the empty Name from the two-argument constructor, this yields, for example,
            // "Idle:" when State prints as Idle.
            return string.Format("{0}:{1}", State.ToString(), Name);
        }

    }

    public class Transition<T> where T : IConvertible
    {
        public T StateLeaving;
        public T StateEntering;
        public string Name;
        public Execute _exec;

        public Transition(T Leaving, T Entering, string Name, Execute action)
        {
            this.StateLeaving = Leaving;
            this.StateEntering = Entering;
            this.Name = Name;
            this._exec = action;
        }

        public override string ToString()
        {
            // Example: leaving A for B with Name "go" gives "SM A->B: go".
            return string.Format("SM {0}->{1}: {2}", this.StateLeaving.ToString(), this.StateEntering.ToString(), this.Name);
        }

    }

}
