/*
 * Wraps one module on a GALDAVIK serial bus and the helpers used to read and write its settings.
 * Drv carries every command. Init resets the module and then reads its version, and a version
 * above zero marks the module as present. NewCommand keeps a command text with a pending flag so
 * that a control loop sends it only after it changes. GainKorrNom reads and writes one gain or
 * shunt correction, QueryItem appends replies to a ListBox, and Parameter ties commands to TextBox
 * and ComboBox controls.
 */
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Windows.Forms;

namespace WR50.config
{
    [CLSCompliant(false)]
    public class ClModule
    {
        #region Attribute
        /// <summary>
        /// Module address used by commands that name the module explicitly, such as UnlockModul,
        /// and also the text that ToString returns.
        /// </summary>
        public global::Peldetix.Library.SerialDriver.GALDAVIK_Module Unit;
        /// <summary>
        /// Driver that sends all commands of this class. It must be set before Reset, Init or
        /// GetVersion is called.
        /// </summary>
        public global::Peldetix.Library.SerialDriver.GALDAVIK_SerialDriver Drv;
        /// <summary>
        /// Set only by Init, and only when the version reply gives a number above zero.
        /// </summary>
        public bool bModulePresent;
        public sVersion Version;
        /// <summary>
        /// Request flag that a derived Query reads and clears, so each request fills the list only
        /// once.
        /// </summary>
        public bool bMakeQuery;
        #endregion

        [CLSCompliant(false)]
        public ClModule()
        {
        }

        #region Functions

        public void Reset()
        {
            // The reply is discarded, so a module that does not answer still lets Init go on to
            // the version query.
            Drv.ExecCmd("#", out _);
        }

        public void Init()
        {
            // Cleared first so that a failed re-initialisation does not leave an earlier true
            // value behind.
            bModulePresent = false;
            Reset();
            Version = GetVersion();
            // An unanswered or unparseable "v1" leaves dblVersion at 0 through Clear, which counts
            // as module not found.
            if (Version.dblVersion > 0)
                bModulePresent = true;
        }

        public sVersion GetVersion()
        {
            string strResult;
            sVersion version = default;
            // Clear sets strVersion to "?", so a failed query returns a marked empty version and
            // not null fields.
            version.Clear();
            // Only a reply that ends with the terminator is parsed. Any other outcome returns the
            // cleared version.
            if (Drv.ExecCmd("v1", out strResult).IfTerminator())
            {
                version.Parse(strResult);
            }
            return version;
        }

        public void UnlockModul()
        {
            // Unlike Reset and GetVersion, this overload names Unit explicitly as the target.
            Drv.ExecCmd(Unit, "UnlockAll");
        }

        /// <summary>Instanzname</summary>
        /// <remarks>ToString überschrieben</remarks>
        public override string ToString()
        {
            return Unit.Name;
        }

        /// <summary>
        /// Sends the command only while NewSetting is set. Because p is passed by ref, clearing
        /// NewSetting reaches the caller's field, so later calls send nothing until Command is
        /// assigned again.
        /// </summary>
        public void SetCommandCond(ref NewCommand p)
        {
            if (p.NewSetting)
            {
                Drv.ExecCmd(p.Command);
                p.NewSetting = false;
            }
        }
        public void SetCommand(NewCommand p)
        {
            Drv.ExecCmd(p.Command);
            p.NewSetting = false;
        }

        public void Query(ListBox lst)
        {
        }
        #endregion

        #region Structur  sVersion
        /// <summary>
        /// Version data parsed from the "v1" reply. dblVersion is the value that decides whether
        /// the module is present.
        /// </summary>
        public struct sVersion
        {
            public string Type;
            public string strVersion;
            public string strDate;
            public double dblVersion;
            /// <summary>
            /// Expects "type,version[,date]" separated by commas, with the version read with the
            /// module's decimal point in any culture. Fewer than two fields, a null string or a
            /// non-numeric version all end in Clear, so dblVersion stays 0. strDate is written only
            /// when a third field exists.
            /// </summary>
            public void Parse(string v)
            {
                try
                {
                    // Stored before splitting, so the raw reply stays visible after a successful
                    // parse. The catch resets it to "?".
                    strVersion = v;
                    var fld = v.Split(',');
                    Type = fld[0];
                    // A reply without a comma throws an index exception here and lands in Clear.
                    dblVersion = Convert.ToDouble(fld[1], System.Globalization.CultureInfo.InvariantCulture);
                    if (fld.Length > 2)
                        strDate = fld[2];
                }
                catch (Exception)
                {
                    Clear();
                }
            }
            public void Clear()
            {
                strVersion = "?";
                Type = "";
                dblVersion = 0;
                strDate = "";

            }
        }
        #endregion

