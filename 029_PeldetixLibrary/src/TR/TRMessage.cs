using System;
using System.Runtime.CompilerServices;

namespace Peldetix.Library.TR
{
  public class TRMessage
  {
    public delegate void delMessageHandler(Data message);
    /// <summary>
    /// Definition of all message categories, ie possible message streams
    /// based on hierarchalical order.
    /// 0 Data
    /// 1 Exception
    /// 2 Error
    /// 3 Warning
    /// 4 Info
    /// 5 Debug
    /// 6 All
    /// </summary>
    public enum eMessageCat : int
    {
      /// <summary>
      /// Messages from the TRMark III Hardware.
      /// </summary>
      Data = 0,

      /// <summary>
      /// Events, which can not be solved within the current program cycle.
      /// Thus an exception is generated. (e.g. Relais is welded)
      /// </summary>
      Exception = 1,

      /// <summary>
      /// An exception stops the execution of a TRMark III task,
      /// whereas an event can influence the outcome of the measurement.
      /// (e.g fault Ix or ZK, ADC, quarza and so on)
      /// </summary>
      Error = 2,

      /// <summary>
      /// A warning message written by the TRMark III software.
      /// (e.g 3P: Isolation or magnetization)
      /// </summary>
      Warning = 3,

      /// <summary>
      /// Information messages written by the TRMark III application.
      /// </summary>
      Info = 4,
      /// <summary>
      /// System diagnose e.g. low level ARM communication
      /// </summary>
      Debug = 5,
      /// <summary>
      /// Highest value; as ReportLevel it lets every category through.
      /// </summary>
      All = 6,

      // Namen der Firmware für dieselben Kategorien
      StateChange = Data,
      Failure = Exception,
      Abortion = Exception,
      Inhibit = Exception,
    }// end enum

    /// <summary>
    /// Stays null until the first handler is added, which SendMessage uses to skip all work.
    /// </summary>
    private delMessageHandler EventDownStream;

    /// <summary>
    /// Message system for the whole software.
    /// </summary>
    /// <param name="Err">An error code including the error text and the category</param>
    /// <param name="cat">Info,Debug,Warning,Error,Exception </param>
    /// <param name="state">State of the message, e.g off,on.</param>
    /// <param name="p">Additional parameters presented in the error text
    /// string format Error0,Error1: {0} bla {1} via TRMark III</param>
    public void SendMessage(ErrorCode Err, eMessageCat cat, Status state, params Object[] p)
    {
      // Without subscribers nothing is built or formatted, so messages sent before the first
      // subscription are lost.
      if (this.EventDownStream == null)
        return;

      //#Hierarchie filter
      if (cat <= this.ReportLevel)
      {
        Data mkiii_Err = new Data();

        mkiii_Err.Status = state;
        mkiii_Err.ErrorCode = Err;
        mkiii_Err.Kat = cat;
        mkiii_Err.Obj = p;

        // Only texts holding {0} or {1} go through string.Format; a text with only {2} or higher
        // gets the parameters appended instead. E.g. "Kennzahl,{0},{1}" with ("Dyn",5) gives
        // "Kennzahl,Dyn,5".
        if (Err.Text.Contains("{0}") || Err.Text.Contains("{1}"))
          mkiii_Err.Message = string.Format(Err.Text, p);
        else
        {
          string s = Err.Text;
          try
          {
            // Unformatted texts get each parameter appended after a comma, e.g. "Voltage" with
            // (230, 1) gives "Voltage,230,1". A null element throws on ToString and the catch
            // keeps whatever was appended before it.
            foreach (Object o in p)
              s += "," + o.ToString();
          }
          catch { }

          // Strips the leading comma left when the text is empty, e.g. "" with (7) gives ",7" and
          // then "7".
          mkiii_Err.Message = s.TrimStart(new char[1] { ',' });
        }


        this.EventDownStream(mkiii_Err);
      }
    }


