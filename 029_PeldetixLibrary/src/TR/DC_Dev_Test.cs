/*
 * Holds the fixed list of single measurements for the device self-test. Each Testpoint carries a
 * code number Cd, a label, the two codes CodeH and CodeX, and acceptance windows for an H-side and
 * an X-side reading. GeneratorTable builds the list on every call and picks one nominal value from
 * its argument. isUhok and isUxok check a measured value against the windows the constructor
 * computed.
 */
namespace Peldetix.Library.TR
{
    #region Klasse für den Gerätetest
    public class DC_Dev_Test
    {
        #region Klasse für die Definition der Einzelmessung
        public class Testpoint
        {
            public int Cd;
            public string Bez, Code;
            public int CodeH, CodeX;
            public float
                Uhnom, Uhmin, Uhmax,
                Uxnom, Uxmin, Uxmax, Uxdev;
            public string Comment;
            public float Ratio;

            #region  Tabelle mit Relaisdefinitionen
            public static Testpoint[] Table;
            #endregion

            /// <summary>
            /// Each window is the nominal plus or minus the deviation, times 0.01, while Uhnom and
            /// Uxnom keep the raw integer. For example, Uhnom 81 and Uhdev 5 give Uhmin 0.76 and
            /// Uhmax 0.86. Uxnom −81 with Uxdev 5 gives Uxmin −0.86 and Uxmax −0.76, so a negative
            /// nominal still yields min below max.
            /// </summary>
            public Testpoint(int Cd, string Bez, int CodeH, int CodeX, int Uhnom, int Uhdev,
                int Uxnom, int Uxdev, string Comment)
            {
                this.Cd = Cd;
                this.Bez = Bez;
                this.CodeH = CodeH;
                this.CodeX = CodeX;
                this.Uhnom = Uhnom; this.Uhmin = (Uhnom - Uhdev) * 0.01F; this.Uhmax = (Uhnom + Uhdev) * 0.01F;
                this.Uxnom = Uxnom; this.Uxmin = (Uxnom - Uxdev) * 0.01F; this.Uxmax = (Uxnom + Uxdev) * 0.01F; this.Uxdev = Uxdev;
                this.Comment = Comment;
            }

            #region Wertanalyse
            /// <summary>
            /// Both bounds are exclusive, so a value exactly on Uhmin or Uhmax fails. NaN also
            /// fails, because every comparison with NaN is false.
            /// </summary>
            public bool isUhok(float f)
            {
                return (this.Uhmin < f && f < this.Uhmax);
            }
            public bool isUxok(float f)
            {
                return (this.Uxmin < f && f < this.Uxmax);
            }
            #endregion

