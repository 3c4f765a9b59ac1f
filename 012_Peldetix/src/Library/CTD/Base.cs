using System;
using System.Diagnostics;
using Peldetix.Library.SerialDriver;
using Peldetix.Library.CE.DeviceControl;

namespace Peldetix.Library.CTD
{
    public class DeviceControl_Glb 
    {
        public int abc;
    }

    public class Status
    {
        #region Private vars for States/Groups
        /// <summary>
        /// Event-Delegate für State-Change. muss hier weitergeteilt werden, da die DeviceControl nur auf "grp.StateChange"
        /// lauschen darf, wenn Status existiert.
        /// </summary>
        private Peldetix.Library.CE.DeviceControl.delTransitions stateChanged;

        /// <summary>
        /// EventHandler für Status
        /// </summary>
        public event Peldetix.Library.CE.DeviceControl.delTransitions StateChanged
        {
            // Adding and removing handlers under a lock keeps concurrent subscribers from losing
            // each other's handlers.
            add { lock (this) { stateChanged += value; } }
            remove { lock (this) { stateChanged -= value; } }
        }


        /// <summary>
        /// CTD internal use only: die StateList, alle verwendeten StateItems und Substates müssen hier rein.
        /// 
        /// </summary>
        private readonly StateGroup _Major = new StateGroup("DcState", null, Init, Ready, Working, Test, Error);

        /// <summary>
        /// intern, StateGroup für alle Fehler-Substates
        /// </summary>
        private readonly StateGroup _Errors = new Peldetix.Library.CE.DeviceControl.StateGroup("DcError", Error, ErrGen, ErrEmergency, ErrNoCom, ErrMainNoCom, ErrACS);

        /// <summary>
        /// interne StateGroup für alle Test-Substates
        /// </summary>
        private readonly StateGroup _Test = new StateGroup("DcTest", Test, TestCalib, TestPara, TestBypass);

        /// <summary>
        /// Substates für [Working]
        /// </summary>
        private readonly Peldetix.Library.CE.DeviceControl.StateGroup _Working = new Peldetix.Library.CE.DeviceControl.StateGroup("DcWorking", Working, WorkingWaitSafetySw, WorkingPowerOn, WorkingMeasure);

        /// <summary>
        /// Preselected State: StateItem of [init]
        /// </summary>
        public static readonly StateItem Init = new StateItem("Init");

        /// <summary>
        /// StateItem of [ready]
        /// </summary>
        public static readonly StateItem Ready = new StateItem("Ready");

        /// <summary>
        /// StateItem of [working]
        /// </summary>
        public static readonly StateItem Working = new StateItem("Working");

        /// <summary>
        /// StateItem of [test]
        /// </summary>
        public static readonly StateItem Test = new StateItem("Test");

        /// <summary>
        /// StateItem of [error]
        /// </summary>
        public static readonly StateItem Error = new StateItem("Error");

        /// <summary>
        /// Substate von ErrGen
        /// </summary>
        public static readonly StateItem ErrGen = new StateItem("ErrGen");

        /// <summary>
        /// Substate von ErrEmergency
        /// </summary>
        public static readonly StateItem ErrEmergency = new StateItem("ErrEmerg");

        /// <summary>
        /// Substate von ErrNoCom
        /// </summary>
        public static readonly StateItem ErrNoCom = new StateItem("ErrNoCom");

        /// <summary>
        /// Substate von ErrMainNoCom
        /// </summary>
        public static readonly StateItem ErrMainNoCom = new StateItem("ErrMainNoCom");

        /// <summary>
        /// Substate von ErrACS
        /// </summary>
        public static readonly StateItem ErrACS = new StateItem("ErrACS");

        /// <summary>
        /// Substate von TestCalib
        /// </summary>
        public static readonly StateItem TestCalib = new StateItem("TestCalib");

        /// <summary>
        /// Substate von TestPara
        /// </summary>
        public static readonly StateItem TestPara = new StateItem("TestPara");


        /// <summary>
        /// Substate von TestBypass (Steckertest)
        /// </summary>
        public static readonly StateItem TestBypass = new StateItem("TestBypass");
        
        /// <summary>
        /// Substate von WorkingWaitSafetySw
        /// </summary>
        public static readonly StateItem WorkingWaitSafetySw = new StateItem("WorkWaitSafetySw");

