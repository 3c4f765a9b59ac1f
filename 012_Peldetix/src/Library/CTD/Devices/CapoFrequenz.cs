/*
 * Defines command objects for test frequency, measurement setup and gain mode. CapoTestFreq stores
 * a frequency in millihertz and derives from it a caption in hertz and the "tf,<mHz>" command. It
 * can parse text such as "50 Hz" and throws on any reply other than OK or terminator. MeasureSetup
 * and CapoGainMode provide fixed static instances, each pairing a caption, a Rel tag and a
 * command. The N and X gain subclasses let the two gain families be told apart by type.
 */
using System;

using Peldetix.Library.CE.Misc;
using Peldetix.Library.SerialDriver;

namespace Peldetix.Library.CTD.Devices
{
    public class CapoTestFreq : CapoCommand, ICaption
    {
        public int Freq_mHz;
        /// <summary>
        /// Unlike the other constructors, this one does not go through set. Cmd therefore stays
        /// null and only the given caption is used.
        /// </summary>
        public CapoTestFreq(int Freq_mHz, string Caption): base(Caption)
        {
            this.Freq_mHz = Freq_mHz;
        }

		public CapoTestFreq(int Freq_mHz): base(null)
		{
			set(Freq_mHz);
		}
		
		/// <summary>
		/// Example: 50000 mHz gives the caption "50 Hz" and the command "tf,50000".
		/// </summary>
		void set(int Freq_mHz)
		{
            this.Freq_mHz = Freq_mHz;
            Set(String.Format("{0:F0} Hz", Freq_mHz * 0.001f),String.Format("tf,{0:F0}",Freq_mHz));
		}
		
		/// <summary>
		/// Removes "Hz", trims the text and parses it with the current culture's number format. The
		/// hertz value is rounded to the nearest millihertz by adding 0.5 and truncating, so "60"
		/// gives 60000. Null or empty text gives 0, and text that cannot be parsed falls back to
		/// 50000 mHz.
		/// </summary>
		public CapoTestFreq(string FreqHz)
		{
			try 
			{
				if (String.IsNullOrEmpty(FreqHz)) set(0);
				else {
					float hz=Convert.ToSingle(FreqHz.Replace("Hz","").Trim());
					set((int)((hz*1000f)+0.5f));
				}
			} catch {
				set(50000);
			}
		}
		
		public float AsHertz
		{
			get
			{
				return Freq_mHz * 0.001f;
			}
		}

		//**	static helper functions
		public static CapoTestFreq Verify(System.Windows.Forms.ComboBox cbx)
		{
			// A frequency typed into the box instead of chosen from the list is parsed from its
			// text.
			CapoTestFreq ctf=cbx.SelectedItem as CapoTestFreq;
			if (ctf!=null) return ctf;
			return new CapoTestFreq(cbx.Text);
		}

        /// <summary>
        /// OK and terminator are accepted. Any other code runs the base hook, which does nothing,
        /// and then throws ExcWrongParameter.
        /// </summary>
        public override void ExecResp(GALDAVIK_Responds rsp)
        {
            switch (rsp.Code)
            {
                case GALDAVIK_Responds.GALDAVIK_Ok:
                case GALDAVIK_Responds.cGALDAVIK_Terminator:
                    return;
            }
            base.ExecResp(rsp);
            throw new Peldetix.Library.CTD.ExCept.ExcWrongParameter();
        }
        /// <summary>
        /// The hash is the frequency in millihertz.
        /// </summary>
        public override int GetHashCode()
        {
            return Freq_mHz;
        }
    };


    public class MeasureSetup : CapoCommand, ICaption
    {
        public string Rel;

        public MeasureSetup(string name, string Rel, string cmd): base(name, cmd) { this.Rel = Rel; }

        /// <summary>
        /// Each command is "gsrm" plus the involved letters, and TEST uses "gsrt".
        /// </summary>
        public static readonly MeasureSetup UST_A_ = new MeasureSetup("UST A  ", "[A]  ", "gsrma");
        public static readonly MeasureSetup UST__B = new MeasureSetup("UST B  ", "[B]  ", "gsrmb");
        public static readonly MeasureSetup UST_AB = new MeasureSetup("UST A+B", "[AB] ", "gsrmab");
        public static readonly MeasureSetup UST___ = new MeasureSetup("UST    ", "     ", "gsrm");
        public static readonly MeasureSetup GSTgAB = new MeasureSetup("GSTgA+B", "     ", "gsrmg");
        public static readonly MeasureSetup GSTg_B = new MeasureSetup("GSTg B ", "[AG] ", "gsrmag");
        public static readonly MeasureSetup GSTgA_ = new MeasureSetup("GSTg A ", "[BG] ", "gsrmbg");
        public static readonly MeasureSetup GST_AB = new MeasureSetup("GST A+B", "[ABG]", "gsrmabg");
        public static readonly MeasureSetup TEST   = new MeasureSetup("TEST   ", "     ", "gsrt");
        /// <summary>
        /// unkn has an empty command and is not part of All.
        /// </summary>
        public static readonly MeasureSetup unkn   = new MeasureSetup("?", "?", "");

