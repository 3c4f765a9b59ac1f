/*
 * Holds secondary relay codes of three characters. They are grouped into rings so that Phase can
 * move a code to the matching code of another phase. Each ring-closing member takes its partners
 * as constructor arguments. Static initializers run in declaration order, so those partners must
 * be declared above it.
 */
namespace Peldetix.DataAdapter
{
    public class RelaisCodeX : RelaisCodeHX
    {
        /// <summary>
        /// Starts with Code, Value and Bez all equal to the given code, then replaces Value with
        /// the first two characters joined by a dash. For example, "311" gives "3-1".
        /// </summary>
        public RelaisCodeX(string Code)
            : base(Code, Code, Code)
        {
            string Value = "";
            Value += Code[0];
            Value += '-';
            Value += Code[1];
            this.Value = Value;
        }

        public RelaisCodeX(string Code, string Value, string Bez) : base(Code, Value, Bez) { }

        public RelaisCodeX(string Code, string Value, string Bez, RelaisCodeX Next)
            : base(Code, Value, Bez, Next)
        {
        }

        /// <summary>
        /// When self is true the code links to itself, so Phase returns it for 'B' and 'C' instead
        /// of null.
        /// </summary>
        public RelaisCodeX(string Code, string Value, string Bez, bool self)
            : base(Code, Value, Bez)
        {
            if (self)
                this._Next = this;
        }

        public RelaisCodeX(string Code, string Value, string Bez, RelaisCodeX Next, RelaisCodeX NextNext)
            : base(Code, Value, Bez, Next, NextNext)
        {
        }


        /// <summary>
        /// Casts the stored link to RelaisCodeX. This holds for the rings built below, whose
        /// members are all RelaisCodeX.
        /// </summary>
        public RelaisCodeX Next { get { return (RelaisCodeX)_Next; } }

        /// <summary>
        /// Returns the same node the base Phase reaches, typed as RelaisCodeX. Unlinked codes still
        /// give null for 'B' and 'C'.
        /// </summary>
        public RelaisCodeX Phase(char ph) { return (RelaisCodeX)base.Phase(ph); }

        /// <summary>
        /// The placeholder codes have empty Values and no Next, so relay text for them is empty and
        /// stepping them to another phase gives null.
        /// </summary>
        public static RelaisCodeX XProt = new RelaisCodeX("000", "", "Prot");
        public static RelaisCodeX XNull = new RelaisCodeX("###", "", "null");

        public static RelaisCodeX X1_X0 = new RelaisCodeX("100", "1-0", "X1_X0");
        public static RelaisCodeX X2_X0 = new RelaisCodeX("200", "2-0", "X2_X0");
        /// <summary>
        /// Closes the ring X3_X0 -&gt; X1_X0 -&gt; X2_X0 -&gt; X3_X0, the ring KZS_RC_YN_yn steps
        /// through.
        /// </summary>
        public static RelaisCodeX X3_X0 = new RelaisCodeX("300", "3-0", "X3_X0", X1_X0, X2_X0);

        public static RelaisCodeX X0_X1 = new RelaisCodeX("010", "0-1", "X0_X1");
        public static RelaisCodeX X0_X2 = new RelaisCodeX("020", "0-2", "X0_X2");
        public static RelaisCodeX X0_X3 = new RelaisCodeX("030", "0-3", "X0_X3", X0_X1, X0_X2);


        public static RelaisCodeX X1_X20 = new RelaisCodeX("122", "1-2", "X1_X20");
        public static RelaisCodeX X2_X30 = new RelaisCodeX("234", "2-3", "X2_X30");
        public static RelaisCodeX X3_X10 = new RelaisCodeX("311", "3-1", "X3_X10", X1_X20, X2_X30);

        public static RelaisCodeX X2_X10 = new RelaisCodeX("211", "2-1", "X2_X10");
        public static RelaisCodeX X3_X20 = new RelaisCodeX("322", "3-2", "X3_X20");
        /// <summary>
        /// X1_X30 closes the ring X1_X30 -&gt; X2_X10 -&gt; X3_X20 -&gt; X1_X30. This ring runs in
        /// the opposite direction to the X3_X10 ring above.
        /// </summary>
        public static RelaisCodeX X1_X30 = new RelaisCodeX("134", "1-3", "X1_X30", X2_X10, X3_X20);

