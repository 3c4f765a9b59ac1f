/*
 * Dispatches commands from a host connection to the measurement form and returns a return code
 * plus an optional reply string. HostCommandWork takes the parsed command and its parameter
 * strings and acts on the form's shared state: buttons, the configuration object _cfg, device
 * control _dc, the host watchdog and the last results. Any reply goes into strResult, which starts
 * empty. Start, stop and store commands call the same click handlers as the on-screen buttons, so
 * each button's Enabled state decides what the host may do. Most setters save with _cfg.Save and
 * then call RefreshSettings so the screen matches the new values.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using System.Resources;
using System.Linq;

using Peldetix.Library.CE;
using Peldetix.Library.CE.Forms;
using Peldetix.Firmware.WR50;
using Peldetix.Library.CE.SerialPort.WR;
using Peldetix.Firmware.WR50.Commands;
using Peldetix.Firmware.WR50.DevControl;
using Peldetix.Firmware.WR50.RLength;

using Peldetix.Firmware.WR50.Drivers;
using Peldetix.Firmware.WR50.Drivers.Base;
using Peldetix.Firmware.WR50.Measurement;

using Command = Peldetix.Firmware.WR50.Drivers.Host.Command;
using CommandReturn = Peldetix.Firmware.WR50.Drivers.Host.CommandReturn;

namespace Peldetix.Firmware.WR50
{
    public partial class Main : ExtendedForm
    {
        #region Host
        /// <summary>
        /// Handles one host command and returns Ok, Failed or a parameter or range error code.
        /// strResult stays empty unless a case fills it. Replies that begin with '*' and a number
        /// are sent with CommandReturn.Ok, so those error texts travel in strResult and not in the
        /// return code. Any command whose case breaks out of the switch, and any command not
        /// listed, ends as Failed.
        /// </summary>
        private CommandReturn HostCommandWork(Host2 host, Command cmd, string[] prms, out string strResult)
        {
            strResult = string.Empty;
            // The demag state is read once here. Every later check of isDemagRunning sees this
            // snapshot, not a value that changes while the command runs.
            bool isDemagRunning = DeviceControlDemag.GetInstance().dd.Step != DeviceControlDemag.eSteps.eStepIdle;
            // Every host command, queries included, counts as activity for the idle manager when
            // one exists.
            if (_dc._IdleManager != null) { _dc._IdleManager.ResetTimer(); }

            switch (cmd)
            {
                case Command.StartResults:
                    // StartResults marks the next measurement as not to be stored and turns result
                    // sending on before it joins the Start path. Both flags therefore stay set
                    // even when the lock or license check then refuses the start.
                    _DoNotStoreNextMeasurement = true;
                    Host.SendResults = true;
                    goto case Command.Start;

                case Command.Start:
                    // Every start attempt clears the auto-stop flag and resets the watchdog before
                    // any check can refuse it.
                    AutoStopSendingResults = false;
                    HostWatchdog.Reset();
             
                    // A lock reported by the ATOS status refuses the start with a '*4' text that
                    // names the locking address; the return code is still Ok.
                    if (_dc.GetStatus(DeviceControl.eWRSystem.ATOS).Locked)
                    {
                        strResult = "*4 WR locked by WR" + _dc._Result.ATOS.AtosAdr;
                        return CommandReturn.Ok;
                    }
                    if (!_WR50Licensed)
                    {
                        strResult = "*4 No Valid Licence found";
                        return CommandReturn.Ok;
                    }

                    // The start goes through the Start button handler, so it happens only when the
                    // button is enabled and no demag run is active. Otherwise the switch breaks
                    // and the caller gets Failed.
                    if (btnStart.Enabled && !isDemagRunning)
                    {
                        btnStart_Click(null, null);
                        return CommandReturn.Ok;
                    }
                    break;

                // Uses the same gating as Start but skips the lock and license checks. The
                // no-store flag is set only when the start actually happens.
                case Host.Command.StartNoSave:
                    if (btnStart.Enabled && !isDemagRunning)
                    {
                        _DoNotStoreNextMeasurement = true;

                        HostWatchdog.Reset();

                        btnStart_Click(null, null);
                        return CommandReturn.Ok;
                    }
                    break;

                case Command.StartDemag:
                    // Is it allowed to parse the demag start command?
                    if (!btnDemag.Enabled)
                        break;

                    // Parameter count
                    if (prms.Length == 0)
                        return CommandReturn.MissingParameter;

                    // Demag
                    if (prms.Length == 1 || prms.Length == 2)
                    {
                        try
                        {
                            int iSelection = 0;
                            // The current parameter is raised to at least 1, passed through the
                            // configured user limit, then made positive. For example "0.2" becomes
                            // 1 before limiting. A non-numeric value throws and returns Failed.
                            float fDemag = System.Math.Abs(_cfg.LimitUserCurrent(System.Math.Max(1, Convert.ToSingle(prms[0]))));

                            DemagSh myDemagSh = DemagSh.GetInstance(this);
                            myDemagSh.ShowResults = false;

                            // The optional second parameter is a flag string. Any 'r' turns on
                            // result display and switches a None remote mode to Remote. The digits
                            // 0 to 4 choose the selection, and because they are tested in order
                            // the highest digit present wins: "r13" gives selection 3 with results
                            // shown.
                            if (prms.Length == 2)
                            {
                                if (prms[1].ToLower().IndexOf("r") >= 0)
                                {
                                    if (Remote == RemoteMode.None)
                                        Remote = RemoteMode.Remote;

                                    myDemagSh.ShowResults = true;
                                }

                                if (prms[1].IndexOf("0") >= 0) iSelection = 0;
                                if (prms[1].IndexOf("1") >= 0) iSelection = 1;
                                if (prms[1].IndexOf("2") >= 0) iSelection = 2;
                                if (prms[1].IndexOf("3") >= 0) iSelection = 3;
                                if (prms[1].IndexOf("4") >= 0) iSelection = 4;
                            }

                            // The singleton demag form is shown first, then the run is started on
                            // that same instance.
                            myDemagSh.Show();
                            myDemagSh.StartDemagApplication(fDemag, iSelection);

                            return CommandReturn.Ok;
                        }
                        catch { return CommandReturn.Failed; }
                    }
                    else if (prms.Length > 2)
                        return CommandReturn.TooManyParameter;
                    break;
                    

                // Reports the demag step and the result message as their integer enum values,
                // separated by a comma.
                case Command.GetDemag: strResult = string.Format("{0},{1}", 
                        (int)DeviceControlDemag.GetInstance().dd.Step,
                        (int)DeviceControlDemag.GetInstance().dd.ResultMsg);
                    return CommandReturn.Ok;

                case Command.AutoStopResults:
                    // AutoStopResults sets a flag that GetResultsFull checks later, then performs
                    // a normal stop.
                    AutoStopSendingResults = true;
                    goto case Command.Stop;

                case Command.Stop:
                    // While demag runs, a stop only raises the demag stop request and leaves the
                    // measurement stop path and the watchdog alone. Stop always answers Ok, even
                    // when nothing stopped because the Stop button was disabled.
                    if (isDemagRunning)
                    {
                        DeviceControlDemag.GetInstance().bStop = true;
                        return CommandReturn.Ok;
                    }
                    else if (btnStop.Enabled && !isDemagRunning)
                    {
                        HostWatchdog.Stop();
                        btnStop_Click(null, null);
                        return CommandReturn.Ok;
                    }
                    return CommandReturn.Ok;

                case Command.Store:
                    // Storing is accepted only in single or continuous mode and only while the
                    // Store button is enabled. Interval mode and every other case answer Failed.
                    if (_Mode == MeasurementMode.Single || // on single measurement always
                        _Mode == MeasurementMode.Continuous)
                    {
                        if (btnStore.Enabled)
                        {
                            btnStore_Click(null, null);
                            return CommandReturn.Ok;
                        }
                    }
                    return CommandReturn.Failed;

                case Command.SetTimer:
                    // True arms the interval timer and its pre-start phase. False disarms it,
                    // zeroes the counter and refreshes the status display. The command is valid
                    // only in interval mode with Store enabled, and a missing or non-boolean
                    // parameter yields Failed.
                    if (_Mode == MeasurementMode.Interval && btnStore.Enabled)
                    {
                        try
                        {
                            bool state = Convert.ToBoolean(prms[0]);
                            if (state)
                            {
                                _ModeIntervalTimerActivated = true;
                                _ModeIntervalPreStartTimer = true;
                            }
                            else
                            {
                                _ModeIntervalTimerActivated = false;
                                _ModeIntervalTimer = 0;
                                _ModeIntervalPreStartTimer = false;
                                RefreshStatus(!_ModeIntervalTimerActivated);
                            }
                        }
                        catch { return CommandReturn.Failed; }
                        return CommandReturn.Ok;
                    }
                    return CommandReturn.Failed;

                case Command.GetTimer:
                    if (_Mode == MeasurementMode.Interval)
                    {
                        int remaining = 0;
                        if (_ModeIntervalTimerActivated)
                        {
                            // The reported number is the seconds elapsed since
                            // _ModeIntervalStartTime, rounded by Convert.ToInt32. It stays 0 while
                            // the timer is not activated. Example reply: "True,42".
                            TimeSpan diff = Peldetix.Library.CE.Misc.GetTime.Now - _ModeIntervalStartTime;
                            remaining = Convert.ToInt32(diff.TotalSeconds);
                        }
                        strResult = string.Format("{0},{1}", _ModeIntervalTimerActivated, remaining);
                        return CommandReturn.Ok;
                    }
                    return CommandReturn.Failed;

                case Command.SetRange:
                    if (prms.Length == 1)
                    {
                        try
                        {
                            // A value that cannot be parsed is reported as MissingParameter, not
                            // as a range error.
                            float requestedRange = Convert.ToSingle(prms[0]);
                            float saveRange = requestedRange;

                            // LimitRange may adjust the value in place. If it accepts, the
                            // possibly adjusted range is stored, applied and saved. The reply is
                            // Ok when the value was unchanged and Range when it was adjusted, so
                            // the host learns its request was altered even though the new value is
                            // already active. A rejected value changes nothing and returns
                            // RangeInvalidMeas.
                            if (_dc.LimitRange(ref requestedRange))
                            {
                                _cfg.MeasurementRange.Value = requestedRange;
                                _dc.Range = requestedRange;
                                _cfg.Save();

                                RefreshSettings();
                                if (requestedRange == saveRange)
                                    return CommandReturn.Ok;
                                else
                                    return CommandReturn.Range;
                            }
                            else return CommandReturn.RangeInvalidMeas;
                        }
                        catch { return CommandReturn.MissingParameter; }
                    }
                    else if (prms.Length > 1)
                        return CommandReturn.TooManyParameter;

                    return CommandReturn.MissingParameter;

                case Command.GetRange:
                    // Returns the configured range as text, not the value currently held by device
                    // control.
                    strResult = _cfg.MeasurementRange.ToString();
                    return CommandReturn.Ok;

                case Command.GetStatus0:
                    // Polling any of the status commands resets the host watchdog.
                    strResult = GetStatusForHost();
                    HostWatchdog.Reset();
                    return CommandReturn.Ok;

                case Command.GetStatus1:
                    // Copies the last measurement into _Result, which GetResultsFull also reads
                    // for temperatures. Only the first character of the host status string is
                    // sent. Channels missing from Ch are reported as 0 with seven decimals.
                    _Result = _dc.LastMeasurementData;
                    HostWatchdog.Reset();
                    strResult = string.Format("{0}, {1:f7}, {2:f7}, {3:f7}, {4:0.00}, {5:0.00}, {6:0.00}",
                                                GetStatusForHost()[0],
                                                _Result.dStrom,
                                                (_Result.Ch != null && _Result.Ch.Length >= 1) ? _Result.Ch[0].dWidKorrLCTC : 0.0f,
                                                (_Result.Ch != null && _Result.Ch.Length >= 2) ? _Result.Ch[1].dWidKorrLCTC : 0.0f,
                                                _Result.fTemp1, _Result.fTemp2, _Result.fTemp3);
                    return CommandReturn.Ok;

                case Command.GetStatus2:
                    _Result = _dc.LastMeasurementData;
                    HostWatchdog.Reset();

                    // Uses the same layout as GetStatus1 with the third channel value added.
                    strResult = string.Format("{0}, {1:f7}, {2:f7}, {3:f7}, {4:f7}, {5:0.00}, {6:0.00}, {7:0.00}",
                                                GetStatusForHost()[0],
                                                _Result.dStrom,
                                                (_Result.Ch != null && _Result.Ch.Length >= 1) ? _Result.Ch[0].dWidKorrLCTC : 0.0f,
                                                (_Result.Ch != null && _Result.Ch.Length >= 2) ? _Result.Ch[1].dWidKorrLCTC : 0.0f,
                                                (_Result.Ch != null && _Result.Ch.Length >= 3) ? _Result.Ch[2].dWidKorrLCTC : 0.0f,
                                                _Result.fTemp1, _Result.fTemp2, _Result.fTemp3);
                    return CommandReturn.Ok;

                case Command.GetResultsFullWD:
                    // The WD variant differs only in resetting the watchdog first.
                    HostWatchdog.Reset();
                    goto case Command.GetResultsFull;

                case Command.GetResultsFull:
                    _Result = _dc.LastMeasurementData;

                    // Elapsed time is measured from the interval start in interval mode and from
                    // the measurement start otherwise. A start time whose year is 2000 or earlier
                    // leaves it at zero.
                    TimeSpan MeasTime = new TimeSpan();
                    if (_Mode == MeasurementMode.Interval)
                    {
                        if (_ModeIntervalStartTime.Year > 2000)
                            MeasTime = Peldetix.Library.CE.Misc.GetTime.Now - _ModeIntervalStartTime;
                    }
                    else
                    {
                        if (_MeasurementStart.Year > 2000)
                            MeasTime = Peldetix.Library.CE.Misc.GetTime.Now - _MeasurementStart;
                    }

                    // Values come from two places. Current and channel values are read from
                    // _ResultS, and temperatures from the freshly copied _Result. For active
                    // channels the display labels are added, with the Ohm and micro signs turned
                    // into ASCII. Missing channels give NaN here, not the zero the status commands
                    // use. Elapsed ticks are divided by 10,000,000 into seconds with one decimal,
                    // so 123,456,789 ticks becomes 12.3. The last field is 1 when an automatic
                    // store happened.
                    strResult = string.Format("*R0,{0},{1:f7},{2:f7},{3:f7},{4:f7},{5:f7},{6},{7},{8},{9:0.00},{10:0.00},{11:0.00},{12},{13},{14},{15:f1},{16}",
                                                GetStatusForHost(),
                                                _dc.GetIUData().Itest,
                                                _ResultS.dStrom,
                                                (_ResultS.Ch != null && _ResultS.Ch.Length >= 1) ? _ResultS.Ch[0].dWidKorrLCTC : Single.NaN,
                                                (_ResultS.Ch != null && _ResultS.Ch.Length >= 2) ? _ResultS.Ch[1].dWidKorrLCTC : Single.NaN,
                                                (_ResultS.Ch != null && _ResultS.Ch.Length >= 3) ? _ResultS.Ch[2].dWidKorrLCTC : Single.NaN,
                                                _cfg.UChannels.isCh1Act ? lblR1ValueSh.Replace("Ω", "Ohm").Replace('μ', 'u') : "",
                                                _cfg.UChannels.isCh2Act ? lblR2ValueSh.Replace("Ω", "Ohm").Replace('μ', 'u') : "",
                                                _cfg.UChannels.isCh3Act ? lblR3ValueSh.Replace("Ω", "Ohm").Replace('μ', 'u') : "",
                                                _Result.fTemp1, _Result.fTemp2, _Result.fTemp3,
                                                cFin1.ToString(), cFin2.ToString(), cFin3.ToString(),
                                                Math.Round(MeasTime.Ticks / (double)10000000, 1),
                                                (boolAutoStore?1:0)
                                            );
                    // The flag is cleared after formatting, so each automatic store is reported in
                    // exactly one result reply.
                    boolAutoStore = false;

                    // After AutoStopResults, result sending is switched off only once the WR
                    // system reports both off and safe. Until then every poll checks again.
                    if (this.AutoStopSendingResults)
                    {
                        Commands.PCU.Status pcuDaten = _dc.GetStatus(DeviceControl.eWRSystem.WR);

                        if (pcuDaten.isOff() && _dc.isSafe(DeviceControl.eWRSystem.WR))
                        {
                            Peldetix.Firmware.WR50.Drivers.Host.SendResults = false;
                            this.AutoStopSendingResults = false;
                        }
                    }
                    return CommandReturn.Ok;

                case Command.GetStatusS:
                    HostWatchdog.Reset();
                    // Falls back to the last measurement when the stored result has no channel
                    // array yet. Numbers use the general format instead of fixed decimals.
                    if (_ResultS.Ch == null) { _ResultS = _dc.LastMeasurementData; }
                    strResult = string.Format("{0}, {1:G}, {2:G}, {3:G}, {4:G}, {5:0.00}, {6:0.00}, {7:0.00}",
                                              GetStatusForHost()[0],
                                              _ResultS.dStrom,
                                              (_ResultS.Ch != null && _ResultS.Ch.Length >= 1) ? _ResultS.Ch[0].dWidKorrLCTC : 0f,
                                              (_ResultS.Ch != null && _ResultS.Ch.Length >= 2) ? _ResultS.Ch[1].dWidKorrLCTC : 0f,
                                              (_ResultS.Ch != null && _ResultS.Ch.Length >= 3) ? _ResultS.Ch[2].dWidKorrLCTC : 0f,
                                              _ResultS.fTemp1, _ResultS.fTemp2, _ResultS.fTemp3);
                    return CommandReturn.Ok;

                case Command.GetStatusSF:
                    HostWatchdog.Reset();
                    if (_ResultS.Ch == null) { _ResultS = _dc.LastMeasurementData; }
                    // Unlike the other status replies, this one sends the full host status string
                    // and the display text of each active channel instead of raw numbers. Inactive
                    // channels are sent as empty fields.
                    strResult = string.Format("{0}, {1:f7}, {2}, {3}, {4}, {5:0.00}, {6:0.00}, {7:0.00}",
                                               GetStatusForHost(),
                                               _ResultS.dStrom,
                                               _cfg.UChannels.isCh1Act ? lblR1ValueSh.Replace("Ω", "Ohm").Replace('μ', 'u') : "",
                                               _cfg.UChannels.isCh2Act ? lblR2ValueSh.Replace("Ω", "Ohm").Replace('μ', 'u') : "",
                                               _cfg.UChannels.isCh3Act ? lblR3ValueSh.Replace("Ω", "Ohm").Replace('μ', 'u') : "",
                                               _ResultS.fTemp1, _ResultS.fTemp2, _ResultS.fTemp3);
                    return CommandReturn.Ok;

                case Command.GetStatusI:
                    HostWatchdog.Reset();
                    if (_ResultS.Ch == null) { _ResultS = _dc.LastMeasurementData; }

                    // Reports the live test current, the PCU output voltage and the test voltage
                    // of each active channel; inactive channels show 0. _ResultS is refreshed as
                    // in the other S commands but is not used in this reply.
                    strResult = string.Format("{0:G},{1:G},{2:G},{3:G},{4:G}",
                                               _dc.GetIUData().Itest,
                                               _dc.GetPCUData().Uout,
                                               _cfg.UChannels.isCh1Act ? _dc.GetUUData(0).Utest : 0f,
                                               _cfg.UChannels.isCh2Act ? _dc.GetUUData(1).Utest : 0f,
                                               _cfg.UChannels.isCh3Act ? _dc.GetUUData(2).Utest : 0f);
                    return CommandReturn.Ok;

                case Command.GetQuality:
                    // The quality codes are sent as the integer values of cFin1 to cFin3.
                    strResult = string.Format("Quality,{0},{1},{2}", 
                                             (int)cFin1, (int)cFin2, (int)cFin3);
                    return CommandReturn.Ok;

                case Command.GetVersion:
                    System.Reflection.Assembly myAssembly = System.Reflection.Assembly.GetExecutingAssembly();
                    // The version date is the creation time of the running assembly's file,
                    // formatted as day.month.two-digit year.
                    DateTime myVersionDate = System.IO.File.GetCreationTime(myAssembly.ManifestModule.FullyQualifiedName);
                    string sVersionDate = myVersionDate.ToString("dd.MM.yy");

                    strResult = string.Format("{0},{1},{2},{3}",
                                              _cfg.TypeName,
                                              Config.GetInstance.GetApplicationVersion,
                                              DeviceControl.SerialNumber,
                                              sVersionDate);
                    return CommandReturn.Ok;

                case Command.SetTempCorr:
                    // Temperature correction can be changed only while Start is enabled; otherwise
                    // the reply is Failed.
                    if (btnStart.Enabled)
                    {
                        if (prms.Length >= 1)
                        {
                            // The first parameter is chosen by its first letter. 'a' and 'c' pick
                            // fixed coefficients. 'n' switches correction off, saves and returns
                            // at once. Anything else must parse as a coefficient from 180 to 480.
                            char type = prms[0].ToString().ToLower()[0];

                            switch (type)
                            {
                                case 'a':   //Alu
                                    _cfg.TempCorrCoefficient.Value = 225f;
                                    _cfg.TempCorrCuSelected.Value = false;
                                    _cfg.TempCorrAlSelected.Value = true;
                                    break;
                                case 'c':   //Copper
                                    _cfg.TempCorrCoefficient.Value = 234.5f;
                                    _cfg.TempCorrCuSelected.Value = true;
                                    _cfg.TempCorrAlSelected.Value = false;
                                    break;
                                case 'n':   // set off
                                    _cfg.TempCorrEnabled.Value = false;
                                    _cfg.Save();

                                    RefreshSettings();
                                    return CommandReturn.Ok; ;

                                // 'b' takes the numeric path too, so the whole first parameter
                                // must still be a number. "b" fails to parse and returns
                                // MissingParameter, while "300" is accepted.
                                case 'b':   //Brass
                                default:
                                    {
                                        float value;
                                        try
                                        {
                                            value = Convert.ToSingle(prms[0]);
                                            if (value < 180 || value > 480)
                                            {
                                                return CommandReturn.Range;
                                            }
                                        }
                                        catch
                                        {
                                            return CommandReturn.MissingParameter;
                                        }
                                        _cfg.TempCorrCoefficient.Value = value;
                                        _cfg.TempCorrCuSelected.Value = false;
                                        _cfg.TempCorrAlSelected.Value = false;
                                    }
                                    break;
                            }

                            // Values set so far stay assigned in memory even when a later
                            // parameter is rejected or missing. Only a complete command reaches
                            // Save.
                            _cfg.TempCorrEnabled.Value = true;

                            // The second parameter is the reference temperature, allowed from -10
                            // to 150.
                            if (prms.Length >= 2)
                            {
                                float value;
                                try
                                {
                                    value = Convert.ToSingle(prms[1]);
                                    if (value < -10f || value > 150f)
                                    {
                                        return CommandReturn.Range;
                                    }
                                }
                                catch
                                {
                                    return CommandReturn.MissingParameter;
                                }
                                _cfg.TempCorrReference.Value = value;

                                if (prms.Length >= 3)
                                {
                                    string text;
                                    bool tempSourceSelected = false;

                                    //no temperature
                                    _cfg.TempCorrChannelT1.Value = false;
                                    _cfg.TempCorrChannelT2.Value = false;
                                    _cfg.TempCorrChannelT3.Value = false;
                                    _cfg.TempCorrChannelTExt.Value = false;

                                    // Each further parameter selects a temperature source. Text
                                    // containing t1, t2 or t3 picks that channel, and any other
                                    // text is read as a fixed external temperature from -30 to
                                    // 150. Several sources can be set at once, and unparseable
                                    // text is skipped. Example: "c,20,t1" sets coefficient 234.5,
                                    // reference 20 and channel T1, then saves.
                                    for (int i = 2; i < prms.Length; i++)
                                    {
                                        //check text
                                        text = prms[i].ToString().ToLower();

                                        if (text.IndexOf("t1") != -1)
                                        {
                                            _cfg.TempCorrChannelT1.Value = true;
                                            tempSourceSelected = true;
                                        }
                                        else if (text.IndexOf("t2") != -1)
                                        {
                                            _cfg.TempCorrChannelT2.Value = true;
                                            tempSourceSelected = true;
                                        }
                                        else if (text.IndexOf("t3") != -1)
                                        {
                                            _cfg.TempCorrChannelT3.Value = true;
                                            tempSourceSelected = true;
                                        }
                                        else
                                        {
                                            float fTemp;
                                            try
                                            {
                                                fTemp = Convert.ToSingle(text);
                                                if (fTemp < -30 || fTemp > 150f)
                                                {
                                                    return CommandReturn.Range;
                                                }
                                                _cfg.TempCorrTExtTemperature.Value = fTemp;
                                                _cfg.TempCorrChannelTExt.Value = true;
                                                tempSourceSelected = true;
                                            }
                                            catch { }
                                        }
                                    }

                                    // With no valid source, or with fewer than three parameters,
                                    // the command falls through to MissingParameter and nothing is
                                    // saved.
                                    if (tempSourceSelected)
                                    {
                                        _cfg.Save();

                                        RefreshSettings();
                                        return CommandReturn.Ok;
                                    }
                                }
                            }
                        }

                        return CommandReturn.MissingParameter;
                    }

                    // Not possible in current situation
                    return CommandReturn.Failed;

                case Command.GetTempCorr:
                    // Builds a reply such as "Cu, 20, T1, " from the material or coefficient text,
                    // the reference and each active source. An external temperature comes last,
                    // with no separator after it. Disabled correction answers "No".
                    if (!_cfg.TempCorrEnabled.Value)
                    {
                        strResult = "No";
                    }
                    else
                    {
                        if (_cfg.TempCorrAlSelected.Value)
                            strResult = "Al, ";
                        else if (_cfg.TempCorrCuSelected.Value)
                            strResult = "Cu, ";
                        else
                            strResult = _cfg.TempCorrCoefficientText + ", ";

                        strResult += _cfg.TempCorrReference.Value + ", ";

                        if (_cfg.TempCorrChannelT1.Value)
                            strResult += "T1, ";

                        if (_cfg.TempCorrChannelT2.Value)
                            strResult += "T2, ";

                        if (_cfg.TempCorrChannelT3.Value)
                            strResult += "T3, ";

                        if (_cfg.TempCorrChannelTExt.Value)
                            strResult += _cfg.TempCorrTExtTemperature;
                    }
                    return CommandReturn.Ok;

                case Command.MsgBox:
                    if (prms.Length == 1)
                    {
                        try
                        {
                            float val = Convert.ToSingle(prms[0]);
                            // Any nonzero number enables the status message boxes; zero disables
                            // them.
                            _ShowStatusMsgBox = (val == 0f ? false : true);
                        }
                        catch { return CommandReturn.MissingParameter; }
                        return CommandReturn.Ok;
                    }
                    else if (prms.Length > 1)
                        return CommandReturn.TooManyParameter;

                    return CommandReturn.MissingParameter;

                case Command.SetWatchdog:
                    if (prms.Length == 1)
                    {
                        float watchdog = Convert.ToSingle(prms[0]);
                        // Values below 1 set the reload time to 0. Other values are clamped to the
                        // range 2 to 60, so 1.5 becomes 2 and 90 becomes 60.
                        if (watchdog < 1f)
                        {
                            HostWatchdog.dReloadTime = 0d;
                        }
                        else
                        {
                            HostWatchdog.dReloadTime = (double)Peldetix.Library.CE.Mathematics.Misc.LimitNumber(watchdog, 2f, 60f);
                        }
                        return CommandReturn.Ok;
                    }
                    else if (prms.Length > 1)
                        return CommandReturn.TooManyParameter;
                    return CommandReturn.MissingParameter;

                case Command.SetMode:
                    if (prms.Length == 0)
                        return CommandReturn.MissingParameter;

                    // Mode letters s, c and i are passed to the setup form. For 'q' the next two
                    // numbers are packed as first*16+second (3 and 5 give 53), and a fourth is
                    // read as the active flag. For 't' the next two set the interval count and
                    // time. Parse errors in q and t are swallowed, and any letter, known or not,
                    // answers Ok after refreshing.
                    switch (prms[0].ToString().ToLower())
                    {
                        case "s":
                            Setup.GetInstance().SetMode("S");
                            break;
                        case "c":
                            Setup.GetInstance().SetMode("C");
                            break;
                        case "i":
                            Setup.GetInstance().SetMode("I");
                            break;
                        case "q":
                            try
                            {
                                _cfg.AStSelValue.Value = Convert.ToInt32(prms[1]) * 16 + Convert.ToInt32(prms[2]);
                                _cfg.AStSelActive.Value = (Convert.ToInt32(prms[3]) != 0);
                            }
                            catch { }
                            Setup.GetInstance().RefreshControls();
                            break;
                        case "t":
                            try
                            {
                                _cfg.MeasurementModeIntervalCount.Value = Convert.ToInt32(prms[1]);
                                _cfg.MeasurementModeIntervalTime.Value = Convert.ToInt32(prms[2]);
                            }
                            catch { }
                            Setup.GetInstance().RefreshControls();
                            break;
                    }
                    RefreshSettings();
                    return CommandReturn.Ok;

                case Command.GetMode:
                    if (prms.Length != 0)
                        return CommandReturn.TooManyParameter;

                    // Unpacks the q values with /16 and %16, so 53 is reported as 3 and 5. This
                    // round-trips only for second values from 0 to 15.
                    strResult = string.Format("Mode,{0},{1},{2},{3},{4},{5}",
                                              _cfg.MeasurementMode,
                                              _cfg.AStSelValue.Value / 16,
                                              _cfg.AStSelValue.Value % 16,
                                              _cfg.AStSelActive.Value ? 1 : 0,
                                              _cfg.MeasurementModeIntervalCount,
                                              _cfg.MeasurementModeIntervalTime);
                    return CommandReturn.Ok;

                case Command.Database:
                    {
                        // Database, profile and GUID commands are handled by other methods, which
                        // supply both the reply and the return code.
                        CommandReturn ret;                        
                        ResultProfil.ExecuteDatabaseCommand(prms, out strResult, out ret);
                        return ret;
                    }

                case Command.DBProfile:
                    {
                        CommandReturn ret;
                        ProfilDataExchange(host, prms, out strResult, out ret);
                        return ret;
                    }

                case Command.SelectGUID:
                    {
                        CommandReturn ret;
                        ProfilSelectGUID(prms, out strResult, out ret);
                        return ret;
                    }

                case Command.Reboot:
                    // Reboots after the given delay, or 2000 by default. An unparseable delay
                    // returns Range without rebooting.
                    int iDelay = 2000;
                    if (prms.Length == 1)
                    {
                        try { iDelay = Convert.ToInt32(prms[0]); }
                        catch { return CommandReturn.Range; }
                    }

                    WinCE.Reboot(iDelay);
                    return CommandReturn.Ok;

                case Command.UnzipFirmwareUpdate:
                    try
                    {
                        FirmwareUpdate fup = new FirmwareUpdate();
                        // Without a parameter an empty path is passed. Any exception from the
                        // unzip is reported as Failed.
                        fup.Unzip(prms.Length > 0 ? prms[0] : string.Empty);
                        return CommandReturn.Ok;
                    }
                    catch { return CommandReturn.Failed; }

                case Command.GetCFPlatform:
                    // Only two answers exist: "2.0" when IsCF20Platform holds and "1.0" otherwise.
                    if (Config.GetInstance.IsCF20Platform())
                        strResult = "2.0";
                    else
                        strResult = "1.0";
                    return CommandReturn.Ok;

                case Command.SetTime:
                    if (prms.Length == 0)
                        return CommandReturn.MissingParameter;

                    // The parameter is a DateTime tick count read as local time. GetTime reports
                    // the same unit, so a host can read and write the clock in one format.
                    long newTime = Convert.ToInt64(prms[0]);

                    DateTime dt = new DateTime(newTime, DateTimeKind.Local);
                    WinCE.SetLocalTime(dt);
                    return CommandReturn.Ok;

                case Command.GetTime:
                    {
                        strResult = string.Format("{0}", WinCE.LocalTime.Ticks);
                        return CommandReturn.Ok;
                    }

                case Command.GetLicense:
                    strResult = RentTime.GetInstance().HostGetLicenseInfo();
                    return CommandReturn.Ok;

                case Command.GetChannels:
                    strResult = string.Format("{0}", _cfg.UChannels.Num);
                    return CommandReturn.Ok;

                case Command.SetLengthCorr:
                    {
                        // Parameters are applied in order: active flag, unit, length. If a later
                        // one fails to convert, the earlier ones stay applied and the reply is
                        // Failed without a settings refresh.
                        RLenCorr rlc = RLenCorr.GetInstance();
                   
                        if (prms.Length == 0)
                            return CommandReturn.MissingParameter;

                        try
                        {
                            if (prms.Length >= 1)
                                rlc.Active = Convert.ToBoolean(prms[0]);
                            if (prms.Length >= 2)
                                rlc.RLC_Unit = Convert.ToInt16(prms[1]);
                            if (prms.Length >= 3)
                                rlc.RLC_Length = prms[2];
                        }
                        catch
                        {
                            return CommandReturn.Failed;
                        }
                        RefreshSettings();
 
                        return CommandReturn.Ok;
                    }

                case Command.GetLengthCorr:
                    RLenCorr rlcg = RLenCorr.GetInstance();
                    if (prms.Length != 0)
                        return CommandReturn.TooManyParameter;

                    // Reports the stored settings plus the active unit's text, with Ohm in ASCII,
                    // and the factor returned by UpdateLengthCorrectionFactor.
                    strResult = string.Format("LenCorr,{0},{1},{2},{3},{4}", rlcg.Active, rlcg.RLC_Unit, rlcg.RLC_Length,
                                              rlcg.ActiveRLC().Bez2.Replace("Ω", "Ohm"), rlcg.UpdateLengthCorrectionFactor());
                    return CommandReturn.Ok;

                case Command.SetRemote:
                    if (prms.Length == 1)
                    {
                        // The number is cast straight to RemoteMode; a parse failure leaves Remote
                        // unchanged and answers Failed.
                        try { Remote = (RemoteMode)Convert.ToInt16(prms[0]); }
                        catch { return CommandReturn.Failed; }

                        // Switch any hystory or something that could be written, because a new data set can be written
                        if (Remote != RemoteMode.None && !isDemagRunning)
                        {
                            // One form timer with a one-second interval is created on first use
                            // and then reused. Enabling it lets CloseActiveWindows run from the
                            // form's message loop.
                            if (this._CloseFormsTimer == null)
                            {
                                _CloseFormsTimer = new System.Windows.Forms.Timer();
                                _CloseFormsTimer.Tick += new System.EventHandler(CloseActiveWindows);
                                _CloseFormsTimer.Interval = 1000;
                            }
                            _CloseFormsTimer.Enabled = true;
                        }
                        // The handler blocks for half a second before answering, even when the
                        // timer was not started.
                        System.Threading.Thread.Sleep(500);

                        return CommandReturn.Ok;
                    }
                    else if (prms.Length > 1)
                        return CommandReturn.TooManyParameter;

                    return CommandReturn.MissingParameter;

                case Command.GetRemote:
                    // The reply gives the mode's enum name followed by its number.
                    strResult = string.Format("{0},{1}", Remote, (int)Remote);
                    return CommandReturn.Ok;

                case Command.SetLocal:
                    {
                        Remote = RemoteMode.Local;
                        return CommandReturn.Ok;
                    }

                case Command.SetCaption:
                    if (prms.Length == 2)
                    {
                        try 
                        {
                            string channelString = prms[0].ToString();
                            string captionString = prms[1].ToString();
                            // Channel numbers 1 to 3 set both the stored caption and the on-screen
                            // label. Other numbers return Range, and non-numeric ones return
                            // Failed.
                            int iSelection = Convert.ToInt16(channelString);
                            switch (iSelection)
                            {
                                case 1:
                                    _cfg.ChCaption1.Value = captionString;
                                    lblR1.Text = captionString;
                                    break;
                                case 2:
                                    _cfg.ChCaption2.Value = captionString;
                                    lblR2.Text = captionString;
                                    break;
                                case 3:
                                    _cfg.ChCaption3.Value = captionString;
                                    lblR3.Text = captionString;
                                    break;
                                default:
                                    return CommandReturn.Range;
                            }
                            Setup.GetInstance().RefreshControls();
                            return CommandReturn.Ok;
                        }
                        catch { return CommandReturn.Failed; }
                    }
                    else if (prms.Length > 2)
                        return CommandReturn.TooManyParameter;

                    return CommandReturn.MissingParameter;

                case Command.GetCaption:
                    if (prms.Length == 1)
                    {
                        try
                        {
                            // Reads the stored caption, not the label text.
                            int iSelection = Convert.ToInt16(prms[0]);
                            string captionString = string.Empty;
                            switch (iSelection)
                            {
                                case 1:
                                    captionString = _cfg.ChCaption1.Value;
                                    break;
                                case 2:
                                    captionString = _cfg.ChCaption2.Value;
                                    break;
                                case 3:
                                    captionString = _cfg.ChCaption3.Value;
                                    break;
                                default:
                                    return CommandReturn.Range;
                            }
                            strResult = captionString;
                            return CommandReturn.Ok;
                        }
                        catch { return CommandReturn.Failed; }
                    }
                    else if (prms.Length > 1)
                        return CommandReturn.TooManyParameter;

                    return CommandReturn.MissingParameter;

                case Command.SetChannel:
                    if (prms.Length == 2)
                    {
                        try
                        {
                            string channelString = prms[0].ToString();
                            // The visibility flag must be text that Convert.ToBoolean accepts,
                            // such as "True" or "False". It updates the checkbox and the
                            // WRMeasConfig1 entry at index channel minus 1, as 1 or 0, before the
                            // in-use state and settings are refreshed.
                            bool visible = Convert.ToBoolean(prms[1].ToString());

                            int iSelection = Convert.ToInt16(channelString);
                            switch (iSelection)
                            {
                                case 1:
                                    chkR1Visible.Checked = visible;
                                    _cfg.WRMeasConfig1.Value[0] = (visible ? 1 : 0);
                                    break;
                                case 2:
                                    chkR2Visible.Checked = visible;
                                    _cfg.WRMeasConfig1.Value[1] = (visible ? 1 : 0);
                                    break;
                                case 3:
                                    chkR3Visible.Checked = visible;
                                    _cfg.WRMeasConfig1.Value[2] = (visible ? 1 : 0);
                                    break;
                                default:
                                    return CommandReturn.Range;
                            }
                            UpdateChannelInUseState();
                            RefreshSettings();
                            return CommandReturn.Ok;
                        }
                        catch { return CommandReturn.Failed; }
                    }
                    else if (prms.Length > 2)
                        return CommandReturn.TooManyParameter;

                    return CommandReturn.MissingParameter;

                case Command.GetChannel:
                    if (prms.Length == 1)
                    {
                        try
                        {
                            int iSelection = Convert.ToInt16(prms[0]);
                            string visible = string.Empty;
                            switch (iSelection)
                            {
                                case 1:
                                    // Answers from the checkboxes as "True" or "False", not from
                                    // the stored configuration.
                                    visible = chkR1Visible.Checked.ToString();
                                    break;
                                case 2:
                                    visible = chkR2Visible.Checked.ToString();
                                    break;
                                case 3:
                                    visible = chkR3Visible.Checked.ToString();
                                    break;
                                default:
                                    return CommandReturn.Range;
                            }
                            strResult = visible;
                            return CommandReturn.Ok;
                        }
                        catch { return CommandReturn.Failed; }
                    }
                    else if (prms.Length > 1)
                        return CommandReturn.TooManyParameter;

                    return CommandReturn.MissingParameter;

                case Command.SetMux:
                    // SetMux shares the SetMux1 code. The cmd check further down makes only
                    // SetMux1 reset the other multiplexers.
                    goto case Command.SetMux1;

                case Command.SetMux1:
                    if (prms.Length >= 2)
                    {                        
                        try
                        {
                            // The first character of the first parameter picks the multiplexer.
                            // Parameters two to four are joined with commas and uppercased, so
                            // "a,r,5" sends "R,5" to the multiplexer selected by 'a'.
                            string strWRMux = prms[0];
                            string strCmd = prms[1].ToString();
                            if (prms.Length >= 3)                   // Radius Commando
                            {
                                strCmd = strCmd + "," + prms[2];
                            }
                            if (prms.Length >= 4)                   // Extension Wert
                            {
                                strCmd = strCmd + "," + prms[3];
                            }
                            strCmd = strCmd.ToUpper();

                            WRMUX myWRMux = WRMUX.Get(strWRMux[0]);
                            if (myWRMux == null) { return CommandReturn.Unknown; }

                            // Commands starting with R, T, X, Y or Z are refused with a '*10'
                            // text, still returned as Ok, unless the ATOS system reports safe.
                            if ("RTXYZ".IndexOf(strCmd[0]) >= 0)
                            {
                                if (!_dc.isSafe(DeviceControl.eWRSystem.ATOS))
                                {
                                    strResult = "*10 Unsafe";
                                    return CommandReturn.Ok;
                                }
                            }

                            // Measurement channel settings are refreshed only when
                            // SetConfigFromHost returns true. The relay command is sent to the
                            // multiplexer in either case.
                            if (Measurement.CtrChSetAll.SetConfigFromHost(myWRMux, strCmd))
                            {
                                RefreshMuxChannelSettings();
                                RefreshSettings();
                            }

                            myWRMux.RelaisConfig = strCmd;

                            if (cmd == Command.SetMux1)
                            {
                                // For SetMux1, every other present, non-bypass multiplexer among A
                                // to D is set to T0 and waited on. The reply is Failed at the
                                // first one that reports an error, before the selected one is
                                // waited on.
                                for (char wrmuxIndex = 'A'; wrmuxIndex <= 'D'; wrmuxIndex++)
                                {
                                    WRMUX wrTemp = WRMUX.Get(wrmuxIndex);
                                    if (wrTemp.boolPresent && !wrTemp.isBypass && wrTemp.cAdr != myWRMux.cAdr)
                                    {
                                        wrTemp.RelaisConfig = "T0";

                                        string strError;
                                        if (!wrTemp.WaitUntilFinish(out strError))
                                        { return CommandReturn.Failed; }
                                    }
                                }
                            }

                            string strErr;
                            // Ok is returned when the wait succeeds or when it produced error
                            // text, which becomes the reply. Only a failed wait with no text gives
                            // Failed.
                            bool ok = myWRMux.WaitUntilFinish(out strErr);
                            if (ok || strErr.Length > 0)
                            {
                                strResult = strErr;
                                return CommandReturn.Ok;
                            }                          
                        }
                        catch { return CommandReturn.Failed; }

                        return CommandReturn.Failed;
                    }
                    else if (prms.Length > 2)
                        return CommandReturn.TooManyParameter;

                    return CommandReturn.MissingParameter;                    

                case Command.GetMux:                    
                    if (prms.Length == 0)
                        return CommandReturn.MissingParameter;
                    else if (prms.Length > 2)
                        return CommandReturn.TooManyParameter;

                    try
                    {
                        // A second parameter is accepted only as "?", which switches the reply
                        // from live state to identity data.
                        if (prms.Length == 2 && prms[1] != "?")
                            return CommandReturn.Unknown;

                        string strWRIn = prms[0];

                        System.Text.StringBuilder sbTemp = new System.Text.StringBuilder();
                        WRMUX myWRMux = WRMUX.Get(strWRIn[0]);
                        if (myWRMux == null) { return CommandReturn.Unknown; }

                        if (myWRMux.boolPresent)
                        {
                            if (prms.Length == 1)
                            {
                                // The live reply holds the last relay configuration, the four
                                // relay bits as a digit string such as "1010", and the digital
                                // input value.
                                sbTemp.Append(myWRMux.LastRelConfig);
                                sbTemp.Append(",");
                                sbTemp.Append(myWRMux.Rel10 ? "1" : "0");
                                sbTemp.Append(myWRMux.Rel11 ? "1" : "0");
                                sbTemp.Append(myWRMux.Rel12 ? "1" : "0");
                                sbTemp.Append(myWRMux.Rel13 ? "1" : "0");
                                sbTemp.Append(",");
                                sbTemp.Append(myWRMux.Din.ToString());
                            }
                            else
                            {
                                sbTemp.Append(myWRMux.SN);
                                sbTemp.Append(",");
                                sbTemp.Append(myWRMux.FW.ToString());
                                sbTemp.Append(",");
                                sbTemp.Append(myWRMux.HW.ToString());
                                sbTemp.Append(",");
                                // The position is the 1-based index of the mux letter in
                                // MuxConfigString, or 0 when the letter does not appear there.
                                sbTemp.Append((Config.GetInstance.MuxConfigString.Value.IndexOf(myWRMux.cAdr) + 1).ToString());
                            }
                        }
                        else
                        {
                            sbTemp.Append("*100 Mux not found");
                        }

                        strResult = sbTemp.ToString();
                        
                        return CommandReturn.Ok;
                    }
                    catch { }
                    return CommandReturn.Failed;

                case Command.GetMuxInputs:
                    try
                    {
                        strResult = string.Empty;
                        System.Text.StringBuilder sbTemp = new System.Text.StringBuilder();
                        // Builds one character per multiplexer A to D. A present one gives Din
                        // plus 64 as a character, so Din 1 becomes 'A'. An absent one gives '0'.
                        for (char wrmux = 'A'; wrmux <= 'D'; wrmux++)
                        {
                            WRMUX myWRMux = WRMUX.Get(wrmux);
                            if (myWRMux.boolPresent)
                            {
                                sbTemp.Append((char)(myWRMux.Din + 64));
                            }
                            else
                            {
                                sbTemp.Append('0');                                                                             
                            }                           
                        }
                        strResult = sbTemp.ToString();
                        return CommandReturn.Ok;
                    }
                    catch { }
                    return CommandReturn.Failed;

                case Command.qNewData:
                    // A null or empty info string is reported as four zero fields.
                    if (String.IsNullOrEmpty(NewDataInfoString))
                    {
                        strResult = "??newdata,0,0,0,0";
                    }
                    else
                    {
                        strResult = "??newdata," + NewDataInfoString;
                    }
                    return CommandReturn.Ok;

                case Command.qNewDataClr:
                    // The string is cleared first, so qNewDataClr always answers with the zero
                    // fields.
                    NewDataInfoString = null;
                    goto case Command.qNewData;
            }
            // Reached by commands that break out of their case and by commands not handled here.
            return CommandReturn.Failed;
        }
        #endregion
    }
}