        /// <summary>
        /// Holds eight setups, leaving out TEST and unkn; GSTgA_ comes before GSTg_B here.
        /// </summary>
        public static readonly MeasureSetup[] All = new MeasureSetup[] { UST_A_, UST__B, UST_AB, UST___, GSTgA_, GSTg_B, GST_AB, GSTgAB };
    }


    public class CapoGainMode: CapoCommand, ICaption
    {
        public string Rel;

        public CapoGainMode(string caption, string Rel, string cmd)
            : base(caption, cmd) { this.Rel = Rel; }

        /// <summary>
        /// This only passes the reply to the base hook, which does nothing, so gain replies are not
        /// checked.
        /// </summary>
        public override void ExecResp(GALDAVIK_Responds rsp)
        {
            base.ExecResp(rsp);
        }

        /// <summary>
        /// Fixed settings repeat the same number twice, while the auto entries use 0 and a top
        /// value (N: 0,2; X: 0,5). Gain_N01__ and both "?" entries do not appear in the AllGain
        /// lists.
        /// </summary>
        public static readonly CapoGainModeN Gain_Nauto = new CapoGainModeN("N auto ", "", "tgn,0,2");
        public static readonly CapoGainModeN Gain_N0___ = new CapoGainModeN("N0     ", "", "tgn,0,0");
        public static readonly CapoGainModeN Gain_N_1__ = new CapoGainModeN("N1     ", "", "tgn,1,1");
        public static readonly CapoGainModeN Gain_N__2_ = new CapoGainModeN("N2     ", "", "tgn,2,2");
        public static readonly CapoGainModeN Gain_N01__ = new CapoGainModeN("N01    ", "", "tgn,0,1");
        public static readonly CapoGainModeX Gain_Xauto = new CapoGainModeX("X auto ", "", "tgx,0,5");
        public static readonly CapoGainModeX Gain_X0___ = new CapoGainModeX("X0     ", "", "tgx,0,0");
        public static readonly CapoGainModeX Gain_X_1__ = new CapoGainModeX("X1     ", "", "tgx,1,1");
        public static readonly CapoGainModeX Gain_X__2_ = new CapoGainModeX("X2     ", "", "tgx,2,2");
        public static readonly CapoGainModeX Gain_X___3 = new CapoGainModeX("X3     ", "", "tgx,3,3");
        public static readonly CapoGainModeX Gain_X___4 = new CapoGainModeX("X4     ", "", "tgx,4,4");
        public static readonly CapoGainModeX Gain_X___5 = new CapoGainModeX("X5     ", "", "tgx,5,5");

        public static readonly CapoGainModeN Gain_Nunkn = new CapoGainModeN("?", "", "");
        public static readonly CapoGainModeX Gain_Xunkn = new CapoGainModeX("?", "", "");


        public static readonly CapoGainModeN[] AllGainN = new CapoGainModeN[]
        {
		    Gain_Nauto,
		    Gain_N0___,
		    Gain_N_1__,
		    Gain_N__2_
        };

        public static readonly CapoGainModeX[] AllGainX = new CapoGainModeX[]
        {
		    Gain_Xauto,
		    Gain_X0___,
		    Gain_X_1__,
		    Gain_X__2_,
		    Gain_X___3,
		    Gain_X___4,
		    Gain_X___5,
        };
    }

    /// <summary>
    /// Both subclasses add nothing beyond their type.
    /// </summary>
    public class CapoGainModeN : CapoGainMode
    {
        public CapoGainModeN(string caption, string Rel, string cmd) : base(caption, Rel, cmd)
        {
        }
    }

    public class CapoGainModeX : CapoGainMode
    {
        public CapoGainModeX(string caption, string Rel, string cmd): base(caption, Rel, cmd)
        {
        }
    }
}
