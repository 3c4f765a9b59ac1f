/*
 * Wraps one device command string with a display caption. ExecCommand fetches the DeviceControlDev
 * instance on first use, sends Cmd through its driver, then hands the response to ExecResp.
 * ExecResp reports errors by response code through dev.SendInfo. Subclasses can override ExecResp,
 * Cmd and Caption.
 */
using System;
using System.Linq;
using Peldetix.Library.CE.DeviceControl;
using Peldetix.Library.SerialDriver;
using Peldetix.Library.CE.Misc;

namespace Peldetix.Library.CT1.Devices
{
    public class CT1Command : ICaption
    {
        /// <summary>
        /// Static, so every command shares it; ExecCommand fills it only while it is still null.
        /// </summary>
        public static DeviceControlDev dev;

        public object tag{get;set;} //  Measurementstate, or argument from calling thread in GUI, or pointer dataset ...

        public virtual string Cmd
        {
            get;
            private set;
        }
        public virtual string Caption
        {
            get;
            private set;
        }
        public CT1Command()
        {
        }
        public CT1Command(string Caption) :
            this(Caption, "")
        {
        }
        public CT1Command(string caption, string cmd)
        {
            Set(caption, cmd);
        }

        public void Set(string caption)
        {
            this.Caption = caption;
        }
        public void Set(string caption, string cmd)
        {
            this.Caption = caption;
            this.Cmd = cmd;
        }

        public GALDAVIK_Responds ExecCommand()
        {
            if (dev == null) dev = DeviceControlDev.GetInstance();

            string[] rtxt;

            // The response text lines returned in rtxt are not used; only the response object is.
            GALDAVIK_Responds retval = dev._Drv.ExecCmdPara(this.Cmd, out rtxt);
            // ExecResp runs before returning, so error messages go out even if the caller ignores
            // the returned response.
            this.ExecResp(retval);
            return retval;
        }

        public virtual void ExecResp(GALDAVIK_Responds rsp)
        {
            // Code 3 sends a range error and 7 a logic error. Codes 1 and 13 send nothing. Code 2
            // and every unlisted code send ErrRespNotOk with Cmd and the response name.
            switch (rsp.Code)
            {
                case 3:
                    {
                        dev.SendInfo(DCMessage.ErrRange, this.Caption, " value out of Range");
                        break;
                    }
                case 7:
                    {
                        dev.SendInfo(DCMessage.ErrLogic, this.Caption);
                        break;
                    }
                case 1:
                case 13:
                    break;
                case 2:
                default:
                    {
                        dev.SendInfo(DCMessage.ErrRespNotOk, Cmd, rsp.Name);
                        break;
                    }
            }
        }

        /// <summary>
        /// The hash follows Cmd while Equals is not overridden, and a command built with no
        /// arguments has a null Cmd, which hashes to 0.
        /// </summary>
        public override int GetHashCode()
        {
            return this.Cmd == null ? 0 : this.Cmd.GetHashCode();
        }
        public override string ToString()
        {
            return this.Caption;
        }
        /// <summary>
        /// Exposes the object-identity hash that the Cmd-based override replaces, which tells apart
        /// instances sharing the same Cmd.
        /// </summary>
        public int BaseGetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