        public static RelaisCodeX X1_X230 = new RelaisCodeX("126", "1-23", "X1_X230");
        public static RelaisCodeX X2_X310 = new RelaisCodeX("235", "2-31", "X2_X310");
        public static RelaisCodeX X3_X120 = new RelaisCodeX("313", "3-12", "X3_X120", X1_X230, X2_X310);

        public static RelaisCodeX X230_X1 = new RelaisCodeX("216", "23-1", "X230_X1");
        public static RelaisCodeX X310_X2 = new RelaisCodeX("325", "31-2", "X310_X2");
        /// <summary>
        /// Here Value lists the two joined terminals before the dash, for example "23-1", the
        /// reverse of the X1_X230 group above.
        /// </summary>
        public static RelaisCodeX X120_X3 = new RelaisCodeX("133", "12-3", "X120_X3", X230_X1, X310_X2);

        public static RelaisCodeX X1_X3Op = new RelaisCodeX("130", "1-3", "X1_X3_");
        public static RelaisCodeX X2_X1Op = new RelaisCodeX("210", "2-1", "X2_X1_");
        public static RelaisCodeX X3_X2Op = new RelaisCodeX("320", "3-2", "X3_X2_", X1_X3Op, X2_X1Op);
        public static RelaisCodeX X3_X1Op = new RelaisCodeX("310", "3-1", "X3_X1_");
        public static RelaisCodeX X1_X2Op = new RelaisCodeX("120", "1-2", "X1_X2_");
        /// <summary>
        /// Gives the ring X2_X3Op -&gt; X3_X1Op -&gt; X1_X2Op -&gt; X2_X3Op, so X1_X2Op.Phase('B')
        /// is X2_X3Op.
        /// </summary>
        public static RelaisCodeX X2_X3Op = new RelaisCodeX("230", "2-3", "X2_X3_", X3_X1Op, X1_X2Op);

        //TTs
        public static RelaisCodeX TT0_X1_X20 = new RelaisCodeX("122", "1-2", "X1_X20");
        /// <summary>
        /// Each TT pair forms a two-member ring, so two steps return to the starting code.
        /// </summary>
        public static RelaisCodeX TT0_X3_X10 = new RelaisCodeX("311", "3-1", "X3_X10", TT0_X1_X20);
        public static RelaisCodeX TT1_X1_X20 = new RelaisCodeX("122", "1-2", "X1_X20");
        public static RelaisCodeX TT1_X3_X120 = new RelaisCodeX("313", "3-12", "X3_X120", TT1_X1_X20);
        public static RelaisCodeX TT11_X1_X30 = new RelaisCodeX("134", "1-3", "X1_X30");
        public static RelaisCodeX TT11_X2_X310 = new RelaisCodeX("235", "2-31", "X2_X310", TT11_X1_X30);

        //fixing...
        public static RelaisCodeX X1_X0fix = new RelaisCodeX("100", "1-0", "X1_X0", true);
        public static RelaisCodeX X0_X1fix = new RelaisCodeX("010", "0-1", "X0_X1", true);

        public static RelaisCodeX X1_X2_sm = new RelaisCodeX("122", "1-2", "X1_X2");
        public static RelaisCodeX X2_X3_sm = new RelaisCodeX("234", "2-3", "X2_X3");
        /// <summary>
        /// Closes the ring X1_X3_sm -&gt; X1_X2_sm -&gt; X2_X3_sm -&gt; X1_X3_sm, using codes equal
        /// to X1_X20, X2_X30 and X1_X30 but held as separate objects.
        /// </summary>
        public static RelaisCodeX X1_X3_sm = new RelaisCodeX("134", "1-3", "X1_X3", X1_X2_sm, X2_X3_sm);

        public static RelaisCodeX X2_X1_sm = new RelaisCodeX("211", "2-1", "X2_X10");
        public static RelaisCodeX X3_X2_sm = new RelaisCodeX("322", "3-2", "X3_X20");
        public static RelaisCodeX X3_X1_sm = new RelaisCodeX("311", "3-1", "X3_X10", X2_X1_sm, X3_X2_sm);



    }

}
