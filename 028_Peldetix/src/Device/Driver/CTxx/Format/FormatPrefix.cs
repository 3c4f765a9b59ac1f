/*
 * Turns a float into fixed-width display text: a sign, digits with a decimal point and an SI
 * prefix letter, built in a 16-character buffer. FormatNumber picks the prefix with
 * Prefixes.FindPrefix. It scales the prefix-relative value with AdjustNumber until it reaches
 * FormatCmd.MinReso, and scales the real value by the same power of ten through MultPow10, so the
 * integer part counts the smallest displayed step. That count is rounded to steps of 1, 2 or 5 and
 * then written right to left. Values at or above the overload limit return the Ovld text instead.
 */
using System;

namespace Peldetix.Device.Driver.CTxx.Format
{
  /// <summary>
  /// Formatierung mit Prefix (0.01k) von Zahlen mit Prefix. Die Prefixes G M K und  u n
  /// Formatierung wie routinemässig ZMU4_5
  /// </summary>
  public class FormatPrefix
  {
    /// <summary>
    /// FindPrefix depends on the entries running from the largest factor to the smallest, which is
    /// the order GetArray builds them in.
    /// </summary>
    public class Prefixes
    {
      public enum PrefixType
      {
        NoPrefix,
        /// <summary>
        ///        
        ///0,001   0,900 m         0,000 900
        ///0,900          
        ///0,950          
        ///0,999 
        ///
        ///
        ///0,000 001   0,900 u         0,000 000.900        
        ///0,950          
        ///0,999 
        ///0.000 000 001   0,900 n         0,000 000 000.900
        ///0,950          
        ///0,999        
        /// 
        /// </summary>
        Prefix_0_900
      }


      public class Prefix
      {
        public char Bez;
        public sbyte Exp10;
        public float Faktor;
        public float Limit;
        public Prefix(char Bez, sbyte Exp10, float Fak, float Lim)
        {
          this.Bez = Bez;
          this.Exp10 = Exp10;
          Faktor = Fak;
          // Limit is stored already multiplied by the factor, so it compares directly with
          // unscaled values: 'k' with Lim 0.9 gets 900.
          Limit = Lim * Fak;
        }
        public override string ToString()
        {
          return Bez.ToString();
        }
      }

      public Prefix[] Tab;
      public PrefixType typ;


      public Prefixes(PrefixType pt)
      {
        typ = pt;
        switch (pt)
        {
          case PrefixType.NoPrefix:
            Tab = new Prefix[] 
                {
                  new Prefix(' ',0,1,0) 
                }; break;

          case PrefixType.Prefix_0_900:
            Tab = GetArray(0.9f);
            break;
        }
      }
      private Prefix[] GetArray(float Limit)
      {
        return new Prefix[]
          {
            new Prefix('G',9, 1e9f,Limit),
            new Prefix('M',6, 1e6f,Limit),
            new Prefix('k',3, 1000,Limit),
            new Prefix(' ',0, 1, Limit),
            new Prefix('m',-3, 0.001f,Limit),
            new Prefix('u',-6, 0.000001f,Limit),
            new Prefix('n',-9, 0.000000001f,Limit)
          };
      }

      /// <summary>
      /// Takes the first entry whose Limit the value exceeds: 950 gives 'k', 850 gives ' ' and 0.5
      /// gives 'm'. Values not above any limit, 0 included, fall to the last entry 'n'. NoPrefix
      /// always yields its single blank entry.
      /// </summary>
      public Prefix FindPrefix(float Val)
      {
        if (typ == PrefixType.NoPrefix)
          return Tab[0];
        foreach (var p in Tab)
          if (Val > p.Limit)
            return p;
        return Tab[Tab.Length - 1];
      }
    }



    public class FormatCmd
    {
      /// <summary>
      /// Kleinste auflösbare Wert.
      /// zB. der Wert 10 wird mit reso=e1 auf Digits.tens, reso=e2 auf digits.ones und reso=e5 auf digits hinter dem Komma formatiert.
      /// </summary>
      public float MinReso;
      public Reso reso;
      /// <summary>
      /// Das Pluszeichen kann unterdrückt werden, indem für PosSign ein Leerzeichen eingetragen wird
      /// </summary>
      public char PosSign;
      public Prefixes PrFix;
      public float ValMinFmt;
      public float ValOvldFmt;      
      public int MaxVal_1;
      public int MaxVal_2;
      public int MaxVal_5;

      public enum Reso { e1, e2, e5, Auto }

      public string Ovld;