    /// <summary>
    /// Codes built without a number are counted in the order these fields are declared.
    /// </summary>
    public static readonly ErrorCode Info = new ErrorCode(eMessageCat.Info, "");

    //#Debug
    public static readonly ErrorCode InfoSys = new ErrorCode(TRMessage.eMessageCat.Debug, "");

    //#Process
    public static readonly ErrorCode ErrSyntax = new ErrorCode(eMessageCat.Error, "Err Syntax");
    public static readonly ErrorCode ErrRespNotOk = new ErrorCode(eMessageCat.Error, "NotOk");
    public static readonly ErrorCode ErrCalib = new ErrorCode(eMessageCat.Error, "Calibration failed");
    public static readonly ErrorCode ErrADCQuarz = new ErrorCode(eMessageCat.Error, "ADC Quarz failed");
    /// <summary>
    /// Sent as an Error, not a Warning, so it passes a Warning report level filter and counts as an
    /// error.
    /// </summary>
    public static readonly ErrorCode WarnCalib = new ErrorCode(eMessageCat.Error, "Calib Warning");
    public static readonly ErrorCode WarnNoTestLeads = new ErrorCode(eMessageCat.Warning, "No Test Leads");
    public static readonly ErrorCode WarnNoSync = new ErrorCode(eMessageCat.Warning, "No Sync");

    public static readonly ErrorCode Debug = new ErrorCode(eMessageCat.Debug, "");
    public static readonly ErrorCode Warning = new ErrorCode(eMessageCat.Warning, "");
    public static readonly ErrorCode Error = new ErrorCode(eMessageCat.Error, "");
    public static readonly ErrorCode ErrNoCom = new ErrorCode(eMessageCat.Error, "No Com");
    public static readonly ErrorCode ErrH8Reset = new ErrorCode(eMessageCat.Error, "H8Reset");
    public static readonly ErrorCode ErrEmergencyPressed = new ErrorCode(eMessageCat.Error, "Emergency Pressed");



    //#Exception
    public static readonly ErrorCode Exception = new ErrorCode(100, eMessageCat.Exception, "");
    public static readonly ErrorCode ExcMk3NotReady = new ErrorCode(101, eMessageCat.Exception, "TR Mark III not ready");
    public static readonly ErrorCode ExcEmergencyPressed = new ErrorCode(102, eMessageCat.Exception, "Emergency Pressed");
    public static readonly ErrorCode ExcOvercurrent = new ErrorCode(103, eMessageCat.Exception, "Overcurrent");
    public static readonly ErrorCode ExcCommLost = new ErrorCode(104, eMessageCat.Exception, "Comm Lost");
    public static readonly ErrorCode ExcNoCalib = new ErrorCode(105, eMessageCat.Exception, "Calibration failed");
    public static readonly ErrorCode ExcCheckTrafoSetup = new ErrorCode(106, eMessageCat.Exception, "Check Trafo Setup");
    public static readonly ErrorCode ExcTrexNotFound = new ErrorCode(107, eMessageCat.Exception, "TRex not found !");
    public static readonly ErrorCode Exc3PExtVolt = new ErrorCode(108, eMessageCat.Exception, "3P:3P only with Voltage Ext");
    public static readonly ErrorCode ExcOpt250VNotFound = new ErrorCode(109, eMessageCat.Exception, "Option: 250V not installed !");
    /// <summary>
    /// Numbered with the exceptions but categorised as Error.
    /// </summary>
    public static readonly ErrorCode ErrOvervoltage = new ErrorCode(110, eMessageCat.Error, "Overvoltage");

