/*
 * Coordinates one job between a caller that requests it and a worker that carries it out, through
 * a shared State that moves Idle, Go, Running, Finished and back to Idle. GOandWAIT stores
 * Parameter, resets Error, sets Go, and then polls until the worker has called FINISH or the
 * timeout runs out. A worker can poll isGoAndRun to take the job and isFinishAndIdle to clear it
 * afterwards. OnGo, OnRunning and OnFinish are raised synchronously on whichever thread makes that
 * transition; IDLE raises none.
 */
using System;
using System.Windows.Forms;
using System.Threading;

namespace  Peldetix.Library.CE.DeviceControl
{
    public class ExecAsync
    {
        #region =================== Event, Delegate ===================
        /// <summary>
        /// Handlers run inside GO, RUNNING and FINISH on the calling thread, so a slow handler
        /// delays the state change's caller.
        /// </summary>
        public event delExecState OnGo;
        public event delExecState OnRunning;
        public event delExecState OnFinish;
        public delegate void delExecState();
    
        #endregion =================== Event, Delegate ===================
        
        #region =================== Property ===================

        /// <summary>
        /// Idle is 0, so a new instance starts Idle without explicit initialisation.
        /// </summary>
        public enum eState
        {
            Idle = 0,
            Go,
            Running,
            Finished,
        }

        /// <summary>
        /// Antwort von GOandWAIT. Die Firmwares nennen dieselben Werte verschieden: OK, ok,
        /// Finished und Response sind Ok (die Aufgabe wurde beendet); NoRequest ist Timeout (die
        /// Aufgabe wurde nicht rechtzeitig angenommen und beendet).
        /// </summary>
        public enum eResp
        {
            Ok=0,
            Error,
            Timeout,

            OK = Ok,
            ok = Ok,
            Finished = Ok,
            Response = Ok,
            NoRequest = Timeout,
        }

        /// <summary>
        /// Plain field read and written by both the waiting caller and the worker; every transition
        /// goes through the methods below.
        /// </summary>
        private eState State;
        /// <summary>
        /// Reset to Ok by each GOandWAIT, set by FINISH(bool) from its flag, and set to Timeout
        /// when a wait runs out.
        /// </summary>
        public eResp Error { get; private set; }

        #endregion =================== Property ===================

        #region =================== Method ===================
        public bool isFinished()
        {
            if (State == eState.Finished) return true;
            return false;
        }

        public bool isGo()
        {
            if (State == eState.Go) return true;
            return false;
        }
        
        public bool isIdle()
        {
            if (State == eState.Idle) return true;
            return false;
        }

        public bool isRunning()
        {
            if (State == eState.Running) return true;
            return false;
        }
        
        /// <summary>
        /// Checks and advances in one call: when State is Go it moves to Running, raising
        /// OnRunning, and returns true, so a polling worker picks up each request once.
        /// </summary>
        public bool isGoAndRun()
        {
            if (State == eState.Go)
            {
                RUNNING();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true once per finished job and puts the object back to Idle, so the next GO
        /// starts from a clean state.
        /// </summary>
        public bool isFinishAndIdle()
        {
            if (State == eState.Finished)
            {
                IDLE();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Uses a countdown rather than a clock, so the real wait can exceed Timeout by the time
        /// spent in DoEvents and event handlers.
        /// </summary>
        public eResp GOandWAIT(int Timeout, int parameter)
        {
            Parameter       = parameter;
            Error           = eResp.Ok;
            GO();
            // The budget drops by 5 per pass whatever time really passed: Timeout 100 allows 20
            // checks. With Timeout zero or negative, GO has still been called but the loop is
            // skipped and Timeout is returned at once.
            while (Timeout > 0)
            {
                if (isFinished())
                {
                    // Error is what FINISH set: Error after FINISH(true), else Ok.
                    return Error;
                }
                Thread.Sleep(5);
                Application.DoEvents();
                Timeout -= 5;
            }
            // State is left as it was (Go or Running), unlike the DoEvents overload, which also
            // forces Finished.
            Error = eResp.Timeout;
            return Error;
        }

        public eResp GOandWAIT(int Timeout, int parameter, bool DoEvents)
        {
            // Deadline on the system tick count: TickCount 1000 and Timeout 200 give maxTick 1200,
            // and the loop ends once TickCount reaches 1200.
            int maxTick     = Environment.TickCount + Timeout;
            Parameter       = parameter;
            Error           = eResp.Ok;
            GO();
            while (maxTick > Environment.TickCount)
            {
                if (isFinished())
                {
                    return Error;
                }
                // With DoEvents false the calling thread only sleeps, so UI messages queued on it
                // are not processed during the wait.
                if (DoEvents) Application.DoEvents();
                Thread.Sleep(5);
            }
            Error = eResp.Timeout;
            // Forcing Finished lets isFinishAndIdle reset the object after a timeout; OnFinish is
            // not raised on this path.
            State = eState.Finished;
            return Error;
        }

        public eResp GOandWAIT(int Timeout)
        {
            return GOandWAIT(Timeout, 0);
        }

        /// <summary>
        /// Input value for the worker, written by GOandWAIT before GO so it is in place when OnGo
        /// runs.
        /// </summary>
        public int Parameter;
        public object Obj;

        public void GO()
        {
            State = eState.Go;
            if(OnGo != null) OnGo();
        }

        public void RUNNING()
        {
            State = eState.Running;
            if(OnRunning != null) OnRunning() ;
        }

        public void FINISH()
        {
            FINISH(false);
        }

        /// <summary>
        /// Raises no event, unlike the other transitions.
        /// </summary>
        public void IDLE()
        {
            State = eState.Idle;
        }

        public void FINISH(bool err)
        {
            State = eState.Finished;
            // A true flag makes GOandWAIT return Error; false makes it return Ok.
            Error = err?eResp.Error:eResp.Ok;
            if (OnFinish != null) OnFinish();
        }

        public override string ToString()
        {
            return State.ToString();
        }

        #endregion =================== Method ===================

    }
}
