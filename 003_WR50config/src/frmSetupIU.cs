/*
 * Reads the module's version, serial, remark, gain and type settings over WR50.SendCmd/RecData and
 * shows them in the form, then writes edits back. Loading the form and the "Ask" button call
 * SetupGetIU. The "Set" button calls SetupSetIU and then SetupGetIU, so the boxes show what the
 * unit stored rather than what was typed. Both methods send their commands to address 75 through a
 * local Query function that fills a shared answer string. DetectType also polls addresses 77 and
 * 76 to derive the version flags. The Tab array ties each shunt's value box, correction box, label
 * and command together, so both methods walk the gains the same way.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace WR50.config;
internal partial class FrmSetupIU
{
    /// <summary>
    /// Combo box item that pairs a display name with the type number sent to and read from the
    /// unit; ToString supplies the text the combo shows.
    /// </summary>
    public class sNString
    {
        public int N;

        public string Name;

        public sNString(string _name, int _n)
        {
            N = _n;
            Name = _name;
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// True only when both the number and the name match, with a case-sensitive name
        /// comparison; a null or non-sNString argument throws inside the try and yields false.
        /// </summary>
        public override bool Equals(object obj)
        {
            var result = false;
            try
            {
                var sn = (sNString)obj;
                result = sn.N == N & Operators.CompareString(sn.Name, Name, false) == 0;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
            return result;
        }
    }

    /// <summary>
    /// One row of the Gains tab. txtX is the read-only value, txtXc the editable correction, lbl
    /// shows the range through mask, and cd is the lower-case read command. When vis is false the
    /// row is hidden and skipped.
    /// </summary>
    public struct Gains
    {
        public TextBox txtX;

        public TextBox txtXc;

        public Label lbl;

        public string cd;

        public string mask;

        public bool vis;

        public Gains(TextBox txtVal, TextBox txtValc, Label _lbl, string cmd, string msk, bool visib)
        {
            txtX = txtVal;
            txtXc = txtValc;
            lbl = _lbl;
            cd = cmd;
            mask = msk;
            vis = visib;
        }
    }

    /// <summary>
    /// Built in the constructor. foreach yields struct copies, but the fields are control
    /// references, so writes to Text and Visible reach the real controls.
    /// </summary>
    private Gains[] Tab;

    private bool bNewWR50_2;

    private bool bNewWR50_12;

    private bool bNewWR100;

    private bool bNewWR14;

    private float VersionPCU;

    private float VersionLDU;

    private string VersionPCB;

    private float VersionIU;

    private bool bPCU207;

    [System.Diagnostics.DebuggerNonUserCode()]
    public FrmSetupIU()
    {
        // Load fires only when the form is shown, after the constructor has filled Tab and the
        // combo, so SetupGetIU can rely on both.
        Load += Form3_Load;
        InitializeComponent();
        // Gains tab: shunts A (ga) and B (gb) in the columns A1 and B1, C (gc) and D (gd) in A2 and
        // B2. The label shows the range the module gives as third field, e.g. "... 20.5A ...".
        Tab = new Gains[]
        {
            new Gains(txtShuntA1, txtShuntA1c, lblA1, "ga", "... {0} ...", true),
            new Gains(txtShuntA2, txtShuntA2c, lblA2, "gc", "... {0} ...", true),
            new Gains(txtShuntB1, txtShuntB1c, lblB1, "gb", "... {0} ...", true),
            new Gains(txtShuntB2, txtShuntB2c, lblB2, "gd", "... {0} ...", true)
        };
        // The type numbers the IU reports to "vt".
        cbxWRType.Items.Add(new sNString("WR14", 1));
        cbxWRType.Items.Add(new sNString("WR14R", 2));
        cbxWRType.Items.Add(new sNString("WR14RB", 3));
    }

    private void Command1_Click(object eventSender, EventArgs eventArgs)
    {
        Close();
    }

    /// <summary>
    /// Fills VersionPCB from address 75 without checking the response code, then parses versions
    /// from addresses 77 and 76 only when they answer with GALDAVIK_Terminator. A failed read keeps
    /// the previous float value.
    /// </summary>
    public void DetectType()
    {
        var answer = "";
        byte address = 75;
        var cmd = "vc\r";
        var logging = true;
        WR50.SendCmd(ref address, ref cmd, ref logging);
        logging = true;
        WR50.RecData(ref VersionPCB, ref logging);

        address = 77;
        cmd = "v1\r";
        logging = true;
        WR50.SendCmd(ref address, ref cmd, ref logging);
        logging = true;
        if (WR50.RecData(ref answer, ref logging) == WR50.GALDAVIK_Responds.GALDAVIK_Terminator)
        {
            // Only the second comma-separated field is parsed, with the module's decimal point.
            VersionPCU = Convert.ToSingle(answer.Split(',')[1], System.Globalization.CultureInfo.InvariantCulture);
        }

        address = 76;
        cmd = "v\r";
        logging = true;
        WR50.SendCmd(ref address, ref cmd, ref logging);
        logging = true;
        if (WR50.RecData(ref answer, ref logging) == WR50.GALDAVIK_Responds.GALDAVIK_Terminator)
        {
            VersionLDU = Convert.ToSingle(answer, System.Globalization.CultureInfo.InvariantCulture);
        }

        // Example: PCU 2.07 and LDU 3 make bPCU207, bNewWR50_12, bNewWR50_2 and bNewWR100 all
        // true. PCU 2.0 and LDU 2 make only bNewWR50_2 true, because the PCU comparisons are
        // strict.
        bPCU207 = VersionPCU >= 2.07f;
        bNewWR50_12 = VersionPCU > 2d & VersionLDU >= 2d;
        bNewWR50_2 = VersionPCU > 1d & VersionLDU >= 1d;
        bNewWR100 = bPCU207 & VersionLDU >= 3d;
        // A null or empty PCB string gives false, and the prefix test is case-sensitive.
        bNewWR14 = !string.IsNullOrEmpty(VersionPCB) && VersionPCB.StartsWith("WR14");
    }

    /// <summary>
    /// Each box is overwritten only when its query ends with GALDAVIK_Terminator. On any other
    /// response the box keeps its earlier text.
    /// </summary>
    public void SetupGetIU()
    {
        var answer = "";
        DetectType();

        // address and logging are reset before every call because SendCmd and RecData take them by
        // ref. answer is captured, so it always holds the latest reply.
        WR50.GALDAVIK_Responds Query(string cmd)
        {
            byte address = 75;
            var logging = true;
            WR50.SendCmd(ref address, ref cmd, ref logging);
            logging = true;
            return WR50.RecData(ref answer, ref logging);
        }

        if (Query("v1\r") == WR50.GALDAVIK_Responds.GALDAVIK_Terminator)
        {
            txtVersion.Text = answer;
        }
        if (Query("vb\r") == WR50.GALDAVIK_Responds.GALDAVIK_Terminator)
        {
            txtVersBoard.Text = answer;
        }
        if (Query("vn\r") == WR50.GALDAVIK_Responds.GALDAVIK_Terminator)
        {
            txtSN.Text = answer;
        }
        if (Query("vc\r") == WR50.GALDAVIK_Responds.GALDAVIK_Terminator)
        {
            txtPCU.Text = answer;
        }
        if (Query("vp\r") == WR50.GALDAVIK_Responds.GALDAVIK_Terminator)
        {
            txtPSVers.Text = answer;
        }
        if (Query("t\r") == WR50.GALDAVIK_Responds.GALDAVIK_Terminator)
        {
            txtPSRem.Text = answer;
        }
        // Short-circuit: gi is sent only while txtUofs27 is visible.
        if (txtUofs27.Visible && Query("gi\r") == WR50.GALDAVIK_Responds.GALDAVIK_Terminator)
        {
            txtUofs27.Text = answer;
        }

        foreach (var gain in Tab)
        {
            // A reply with fewer than two fields throws at parts[1] and is swallowed here, so one
            // bad row does not stop the rest.
            try
            {
                if (gain.vis)
                {
                    if (Query(gain.cd + "\r") == WR50.GALDAVIK_Responds.GALDAVIK_Terminator)
                    {
                        // Example: reply "0.01,1.5,20.5A" sets txtX to "1.500000", txtXc to
                        // "0.010000" and the label to "... 20.5A ...". A field that does not parse
                        // as a float stays as the raw text assigned just before.
                        var parts = answer.Split(',');
                        gain.txtX.Text = parts[1];
                        try
                        {
                            gain.txtX.Text = Convert.ToSingle(parts[1], System.Globalization.CultureInfo.InvariantCulture).ToString("F6", System.Globalization.CultureInfo.InvariantCulture);
                        }
                        catch (Exception ex)
                        {
                            ProjectData.SetProjectError(ex);
                            ProjectData.ClearProjectError();
                        }
                        gain.txtXc.Text = parts[0];
                        try
                        {
                            gain.txtXc.Text = Convert.ToSingle(parts[0], System.Globalization.CultureInfo.InvariantCulture).ToString("F6", System.Globalization.CultureInfo.InvariantCulture);
                        }
                        catch (Exception ex)
                        {
                            ProjectData.SetProjectError(ex);
                            ProjectData.ClearProjectError();
                        }
                        if (parts.Length > 2)
                        {
                            gain.lbl.Text = string.Format(gain.mask, parts[2]);
                        }
                        else
                        {
                            gain.lbl.Text = string.Format(gain.mask, string.Empty);
                        }
                        gain.txtX.Visible = true;
                        gain.txtXc.Visible = true;
                        gain.lbl.Visible = true;
                    }
                }
                else
                {
                    gain.txtX.Visible = false;
                    gain.txtXc.Visible = false;
                    gain.lbl.Visible = false;
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
        }

        if (Query("gt\r") == WR50.GALDAVIK_Responds.GALDAVIK_Terminator)
        {
            // Only the first comma-separated field is shown.
            txtTempCorr.Text = Strings.Split(answer, ",")[0];
        }
        if (Query("vt\r") == WR50.GALDAVIK_Responds.GALDAVIK_Terminator)
        {
            var type = Convert.ToInt32(answer);
            var index = -1;
            // Keeps the last item whose number matches. If no item matches, the raw reply is put
            // into the combo text and the selection is left unchanged.
            for (var i = 0; i <= cbxWRType.Items.Count - 1; i++)
            {
                var item = (sNString)cbxWRType.Items[i];
                if (item.N == type)
                {
                    index = i;
                }
            }
            if (index >= 0)
            {
                cbxWRType.SelectedIndex = index;
            }
            else
            {
                cbxWRType.Text = answer;
            }
        }
    }

    /// <summary>
    /// Sends the remark unconditionally. Every other field is sent only when its text is numeric.
    /// Failures set bError, which produces a single beep at the end instead of stopping the
    /// remaining writes.
    /// </summary>
    public void SetupSetIU()
    {
        var answer = "";
        var bError = false;

        WR50.GALDAVIK_Responds Query(string cmd)
        {
            byte address = 75;
            var logging = true;
            WR50.SendCmd(ref address, ref cmd, ref logging);
            logging = true;
            return WR50.RecData(ref answer, ref logging);
        }

        // The remark uses the upper-case T command. On GALDAVIK_Terminator the reply replaces the
        // box text.
        if (Query("T" + txtPSRem.Text + "\r") == WR50.GALDAVIK_Responds.GALDAVIK_Terminator)
        {
            txtPSRem.Text = answer;
        }

        foreach (var gain in Tab)
        {
            if (gain.vis && Versioned.IsNumeric(gain.txtXc.Text))
            {
                // Writes must answer GALDAVIK_Ok, while reads succeed on GALDAVIK_Terminator. The write
                // command is the read command in upper case followed by the value.
                if (Query(gain.cd.ToUpper() + gain.txtXc.Text + "\r") != WR50.GALDAVIK_Responds.GALDAVIK_Ok)
                {
                    bError = true;
                }
            }
        }

        if (Versioned.IsNumeric(txtTempCorr.Text) && Query("GT" + txtTempCorr.Text + "\r") != WR50.GALDAVIK_Responds.GALDAVIK_Ok)
        {
            bError = true;
        }
        if (Versioned.IsNumeric(txtVersBoard.Text) && Query("VB" + txtVersBoard.Text + "\r") != WR50.GALDAVIK_Responds.GALDAVIK_Ok)
        {
            bError = true;
        }
        if (Versioned.IsNumeric(txtSN.Text) && Query("VN" + txtSN.Text + "\r") != WR50.GALDAVIK_Responds.GALDAVIK_Ok)
        {
            bError = true;
        }
        if (Versioned.IsNumeric(txtPSVers.Text) && Query("VP" + txtPSVers.Text + "\r") != WR50.GALDAVIK_Responds.GALDAVIK_Ok)
        {
            bError = true;
        }

        // With no item selected (the unit reported an unknown type number) the type is not written.
        var type = (cbxWRType.SelectedItem as sNString)?.N;
        if (type != null && Query("VT" + type.ToString() + "\r") != WR50.GALDAVIK_Responds.GALDAVIK_Terminator)
        {
            bError = true;
        }

        // GI puts a space before the value. The reply is shown only on GALDAVIK_Terminator, and
        // failures here do not set bError.
        if (txtUofs27.Visible && Query("GI " + txtUofs27.Text + "\r") == WR50.GALDAVIK_Responds.GALDAVIK_Terminator)
        {
            txtUofs27.Text = answer;
        }

        // Sent after all other writes, even when some of them failed.
        if (Query("Safe\r") != WR50.GALDAVIK_Responds.GALDAVIK_Ok)
        {
            bError = true;
        }
        if (bError)
        {
            Interaction.Beep();
        }
    }

    /// <summary>
    /// Rereading after the write shows the values the unit actually holds.
    /// </summary>
    private void Command2_Click(object eventSender, EventArgs eventArgs)
    {
        SetupSetIU();
        SetupGetIU();
    }

    private void Command3_Click(object eventSender, EventArgs eventArgs)
    {
        SetupGetIU();
    }

    private void Form3_Load(object eventSender, EventArgs eventArgs)
    {
        SetupGetIU();
    }

    private void Text2_Validating(object eventSender, CancelEventArgs eventArgs)
    {
        var box = (TextBox)eventSender;
        if (!Versioned.IsNumeric(box.Text) || Math.Abs(Conversions.ToDouble(box.Text)) > 0.2)
        {
            Interaction.MsgBox("Nur Numerische Werte -0.2 .. + 0.2", MsgBoxStyle.OkOnly, null);
        }
    }

    private void Label2_ParentChanged(object sender, EventArgs e)
    {
    }
}