    //#Data
    public static readonly ErrorCode DataKennzahl = new ErrorCode(1000, eMessageCat.Data, "Kennzahl,{0},{1}");
    public static readonly ErrorCode DataRelais = new ErrorCode(1001, eMessageCat.Data, "Relais,{0},{1}");
    public static readonly ErrorCode DataVoltage = new ErrorCode(1002, eMessageCat.Data, "Voltage");
    public static readonly ErrorCode DataTRex = new ErrorCode(1003, eMessageCat.Data, "TRex");
    public static readonly ErrorCode DataPhase = new ErrorCode(1004, eMessageCat.Data, "Phase");
    public static readonly ErrorCode DataTrafo = new ErrorCode(1005, TRMessage.eMessageCat.Data, "Trafo,{0}");
    public static readonly ErrorCode DataTapSwitch = new ErrorCode(1006, TRMessage.eMessageCat.Data, "Tap Switch");
    public static readonly ErrorCode SendHeaderInfo = new ErrorCode(1007, TRMessage.eMessageCat.Data, "MH");

    public static readonly ErrorCode Data250VOpt = new ErrorCode(1008, TRMessage.eMessageCat.Data, "Opt 250V");





    /// <summary>
    /// Definition of all error/messages relayed via the tr software is defined here.
    /// Event and exception hierarchy is used globally for message down stream.    
    /// </summary>
    public class ErrorCode
    {
      private static int Cnt = 0;
      public string Text;
      public int Code = 0;
      public eMessageCat Cat;

      /// <summary>
      /// Explicit codes are used for exceptions (100 and up) and data (1000 and up).
      /// </summary>
      public ErrorCode(int cd, eMessageCat cat, string txt)
      {
        this.Text = txt;
        this.Code = cd;
        this.Cat = cat;
      }

      /// <summary>
      /// Codes are handed out from a shared counter in static field initialisation order, starting
      /// at 0, so they shift whenever a field is added or moved above another. Cnt++ is not
      /// synchronised.
      /// </summary>
      public ErrorCode(eMessageCat cat, string txt)
      {
        this.Text = txt;
        this.Code = Cnt;
        this.Cat = cat;
        Cnt++;
      }
    }


    ///<summary>
    /// Message passed down stream to all subscribers:
    /// category, state, error code, formatted text and the additional parameters.
    /// </summary>
    public struct Data
    {
      public eMessageCat Kat;
      public Status Status;
      public ErrorCode ErrorCode;
      public string Message;
      public Object[] Obj;

      public override string ToString()
      {
        // Throws if ErrorCode or Message is null, which happens for a default-constructed Data.
        return string.Format("{0}|{1}|{2}", this.Kat.ToString(), this.ErrorCode.Text, this.Message.ToString());
      }
    }

    /// <summary>
    /// The filter passes every category up to and including this value, so All passes everything
    /// and Data is never filtered out.
    /// </summary>
    public eMessageCat ReportLevel = eMessageCat.All; // message level report
    /// <summary>
    /// Add and remove are synchronised on the instance, but SendMessage reads the delegate without
    /// that lock.
    /// </summary>
    public event delMessageHandler MessageHandler// call all 
    {
      [MethodImpl(MethodImplOptions.Synchronized)]
      add { EventDownStream += value; }

      [MethodImpl(MethodImplOptions.Synchronized)]
      remove { EventDownStream -= value; }
    }

    public TRMessage()
    {
      EventDownStream = null;
    }

    /// <summary>
    /// Any int is accepted; values outside the enum fall through to the default and come back as
    /// the number itself.
    /// </summary>
    public static string ToCatName(int e)
    {
      return ToCatName((eMessageCat)e);
    }

    public static string ToCatName(eMessageCat e)
    {
      switch (e)
      {
        case TRMessage.eMessageCat.Debug:
          return "Deb:";
        case TRMessage.eMessageCat.Error:
          // Unlike the other names this one carries no colon.
          return "Err";
        case TRMessage.eMessageCat.Warning:
          return "Wrn:";
        case TRMessage.eMessageCat.Exception:
          return "Exc:";
        case TRMessage.eMessageCat.Info:
          return "Inf:";
        case TRMessage.eMessageCat.Data:
          return "Dat:";
        default:
          return e.ToString();
      }
    }

  }
}
