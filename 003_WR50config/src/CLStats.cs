 /*******************************************************************************
 * ClStats - Minor statisticalfunctions 
 * 
 *******************************************************************************/
using System;
using Microsoft.VisualBasic;

namespace WR50.config {
/// <summary>
/// Ring buffer of up to Size recent values, with mean, standard deviation and min/max.
/// </summary>
public class ClStats {
    #region " Def "
    private const short DataSize = 10000;
    /// <summary>
    /// 10001 slots: indices 0..Size are used and the write pointer wraps modulo Size + 1.
    /// </summary>
    private double[] Data = new double[DataSize + 1];
    private short Size;
    public double Average;
    private double Sum;
    private double Sum2;
    public double StdDev;
    public short Cnt;
    public short Ptr;
    public enum eMinMaxTypes
    {
        eMin,
        eMax,
        eMinMax
    }
    #endregion

    #region " Public "
	public string Name;

	public ClStats()
	{
		Class_Initialize_Renamed();
	}

	public short SetSize {
		set {
			// Clamped to 2..10000; for example 0 becomes 2 and 20000 becomes 10000. Data already
			// stored is kept.
			if (value < 10000) {
				Size = value;
			} else {
				Size = 10000;
			}
			if (value < 2) {
				Size = 2;
			}
		}
	}
	public short GetSize {
		get {
			var result = Size;
			return result;
		}
	}

	public void ClrData()
	{
		short i;
		for ( i = 0; i <= Size; i += 1)
        {
            Data[i] = 0;
        }
		Cnt = 0;
		Ptr = 0;
	}
	public void Class_Initialize_Renamed()
	{
        Size = 10000;
    }


	/// <summary>
	/// Fügt der Funktion neue Daten hinzu und belegt die nächste Zelle im Array 
	/// Data().
	/// </summary>
	/// <param name="d">
	/// Die neuen Daten.
	/// </param>
	/// <remarks>
	/// </remarks>
	public void NewData(ref double d)
	{
		Cnt += 1;
		// Cnt stops at Size, one less than the number of ring slots.
		if (Cnt >= Size) Cnt = Size;
		Data[Ptr] = d;
        Ptr = (short)((Ptr + 1) % (Size +1));
	}

	/// <summary>
	/// Berechnet statistische Werte (Mittelwert und Standardabweichung der Datenfolge).
	/// </summary>
	/// <remarks>
	/// </remarks>
	public void Calc()
	{
		short i;
		Sum = 0;
		Sum2 = 0;
		// Sums the first Cnt slots in array order, not in ring order.
		for ( i = 0; i <= Cnt - 1; i += 1)
		{
			Sum = Sum + Data[i];
			Sum2 = Sum2 + Math.Pow(Data[i], 2);
		}
		if (Cnt > 0) {
			Average = Sum / Cnt;
		} else {
			Average = 0;
		}
		
		if (Cnt > 1) {
			// Population variance (divides by Cnt). For 1, 2, 3: (14 - 36/3)/3 = 0.667, sd 0.816.
			// Small negative results from rounding become 0.
			StdDev = 1.0 / Cnt * (Sum2 - Math.Pow(Sum, 2) / Cnt);
		    if (StdDev > 0) {
		        StdDev = Math.Sqrt(StdDev);
		    } else {
		        StdDev = 0;
		    }
		} else {
			StdDev = 0;
		}
	}




	/// <summary>
	/// Findet das Maximum der Messdatenfolge.
	/// </summary>
	/// <remarks>
	/// </remarks>
	public double FindMinMax(ref ClStats.eMinMaxTypes t)
	{
		double result;
		double Max;
		short i;
		double Min;
		// With no data, Min, Max and the range are all 0.
		if (Cnt > 0) {
			Min = Data[0];
			Max = Data[0];
		} else {
			Min = 0;
			Max = 0;
		}
		if (Cnt > 1) {

			for ( i = 1; i <= Cnt - 1; i += 1) {
				if (Max < Data[i]) Max = Data[i];
				if (Min > Data[i]) Min = Data[i];
			}
		}
		switch (t) {
			case eMinMaxTypes.eMax:
				result = Max;
				break;
			case eMinMaxTypes.eMin:
				result = Min;
				break;
			case eMinMaxTypes.eMinMax:
				result = Max - Min;
				break;
			default:
				result = 0;
				break;
		}
		return result;
	}

	/// <summary>
	/// Gibt den Messdatenwert n (n-te Wert vom letzten in diese Funktion geschrieben Wert gezählt) zurück.
	/// </summary>
	/// <param name="n">
	/// </param>
	/// <returns>
	/// </returns>
	/// <remarks>
	/// </remarks>
	public double GetDataValue(ref short n)
	{
		double result;
        // n = 0 is the newest value and n = 1 the one before it. For example Size 10, Ptr 3, n 0
        // gives (13 % 11) = slot 2. A clamped n is written back to the caller through ref.
        if (n > Cnt) n = Cnt;
        short p = (short)((Size + Ptr - n) % (Size + 1));
        result = Data[p];
		return result;
	}
	#endregion

}
}
