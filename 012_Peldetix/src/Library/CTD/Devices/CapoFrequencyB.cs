/*
 * Represents a test frequency in millihertz as a device command: its Cmd text sets the frequency
 * and its Caption labels it, for example in a ComboBox. Instances are built from integer
 * millihertz, optionally with a percent tolerance and low/high bounds, or from free text through
 * the string constructor and Verify. The integer constructors chain to the three-argument one,
 * which sets the type and passes a formatted label to the inherited Set. ExecResp accepts response
 * codes 0x01 and 0x0D and turns any other code into ExcWrongParameter.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Peldetix.Library.SerialDriver;
using Peldetix.Library.CE.Misc;

namespace Peldetix.Library.CTD.Devices
{
    public class CapoFrequencyB : CapoCommand,ICaption
    {
        /// <summary>
        /// Fixed is an alias of Single, so the switch in the main constructor handles it as Single.
        /// </summary>
        public enum eFreqType { Single, Pair, Fixed = Single }
        public int Freq_mHz { get; private set; }
        public int FreqLow_mHz { get; private set; }
        public int FreqHigh_mHz { get; private set; }
        public int FreqDev_proz { get; private set; }
        public eFreqType FreqType { get; private set; }
        

        /// <summary>
        /// The given caption is kept in _caption, so Caption returns it instead of the computed
        /// text.
        /// </summary>
        public CapoFrequencyB(int Freq_mHz,string Caption)
            : this(Freq_mHz,0,eFreqType.Single)
        {
            Set(Caption);
            _caption = Caption;
        }

        /// <summary>
        /// Parses text in hertz without chaining to the main constructor, so FreqType stays Single
        /// and no label is passed to Set. For example, "50 Hz" becomes 50000, null or empty gives
        /// 0, and text that cannot be parsed falls back to 50000.
        /// </summary>
        public CapoFrequencyB(string FreqHz)
        {
            try
            {
                if (String.IsNullOrEmpty(FreqHz))
                {
                    set(0);
                }
                else
                {
                    // Convert.ToSingle uses the current culture, so the decimal separator must
                    // match it. Adding 0.5 before truncating rounds a positive value to the
                    // nearest millihertz.
                    float tmp = Convert.ToSingle(FreqHz.Replace("Hz", "").Trim());
                    set((int)(tmp * 1000F + 0.5F));
                }
            }
            catch
            {
                set(50000);
            }
        }
        /// <summary>
        /// Frequenz ohne Toleranz erzeugen
        /// </summary>
        /// <param name="Freq_mHz">frequenz in miliHz</param>
        public CapoFrequencyB(int Freq_mHz)
            : this(Freq_mHz,0,eFreqType.Single)
        { }

        /// <summary>
        /// Frequenz mit Toleranzangabe in Prozent erzeugen
        /// </summary>
        /// <param name="Freq_mHz">Frequenz in miliHz</param>
        /// <param name="freqDev_proz">Toleranz in Prozent</param>
        public CapoFrequencyB(int Freq_mHz,int freqDev_proz)
            : this(Freq_mHz,freqDev_proz,eFreqType.Pair)
        { }
        /// <summary>
        /// FreqLow_mHz and FreqHigh_mHz start at zero here. The label shows whole hertz: 50000 with
        /// Single gives "50Hz", and with Pair and a tolerance of 5 gives "50Hz ±5%".
        /// </summary>
        public CapoFrequencyB(int freq_mHz,int freqDev_proz,eFreqType freqType)
            : base("")
        {
            FreqType = freqType;
            string txt="";
            FreqLow_mHz = FreqHigh_mHz = 0;
            switch (FreqType)
            {
                case eFreqType.Single:
                    Freq_mHz=freq_mHz;
                    FreqDev_proz = 0;
                    txt = "{0:F0}Hz";
                    break;
                case eFreqType.Pair:
                    Freq_mHz=freq_mHz;
                    FreqDev_proz = freqDev_proz;
                    txt = "{0:F0}Hz ±{1:F0}%";
                    break;
            }
            Set(String.Format(txt, Freq_mHz * 0.001F, FreqDev_proz));
        }
        /// <summary>
        /// The bounds are assigned after the chained constructor has built its label, so they do
        /// not appear in it.
        /// </summary>
        public CapoFrequencyB(int Freq_mHz,int freqDev_proz,int freq_low,int freq_high)
            : this(Freq_mHz,freqDev_proz,eFreqType.Pair)
        {
            FreqLow_mHz = freq_low;
            FreqHigh_mHz = freq_high;
        }
        private string _caption;
        /// <summary>
        /// Without an explicit caption, the text is computed on each read from the current
        /// frequency. For example, 50000 gives "50 Hz" with a space, unlike the "50Hz" label.
        /// </summary>
        public override string Caption { get { return _caption ?? String.Format("{0:F0} Hz", Freq_mHz * 0.001f); } }
        private void set(int Freq_mHz) { this.Freq_mHz = Freq_mHz; }
        public override string Cmd
        {
            get
            {
                // Sends the value in millihertz, e.g. 50000 gives "OAcsSig,-1,50000".
                return String.Format("OAcsSig,-1,{0:F0}", Freq_mHz);
            }
        }
        public override void ExecResp(Peldetix.Library.SerialDriver.GALDAVIK_Responds rsp)
        {
            switch (rsp.Code)
            {
                case 0x01:                  // Ok responds
                case 0x0D:
                    break;
                default:
                    base.ExecResp(rsp);
                    // The base handling runs before the throw. If the base method throws itself,
                    // its exception propagates instead.
                    throw new ExCept.ExcWrongParameter();
            }
            return;
        }
        
        /// <summary>
        /// holt Frequenz aus Combobox, ob Index oda Textwert
        /// </summary>
        /// <param name="cbx">ComboBox, welche den Frequenzwert haelt</param>
        /// <returns>Daten als 50Hz-Beispiel in 50000 (50mHz)</returns>
        public static CapoFrequencyB Verify(ComboBox cbx)
        {
            // A selected item is returned as the same instance. Otherwise the typed text is parsed
            // as in the string constructor, including its 50 Hz fallback.
            CapoFrequencyB cf = cbx.SelectedItem as CapoFrequencyB;
            if (cf != null)
            {
                return cf;
            }
            else
            {
                return new CapoFrequencyB(cbx.Text);
            }
        }
        /// <summary>
        /// f is in hertz and is rounded like in the string constructor, e.g. 49.96 gives 49960. The
        /// label passed to Set is not rebuilt, but a computed Caption follows the new value.
        /// </summary>
        public void SetFreq(float f)
        {
            Freq_mHz = (int)((f * 1000) + 0.5);
        }

        public override string ToString()
        {
            return Caption;
        }
        /// <summary>
        /// The hash is the millihertz value itself, e.g. 50 Hz hashes to 50000.
        /// </summary>
        public override int GetHashCode()
        {
            return Freq_mHz;
        }
    }
}
