/*
 * Offers a fixed list of length-correction choices selected by index. Each item divides a measured
 * value by the length and multiplies it by its Factor, expressing the value per metre, per 100 m
 * or per km.
 */
namespace Peldetix.Library.CTD.LengthCorrection
{
    public class LengthCorrection
    {
        public enum eLenCorrTypes:int{
            None,
            F_m,
            F_100m,
            F_km
        };
        public class LenCorrItem{
            public readonly eLenCorrTypes Type;
            public readonly string Caption;
            public readonly double Factor;
            public string Unit;
            /// <summary>
            /// Only the None entry has an empty Unit, so it is the only inactive entry unless Unit
            /// is changed later.
            /// </summary>
            public bool isActive{
                get { return !string.IsNullOrEmpty(Unit); }
            }
            public LenCorrItem(string caption,string unit,eLenCorrTypes type, double Factor)
            {
                this.Caption = caption;
                this.Type = type;
                this.Factor = Factor;
                this.Unit = unit;
            }
            public override string ToString()
            {
                return Caption;
            }
            /// <summary>
            /// Example: 5e-9 with length 50 and factor 1000 gives 1e-7. A zero length yields
            /// infinity or NaN from double division.
            /// </summary>
            public double Correct(double Cx,double lengthdut)
            {
                return Cx/lengthdut*Factor;
            }
        }
        public static readonly LenCorrItem[] AllLenCorrs = new[]{
            new LenCorrItem("None","",eLenCorrTypes.None       ,1),
            new LenCorrItem("F/m" ,"/m" ,eLenCorrTypes.F_m     ,1),
            new LenCorrItem("F/100m" ,"/100m" ,eLenCorrTypes.F_100m     ,100),
            new LenCorrItem("F/km" ,"/km" ,eLenCorrTypes.F_km   ,1000)};

        /// <summary>
        /// Indexes outside the table fall back to entry 0, None.
        /// </summary>
        public static LenCorrItem GetLenCorrection(int Set)
        {
            if (Set<0 || Set>=AllLenCorrs.Length) 
                Set = 0;
            return AllLenCorrs[Set];
        }
    }
}
