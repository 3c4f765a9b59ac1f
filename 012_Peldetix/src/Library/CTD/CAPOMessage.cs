/*
 * Declares the fixed set of ErrorCode values that CAPO device control raises through the DCMessage
 * path, each pairing a category (Exception, Error, Warning, Info or Data) with a text. Receivers
 * compare an incoming message's ErrorCode against these shared static instances, as FanControl
 * does with DataOOCResults before casting the message payload to an object array. The class adds
 * no behaviour of its own and only groups the codes.
 */
using System;
using Peldetix.Library.CE.DeviceControl;

namespace Peldetix.Library.CTD
 {
 public class CAPOMessage : DCMessage
  {
  /// <summary>
  /// Only some codes pass an explicit number to the ErrorCode constructor (101 here, and 1001,
  /// 1007, 1011, 1200, 1201 and 1220 below); the rest use the overload without one.
  /// </summary>
  public static readonly ErrorCode ExcCAPONotReady = new ErrorCode(101, eMessageCat.Exception, "CAPO not ready");

  public static readonly ErrorCode ErrResetOOC = new ErrorCode(eMessageCat.Error, "Reset OOC");
  public static readonly ErrorCode ErrResetMain = new ErrorCode(eMessageCat.Error, "Reset Main");
  public static readonly ErrorCode ErrResetACS = new ErrorCode(eMessageCat.Error, "Reset ACS");

  public static readonly ErrorCode ExcBoardVersions = new ErrorCode(eMessageCat.Exception, "Boards does not match");

  public static readonly ErrorCode WarnNoSync = new ErrorCode(eMessageCat.Warning, "No Sync");

  public static readonly ErrorCode InfoCalibWorking = new ErrorCode(eMessageCat.Info, "Calibration started");

  public static readonly ErrorCode InfoShowMessageSafetySwitch = new ErrorCode(eMessageCat.Info, "Press Safety Switch");
  public static readonly ErrorCode InfoShowMessageEarthConnection = new ErrorCode(eMessageCat.Info, "Check Earth Connection");
  public static readonly ErrorCode InfoShowMessageStop = new ErrorCode(eMessageCat.Info, "");

  public static readonly ErrorCode InfoTestWorking = new ErrorCode(eMessageCat.Info, "Test started");

  public static readonly ErrorCode LogResultMessage = new ErrorCode(eMessageCat.Data, "LogResultMsg");
  public static readonly ErrorCode LogResultMessageNew = new ErrorCode(eMessageCat.Data, "LogResultMsgNew");
  public static readonly ErrorCode LogResultMessageLast = new ErrorCode(eMessageCat.Data, "LogResultMsgLast");

  public static readonly ErrorCode DataCalib = new ErrorCode(eMessageCat.Data, "Calib data");
  public static readonly ErrorCode DataHVGndOpen = new ErrorCode(eMessageCat.Data, "HV Gnd");

  public static readonly ErrorCode InfoCalibEnd = new ErrorCode(eMessageCat.Info,"Calibration end");
  public static readonly ErrorCode ErrMainNotCalibrated = new ErrorCode(eMessageCat.Error, "Main not calibrated");
  /// <summary>
  /// Despite its Info prefix this code is created in the Data category, like the log-result and
  /// calibration data codes above.
  /// </summary>
  public static readonly ErrorCode InfoMainCalibrated = new ErrorCode(eMessageCat.Data, "Main calibrated");

  public static readonly ErrorCode NoCommMain = new ErrorCode(eMessageCat.Error, "Main:Com lost");
  public static readonly ErrorCode NoCommOOC = new ErrorCode(eMessageCat.Error, "OOC:Com lost");

  public static readonly ErrorCode DataOOCResults = new ErrorCode(1011, eMessageCat.Data, "OOC Results");

  /// <summary>
  /// The text holds a composite-format placeholder {0}, so it is a pattern with one slot to be
  /// filled, not a finished message.
  /// </summary>
  public static readonly ErrorCode DataRelais = new ErrorCode(1001, eMessageCat.Data, "Relais,{0}");
  public static readonly ErrorCode NewSettingsAllowed = new ErrorCode(eMessageCat.Data, "Measuring");

  public static readonly ErrorCode SendHeaderInfo = new ErrorCode(1007, eMessageCat.Data, "MH");

  public static readonly ErrorCode HVOn = new ErrorCode(eMessageCat.Info, "HV On");
  /// <summary>
  /// HV On is Info, but HV Off is created in the Error category, so handlers that filter by
  /// category treat the two differently.
  /// </summary>
  public static readonly ErrorCode HVOff = new ErrorCode(eMessageCat.Error, "HV Off");

  // ACS
  public static readonly ErrorCode ErrACS = new ErrorCode(1220, eMessageCat.Error, "ACS Error");

  // Power Up/Down
  public static readonly ErrorCode InfoPowerBat = new ErrorCode(1200, eMessageCat.Info, "Bat");
  public static readonly ErrorCode InfoPowerLine = new ErrorCode(1201, eMessageCat.Info, "Line");

  public static readonly ErrorCode HVGndCheckSkipped = new ErrorCode(eMessageCat.Info, "HVGnd Check skipped");
  public static readonly ErrorCode HVGndCheckFailed = new ErrorCode(eMessageCat.Exception, "HVGnd Check failed");


  public CAPOMessage()
    {
    }
  }
 }
