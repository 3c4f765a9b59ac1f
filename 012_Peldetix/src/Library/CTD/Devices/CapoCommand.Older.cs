/*
 * Declares the base class for device commands, which holds a display caption, a command string and
 * an overridable hook for handling the device's reply. It also declares an enum of measurement
 * configuration names.
 */
using Peldetix.Library.CE.Converter;
using Peldetix.Library.CE.Misc;
using Peldetix.Library.SerialDriver;

namespace Peldetix.Library.CTD.Devices
{
    public enum CapoFunction
    {
        UST_A_,
        UST__B,
        UST_AB,
        UST___,
        GSTgAB,
        GSTg_B,
        GSTgA_,
        GST_AB,
        TEST,
    };

    public class CapoCommand: ICaption
    {
        public CapoCommand() { }

        public CapoCommand(string caption)
        {
            Caption = caption;
            Cmd = null;
        }

        public CapoCommand(string caption, string cmd)
        {
            Caption = caption;
            Cmd = cmd;
        }

        protected void Set(string caption, string cmd)
        {
            Caption = caption;
            Cmd = cmd;
        }

        public string Caption { get; set; }
        /// <summary>
        /// Cmd is virtual so that a subclass can build the string itself, as CapoTPFilter does.
        /// ExecResp does nothing here, so replies go unchecked unless a subclass overrides it.
        /// </summary>
        public virtual string Cmd { get; set; }
        public virtual void ExecResp(GALDAVIK_Responds rsp) { }

    }
}