        /// <summary>
        /// Substate von WorkingPowerOn
        /// </summary>
        public static readonly StateItem WorkingPowerOn = new StateItem("WorkPowerOn");

        /// <summary>
        /// Substate von WorkingMeasure
        /// </summary>
        public static readonly StateItem WorkingMeasure = new StateItem("WorkMeasure");
        #endregion

        #region Constructors and Event-Arguments

        /// <summary>
        /// Erstellung, hier wird die StateChnageEvent-Anker gelegt.
        /// </summary>
        public Status()
        {
            // The forwarding lambda checks the delegate when each change happens, so handlers
            // added later still receive events.
            _Major.StateChange += (o, n) => { if (stateChanged != null) { stateChanged(o, n); } };

            // Init is entered after the hook is attached. No subscriber exists yet, so the initial
            // transition is only recorded.
            _Major.NewState(Init);
        }
        #endregion

        #region Properties

        public StateGroup Major { get { return _Major; } }

        #endregion

        #region Methods

        public void Set(StateItem newState)
        {
            Major.NewState(newState);
        }

        public void Set(StateItem newstate, StateItem newSubState)
        {
            // The major state must be set first, because the substate goes into the SubGrp of the
            // now-current major state.
            Major.NewState(newstate);
            SetSubState(newSubState);
        }

        public void SetSubState(StateItem substate)
        {
            // This fails if the current major state has no SubGrp, for example Ready or Init.
            Major.Actual.SubGrp.NewState(substate);
        }

        #region Abfragen/Query
        /// <summary>
        /// bool Rterturn Wrapper-- > Status MajorState == Ready
        /// </summary>
        /// <returns></returns>
        public bool isReady()
        {
            return Major.Actual == Ready;
        }

        /// <summary>
        /// bool Rterturn Wrapper -- > Status MajorState == Error
        /// </summary>
        /// <returns></returns>
        public bool isError()
        {
            return Major.Actual == Error;
        }

        /// <summary>
        /// bool Rterturn Wrapper -- > Status MajorState == init
        /// </summary>
        /// <returns></returns>
        public bool isInit()
        {
            return Major.Actual == Init;
        }

        /// <summary>
        /// bool Rterturn Wrapper-- > Status MajorState == Working
        /// </summary> 
        /// <returns></returns>
        [DebuggerStepThrough]
        public bool isWorking()
        {
            return Major.Actual == Working;
        }

        /// <summary>
        /// Query, ob KV anliegt, hier muss überprüft werden, ob noch ein TR-Bypass oder Cal-Test aktiv ist
        /// </summary>
        /// <returns></returns>
        public bool isHighVolt()
        {
            // High voltage counts as present only in PowerOn or Measure under Working.
            // WaitSafetySw does not count.
            return Major.Actual == Working && (Major.Actual.SubGrp.Actual == WorkingPowerOn || Major.Actual.SubGrp.Actual == WorkingMeasure);
        }

        /// <summary>
        /// Query, ob ein Test auch wirklich läuft
        /// </summary>
        /// <returns></returns>
        public bool isMeasuring()
        {
            return Major.Actual == Working && Major.Actual.SubGrp.Actual == WorkingMeasure;
        }

        /// <summary>
        /// bool Rterturn Wrapper -- > Status MajorState == Error && ErrEmergency
        /// </summary>
        /// <returns></returns>
        public bool isErrorEmergency()
        {
            // The SubGrp null check guards against an Error state that was set without a subgroup.
            return (Major.Actual == Error) && (Major.Actual.SubGrp != null) && (Major.Actual.SubGrp.Actual == ErrEmergency);
        }

        public bool isErrorACS()
        {
            return (Major.Actual == Error) && (Major.Actual.SubGrp != null) && (Major.Actual.SubGrp.Actual == ErrACS);
        }
        #endregion
        #endregion

        /// <summary>
        /// Funktion zur Theaderübergreifenden Kommunikation, auch externes Trigger für TestParameter
        /// </summary>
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
                this.OldState = null;
            }
        }

        /// <summary>
        /// Override für einfache Anzeige des Zustandes.
        /// EvIncludeErrorSubStates == false:	gibt z.B. nur "error" oder "working" zurück. Verzichtet somit auf Statusinformationen über die Subgruppen (z.B. WorkingReady)
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return Major.ToString();
        }
    }
}