            #region Tabelle der Einzelmessungen
            /// <summary>
            /// Returns a new array on each call: 35 entries with Cd running 10 to 44 in order.
            /// Entries 11 and 13 share the same codes and windows. Callers that change an entry do
            /// not affect later calls.
            /// </summary>
            public static Testpoint[] GeneratorTable(bool Relais310)
            {
                // Only Cd 14, 16 and 18 use relUx, each with deviation 10. With true the H window
                // is 0.34..0.54; with false it is 0.05..0.25.
                int relUx = (Relais310) ? 44 : 15;
                return new Testpoint[]{
	                //          Cd		Bez					CodeH,	CodeX,  Uhn  Δ  Uxn  Δ	Kommentar
	                new		Testpoint(10,"Reference      ",	21,		21,		100,  5, 100,  5,""),
                    // Das war bei 310V leider doch erforderlich !    
    	            new		Testpoint(11,"H1-H0  : X1-X0 ",	22,		23,	     81,  5,  81,  5,""),
    	            new		Testpoint(12,"H1-H0  : X0-X1 ",	22,		32,	     81,  5, -81,  5,""),
    	            new		Testpoint(13,"H1-H0  : X1-X0 ",	22,		23,	     81,  5,  81,  5,""),

    	            new		Testpoint(14,"H1-H0  : X2-X10",	22,		35,	relUx, 10,   0, 10,"Test X1toX0"),
    	            new		Testpoint(15,"H2-H0  : X2-X0 ",	23,		24,	     81,  5,  81,  5,""),
    	            new		Testpoint(16,"H2-H0  : X3-X20",	23,		36,	relUx, 10,   0, 10,"Test X2toX0"),
    	            new		Testpoint(17,"H3-H0  : X3-X0 ",	24,		25,	     81,  5,  81,  5,""),
    	            new		Testpoint(18,"H3-H0  : X1-X30",	24,		37,	relUx, 10,   0, 10,"Test X3toX0"),

    	            new		Testpoint(19,"H1-H230: X1-X0 ",	28,		23,	     81,  5,  81,  5,"U->H1"),
    	            new		Testpoint(20,"H1-H230: X0-X1 ",	28,		32,	     81,  5, -81,  5,"U->H1"),
    	            new		Testpoint(21,"H1-H230: X2-X0 ",	28,		24,	     81,  5,   0,  5,"U->H1"),
    	            new		Testpoint(22,"H1-H230: X3-X0 ",	28,		25,	     81,  5,   0,  5,"U->H1"),

    	            new		Testpoint(23,"H2-H130: X2-X0 ",	29,		24,	     81,  5,  81,  5,"U->H2"),
    	            new		Testpoint(24,"H2-H130: X0-X2 ",	29,		33,	     81,  5, -81,  5,"U->H2"),
    	            new		Testpoint(25,"H2-H130: X3-X0 ",	29,		25,	     81,  5,   0,	5,"U->H2"),
    	            new		Testpoint(26,"H2-H130: X1-X0 ",	29,		23,	     81,  5,   0,  5,"U->H2"),

    	            new		Testpoint(27,"H3-H120: X3-X0 ",	30,		25,	     81,  5,  81,  5,"U->H3"),
    	            new		Testpoint(28,"H3-H120: X0-X3 ",	30,		34,	     81,  5, -81,  5,"U->H3"),
    	            new		Testpoint(29,"H3-H120: X2-X0 ",	30,		24,	     81,  5,   0,  5,"U->H3"),
    	            new		Testpoint(30,"H3-H120: X1-X0 ",	30,		23,	     81,  5,   0,  5,"U->H3"),

    	            new		Testpoint(31,"H1-H0  : X1-X0 ",	22,		23,	     81,  5,  81,  5,""),
    	            new		Testpoint(32,"H1-H0  : X2-X0 ",	22,		24,	     81,  5,   0,  5,""),
    	            new		Testpoint(33,"H1-H0  : X3-X0 ",	22,		25,	     81,  5,   0,  5,""),
    	            new		Testpoint(34,"H1-H0  : X0-X1 ",	22,		32,	     81,  5, -81,  5,""),
    	            new		Testpoint(35,"H1-H0  : X0-X2 ",	22,		33,	     81,  5,   0,  5,""),
    	            new		Testpoint(36,"H1-H0  : X0-X3 ",	22,		34,	     81,  5,   0,  5,""),

    	            new		Testpoint(37,"H1-H2  : X1-X2 ",	35,		26,	     81,  5,  81,  5,""),
    	            new		Testpoint(38,"H1-H3  : X1-X3 ",	41,		29,	     81,  5,  81,  5,""),

    	            new		Testpoint(39,"H1-H230: X3-X20",	28,		36,	     81,  5,   0,  5,""),
    	            new		Testpoint(40,"H1-H230: X1-X20",	28,		26,	     81,  5,  81,  5,""),

    	            new		Testpoint(41,"H2-H130: X1-X30",	29,		37,	     81,  5,   0,	5,""),
    	            new		Testpoint(42,"H2-H130: X2-X30",	29,		27,	     81,  5,  81,  5,""),

    	            new		Testpoint(43,"H3-H120: X2-X10",	30,		35,	     81,  5,   0,  5,""),
    	            new		Testpoint(44,"H3-H120: X3-X10",	30,		28,	     81,  5,  81,  5,"")
		                };
            }
            #endregion
        }
        #endregion
    }
    #endregion
}
