/*
 * Defines a numbered exception type with one shared static instance per device fault, and a
 * first-in-first-out command queue. Each queued entry pairs a command with an optional parameter
 * object. Callers read the front entry through Peek and PeekPara and advance with Next. Next also
 * zeroes the shared StateCounter, so progress counted within each command restarts from zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;


namespace Peldetix.Library.CT1
{
    /// <summary>
    /// N carries a numeric fault code alongside the message. The codes are assigned per instance
    /// and do not follow declaration order: 7 and 9 are declared after 15.
    /// </summary>
    class ExCept : Exception
    {
        public int N;
        public ExCept(int N, string Bez)
            : base(Bez)
        {
            this.N = N;
        }

        /// <summary>
        /// Each fault is a single instance created once, so every throw of the same fault passes
        /// the same object. A handler can recognise it either by reference or by N.
        /// </summary>
        public readonly static ExCept ExcCalibAbort = new ExCept(1, "Calib Abort");
        public readonly static ExCept ExcCommLost = new ExCept(2, "Comm Lost");
        public readonly static ExCept ExcError = new ExCept(3, "Error");
        public readonly static ExCept ExcResetMain = new ExCept(4, "Reset Main");
        public readonly static ExCept ExcOvercurrent = new ExCept(5, "Overcurrent");
        public readonly static ExCept ExcEmergenyPressed = new ExCept(6, "Emergency Pressed");
        public readonly static ExCept ExcWrongParameter = new ExCept(11, "Parameter Wrong");
        public readonly static ExCept ExcOverTempTrafo = new ExCept(12, "Transformer Overheated");
        public readonly static ExCept ExcOverTempElvar = new ExCept(13, "Variac Overheated");
        public readonly static ExCept ExcErrorElvar = new ExCept(14, "Variac Error");
        public readonly static ExCept ExcUearth = new ExCept(15, "UEarth too high");
        public readonly static ExCept ExcTestSetup = new ExCept(7, "Check Test Setup");
        public readonly static ExCept ExcFATAL = new ExCept(9, "Fatal");

    }



    public class Commands
    {
        /// <summary>
        /// Non-generic queue of boxed CmdPara values; 16 is only the starting capacity and the
        /// queue grows as entries are added.
        /// </summary>
        public Queue queCmds = new Queue(16);
        public int StateCounter = 0;

        public enum eCommands
        {
            Nothing,

            Finish,
            Wait100ms,
            Wait200ms,

            Listen,

            TestProg,
            ConnectionCheck,
            SelfTest,
            Error,
        }

        public struct CmdPara
        {
            public eCommands Cmd;
            public object Parameter;
            public CmdPara(eCommands cmd, object parameter)
            {
                Cmd = cmd;
                Parameter = parameter;
            }
        }

        /// <summary>
        /// Returns the front command without removing it, or Nothing when the queue is empty, so
        /// callers can poll without checking Count first.
        /// </summary>
        public eCommands Peek()
        {
            if (queCmds.Count > 0)
            {
                return ((CmdPara)queCmds.Peek()).Cmd;
            }
            return eCommands.Nothing;
        }

        public object PeekPara()
        {
            if (queCmds.Count > 0)
            {
                return ((CmdPara)queCmds.Peek()).Parameter;
            }
            return null;
        }

        public void NewCmd(eCommands cmd, object Parameter)
        {
            queCmds.Enqueue(new CmdPara(cmd, Parameter));
        }

        public void NewCmd(eCommands cmd)
        {
            NewCmd(cmd, null);
        }

        /// <summary>
        /// On an empty queue this only resets StateCounter.
        /// </summary>
        public void Next()
        {
            if (queCmds.Count > 0)
            {
                queCmds.Dequeue();
            }
            StateCounter = 0;
        }

        /// <summary>
        /// Unlike Next, Clear leaves StateCounter unchanged.
        /// </summary>
        public void Clear()
        {
            queCmds.Clear();
        }

        public override string ToString()
        {
            return string.Format("{0}", this.Peek());
        }



    }
}
