/*
 * Runs the waveform command "tw,<n>" (259 by default) as a parameter test named "Unx(t)" and
 * reports its outcome. ExecCommand sends the command and logs the result, and ExecResp turns
 * response codes into messages.
 */
using System;
using Peldetix.Library.SerialDriver;
using Peldetix.Library.CE.DeviceControl;
using Peldetix.Library.CE.Misc;

namespace Peldetix.Library.CTD.Devices
{
    public class TestUt : CapoCommand, ICaption
    {
        public ParaTest test;

        /// <summary>
        /// alter standard
        /// </summary>
        public TestUt() : this(259) { }

        //neuer länger für genauere Messungen
        public TestUt(int i) : base("Waveform", string.Format("tw,{0}",i))
        {
            test = new ParaTest("Unx(t)", Cmd, "Waveform ");
        }

        public GALDAVIK_Responds ExecCommand()
        {
            if (dev == null)
                dev = DeviceControlDev.GetInstance();

            string[] logs;
            // When the reply ends with a terminator and the test produced a result message, the
            // log is written in order: the start marker, the result message, every log line from
            // the driver, then the end marker carrying the test itself.
            GALDAVIK_Responds rsp = dev._Drv.ExecCmdPara(Cmd, out logs, 10000);
            if (rsp.IfTerminator() && !string.IsNullOrEmpty(test.ResultMessage))
            {
                //LogFile schreiben
                dev.SendInfo(CAPOMessage.LogResultMessageNew);
                dev.SendInfo(CAPOMessage.LogResultMessage, test.ResultMessage);
                foreach (string s in logs)
                    dev.SendInfo(CAPOMessage.LogResultMessage, s);
                dev.SendInfo(CAPOMessage.LogResultMessageLast, test);
            }
            return rsp;
        }

        public override void ExecResp(GALDAVIK_Responds rsp)
        {
            // Codes 0x01 and 0x0d are accepted silently, and 0x03 and 0x07 each get their own
            // error message. Any other code reports the command together with the response name.
            switch (rsp.Code)
            {
                case 0x01:
                case 0x0d://ok mit einem number-feedback
                    break;
                case 0x03:
                    dev.SendInfo(DCMessage.ErrRange, Caption, " value out of Range");
                    break;
                case 0x07:
                    dev.SendInfo(DCMessage.ErrLogic, Caption);
                    break;
                default:
                    dev.SendInfo(DCMessage.ErrRespNotOk, Cmd, rsp.Name);
                    break;
            }
        }
        public override int GetHashCode()
        {
            return base.BaseGetHashCode();
        }
    }
}
