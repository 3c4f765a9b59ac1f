/*
 * Reads and writes the setup of one WR50-UU module at bus address ModUUAdr, sending text commands
 * with WR50.SendCmd and reading each answer with WR50.RecData. Loading the form and the Ask button
 * query the module and fill the text boxes. Set writes the edited values, sends "Safe", then reads
 * everything back. The three gain boxes share one range check.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace WR50.config
{
    internal partial class FrmSetupUU : Form
    {
        /// <summary>
        /// Bus address passed by ref to every SendCmd call; the constructor and Load keep it within
        /// 64..67.
        /// </summary>
        public byte ModUUAdr;
        [DebuggerNonUserCode]
        public FrmSetupUU()
        {
            Load += Form2_Load;
            InitializeComponent();
        }

        public FrmSetupUU(byte Adr)
            : this()
        {
            // An out-of-range address such as 10 or 70 becomes 64.
            if (Adr < 64 | Adr > 67)
            {
                Adr = 64;
            }

            ModUUAdr = Adr;
        }

        private void Command1_Click(object eventSender, EventArgs eventArgs)
        {
            Close();
        }

        /// <summary>
        /// One request/response round trip: reply is filled by RecData, and its response code is
        /// returned. wait is set to true again because SendCmd takes it by ref.
        /// </summary>
        private WR50.GALDAVIK_Responds Exchange(string command, ref string reply)
        {
            bool wait = true;
            WR50.SendCmd(ref ModUUAdr, ref command, ref wait);
            wait = true;
            return WR50.RecData(ref reply, ref wait);
        }

        public void SetupGetUU()
        {
            string reply = "";

            // A box changes only when the reply ends with the terminator; otherwise it keeps its
            // previous text.
            if (Exchange("v1\r", ref reply) == WR50.GALDAVIK_Responds.GALDAVIK_Terminator)
            {
                txtVersion.Text = reply;
            }

            if (Exchange("t\r", ref reply) == WR50.GALDAVIK_Responds.GALDAVIK_Terminator)
            {
                txtRemark.Text = reply;
            }

            if (Exchange("ga\r", ref reply) == WR50.GALDAVIK_Responds.GALDAVIK_Terminator)
            {
                // Gain replies are comma-separated and only the first field is shown, e.g.
                // "0.12,x" shows "0.12".
                txtGainA.Text = Strings.Split(reply, ",", -1, CompareMethod.Binary)[0];
            }

            if (Exchange("gb\r", ref reply) == WR50.GALDAVIK_Responds.GALDAVIK_Terminator)
            {
                txtGainB.Text = Strings.Split(reply, ",", -1, CompareMethod.Binary)[0];
            }

            if (Exchange("gc\r", ref reply) == WR50.GALDAVIK_Responds.GALDAVIK_Terminator)
            {
                txtGainC.Text = Strings.Split(reply, ",", -1, CompareMethod.Binary)[0];
            }

            if (Exchange("vb\r", ref reply) == WR50.GALDAVIK_Responds.GALDAVIK_Terminator)
            {
                txtVersUU.Text = reply;
            }

            if (Exchange("vc\r", ref reply) == WR50.GALDAVIK_Responds.GALDAVIK_Terminator)
            {
                txtPCUb.Text = reply;
            }
        }

        public void SetupSetUU()
        {
            string reply = "";
            bool failed = false;

            // The remark write expects a terminated reply and puts that echo into the box, while
            // the other writes expect Ok.
            if (Exchange("T" + txtRemark.Text + "\r", ref reply) == WR50.GALDAVIK_Responds.GALDAVIK_Terminator)
            {
                txtRemark.Text = reply;
            }

            // Non-numeric gain A text is not sent and does not count as a failure.
            if (Information.IsNumeric(txtGainA.Text))
            {
                if (Exchange("GA" + txtGainA.Text + "\r", ref reply) != WR50.GALDAVIK_Responds.GALDAVIK_Ok)
                {
                    failed = true;
                }
            }

            if (Exchange("GB" + txtGainB.Text + "\r", ref reply) != WR50.GALDAVIK_Responds.GALDAVIK_Ok)
            {
                failed = true;
            }

            if (Exchange("GC" + txtGainC.Text + "\r", ref reply) != WR50.GALDAVIK_Responds.GALDAVIK_Ok)
            {
                failed = true;
            }

            if (Exchange("VB" + txtVersUU.Text + "\r", ref reply) != WR50.GALDAVIK_Responds.GALDAVIK_Ok)
            {
                failed = true;
            }

            if (Exchange("Safe\r", ref reply) != WR50.GALDAVIK_Responds.GALDAVIK_Ok)
            {
                failed = true;
            }

            // Any failed write gives a single beep and no message.
            if (failed)
            {
                Interaction.Beep();
            }
        }

        /// <summary>
        /// Reading back after writing shows the values the module actually holds.
        /// </summary>
        private void Command2_Click(object eventSender, EventArgs eventArgs) { SetupSetUU(); SetupGetUU(); }
        private void Command3_Click(object eventSender, EventArgs eventArgs) { SetupGetUU(); }
        /// <summary>
        /// Repeats the clamp because the parameterless constructor leaves the address at 0, which
        /// becomes 64.
        /// </summary>
        private void Form2_Load(object eventSender, EventArgs eventArgs) { if (ModUUAdr < 64 | ModUUAdr > 67) { ModUUAdr = 64; } SetupGetUU(); }
        /// <summary>
        /// Accepts numbers from -0.4 to 0.4; 0.5 or "abc" only shows a message and does not cancel.
        /// </summary>
        private void txtGainA_Validating(object sender, CancelEventArgs e) { var txtboChk = (TextBox)sender; if (Information.IsNumeric(txtboChk.Text) && System.Math.Abs(Conversions.ToDouble(txtboChk.Text)) <= 0.4d) { } else { Interaction.MsgBox("Numerical Values [ -0.4 .. + 0.4 ]", MsgBoxStyle.OkOnly, "Out of Range"); } }
    }
}
