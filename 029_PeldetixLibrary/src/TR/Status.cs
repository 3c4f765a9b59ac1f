/*
 * Keeps a single minor state whose hundreds digit gives the major state, and raises StateChanged
 * only when Set receives a different value. Major is computed on every read rather than stored, so
 * it always follows the minor state. The firmware alias names in both enums share their numeric
 * values with existing members.
 */
using System;

namespace Peldetix.Library.TR
{
    /// <summary>
    /// Zustand der DeviceControl (Haupt- und Unterzustand).
    /// Der Hauptzustand ergibt sich aus dem Unterzustand (Hunderter), so steht ein als
    /// Unterzustand gesetzter Hauptzustand (z.B. (eMinorState)eMajorState.Working) für sich selbst.
    /// StateChanged kommt nur bei einer Änderung.
    /// </summary>
    public class Status
    {
        public enum eMajorState
        {
            Init = 0,
            Ready = 100,
            Working = 200,
            Pause = 300,
            Warning = 400,
            Error = 500,

            // Namen der Firmware für dieselben Zustände
            Idle = Ready,
            eMajorState_Idle = Ready,
            Running = Working,
            eMajorState_Warning = Warning,
        }

        public enum eMinorState
        {
            InitInit = 0,
            Ready = 100,
            Working = 200,
            /// <summary>
            /// Members without an explicit value count up from Working, so WorkingCalib is 201
            /// through WorkingTest at 207, and ErrorEmergency and ErrorNoComm are 501 and 502.
            /// Inserting a member here shifts the values of the members after it.
            /// </summary>
            WorkingCalib,
            WorkingCalibTRex,
            WorkingVerpolung,
            WorkingKennzahl,
            WorkingAutoVolt,
            WorkingMesse,
            WorkingTest,
            Error = 500,
            ErrorEmergency,
            ErrorNoComm,

            // Namen der Firmware für den Notaus
            Emer = ErrorEmergency,
            EMERGENCY_STOP = ErrorEmergency,
            EmergencyPositive = ErrorEmergency,
        }

        public event StateEventHandler StateChanged;

        private eMinorState _Minor;

        /// <summary>
        /// The initial state is stored without raising StateChanged.
        /// </summary>
        public Status(eMinorState State)
        {
            _Minor = State;
        }

        public eMajorState Major
        {
            // Integer division drops the last two digits: WorkingMesse = 206 gives 206 / 100 * 100
            // = 200, which is Working. A value cast from 300 gives Pause even though eMinorState
            // has no member with that value.
            get { return (eMajorState)((int)_Minor / 100 * 100); }
        }

        public eMinorState Minor
        {
            get { return _Minor; }
        }

        public void Set(eMinorState State)
        {
            // A state equal to the current one, including an alias name with the same value,
            // returns without raising an event.
            if (State == _Minor) return;
            _Minor = State;
            // The delegate is read once into a local, so the null check and the call use the same
            // subscriber list.
            StateEventHandler handler = StateChanged;
            if (handler != null)
                handler(this, new StateEventArgs(Major, Minor, ToString()));
        }

        public override string ToString()
        {
            // Aliases such as Emer have the value of ErrorEmergency and reach its case, so they
            // print "Error,Emergency".
            switch (_Minor)
            {
                case eMinorState.InitInit: return "Init";
                case eMinorState.Ready: return "Ready";
                case eMinorState.Working: return "Working";
                case eMinorState.WorkingCalib: return "Working,Calib";
                case eMinorState.WorkingCalibTRex: return "Working,CalibTRex";
                case eMinorState.WorkingVerpolung: return "Working,Verpolung";
                case eMinorState.WorkingKennzahl: return "Working,Kennzahl";
                case eMinorState.WorkingAutoVolt: return "Working,AutoVolt";
                case eMinorState.WorkingMesse: return "Working,Messe";
                case eMinorState.WorkingTest: return "Working,Test";
                case eMinorState.Error: return "Error";
                case eMinorState.ErrorEmergency: return "Error,Emergency";
                case eMinorState.ErrorNoComm: return "Error,NoComm";
                // Values with no member, for example a minor state cast from 300, print as their
                // number.
                default: return ((int)_Minor).ToString();
            }
        }

        public class StateEventArgs : EventArgs
        {
            public eMajorState State;
            public eMinorState Minor;
            public string Text;

            public StateEventArgs(eMajorState State, eMinorState Minor, string Text)
            {
                this.State = State;
                this.Minor = Minor;
                this.Text = Text;
            }
        }

        public delegate void StateEventHandler(object sender, StateEventArgs e);
    }
}
