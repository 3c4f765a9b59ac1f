/*
 * Two table-driven number formatters. FormatRange chooses a FormatSet by a selector value,
 * normally the value itself. It passes the value to FormatPrefix.FormatNumber with that set's
 * command, minimum value and overload limit, plus the range's own SpacePrefix and TrimBegin flags.
 * FormatUnit chooses a FormatInfo by absolute value and optionally scales the value. It then
 * renders it with a composite format string in which {0} is the value and {1} to {3} are unit
 * texts.
 */
using System;
using Peldetix.Device.Driver.CTxx.Format;

namespace Peldetix.Device.Driver.CTxx.Format
{

  public class FormatRange
  {
    public FormatSet[] Tab; 
    public string Name;
    public float MaxVal;
    public bool SpacePrefix;
    public bool TrimBegin;

    public FormatRange(string _name, FormatSet[] _tab) : this(_name, _tab, true, false, float.MaxValue)
    {      
    }
    
    public FormatRange(string _name, FormatSet[] _tab,bool _SpacePrefix,bool _TrimBegin, float _maxVal)
    {
      Tab = _tab;
      Name = _name;
      SpacePrefix = _SpacePrefix;
      TrimBegin = _TrimBegin;
      MaxVal = _maxVal;
    }





    /// <summary>
    /// V_MinVal and V_MaxVal go to FormatNumber as the minimum value used for prefix choice and as
    /// the overload threshold.
    /// </summary>
    public class FormatSet
    {
      public FormatPrefix.FormatCmd Fmt;
      public float P_MaxValue;
      public float V_MinVal;
      public float V_MaxVal;    // Ausgabewert
      public float MinReso;
      public FormatSet(float _P_MaxVal, float _V_MinVal, float _V_MaxVal, FormatPrefix.FormatCmd _Fmt, float _MinReso)
      {
        Fmt = _Fmt;
        P_MaxValue = _P_MaxVal;
        V_MinVal = _V_MinVal;
        V_MaxVal = _V_MaxVal;
        MinReso = _MinReso;
      }
    }



    /// <summary>
    ///  Findet das passende Formatkommando mit Bereichsabgleich für <c>Val</c>
    ///   für Formatierungen, z.B. Ix, dadurch erscheint der FormatCmd abhängig von der Voreinstellung, z.B. 10mA, 100mA, 1A
    ///   die umrechnungen sind: Z1*Z2 = Z3
    /// </summary>
    public FormatSet FindSetPara( float para)
    {
      // Returns the first set whose P_MaxValue exceeds the magnitude of para, so ascending
      // P_MaxValue gives each set a band. Larger values and NaN get the last set, and an empty Tab
      // throws IndexOutOfRangeException.
      foreach (FormatSet p in Tab)
        if (Math.Abs(para) < p.P_MaxValue)
          return p;
      return Tab[Tab.Length - 1];
    }



    /// <summary>
    /// Uses the value itself as selector; the two-argument form lets another quantity, such as a
    /// range setting, choose the set.
    /// </summary>
    public string Format(float f)
    {
      return Format(f, f);
    }
    public string Format(float f, float para)
    {
      FormatSet FmtSet = FindSetPara(para);
      return FormatPrefix.FormatNumber(f, FmtSet.Fmt, SpacePrefix, TrimBegin, FmtSet.V_MinVal, FmtSet.V_MaxVal);
    }

    public override string ToString()
    {
      return Name;
    }

  }



/// <summary>
///  formatiert float in
/// </summary>
public class FormatUnit
{
  public string Unit1;
  public string Unit2;
  public string Unit3;
  public string Name;

  public float ValMax;
  public class FormatInfo
  {
    public float UpLim;
    public string FmtPos;  
    public string FmtNeg;  
    public float Fak1e3;

    public FormatInfo(float UpLim, string Fmt) : this(UpLim,Fmt,Fmt,1)
    {      
    }
    public FormatInfo(float UpLim, string Fmt,float Fak1e3) : this(UpLim,Fmt,Fmt,Fak1e3)
    {      
    }    

    public FormatInfo(float UpLim, string FmtPos,string FmtNeg, float Fak1e3)
    {
      this.FmtPos = FmtPos;
      this.FmtNeg = FmtNeg;      
      this.UpLim = UpLim;
      this.Fak1e3 = Fak1e3;
    }

  }
  public FormatInfo[] FmtInf;

  public FormatUnit(string typ,FormatInfo[] fi) : this(typ,fi,"","","",float.MaxValue)
  {
    
  }
  public FormatUnit(string typ, FormatInfo[] fi,float MaxVal) : this(typ, fi, "", "", "", MaxVal)
  {

  }

  public FormatUnit(string typ,FormatInfo[] fi,string Unit) : this(typ,fi,Unit,Unit,Unit,float.MaxValue)
  {
    
  }

  public FormatUnit(string typ, FormatInfo[] fi, string Unit,string Unit2,string Unit3, float ValMax)
  {    
    Name = typ;
    FmtInf = fi;
    Unit1 = Unit;
    this.Unit2 = Unit2;
    this.Unit3 = Unit3;
    this.ValMax = ValMax;
  }

  public string Format(float f,bool ShowUnit)
  {
    if(ShowUnit)
      return FormatValUnit(f);
    return Format(f);
  }

  public string Format(float f)
  {
    return FormatValUnit(f,"","","");
  }

  public string FormatValUnit(float f)
  {
    return FormatValUnit(f, Unit1, Unit2, Unit3);
  }
  public string FormatValUnit(float f, string Unit1, string Unit2, string Unit3)
  {
    float AbsVal = Math.Abs(f);
    // Defaults to the last entry, which is used unscaled when the magnitude is at least ValMax or
    // is NaN. Below ValMax, a magnitude above every UpLim also gets the last entry, scaled by its
    // factor. An empty FmtInf throws IndexOutOfRangeException.
    FormatInfo FrmInf = FmtInf[FmtInf.Length-1];      
    if(AbsVal < ValMax)
    {
      foreach(FormatInfo FInf in FmtInf)
      {
        if(AbsVal < FInf.UpLim)
        {
          FrmInf = FInf;
          break;
        }
      }
      if(FrmInf.Fak1e3 != 1)
        f *= FrmInf.Fak1e3;
    }
    // FmtNeg is chosen only for values negative after scaling. Format(f) passes empty unit texts,
    // so the same patterns print without units.
    return string.Format(f<0?FrmInf.FmtNeg:FrmInf.FmtPos,f,Unit1,Unit2,Unit3);
  }
} // end class FormatUnit
}