      public FormatCmd(float _MinReso, Prefixes.PrefixType pretyp, Reso reso, string Ovld, char PosSign, char NegSign, float _ValMinFmt, float _ValOverload)
      {

        MinReso = _MinReso;
        this.reso = reso;
        this.Ovld = Ovld;
        this.PosSign = PosSign;
        PrFix = new Prefixes(pretyp);
        ValMinFmt = _ValMinFmt;
        ValOvldFmt = _ValOverload;
        // Auto resolution switches at these counts of the last digit: from steps of 1 to steps of
        // 2 at 2*MinReso, and to steps of 5 at 5*MinReso.
        MaxVal_1 = (int)MinReso;
        MaxVal_2 = MaxVal_1 * 2;
        MaxVal_5 = MaxVal_1 * 5;

      }





      static public readonly FormatCmd Format400_S = new FormatCmd(200, Prefixes.PrefixType.Prefix_0_900, Reso.Auto, " ++++  ", ' ', '-', 0, 1e9f);
      static public readonly FormatCmd Format1000_S = new FormatCmd(1000, Prefixes.PrefixType.Prefix_0_900, Reso.Auto, " ++++  ", ' ', '-', 0, 1e9f);
      static public readonly FormatCmd Format2000_S = new FormatCmd(2000, Prefixes.PrefixType.Prefix_0_900, Reso.Auto, " ++++  ", ' ', '-', 0, 1e9f);
      static public readonly FormatCmd Format4000_S = new FormatCmd(2000, Prefixes.PrefixType.Prefix_0_900, Reso.Auto, " ++++  ", ' ', '-', 0, 1e9f);
      static public readonly FormatCmd Format10000_S = new FormatCmd(10000, Prefixes.PrefixType.Prefix_0_900, Reso.Auto, " ++++  ", ' ', '-', 0, 1e9f);
      static public readonly FormatCmd Format20000_S = new FormatCmd(20000, Prefixes.PrefixType.Prefix_0_900, Reso.Auto, " ++++  ", ' ', '-', 0, 1e9f);
    }


    /// <summary>
    /// Powers of ten from 1e-9 to 1e9; the index is the exponent plus 9.
    /// </summary>
    static float[] ArrExp10Faktoren = new float[] 
    {
    0.000000001f,
    0.00000001f,
    0.0000001f,
    0.000001f,
    0.00001f,
    0.0001f,
    0.001f,
    0.01f,
    0.1f,
    1,
    10,
    100,
    1000,
    10000,
    100000,
    1000000,
    10000000,
    100000000,
    1000000000
    };
    /// <summary>
    /// Applies whole 1e9 factors until s fits the table: s = -12 multiplies by 1e-9, leaves s = -3
    /// and then uses 0.001.
    /// </summary>
    private static float MultPow10(float f, sbyte s)
    {
      while (s <= -9)
      {
        f = f * 0.000000001f;
        s +=9;
      }
      while (s >= 9)
      {
        f = f * 1e9f;
        s -= 9;
      }
      if (s >= -9 && s <= 9)
        return (f = f * ArrExp10Faktoren[s + 9]);
      return f;
    }
    
    
    /// <summary>
    /// Any magnitude of 10,000,000 or more reports 8, the most integer digits FormatNumber writes.
    /// </summary>
    public static sbyte NumDigits(long l)
    {
      l = Math.Abs(l);
      if (l < 10)
        return 1;
      if (l < 100)
        return 2;
      if (l < 1000)
        return 3;
      if (l < 10000)
        return 4;
      if (l < 100000)
        return 5;
      if (l < 1000000)
        return 6;
      if (l < 10000000)
        return 7;
      return 8;
    }


    /// <summary>
    /// Brings f into the range Max &lt;= f &lt; 10*Max and returns the net number of
    /// multiplications by ten: f = 1.5 with Max = 1000 gives 1500 and 3. f must be above zero, or
    /// the second loop never ends.
    /// </summary>
    public static sbyte AdjustNumber(ref float f, float Max)
    {
      sbyte exp10 =0;
      while (f > Max)
      {
        f = f * 0.1f;
        exp10--;
      }
      while (f < Max)
      {
        f *= 10;
        exp10++;
      }
      return exp10;
    }

    private static void ExtractLastDigit(ref char t, ref long z)
    {
      t = (char)((z % 10) + '0');
      z = z / 10;
    }

    /// <summary>
    /// Static, so it holds the prefix of the most recent call across all callers.
    /// </summary>
    private static Prefixes.Prefix _LastUnit;
    public static string FormatNumber(float Val, FormatCmd fmtinfo)
    {
      return FormatNumber(Val, fmtinfo, true, false, fmtinfo.ValMinFmt, fmtinfo.ValOvldFmt);
    }

