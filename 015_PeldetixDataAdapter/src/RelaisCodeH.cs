/*
 * Holds primary relay codes. Each four-character code marks terminals 1, 2, 3 and 0 by position.
 * The static members group related codes into rings of three or two, so that Phase can move a code
 * to the matching code of another phase. Ring-closing members receive their partners as arguments.
 * Static initializers run top to bottom, so the partners must be declared first.
 */
namespace Peldetix.DataAdapter
{
    public class RelaisCodeH : RelaisCodeHX
    {
        /// <summary>
        /// Builds Value from the code: '1' positions come before the dash and '0' positions after
        /// it, in terminal order 1, 2, 3, 0. For example, "10-0" gives "1-20". This is the same
        /// text MuxString produces for "R" plus this code. Bez is set to the same text.
        /// </summary>
        public RelaisCodeH(string Code)
        {
            this.Code = Code;
            string Value = "";
            if (Code[0] == '1') Value += '1';
            if (Code[1] == '1') Value += '2';
            if (Code[2] == '1') Value += '3';
            if (Code[3] == '1') Value += '0';
            Value += '-';
            if (Code[0] == '0') Value += '1';
            if (Code[1] == '0') Value += '2';
            if (Code[2] == '0') Value += '3';
            if (Code[3] == '0') Value += '0';
            this.Value = Value;
            this.Bez = Value;
        }
        public RelaisCodeH(string Code, string Value, string Bez) : base(Code, Value, Bez) { }
        public RelaisCodeH(string Code, string Value, string Bez, RelaisCodeH Next)
            : base(Code, Value, Bez, Next)
        {
        }

        /// <summary>
        /// Linking the code to itself keeps Phase from ever returning null for it.
        /// </summary>
        public RelaisCodeH(string Code, string Value, string Bez, bool self)
            : base(Code, Value, Bez)
        {
            if (self)
                this._Next = this;
        }

        public RelaisCodeH(string Code, string Value, string Bez, RelaisCodeH Next, RelaisCodeH NextNext)
            : base(Code, Value, Bez, Next, NextNext)
        {
        }


        /// <summary>
        /// Casts the stored link to RelaisCodeH. The rings built below only link RelaisCodeH
        /// members to each other, so the cast holds for them.
        /// </summary>
        public RelaisCodeH Next { get { return (RelaisCodeH)_Next; } }

        /// <summary>
        /// Returns the same node the base Phase reaches, typed as RelaisCodeH, so 'B' and 'C' still
        /// give null on unlinked codes.
        /// </summary>
        public RelaisCodeH Phase(char ph) { return (RelaisCodeH)base.Phase(ph); }

        public static RelaisCodeH H1_H0 = new RelaisCodeH("1--0", "1-0", "H1-H0");
        public static RelaisCodeH H2_H0 = new RelaisCodeH("-1-0", "2-0", "H2-H0");
        /// <summary>
        /// Closes the ring H3_H0 -&gt; H1_H0 -&gt; H2_H0 -&gt; H3_H0, so H1_H0.Phase('B') is H2_H0
        /// and H1_H0.Phase('C') is H3_H0.
        /// </summary>
        public static RelaisCodeH H3_H0 = new RelaisCodeH("--10", "3-0", "H3-H0", H1_H0, H2_H0);
        public static RelaisCodeH H1_H2 = new RelaisCodeH("10--", "1-2", "H1_H2");
        public static RelaisCodeH H2_H3 = new RelaisCodeH("-10-", "2-3", "H2_H3");
        public static RelaisCodeH H3_H1 = new RelaisCodeH("0-1-", "3-1", "H3_H1", H1_H2, H2_H3);
        public static RelaisCodeH H1_H20 = new RelaisCodeH("10-0", "1-2", "H1_H20");
        public static RelaisCodeH H2_H30 = new RelaisCodeH("-100", "2-3", "H2_H30");
        public static RelaisCodeH H3_H10 = new RelaisCodeH("0-10", "3-1", "H3_H10", H1_H20, H2_H30);
        public static RelaisCodeH H1_H3 = new RelaisCodeH("1-0-", "1-3", "H1_H3");
        public static RelaisCodeH H2_H1 = new RelaisCodeH("01--", "2-1", "H2_H1");
        public static RelaisCodeH H3_H2 = new RelaisCodeH("-01-", "3-2", "H3_H2", H1_H3, H2_H1);
        public static RelaisCodeH H1_H30 = new RelaisCodeH("1-00", "1-30", "H1_H30");
        public static RelaisCodeH H2_H10 = new RelaisCodeH("01-0", "2-10", "H2_H10");
        public static RelaisCodeH H3_H20 = new RelaisCodeH("-010", "3-20", "H3_H20", H1_H30, H2_H10);
        public static RelaisCodeH H1_H23 = new RelaisCodeH("100-", "1-23", "H1_H23");
        public static RelaisCodeH H2_H31 = new RelaisCodeH("010-", "2-31", "H2_H31");
        public static RelaisCodeH H3_H12 = new RelaisCodeH("001-", "3-12", "H3_H12", H1_H23, H2_H31);

        public static RelaisCodeH H1_H230 = new RelaisCodeH("1000", "1-23", "H1_H230");
        public static RelaisCodeH H2_H310 = new RelaisCodeH("0100", "2-31", "H2_H310");
        public static RelaisCodeH H3_H120 = new RelaisCodeH("0010", "3-12", "H3_H120", H1_H230, H2_H310);
        /// <summary>
        /// H123_H0 and the entries after it, apart from the rings, have no Next, so Phase 'B' or
        /// 'C' on them returns null.
        /// </summary>
        public static RelaisCodeH H123_H0 = new RelaisCodeH("1110", "123-0", "H123_H0");
	
        public static RelaisCodeH H123_ = new RelaisCodeH("111-", "123", "H123_");
	
        /// <summary>
        /// These placeholder codes have empty Values, so clStandard turns them into empty relay
        /// text.
        /// </summary>
        public static RelaisCodeH HNull = new RelaisCodeH("####", "", "null");
        public static RelaisCodeH HProt = new RelaisCodeH("----", "", "Prot");

        public static RelaisCodeH TT0_H1_H2 = new RelaisCodeH("10--", "1-2", "H1_H2");
        /// <summary>
        /// Forms a two-member ring with TT0_H1_H2, so stepping twice returns to the starting code.
        /// </summary>
        public static RelaisCodeH TT0_H3_H12 = new RelaisCodeH("001-", "3-12", "H3_H12", TT0_H1_H2);
        public static RelaisCodeH TT1_H1_H23 = new RelaisCodeH("100-", "1-23", "H1_H23");
        public static RelaisCodeH TT1_H3_H2 = new RelaisCodeH("-01-", "3-2", "H3_H2", TT1_H1_H23);
        public static RelaisCodeH TT11_H1_H23 = new RelaisCodeH("100-", "1-23", "H1_H23");
        public static RelaisCodeH TT11_H2_H3 = new RelaisCodeH("-10-", "2-3", "H2_H3", TT11_H1_H23);

        //fixing...
        public static RelaisCodeH H1_H0fix = new RelaisCodeH("1--0", "1-0", "H1_H0", true);


    }

}