        #region Structur NewCommand
        /// <summary>
        /// Command text with a pending flag. Setting Command always raises NewSetting, even when
        /// the same text is written again.
        /// </summary>
        public struct NewCommand
        {
            public string cmd;
            public bool NewSetting;
            public string Command
            {
                get
                {
                    return cmd;
                }
                set
                {
                    cmd = value;
                    NewSetting = true;
                }
            }
        }
        #endregion

        #region  Classendefinition GainKorrNom
        /// <summary>
        /// One gain correction, named by a letter. dblKorrValue is the correction sent to the
        /// module, dblNomValue the nominal value, and used tells whether the last read succeeded.
        /// </summary>
        public class GainKorrNom
        {
            public double dblKorrValue;
            public double dblNomValue;
            public int pga;
            public char GainChar;
            public bool NewGain;
            public bool used;



            public GainKorrNom(char gain)
            {
                Clear();
                // Stored in lower case so that queries use "ga".."gd", while SetShunt converts it
                // to upper case for writing.
                GainChar = char.ToLower(gain);
            }

            /// <summary>
            /// Fills the fields in order from the reply parts. A missing part leaves its field at
            /// 0. If a part fails to parse, the fields read before it keep their values, but used
            /// stays false because the exception skips the assignment.
            /// </summary>
            public void Fill(string[] para)
            {
                Clear();
                try
                {
                    if (para.Length > 0)
                    {
                        dblKorrValue = Convert.ToDouble(para[0], System.Globalization.CultureInfo.InvariantCulture);
                    }
                    if (para.Length > 1)
                    {
                        dblNomValue = Convert.ToDouble(para[1], System.Globalization.CultureInfo.InvariantCulture);
                    }

                    if (para.Length > 2)
                    {
                        // Unlike the two doubles, this conversion is given no explicit culture.
                        pga = Convert.ToInt32(para[2]);
                    }
                    used = true;
                }
                catch (Exception)
                {
                }
            }
            /// <summary>
            /// Does not touch NewGain, so a pending write survives a failed query.
            /// </summary>
            public void Clear()
            {
                dblKorrValue = 0;
                dblNomValue = 0;
                pga = 0;
                used = false;
            }

            public void SetNewGain(double newVal)
            {
                dblKorrValue = newVal;
                NewGain = true;
            }
            /// <summary>
            /// Adds to the current correction. For example, 1.0 followed by SetNewGainAdd(0.02)
            /// gives 1.02, which is sent on the next SetShunt.
            /// </summary>
            public void SetNewGainAdd(double newVal)
            {
                dblKorrValue += newVal;
                NewGain = true;
            }

            public void QueryShunt(global::Peldetix.Library.SerialDriver.GALDAVIK_SerialDriver drv)
            {
                string[] res = new string[2];
                // Sends "g" plus the lower-case letter, for example "ga".
                if (drv.ExecCmdPara("g" + Conversions.ToString(GainChar), out res).IfTerminator())
                {
                    Fill(res);
                }
                else
                {
                    Clear();
                }
            }

            public void SetShunt(global::Peldetix.Library.SerialDriver.GALDAVIK_SerialDriver drv)
            {
                string res = string.Empty;
                // For GainChar 'a' and dblKorrValue 1.5 this sends "GA 1.50000000", with a decimal
                // point in any culture. NewGain is cleared only on an OK reply, so a failed write
                // is attempted again.
                if (drv.ExecCmd(string.Format(System.Globalization.CultureInfo.InvariantCulture, "G{0} {1:F8}", char.ToUpper(GainChar), dblKorrValue), out res).IfOk())
                {
                    NewGain = false;
                }
                // Reads the value back whatever the write result was, so the fields show what the
                // module now holds.
                QueryShunt(drv);
            }

        }
        #endregion

        #region  QueryItem

        /// <summary>Abfrage und Ausgabe in einer ListBox</summary>
        /// <remarks>Wird für das Query des Modules verwendet</remarks>
        public class QueryItem
        {
            ListBox lstbx;
            global::Peldetix.Library.SerialDriver.GALDAVIK_SerialDriver drv;
            global::Peldetix.Library.SerialDriver.GALDAVIK_Module md;
            public QueryItem(ListBox lb, global::Peldetix.Library.SerialDriver.GALDAVIK_SerialDriver drv, global::Peldetix.Library.SerialDriver.GALDAVIK_Module md)
            {
                lstbx = lb;
                this.drv = drv;
                this.md = md;
            }

