/*
 * Groups a test with an optional frequency and test current. Also defines the test-current
 * command, which holds a float Itest_lsb that is sent as "tut,<value>" and shown as "<value> Lsb".
 * That value comes from a number, from typed text, or from a ComboBox selection through Verify.
 */
using System;
using Peldetix.Library.CE.Misc;
using Peldetix.Library.SerialDriver;
using System.Windows.Forms;

namespace Peldetix.Library.CTD.Devices
{
    public class TestParameter
    {
        public ParaTest Test;
        public CapoFrequency Freq;
        public CapoTestCurrent Itest;
        public TestParameter(ParaTest test, CapoFrequency freq,CapoTestCurrent Itest)
        {
            Test = test;
            Freq = freq;
            this.Itest = Itest;
        }
        /// <summary>
        /// Frequency and test current are left null.
        /// </summary>
        public TestParameter(ParaTest test)
        {
            Test = test;
            Freq = null;
            Itest = null;
        }
    }

    public class CapoTestCurrent:CapoCommand,ICaption
    {
        public float Itest_lsb;
        public CapoTestCurrent(float Itest_lsb,string Caption):base(Caption){
            this.Itest_lsb = Itest_lsb;
        }
        public CapoTestCurrent(float Itest_lsb)
        {set(Itest_lsb);}
        public override string Cmd
        {
            // The float is formatted with the current culture, so 12 gives "tut,12".
            get { return string.Format("tut,{0}",Itest_lsb); }
        }

        public override string Caption
        {
            get
            {
                return string.Format("{0:F0} Lsb", Itest_lsb);
            }
        }
        void set(float Itest_lsb)
        {
            this.Itest_lsb = Itest_lsb;
        }
        /// <summary>
        /// Accepts text such as "12 Lsb": lower-casing and removing "lsb" leaves "12 ", which
        /// Convert.ToSingle reads as 12. Text that fails to parse leaves the value at its default
        /// of 0.
        /// </summary>
        public CapoTestCurrent(string Itest_lsb)
        {
            try
            {
                if (string.IsNullOrEmpty(Itest_lsb))
                    set(0.0f);
                else
                {
                    var lsb = Convert.ToSingle(Itest_lsb.ToLower().Replace("lsb", ""));
                    set(lsb);
                }
            }catch{}
        }
        /// <summary>
        /// A selected CapoTestCurrent item is returned as is; otherwise the combo box text is
        /// parsed into a new instance.
        /// </summary>
        static public CapoTestCurrent Verify(ComboBox cbx)
        {
            var cmd = cbx.SelectedItem as CapoTestCurrent;
            return cmd ?? new CapoTestCurrent(cbx.Text);
        }
        public override void ExecResp(GALDAVIK_Responds rsp)
        {base.ExecResp(rsp);}
        /// <summary>
        /// Commands with equal Itest_lsb get equal hash codes.
        /// </summary>
        public override int GetHashCode()
        {
            return Itest_lsb.GetHashCode();
        }
        /// <summary>
        /// Shared zero-current instance.
        /// </summary>
        public static readonly CapoTestCurrent Itest0 = new CapoTestCurrent(0);
    }
}
