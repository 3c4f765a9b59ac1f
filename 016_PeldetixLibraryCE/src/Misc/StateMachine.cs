/*
 * Runs a generic state machine over an enum-like type T. Callers register per-state actions with
 * AddStateAction, which return the next state, and transition actions with AddTransition, keyed by
 * leaving and entering state. Each NewState() call runs the actions registered for the current
 * state. When one returns a different state, MakeTransitions records the previous state, resets
 * the loop counter and tick timer, fires the matching transition actions and then raises
 * EventTransistion. NewState(T) forces a switch directly, and all of these methods share the
 * public State, State_1, StateCounter and TicksStart fields.
 */
namespace Peldetix.Library.CE.Misc {
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// This template is great for implementing a state machine.  
    /// You need to pass the enum as a parameter.
    /// </summary>
    public class StateMachine<T> where T : IConvertible {
        public string Name;
        public List<Transition<T>> Transitions;
        public List<StateAction<T>> ExecState;

        public delegate void delTransition(T from, T to);
        public event delTransition EventTransistion;

        public bool DebugMessagesOn;        

        // number of loops in the state
        public int StateCounter;

        //time of the system running
        public int TicksStart;


        /// <summary>
        /// Milliseconds elapsed since TicksStart, based on Environment.TickCount; assigning 0
        /// restarts the timer from now.
        /// </summary>
        public int Ticks {
            get {
                return System.Environment.TickCount - this.TicksStart;

            }
            set {
                TicksStart = System.Environment.TickCount + value;
            }
        }

        //Curent state of the transistion
        public T State;
        /// <summary>
        /// Holds the state that was left on the most recent transition; it is set by
        /// MakeTransitions before State changes.
        /// </summary>
        public T State_1;
        T[] _all;

        public T[] All {
            get { return _all; }
            private set { _all = value; }
        }

        /// <summary>
        /// The first listed state becomes both the current and previous state, so at least one
        /// state must be passed or states[0] throws.
        /// </summary>
        public StateMachine(string Name, params T[] states) {
            All = Multi(states);
            this.State = states[0];
            this.State_1 = states[0];
            this.Name = Name;
            Transitions = new List<Transition<T>>();
            ExecState = new List<StateAction<T>>();
            this.TicksStart = System.Environment.TickCount;

        }

        // Making Transitions (This is private since this is called by NewState)
        void MakeTransitions(T newState) {
            // Requesting the current state is a no-op: counter, timer, transition actions and
            // event are all left untouched.
            if (!newState.Equals(this.State)) {
                this.State_1 = this.State;          // Set the previous state
                this.State = newState;              // Set the new state

                // The counter and timer are reset so they measure loops and time spent in the new
                // state only.
                this.StateCounter = 0;
                this.Ticks = 0;


                // Search the trasistion then execute it
                foreach (var current in this.Transitions) {
                    bool stateEntering = false;
                    bool stateLeaving = false;

                    stateEntering = current.StateEntering.Equals(this.State);
                    stateLeaving = current.StateLeaving.Equals(this.State_1);

                    // Every registered transition whose leaving state equals the previous state
                    // and whose entering state equals the new one runs, in list order, so
                    // duplicates all fire.
                    if (stateEntering) {
                        if (stateLeaving) {
                            if (current._exec != null) {
                                current._exec.Invoke();
                            }
                        }
                    }


                }

                // The event is raised after the transition actions, with the previous state first
                // and the new state second.
                if (this.EventTransistion != null) {
                    this.EventTransistion(this.State_1, this.State);
                }
            }
        }

        // Function to get the next state.
        public void NewState() {
            T newState;

            // search all actions
            foreach (var current in ExecState) {
                // State can change mid-loop when an earlier action triggers a transition, so
                // actions later in the list that belong to the new state also run in this same
                // call. For example, an A action returning B is followed by any later B action.
                if (current.State.Equals(this.State)) {
                    if (current._exec != null) {

                        newState = current._exec(this.State);

                        // actually based on the executed code, it has to be different
                        if (!newState.Equals(this.State)) {
                            // change the state of the machine.
                            this.MakeTransitions(newState);
                        }
                    }
                }
            }
            // The counter is incremented once per call even after a transition, so it reads 1, not
            // 0, right after a switch made here.
            this.StateCounter++;
        }

        public void NewState(T newState) {

            // Passing the current state instead runs the registered state actions, as NewState()
            // does.
            if (!newState.Equals(this.State)) {
                MakeTransitions(newState);
            } else {
                this.NewState();
            }

        }

        public void AddTransition(T Leaving, T Entering, string Name, Execute action) {
            Transitions.Add(new Transition<T>(Leaving, Entering, Name, action));
        }

        /// <summary>
        /// Adds one transition per leaving state, all sharing the same name and action.
        /// </summary>
        public void AddTransition(T[] Leaving, T Entering, string Name, Execute action) {
            foreach (var v in Leaving) {
                this.AddTransition(v, Entering, Name, action);
            }
        }

        /// <summary>
        /// Adds one transition per entering state, all sharing the same name and action.
        /// </summary>
        public void AddTransition(T Leaving, T[] Entering, string Name, Execute action) {
            foreach (var v in Entering) {
                AddTransition(Leaving, v, Name, action);
            }
        }

        public void AddStateAction(T State, string Name, StateAction<T>.ExecuteP action) {
            ExecState.Add(new StateAction<T>(State, Name, action));
        }

        /// <summary>
        /// Adds one state action per listed state, all sharing the same name and action.
        /// </summary>
        public void AddStateAction(T[] States, string Name, StateAction<T>.ExecuteP action) {
            foreach (var v in States) {
                AddStateAction(v, Name, action);
            }
        }

        /// <summary>
        /// Returns the params array itself, which lets callers build an inline array for the
        /// array-taking overloads.
        /// </summary>
        public T[] Multi(params T[] para) {
            return para;
        }

        public override string ToString() {
            return this.Name + ":" + this.State.ToString();
        }

    }
}