            /// <summary>
            /// Appends "cmd: reply", with the key padded to at least four characters. For example
            /// "i" gives "i:  " and "v1" gives "v1: ". Without a terminator the response value is
            /// shown instead of the reply.
            /// </summary>
            public void g(string cmd)
            {
                string rec = "";
                global::Peldetix.Library.SerialDriver.GALDAVIK_Responds resp = drv.ExecCmd(md, cmd, out rec);
                if (resp.IfTerminator())
                {
                    lstbx.Items.Add((cmd + ":").PadRight(4) + rec);
                }
                else
                {
                    lstbx.Items.Add((cmd + ":").PadRight(4) + resp);
                }
            }

            /// <summary>
            /// Uses fmt as the complete prefix, and on failure appends nothing.
            /// </summary>
            public void g(string cmd, string fmt)
            {
                string rec = "";
                var resp = drv.ExecCmd(md, cmd, out rec);
                if (resp.IfTerminator())
                {
                    lstbx.Items.Add((fmt + rec));
                }
            }

            /// <summary>
            /// Same as the overload above, but the md parameter hides the stored module, so the
            /// command goes to the given module.
            /// </summary>
            public void g(global::Peldetix.Library.SerialDriver.GALDAVIK_Module md, string cmd, string fmt)
            {
                string rec = "";
                var resp = drv.ExecCmd(md, cmd, out rec);
                if (resp.IfTerminator())
                {
                    lstbx.Items.Add((fmt + rec));
                }
            }

        }
        #endregion

        #region Parameter-Klasse

        /// <summary>serielles Kommando an Text-Box anbinden</summary>
        /// <remarks>
        /// Lässt sich verwenden, damit der RS485Driver für das Interface
        /// bestimmt werden kann. 
        /// </remarks>
        public class Parameter
        {
            private global::Peldetix.Library.SerialDriver.GALDAVIK_SerialDriver drv;
            public Parameter(global::Peldetix.Library.SerialDriver.GALDAVIK_SerialDriver drv)
            {
                this.drv = drv;
            }
            /// <summary>
            /// The driver passed in is replaced by a new one on the same serial port that addresses
            /// md, so later commands go to that module.
            /// </summary>
            public Parameter(global::Peldetix.Library.SerialDriver.GALDAVIK_SerialDriver drv, global::Peldetix.Library.SerialDriver.GALDAVIK_Module md)
            {
                this.drv = drv;
                this.drv = new global::Peldetix.Library.SerialDriver.GALDAVIK_SerialDriver(drv.SerPort, md);
            }
            public void QueryToTextBox(string cmd, TextBox txb)
            {
                var rec = "";
                // Emptied first, so a failed query leaves a blank box and not an old value.
                txb.Text = "";
                if (drv.ExecCmd(cmd, out rec).IfTerminator())
                {
                    txb.Text = rec;
                }
            }
            public void QueryToComboBox(string cmd, ComboBox txb)
            {
                string rec = "";
                txb.Text = "";
                if (drv.ExecCmd(cmd, out rec).IfTerminator())
                {
                    txb.Text = rec;
                }
            }
            public void QueryToTextBox(string cmd, TextBox txb, int p)
            {
                string[] res = new string[1];
                txb.Text = "";
                // Checks the index against the number of reply fields, so a short reply leaves the
                // box empty instead of throwing.
                if (drv.ExecCmdPara(cmd, out res).IfTerminator() && res.Length > p)
                {
                    txb.Text = res[p];
                }
            }
            /// <summary>
            /// Sends cmd followed directly by the text, e.g. "X" and "5" become "X5". This happens
            /// only if the text is numeric; otherwise nothing is sent and cGALDAVIK_Error is
            /// returned.
            /// </summary>
            public global::Peldetix.Library.SerialDriver.GALDAVIK_Responds SetParameterNum(string cmd, TextBox txb)
            {
                var respond = global::Peldetix.Library.SerialDriver.GALDAVIK_Responds.cGALDAVIK_Error;
                if (Versioned.IsNumeric(txb.Text))
                {
                    respond = drv.ExecCmd(cmd + txb.Text);
                }
                return respond;
            }

            /// <summary>
            /// Unlike SetParameterNum, the text is sent unchecked and may be empty.
            /// </summary>
            public global::Peldetix.Library.SerialDriver.GALDAVIK_Responds SetParameter(string cmd, TextBox txb)
            {
                return drv.ExecCmd(cmd + txb.Text);
            }

        }
        #endregion

    }
}