    public static string FormatNumber(float Val, FormatCmd fmtinfo, float _ValMinFmt)
    {
      return FormatNumber(Val, fmtinfo, true, false, _ValMinFmt, fmtinfo.ValOvldFmt);
    }

    public static string FormatNumber(float Val,FormatCmd fmtinfo, bool SpacePrefix,bool TrimBegin, float _ValMinFmt,float _ValOvldFmt)
    {
      float f, Prefixf;
      sbyte Exp10;
      byte Decimal;
      char[] s = new char[16];
      f = Math.Abs(Val);
      // The test uses the magnitude, so large negative values also return the unsigned Ovld text.
      if (f >= _ValOvldFmt)
        return fmtinfo.Ovld;
      Prefixf = Math.Max(f, _ValMinFmt);            // fuer Dezimal/Exponent-berechnung der Anzeige bei kleinen Werten
      int p = s.Length - 1;
      for (int i = 0; i < s.Length; i++)
        s[i] = ' ';
      // The prefix and the decimal count come from Prefixf, which is raised to the minimum value,
      // while the digits come from the real value f.
      Prefixes.Prefix pr = fmtinfo.PrFix.FindPrefix(Prefixf);
      Prefixf /= pr.Faktor;
      Exp10 = Prefixf > 0 ? AdjustNumber(ref Prefixf, fmtinfo.MinReso) : (sbyte)0;
      // Example: 1.5 with Format1000_S gets prefix ' ' and Exp10 3, so f becomes 1500 and z 1500.
      f = MultPow10(f, (sbyte)(Exp10 - pr.Exp10));
      
      long z = (long)(Prefixf);

      FormatCmd.Reso eReso = fmtinfo.reso;
      long v;
      // With MinReso 1000, z below 2000 keeps steps of 1, z below 5000 uses steps of 2, and
      // anything higher uses steps of 5. For 6.0037, z is 6003, so e5 turns v 12007 into 6005.
      if(eReso== FormatCmd.Reso.Auto)
      {
        if (z >= fmtinfo.MaxVal_5)
          eReso = FormatCmd.Reso.e5;
        else if (z >= fmtinfo.MaxVal_2)
          eReso = FormatCmd.Reso.e2;
        else
          eReso = FormatCmd.Reso.e1;
      }
         v =(long)(f*2);  // *2: es wird hier die Zahl *2 genommen, damit später abgerundet werden kann +1/2)
      int stellen = NumDigits(v/2);

      switch(eReso)
      {
        case FormatCmd.Reso.e1: 
          v = (v + 1) / 2;  // hier 2x abrunden       
          stellen = NumDigits(v);
          break;
        case FormatCmd.Reso.e2: 
          v = (v + 2) /4*2; // hier 1x abrunden
          break;
        case FormatCmd.Reso.e5: 
          v = (v + 5) / 10 * 5;  //  nicht runden
          break;
      }

      Decimal = (byte)Exp10;
      // For e2 and e5, rounding can add a digit, as 9998 becomes 10000; one decimal is then
      // dropped to keep the width. e1 recounts stellen after rounding, so this never fires there.
      if (stellen < NumDigits(v))
      {
        Decimal--;
        v /= 10;
      }
      
      _LastUnit = pr;

      // Layout from the right: prefix letter, optional space, then a '0' slot that the first
      // decimal digit overwrites. With no decimals the '0' remains and the text ends in '.0'.
      s[p] = pr.Bez;
      if(SpacePrefix) s[--p]=' ';
      s[--p] = '0';  
      // Decimals beyond what the buffer can hold, next to '.', the integer digits and the sign,
      // are dropped.
      while (Decimal + 2 + Math.Max(1, NumDigits(v) - Decimal) > p)
      {
        Decimal--;
        v /= 10;
      }
      
      for(int i = Decimal;i>0;i--)  
      {
        if (i < Decimal) p--;
        ExtractLastDigit(ref s[p],ref v);
      }

      s[--p]= '.';
      // Writes at least one integer digit, so values below one show a leading 0, and at most eight
      // digits.
      for(int i=8;i>0;i--)
      {
        p--;
        ExtractLastDigit(ref s[p],ref v);        
        if(v==0) break;
      }
      s[--p] = Val < 0 ? '-' : fmtinfo.PosSign;
      // The 1.5 example ends as " 1.500  ": the sign slot holding PosSign, the digits, a space and
      // the blank prefix.
      string str = new string(s, p, s.Length - p);
      return TrimBegin?str.TrimStart():str;
      

    }


  }
}
