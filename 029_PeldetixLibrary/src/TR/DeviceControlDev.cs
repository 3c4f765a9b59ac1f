/*
 * Drives a serial-connected measuring device. A single instance opens the port, identifies the
 * device, and then runs a background thread that polls status on every cycle and executes queued
 * commands. The public Start methods check the request, fill ActTrafo and push a command sequence
 * onto QueCmd that ends in Finish. The thread takes these commands in order: calibration,
 * vector-group search, a wiring check, automatic voltage choice and the averaging measurement
 * loop. Results go out through SendInfo messages and the GotResult event. Status replies update
 * the static Mk3ErrorState flags, whose latched bits become ExCept exceptions that the thread
 * turns into power-off and Stop, and Initialize must run before Initialize2 starts the thread.
 */
using System;
using System.Threading;
using Peldetix.DataAdapter;
using Peldetix.Library.SerialDriver;
using Peldetix.Library.TR.Devices;
using Peldetix.Library.TR.DeviceControl;

namespace Peldetix.Library.TR 
{
    /// <summary>
    /// Other threads reach the device thread through the ExecState handshake fields, the _Stop flag
    /// and the command queue; all of these are plain fields read and written from both sides.
    /// </summary>
    public class DeviceControlDev : IDeviceControl
	{
		#region Fields

		/// <summary>
		/// Every assignment, even one to the same value, moves the old state into _Mk3StateLast.
		/// StatusHandler uses that previous state to tell a reset seen during Startup from one seen
		/// during operation.
		/// </summary>
		public DeviceControlDev.Mk3MainStates Mk3State
		{
			get => _Mk3State;
            set
            {
                _Mk3StateLast = _Mk3State;
                _Mk3State = value;
            }
        }
        public Status.eMajorState State => ActState.Major;

	    /// <summary>
	    /// Identifies the device over a temporary connection. It opens the port, queries type and
	    /// firmware, and picks the TR device object matching the reported type, with TRUnkn when
	    /// neither flag is set. It then closes the port again; Initialize2 reopens it before
	    /// starting the thread.
	    /// </summary>
	    public void Initialize(string ComPort)
		{
			_Config.ComPort = ComPort;
			InitializeSerialPort(ComPort);
			ReadTypeAndVersion();
			if (_Device.Equip.TRType.isMark3)
			{
				_Device.TRDevice = new TRMark3();
			}
			else if (_Device.Equip.TRType.isTR3)
			{
				_Device.TRDevice = new TR3();
			}
			else
			{
				_Device.TRDevice = new TRUnkn();
			}
			_Drv.SerPort.Close();
		}

		/// <summary>
		/// Takes over a driver and equipment data set up elsewhere instead of probing the device.
		/// The COM port name is copied from the adopted port so that Config matches it.
		/// </summary>
		public void Initialize(DeviceControl_Dev_Init _dcInit)
		{
			_Drv = _dcInit.Drv;
				_Device.Equip = _dcInit.Equip;
				_Device.TRDevice = _dcInit.TRDevice;
				_Config.ComPort = _Drv.SerPort.PortName;
		}

		/// <summary>
		/// Second step after either Initialize overload: it opens the port if it is closed and
		/// starts the device thread. Each call creates and starts a new thread and stores it in _t.
		/// </summary>
		public void Initialize2()
		{
			if (!_Drv.SerPort.IsOpen)
			{
				_Drv.SerPort.Open();
			}
			InitializeMeasurementThread();
		}

		#endregion

		#region Initialisation

		/// <summary>
		/// A first "?v1" is sent again once if its reply is not terminated. Block 0 is then read up
		/// to three times until the type reports present. The result is logged whether or not a
		/// type was found.
		/// </summary>
		private void ReadTypeAndVersion()
		{
			if (!_Drv.ExecCmd("?v1").IfTerminator())
			{
				_Drv.ExecCmd("?v1");
			}
			GetMk3SysInfo(0);
			if (!_Device.Equip.TRType.isPresent)
			{
				GetMk3SysInfo(0);
			}
			if (!_Device.Equip.TRType.isPresent)
			{
				GetMk3SysInfo(0);
			}
            SendInfo(TRMessage.Info, "Init", _Device.Equip.TRType, _Device.Equip.VersFW);
        }

		/// <summary>
		/// Port settings come from DeviceControl_Dev_Init.PortSetting, so both initialization paths
		/// use the same settings. Open failures, whether thrown or seen through IsOpen, go to
		/// RaiseExceptionEvent. The driver is created around the port in every case.
		/// </summary>
		private void InitializeSerialPort(string ComPort)
		{
			SerialPort2 ser = new SerialPort2();
			try
			{
				ser.PortName = ComPort;
				DeviceControl_Dev_Init.PortSetting(ser);
				ser.Open();
				if (!ser.IsOpen)
				{
					RaiseExceptionEvent(new Exception($"Could not open {ser.PortName}"));
				}
				else
				{
					SendInfo(TRMessage.Info, "Init,Open", ser.PortName);
				}
			}
			catch (Exception e)
			{
				RaiseExceptionEvent(e);
			}
			_Drv = new GALDAVIK_SerialDriver(ser, Mk3_Cmd);
		}

		/// <summary>
		/// The thread starts at BelowNormal and raises itself to AboveNormal inside its loop.
		/// Setting boolReadSysInfo to Go makes the first idle cycle read all system-info blocks.
		/// </summary>
		private void InitializeMeasurementThread()
		{
			_t = new Thread(ThreadDeviceHandler);
			_t.Priority = ThreadPriority.BelowNormal;
			_t.Name = "DeviceHandler";
			_t.Start();
			boolReadSysInfo = ExecState.Go;
		}

		#endregion

		#region DeviceThread

		/// <summary>
		/// Paces the device loop: it sleeps until NextTick, never longer than 200 ms, and then
		/// schedules the next tick 200 ms after the moment of entry. Example: with NextTick 1100
		/// and entry at 1000 it sleeps 100 ms and sets NextTick to 1200; an entry at 1300 does not
		/// sleep and sets 1500.
		/// </summary>
		private void SyncTickTime()
		{
			int actTime = Environment.TickCount;
			int dtime = NextTick - actTime;
			if (dtime > 0)
			{
				Thread.Sleep(Math.Min(200, dtime));
			}
			NextTick = actTime + 200;
		}

		/// <summary>
		/// Serves the cross-thread requests for system-info reads, system-info writes and the query
		/// dump, in that order. It is called from the idle Ready branch and the Error branch, so
		/// these serial exchanges never interleave with a measurement.
		/// </summary>
		private void SysInfoRw()
		{
			CheckSysRead();
			CheckSysWrite();
			Query();
			if (_t.Priority != ThreadPriority.AboveNormal)
			{
				_t.Priority = ThreadPriority.AboveNormal;
			}
		}

		/// <summary>
		/// Device thread body. Each pass polls status and then acts on Mk3State. In Ready it runs
		/// the command at the head of QueCmd and removes it with Next only afterwards, so a command
		/// that throws stays queued until Stop clears the queue. Any ExCept or other exception
		/// powers the device off, posts a message and stops the job. The loop itself keeps running
		/// for the next job.
		/// </summary>
		private void ThreadDeviceHandler()
		{
			// All calibrations start out invalid so that the first job recalibrates. NextTick is
			// primed so that the first SyncTickTime does not sleep.
			CalibVals.ClearTimerAll();
			TaskAbort = false;
			NextTick = Environment.TickCount;
			SendInfo(TRMessage.Info, "Start DeviceControl");
			do
			{
				try
				{
					SyncTickTime();
					// Exceptions are suppressed while the state is already Error, so a standing
					// error does not throw on every pass; the Error branch below handles it
					// instead.
					StatusHandler(false, !(Mk3State == DeviceControlDev.Mk3MainStates.Error));
					_t.Priority = ThreadPriority.AboveNormal;
					switch (Mk3State)
					{
						case DeviceControlDev.Mk3MainStates.Ready:
							// Peek leaves the command in the queue. Each branch calls Next when it
							// has finished, except Finish, whose Stop clears the whole queue.
							switch (QueCmd.Peek())
							{
								// Idle: reports Ready, serves system-info requests and resets
								// ExeState to No, which the Start methods test before they accept
								// a new job.
								case Commands.eCommands.Nothing:
									ActState.Set(Status.eMinorState.Ready);
									Thread.Sleep(20);
									SysInfoRw();
									if (ExeState != ExecState.No)
									{
										ExeState = ExecState.No;
									}
									break;
								case Commands.eCommands.MakeCalib:
									MakeCalibRatio();
									QueCmd.Next();
									break;
								case Commands.eCommands.MakeCalibAll:
									MakeCalibRatioAll(true);
									QueCmd.Next();
									break;
								case Commands.eCommands.MakeCalibTRex:
									MakeCalibRatioTRex();
									QueCmd.Next();
									break;
								case Commands.eCommands.CheckVerpolung:
									Verpolung();
									QueCmd.Next();
									break;
								case Commands.eCommands.Kennzahl:
									// The vector-group search may replace ActTrafo.Kennzahl, so
									// the relay combination is looked up again for the detected
									// group before any measurement uses it.
									Kennzahl();
									ActTrafo.RC =
										Peldetix.DataAdapter.ProfilTypes.GetRelaisCombination(ActTrafo.Trafo,
																							 ActTrafo.Kennzahl.i);
									QueCmd.Next();
									break;
								case Commands.eCommands.AutoVoltage:
									AutoVoltage();
									QueCmd.Next();
									break;
								// Every measurement command switches the output off afterwards, so
								// the next command starts with the output off.
								case Commands.eCommands.MesseA:
									Messen('A');
									PowerOff();
									QueCmd.Next();
									break;
								case Commands.eCommands.MesseB:
									Messen('B');
									PowerOff();
									QueCmd.Next();
									break;
								case Commands.eCommands.MesseC:
									Messen('C');
									PowerOff();
									QueCmd.Next();
									break;
								case Commands.eCommands.MesseF:
									Messen('F');
									PowerOff();
									QueCmd.Next();
									break;
								// 'X' and 'Y' make Messen use fixed secondary relay codes instead
								// of ActTrafo.RC.
								case Commands.eCommands.TestCMMR:
									Messen('X');
									PowerOff();
									QueCmd.Next();
									break;
								case Commands.eCommands.TestACOfs:
									Messen('Y');
									PowerOff();
									QueCmd.Next();
									break;
								// Nothing is sent here; Messen sends the header itself when it
								// starts.
								case Commands.eCommands.SendHeaderData:
									QueCmd.Next();
									break;
								case Commands.eCommands.Wait100ms:
									Thread.Sleep(100);
									QueCmd.Next();
									break;
								case Commands.eCommands.Wait200ms:
									Thread.Sleep(200);
									QueCmd.Next();
									break;
								case Commands.eCommands.TestRelais:
									TestRelais(TestParameterN);
									QueCmd.Next();
									break;
								case Commands.eCommands.TestParameter:
									ParameterTest(TestParameterN);
									QueCmd.Next();
									break;
								// Sends "XO1", because PowerOff is called with its first flag set,
								// then ends the job; Stop raises MeasureEnded and empties the
								// queue.
								case Commands.eCommands.Finish:
									PowerOff(true);
									ActState.Set(Status.eMinorState.Ready);
									Stop();
									break;
							}
							break;
						// A device-side error cancels any queued job on every pass. System-info
						// requests are still served while the error lasts.
						case DeviceControlDev.Mk3MainStates.Error:
							ActState.Set(Mk3ErrorState.Emergency_pressed.Value ? Status.eMinorState.ErrorEmergency : Status.eMinorState.Error);
							QueCmd.Clear();
							SysInfoRw();
							Stop();
							break;
						// An output found switched on outside any command is switched off, and the
						// job, if there is one, is stopped.
						case DeviceControlDev.Mk3MainStates.PowerOn:
							PowerOff();
							Thread.Sleep(150);
							Stop();
							break;
						case DeviceControlDev.Mk3MainStates.NoComm:
							ActState.Set(Status.eMinorState.ErrorNoComm);
							Stop();
							break;
					}
					_ = ExeState;
				}
				catch (ThreadAbortException)
				{
					if (_Drv.SerPort.IsOpen)
					{
						_Drv.SerPort.Close();
					}
					return;
				}
				catch (ExCept ex)
				{
					PowerOff();
					if (ex.Equals(ExCept.ExcEmergenyPressed))
					{
						ActState.Set(Status.eMinorState.Error);
						SendInfo(TRMessage.ExcEmergencyPressed);
					}
					else if (ex.Equals(ExCept.ExcError))
					{
						// ExcError produces a message here only when the overcurrent flag is set.
						// Other flag states are announced by BoolFlag_Changed when they change.
						if (Mk3ErrorState.OverloadI.Value)
						{
							SendInfo(TRMessage.ExcOvercurrent);
						}
					}
					else if (ex.Equals(ExCept.ExcCommLost))
					{
						SendInfo(TRMessage.ExcCommLost);
					}
					else if (ex.Equals(ExCept.ExcCalibAbort))
					{
						SendInfo(TRMessage.ExcNoCalib);
					}
					else if (ex.Equals(ExCept.ExcH8Reset))
					{
						SendInfo(TRMessage.ErrH8Reset);
						CalibVals.ClearTimerAll();
						boolReadSysInfo = ExecState.Go;
					}
					else if (ex.Equals(ExCept.ExcOvercurrent))
					{
						SendInfo(TRMessage.ExcOvercurrent);
					}
					else if (ex.Equals(ExCept.ExcTestSetup))
					{
						SendInfo(TRMessage.ExcCheckTrafoSetup);
					}
					else if (ex.Equals(ExCept.ExcNoTRex))
					{
						SendInfo(TRMessage.ExcTrexNotFound);
					}
					else if (ex.Equals(ExCept.ExcNoOpt250V))
					{
						SendInfo(TRMessage.ExcOpt250VNotFound);
					}
					else if (ex.Equals(ExCept.ExcStop))
					{
						SendInfo(new TRMessage.ErrorCode(TRMessage.eMessageCat.Info, "Stop"));
					}
					else
					{
						SendInfo(TRMessage.Exception, ex.ToString());
						RaiseExceptionEvent(ex);
					}
					Stop();
				}
				catch (Exception e)
				{
					PowerOff();
					Stop();
					SendInfo(TRMessage.Exception, e.ToString());
					RaiseExceptionEvent(e);
				}
			}
			while (!TaskAbort);
			TaskAbort = false;
			SendInfo(TRMessage.Exception, "Thread aborted");
		}

        #region Query System Data

        /// <summary>
        /// Serves the read handshake: a caller sets boolReadSysInfo or boolReadSysInfoSingle to Go,
        /// and this moves the flag through Processing to Finished_Ok once the blocks are read.
        /// Block 1 is not listed because block 0 shares its case. An exception during the reads
        /// leaves the flag at Processing.
        /// </summary>
        private void CheckSysRead()
		{
			if (boolReadSysInfo == ExecState.Go)
			{
				boolReadSysInfo = ExecState.Processing;
				GetMk3SysInfo(0);
				GetMk3SysInfo(2);
				GetMk3SysInfo(3);
				GetMk3SysInfo(4);
				GetMk3SysInfo(5);
				GetMk3SysInfo(6);
				boolReadSysInfo = ExecState.Finished_Ok;
			}
			if (boolReadSysInfoSingle == ExecState.Go)
			{
				boolReadSysInfoSingle = ExecState.Processing;
				GetMk3SysInfo(SysInfoNum);
				boolReadSysInfoSingle = ExecState.Finished_Ok;
			}
		}

		/// <summary>
		/// Sets the handshake flag to Go and polls it every 10 ms, at most 100 times, which is
		/// about one second. It returns false when the device thread reports Finished_Ok, and true
		/// on Finished_Fail or timeout, so true means the request did not succeed. B must be a
		/// field the device thread reads. Example: while the thread is measuring, the flag stays Go
		/// and the call returns true after about 1 s; the request remains pending for the next idle
		/// pass.
		/// </summary>
		public static bool ProceedAndWait(ref ExecState B)
		{
			B = ExecState.Go;
			int timer = 100;
			while (timer != 0)
			{
				Thread.Sleep(10);
				timer--;
				if (B == ExecState.Finished_Fail)
				{
					break;
				}
				if (B == ExecState.Finished_Ok)
				{
					return false;
				}
			}
			return true;
		}

		public bool CheckSysReadWait(int n)
		{
			// SysInfoNum is set before the flag so that the device thread reads the requested
			// block. The single read and the single write requests share this number.
			SysInfoNum = n;
			return ProceedAndWait(ref boolReadSysInfoSingle);
		}

		/// <summary>
		/// Writes blocks 0, 2, 4, 5 and 6 and then sends SSafe as block 99. Every step runs even
		/// after an earlier failure, and any failure gives Finished_Fail.
		/// </summary>
		private void CheckSysWrite()
		{
			if (boolWriteSysInfo == ExecState.Go)
			{
				boolWriteSysInfo = ExecState.Processing;
				bool err = false;
				err |= SetMk3SysInfo(0);
				err |= SetMk3SysInfo(2);
				err |= SetMk3SysInfo(4);
				err |= SetMk3SysInfo(5);
				err |= SetMk3SysInfo(6);
				err |= SetMk3SysInfo(99);
				if (err)
				{
					boolWriteSysInfo = ExecState.Finished_Fail;
				}
				else
				{
					boolWriteSysInfo = ExecState.Finished_Ok;
				}
			}
			if (boolWriteSysInfoSingle == ExecState.Go)
			{
				boolWriteSysInfoSingle = ExecState.Processing;
				if (SetMk3SysInfo(SysInfoNum))
				{
					boolWriteSysInfoSingle = ExecState.Finished_Fail;
				}
				else
				{
					boolWriteSysInfoSingle = ExecState.Finished_Ok;
				}
			}
		}

		private void GetMk3SysInfo(int p)
		{
			GetMk3SysInfo(p, false);
		}

		/// <summary>
		/// Reads one numbered block of device data into _Device, parsing each reply with
		/// ParameterHandling. With bLog set, every reply is also posted as an InfoSys message.
		/// Numbers without a case do nothing.
		/// </summary>
		private void GetMk3SysInfo(int p, bool bLog)
		{
			switch (p)
			{
				case 0:
				case 1:
					// Replaces _Device.Equip as a whole with the object built by
					// DeviceControl_Dev_Init.GetMk3SysInfo0.
					_Device.Equip = DeviceControl_Dev_Init.GetMk3SysInfo0(_Drv);
					if (bLog)
					{
						SendInfo(TRMessage.InfoSys, "?vt", _Device.Equip.TRType);
						SendInfo(TRMessage.InfoSys, "?v1", _Device.Equip.DeviceName, _Device.Equip.VersFW);
						SendInfo(TRMessage.InfoSys, "?vn", _Device.Equip.iSN);
					}
					return;
				case 2:
					{
						string s = "?s2";
						_Drv.ExecCmd(s, out var rp);
						ParameterHandling.GetFloat(rp, 0, ref _Device.Mk3Info.Unetz);
						if (bLog)
						{
							SendInfo(TRMessage.InfoSys, s, rp);
						}
						s = "?so";
						_Drv.ExecCmd(s, out  rp);
						int Opt = 0;
						ParameterHandling.GetInt(rp, ref Opt);
						_Device.Mk3Info.Options = Opt;
						// Option bits are applied only when the Opt_Mark0 bit (0x8000) is clear
						// and the value is not negative. Otherwise the flags keep their previous
						// values, while Options still holds the raw number. Example: 10 sets
						// OptSafety (2) and OptICL (8) and clears OptOVP and Opt1VTrafo.
						if ((Opt & 0x8000) == 0 && Opt >= 0)
						{
							_Device.Mk3Info.OptSafety = (Opt & 2) != 0;
							_Device.Mk3Info.OptOVP = (Opt & 1) != 0;
							_Device.Mk3Info.OptICL = (Opt & 8) != 0;
							_Device.Mk3Info.Opt1VTrafo = (Opt & 4) != 0;
						}
						return;
					}
				case 3:
					{
						string s = "?vb";
						_Drv.ExecCmd(s, out var rp);
						ParameterHandling.GetFloat(rp, ref _Device.VersHWCtrl);
						if (bLog)
						{
							SendInfo(TRMessage.InfoSys, s, rp);
						}
						s = "?vd";
						_Drv.ExecCmd(s, out  rp);
						ParameterHandling.GetFloat(rp, ref _Device.VersHWAnalog);
						if (bLog)
						{
							SendInfo(TRMessage.InfoSys, s, rp);
						}
						s = "?ve";
						_Drv.ExecCmd(s, out  rp);
						ParameterHandling.GetFloat(rp, ref _Device.VersHWRelais);
						if (bLog)
						{
							SendInfo(TRMessage.InfoSys, s, rp);
						}
						return;
					}
				case 4:
					foreach (sParameter.clGainKor gkr in _Device.Parameter.GainKorr)
					{
						// Gain corrections for Gain05 are read only when the 250 V option is
						// present. Each reply carries magnitude as field 0 and phase as field 1.
						if (gkr.eGain == eGains.Gain05 && !Device.Mk3Info.Opt250V)
						{
							continue;
						}
						string  rp;
						_Drv.ExecCmd(gkr.CmdAsk, out  rp);
						ParameterHandling.GetFloat(rp, 0, ref gkr.GainKorr.Abs);
						ParameterHandling.GetFloat(rp, 1, ref gkr.GainKorr.Phase);
						if (bLog)
						{
							SendInfo(TRMessage.InfoSys, gkr.CmdAsk, rp);
						}
					}
					return;
				case 5:
					foreach (sParameter.clACOffset CO in _Device.Parameter.ACOffset)
					{
						// Sends one query per AC-offset entry, keyed by the voltage's TRMk3Code.
						// Reply fields 0 and 1 are stored as the real and imaginary parts.
						string s = $"?ka{CO.Volt.TRMk3Code}";
						_Drv.ExecCmd(s, out var rp);
						ParameterHandling.GetFloat(rp, 0, ref CO.AcOff.Re);
						ParameterHandling.GetFloat(rp, 1, ref CO.AcOff.Im);
						if (bLog)
						{
							SendInfo(TRMessage.InfoSys, s, rp);
						}
					}
					return;
				case 6:
					{
						string s = "?kv";
						_Drv.ExecCmd(s, out var rp);
						ParameterHandling.GetFloat(rp, 0, ref _Device.UHKorr);
						if (bLog)
						{
							SendInfo(TRMessage.InfoSys, s, rp);
						}
						s = "?ki";
						_Drv.ExecCmd(s, out  rp);
						ParameterHandling.GetFloat(rp, 0, ref _Device.ItestKorr);
						if (bLog)
						{
							SendInfo(TRMessage.InfoSys, s, rp);
						}
						float CalibDay2 = 0f;
						s = "?f1";
						_Drv.ExecCmd(s, out  rp);
						ParameterHandling.GetFloat(rp, 0, ref CalibDay2);
						if (bLog)
						{
							SendInfo(TRMessage.InfoSys, s, rp);
						}
						// The date arrives as a float. Adding 0.5 before the cast rounds
						// non-negative values half up; the result is zero-padded to six digits and
						// split with dots after the second and fourth digit. Example: 5.4 becomes
						// 5, then "000005", then "00.00.05".
						long tmp = (long)(CalibDay2 + 0.5f);
						_Device.CalibDate = tmp.ToString("D6").Insert(4, ".").Insert(2, ".");
						return;
					}
				case 50:
					{
						// Block 50 stores the raw offset and debug strings without parsing them;
						// Messen reads this block before every measurement.
						string s = "?o";
						_Drv.ExecCmd(s, out var rp);
						_Device.Mk3Info.OffsetValues = rp;
						if (bLog)
						{
							SendInfo(TRMessage.InfoSys, s, rp);
						}
						s = "?d";
						_Drv.ExecCmd(s, out  rp);
						_Device.Mk3Info.DebugMessage = rp;
						if (bLog)
						{
							SendInfo(TRMessage.InfoSys, s, rp);
						}
						break;
					}
			}
		}

		private void SetActualDate()
		{
			SetActualDate(DateTime.Now);
		}

		private void SetActualDate(DateTime dt)
		{
			// Formats the date as two-digit day, month and year after "SF1,".
			_Drv.ExecCmd($"SF1,{dt:ddMMyy}");
		}

		private void SetActualDate(long l)
		{
			_Drv.ExecCmd($"SF1,{l}");
		}

		private bool SetMk3SysInfo(int p)
		{
			return SetMk3SysInfo(p, false);
		}
        /// <summary>
        /// Writes one numbered block from _Device to the device. It returns true if any command was
        /// not acknowledged as Ok. Blocks 1 and 3 and any unknown number send nothing and return
        /// false. Every command in a block is sent even after an earlier one fails.
        /// </summary>
        private bool SetMk3SysInfo(int p, bool bLog)
		{
			bool err = false;
			switch (p)
			{
				case 0:
					{
						// Block 0 writes the hardware versions, the serial number and the type
						// code; TRType.Code is sent as its integer value.
						string s2 = $"SB {_Device.VersHWCtrl:F2}";
					    GALDAVIK_Responds rp0 = _Drv.ExecCmd(s2, out var rp);
						if (bLog)
						{
							SendInfo(TRMessage.InfoSys, s2, rp);
						}
						err |= !rp0.IfOk();
						s2 = $"SN {_Device.Equip.iSN}";
						rp0 = _Drv.ExecCmd(s2, out rp);
						if (bLog)
						{
							SendInfo(TRMessage.InfoSys, s2, rp);
						}
						err |= !rp0.IfOk();
						s2 = $"ST {(int)_Device.Equip.TRType.Code}";
						rp0 = _Drv.ExecCmd(s2, out rp);
						if (bLog)
						{
							SendInfo(TRMessage.InfoSys, s2, rp);
						}
						err |= !rp0.IfOk();
						s2 = $"SD {_Device.VersHWAnalog}";
						rp0 = _Drv.ExecCmd(s2, out rp);
						if (bLog)
						{
							SendInfo(TRMessage.InfoSys, s2, rp);
						}
						err |= !rp0.IfOk();
						s2 = $"SE {_Device.VersHWRelais}";
						rp0 = _Drv.ExecCmd(s2, out rp);
						if (bLog)
						{
							SendInfo(TRMessage.InfoSys, s2, rp);
						}
						err |= !rp0.IfOk();
						break;
					}
				case 2:
					{
						// Rebuilds the option word from the four flags, using the same bit values
						// GetMk3SysInfo decodes, and always sets Opt_Mark1 (16384). Example:
						// OptSafety and OptICL give 2 | 8 | 16384 = 16394, sent as "SO 16394".
						int Opt = 0;
						Opt |= _Device.Mk3Info.OptSafety ? 2 : 0;
						Opt |= _Device.Mk3Info.OptOVP ? 1 : 0;
						Opt |= _Device.Mk3Info.OptICL ? 8 : 0;
						Opt |= _Device.Mk3Info.Opt1VTrafo ? 4 : 0;
						Opt |= 16384;
						string s2 = $"SO {Opt}";
						GALDAVIK_Responds rp0 = _Drv.ExecCmd(s2, out var rp);
						if (bLog)
						{
							SendInfo(TRMessage.InfoSys, s2, rp);
						}
						err |= !rp0.IfOk();
						break;
					}
				case 4:
					foreach (sParameter.clGainKor gkr in _Device.Parameter.GainKorr)
					{
						// Entries without a set command are skipped. Magnitude is sent with six
						// decimals and phase with four.
						if (!string.IsNullOrEmpty(gkr.CmdSet))
						{
							string s2 = $"{gkr.CmdSet},{gkr.GainKorr.Abs:F6},{gkr.GainKorr.Phase:F4}";
							GALDAVIK_Responds rp0 = _Drv.ExecCmd(s2, out var rp);
							if (bLog)
							{
								SendInfo(TRMessage.InfoSys, s2, rp);
							}
							err |= !rp0.IfOk();
						}
					}
					// After gain or AC-offset writes, the device's date field is set to the
					// current date through SetActualDate.
					SetActualDate();
					break;
				case 5:
					foreach (sParameter.clACOffset CO in _Device.Parameter.ACOffset)
					{
						string s2 = $"SA{CO.Volt.TRMk3Code},{CO.AcOff.Re:F2},{CO.AcOff.Im:F2}";
						GALDAVIK_Responds rp0 = _Drv.ExecCmd(s2, out var rp);
						if (bLog)
						{
							SendInfo(TRMessage.InfoSys, s2, rp);
						}
						err |= !rp0.IfOk();
					}
					SetActualDate();
					break;
				case 6:
					{
						string s2 = $"SV {_Device.UHKorr:F6}";
						GALDAVIK_Responds rp0 = _Drv.ExecCmd(s2, out var rp);
						// The replies to SV and SI are parsed back into UHKorr and ItestKorr, so
						// these fields follow the device's answer rather than only the value that
						// was sent.
						ParameterHandling.GetFloat(rp, 0, ref _Device.UHKorr);
						if (bLog)
						{
							SendInfo(TRMessage.InfoSys, s2, rp);
						}
						err |= !rp0.IfOk();
						s2 = $"SI {_Device.ItestKorr:F6}";
						rp0 = _Drv.ExecCmd(s2, out rp);
						ParameterHandling.GetFloat(rp, 0, ref _Device.ItestKorr);
						if (bLog)
						{
							SendInfo(TRMessage.InfoSys, s2, rp);
						}
						err |= !rp0.IfOk();
						break;
					}
				case 99:
					{
						// SSafe reports its outcome as InfoSys whether or not bLog is set; a
						// failure marks the block as failed.
						GALDAVIK_Responds rp = _Drv.ExecCmd("SSafe");
						if (rp.IfOk())
						{
							SendInfo(TRMessage.InfoSys, "SSafe,SUCCESS");
						}
						else
						{
							SendInfo(TRMessage.InfoSys, "SSafe,FAILED!!");
							err = true;
						}
						break;
					}
				case 1:
				case 3:
					break;
			}
			if (err)
			{
				SendInfo(TRMessage.InfoSys, "SetMk3SysInfo failed");
			}
			return err;
		}

		/// <summary>
		/// Posts the raw reply of one query command, or the driver's response name when the reply
		/// was not terminated.
		/// </summary>
		private void QuerySendInfo(string cmd)
		{
			string resultdat;
			GALDAVIK_Responds rr = _Drv.ExecCmd(cmd, out resultdat);
			if (rr.IfTerminator())
			{
				SendInfo(TRMessage.InfoSys, cmd, resultdat);
			}
			else
			{
				SendInfo(TRMessage.InfoSys, "Err: " + rr.Name);
			}
		}

		/// <summary>
		/// Dumps a fixed list of device queries as InfoSys messages, followed by the decoded relay
		/// state. It runs once per Go request and always finishes as Finished_Ok.
		/// </summary>
		private void Query()
		{
			if (boolQuery != ExecState.Go)
			{
				return;
			}
			boolQuery = ExecState.Processing;
			QuerySendInfo("?v1");
			QuerySendInfo("?s1");
			QuerySendInfo("?s2");
			QuerySendInfo("?u");
			QuerySendInfo("?vc");
			QuerySendInfo("?vt");
			QuerySendInfo("?vb");
			QuerySendInfo("?vn");
			QuerySendInfo("?r");
			QuerySendInfo("?o");
			QuerySendInfo("?c1");
			QuerySendInfo("?c2");
			QuerySendInfo("?c3");
			QuerySendInfo("?c4");
			QuerySendInfo("?c8");
			QuerySendInfo("?s2");
			SendInfo(TRMessage.Info, QueryRelais());
			boolQuery = ExecState.Finished_Ok;
		}

        private string QueryRelais()
		{
			string resultdat;
            int n = 0;
			// Reads the relay word with "?r", takes its first field as an integer and turns it
			// into relay names.
			_Drv.ExecCmd("?r", out resultdat);
			ParameterHandling.GetInt(resultdat, 0, ref n);
			return QueryRelais(n);
		}

		/// <summary>
		/// Names every relay whose bit is set in the low 32 bits of rc, joined by ';' in table
		/// order rather than bit order. Example: 65 + 65536 gives "UtoH1;UtoH0;SelPos0", and 0
		/// gives an empty string.
		/// </summary>
		private string QueryRelais(long rc)
		{
			string rel = "";
			foreach (LLRelais l in LLRelais.Relais)
			{
				if ((l.N & (uint)rc) != 0)
				{
					rel += ";";
					rel += l.RelCode;
				}
			}
			return rel.TrimStart(';');
		}

        #endregion

        /// <summary>
        /// Packs the first four characters of the status field into a word. The word is accepted
        /// only if every byte has its top two bits equal to 01, that is, a value from 0x40 to 0x7F;
        /// a field shorter than four characters packs to 0 and fails this test. On acceptance every
        /// flag in AllFlag reads its bit, which may fire change handlers, and the result is true if
        /// any Fehler-class flag is set. A rejected field is reported as a syntax error and counts
        /// as no error.
        /// </summary>
        private bool ScanDataBits(char[] Data)
		{
			uint Mark = Mk3ErrorState.BoolFlag.DataBit2uint(Data);
			bool r = false;
			if ((Mark & 0xC0C0C0C0u) == 0x40404040u)
			{
				foreach (Mk3ErrorState.BoolFlag bf in Mk3ErrorState.AllFlag)
				{
					bf.ReadBit(Mark);
					if (bf.ErrCl == Mk3ErrorState.BoolFlag.ErrorClass.Fehler)
					{
						r |= bf.Value;
					}
				}
				// OptionValid turns this into a one-time check: a missing 250 V option is reported
				// at the first accepted status only.
				if (!_Device.Mk3Info.OptionValid)
				{
					if (!Mk3ErrorState.Opt250VPresent.Value)
					{
						SendInfo(TRMessage.Data250VOpt, Mk3ErrorState.Opt250VPresent.Value);
					}
					_Device.Mk3Info.OptionValid = true;
				}
				return r;
			}
			SendInfo(TRMessage.ErrSyntax, "?s1");
			return false;
		}

		/// <summary>
		/// Default change handler for every flag that has no OnChange of its own; the constructor
		/// registers it. It copies flags into Mk3Info or the tap input, invalidates the TRex
		/// calibration when TRex presence changes, and invalidates all calibrations when the reset
		/// flag rises. It then posts the message for the flag's new state. TapChangerIn posts its
		/// own message and returns early. When the message has no text of its own, the flag name is
		/// passed instead.
		/// </summary>
		private void BoolFlag_Changed(Mk3ErrorState.BoolFlag bf)
		{
			if (bf == Mk3ErrorState.TRexPresent)
			{
				TRexCal.Cal1.SetInvalid();
			}
			else if (bf == Mk3ErrorState.TapChangerIn)
			{
				_boolTapInput = bf.Value;
				SendInfo(bf.TRM, bf.Value, bf.sText);
				return;
			}
			else if (bf == Mk3ErrorState.Freq_50Hz)
			{
				_Device.Mk3Info.Freq50Hz = bf.Value;
			}
			else if (bf == Mk3ErrorState.Line230V)
			{
				_Device.Mk3Info.Netz230V = bf.Value;
			}
			else if (bf == Mk3ErrorState.Opt250VPresent)
			{
				_Device.Mk3Info.Opt250V = bf.Value;
			}
			else if (bf == Mk3ErrorState.NeustartH8)
			{
				if (bf.Value)
				{
					CalibVals.ClearTimerAll();
				}
			}
			else
			{
				_ = Mk3ErrorState.TapChangerIn;
			}
			if (bf.TRM != null)
			{
                SendInfo(bf.TRM, string.IsNullOrEmpty(bf.TRM.Text) ? bf.Name : "", bf.sText);
			}
		}

		#endregion

		#region ExceptionHandling

		private void RaiseExceptionEvent(Exception ex)
		{
			// The exception is stored in Config._lastException before notification, so it can be
			// read even when no handler is subscribed.
			Config._lastException = ex;
			if (Notification != null)
			{
				Notification(ex);
			}
		}

		private void SendInfo(TRMessage.ErrorCode err, params object[] p)
		{
			// Null message codes are dropped, so callers can pass a flag's TRM without checking
			// it. The current ActState travels with every message.
			if (err != null)
			{
				Msg.SendMessage(err, err.Cat, ActState, p);
			}
		}

		/// <summary>   Status handler.  Intended to periodically perform status checks and send status messages. </summary>
		///
		/// <param name="Wait">             true to wait. </param>
		/// <param name="SendExceptions">   true to send exceptions. </param>
		private void StatusHandler(bool Wait, bool SendExceptions)
        {
            // The poll is not logged while in Ready, so idle polling does not fill the log.
            StatusHandler(Wait, SendExceptions, Mk3State == DeviceControlDev.Mk3MainStates.Ready);
        }

		/// <summary>   Status handler.  Intended to periodically perform status checks and send status messages. </summary>
		///
		/// <param name="Wait">             true to wait. </param>
		/// <param name="SendExceptions">   true to send exceptions. </param>
		/// <param name="SuppressLog">      true to suppress logging. </param>
		private void StatusHandler(bool Wait, bool SendExceptions, bool SuppressLog)
        {
			// Send all tapping output ?
			if (!string.IsNullOrEmpty(sTapOutTime))
			{
				// A pending tap-output command is sent before the poll and then cleared. The
				// setters only queue it, so it reaches the device at the next status poll,
				// including polls made inside a measurement.
				SendCommandOk(sTapOutTime);
				sTapOutTime = string.Empty;
			}
			// Update Mk3 Status
			_Drv.SendCmd("?s1", SuppressLog);
			// The reply is awaited for at most 100 ms. Its comma-separated fields are the state
			// number, the status bits and an optional wait time.
			var rr = _Drv.RecData(out var receive, 100, SuppressLog);
			var data = receive.Split(',');
			bool Event_Reset = false;

			switch (rr.Code)
			{
				case 13: // 13 Ok, Messages follows
					{
						int iState = 0;
						// Any good reply resets the failure count that leads to NoComm.
						ErrorCounter = 0;
						ParameterHandling.GetInt(data[0], ref iState);
						var tMk3State = (DeviceControlDev.Mk3MainStates)iState;
						// In warning mode the tap output follows the output-on state through
						// TapOutput_Warning, which queues the XT command for the next poll:
						// entering PowerOn sets the warning, and any other state change clears it.
						if (UseTCRelaisAsWarning && tMk3State != Mk3State)
						{
							if (tMk3State == DeviceControlDev.Mk3MainStates.PowerOn)
							{
								TapOutput_Warning = true;
							}
							else
							{
								TapOutput_Warning = false;
							}
						}
						// A change from Startup straight to Error marks a reset event, so an
						// emergency stop that is already pressed is raised even though its flag
						// did not change.
						Event_Reset = Mk3State == DeviceControlDev.Mk3MainStates.Startup && tMk3State == DeviceControlDev.Mk3MainStates.Error;
						// State numbers outside the known states keep the old state and trigger a
						// resync of the driver's message counter.
						switch (tMk3State)
						{
							case DeviceControlDev.Mk3MainStates.Startup:
							case DeviceControlDev.Mk3MainStates.Init:
							case DeviceControlDev.Mk3MainStates.Ready:
							case DeviceControlDev.Mk3MainStates.PowerOn:
							case DeviceControlDev.Mk3MainStates.Calibrate:
							case DeviceControlDev.Mk3MainStates.Error:
								Mk3State = tMk3State;
								break;
							default:
								DeviceControl_Dev_Init.ReSyncmessageCounter(_Drv, 2);
								break;
						}
						// This runs only when a Fehler-class flag is set. XIR is sent, then
						// latched flags are turned into exceptions in a fixed priority: reset,
						// overcurrent, communication lost, then emergency on a reset event. Each
						// latch is cleared before its throw, so it is raised once.
						if (data.Length > 1 && ScanDataBits(data[1].ToCharArray()))
						{
							_Drv.ExecCmd("XIR").IfOk();
							if (Mk3ErrorState.NeustartH8.ValueLatched)
							{
								Mk3ErrorState.NeustartH8.ValueLatched = false;
								// A reset seen while the previous state was Startup is expected
								// and only logged; at any later time it cancels the job.
								if (_Mk3StateLast == DeviceControlDev.Mk3MainStates.Startup)
								{
									SendInfo(TRMessage.Info, TRMessage.ErrH8Reset.Text);
								}
								else
								{
									throw ExCept.ExcH8Reset;
								}
							}
							if (Mk3ErrorState.OverloadI.ValueLatched)
							{
								Mk3ErrorState.OverloadI.ValueLatched = false;
								throw ExCept.ExcOvercurrent;
							}
							if (Mk3ErrorState.CommLost.ValueLatched)
							{
								Mk3ErrorState.CommLost.ValueLatched = false;
								throw ExCept.ExcCommLost;
							}
							if (Event_Reset && Mk3ErrorState.Emergency_pressed.Value)
							{
								throw ExCept.ExcEmergenyPressed;
							}
							// With SendExceptions set, an emergency change raises
							// ExcEmergenyPressed, and any other error sets Error and raises
							// ExcError. Without it, the error is left to the Error branch of the
							// thread.
							if (SendExceptions)
							{
								if (Mk3ErrorState.Emergency_pressed.ValueChanged)
								{
									throw ExCept.ExcEmergenyPressed;
								}
								Mk3State = DeviceControlDev.Mk3MainStates.Error;
								throw ExCept.ExcError;
							}
						}
						// Wait sleeps for the device's suggested time from the third field, 1 ms
						// by default and at most 200 ms. Example: a suggested 350 sleeps 200 ms.
						if (Wait)
						{
							int dt = 1;
							if (data.Length > 2)
							{
								ParameterHandling.GetInt(data[2], ref dt);
							}
							dt = Math.Min(dt, 200);
							Thread.Sleep(dt);
						}
						return;
					}

				// Syntax and code errors go on to the failure count like any other reply that is
				// not code 13.
				case 14: // 14 Syntax Error
				case 15: // 15 Wrong Code                     
					break;
			}
			// Counts consecutive failed polls. Failures one to six raise ErrorCounter to 6. The
			// seventh switches to NoComm and posts ErrNoCom once, moving the count to 7, so later
			// failures stay silent until a good reply resets the count.
			if (ErrorCounter > 5)
			{
				Mk3State = DeviceControlDev.Mk3MainStates.NoComm;
				if (ErrorCounter == 6)
				{
					SendInfo(TRMessage.ErrNoCom);
					ErrorCounter++;
				}
			}
			else
			{
				ErrorCounter++;
			}
		}

		#endregion

		#region Public properties

		public bool ExtraRatioFilter
		{
			get => ExtraFilter;
            set => ExtraFilter = value;
        }

        public bool AvgInversRatio
		{
			get => _AvgInvRatio;
            set => _AvgInvRatio = value;
        }

		/// <summary>
		/// Setting true aborts the device thread with Thread.Abort, and the thread's abort handler
		/// closes the port. Setting false only stores the flag.
		/// </summary>
		public bool TaskAbort
		{
			get => _TaskAbort;
            set 
			{ 
				_TaskAbort = value;
				if (value)
				{
					_t.Abort();
				}
			}
        }

		public Status cActState => ActState;

	    public DeviceParameter Device
		{
			get => _Device;
            set => _Device = value;
        }

		public DeviceConfig Config
		{
			get => _Config;
            set => _Config = value;
        }

		#endregion

		#region Power State

		private void PowerOff()
		{
			PowerOff(false);
		}

		private void PowerOff(bool OhneNachleuchtenVoltageOn)
		{
			PowerOff(OhneNachleuchtenVoltageOn, false);
		}

		/// <summary>
		/// Sends "XO1" when the first flag is set and "XO" otherwise. A reply other than code 1 is
		/// reported but not thrown, so the error paths that call this go on to Stop.
		/// </summary>
		private void PowerOff(bool OhneNachleuchtenVoltageOn, bool Silent)
		{
            string cmd = OhneNachleuchtenVoltageOn ? "XO1" : "XO";
            var rr = _Drv.ExecCmd(cmd);
			switch (rr.Code)
			{
				case 1: // ok
					if (!Silent)
					{
						SendInfo(TRMessage.Info, "Power switched off");
					}
					break;
				default:
					SendInfo(TRMessage.ErrRespNotOk, cmd);
					break;
			}
		}

		private bool PowerOn(Peldetix.DataAdapter.ProfilTypes.VoltageType volt, bool ReportErrCalib)
		{
			return PowerOn(volt, ReportErrCalib, false);
		}

		/// <summary>
		/// Sets the output voltage by its TRMk3Code, with a 2 s timeout. It returns false on
		/// success. For code 6 with ReportErrCalib set, it invalidates all calibrations and throws
		/// ExcCalibAbort. Code 6 without that flag returns false. Any other code posts a message
		/// and returns true.
		/// </summary>
		private bool PowerOn(Peldetix.DataAdapter.ProfilTypes.VoltageType volt, bool ReportErrCalib, bool Silent)
		{
            string outpar;
			string cmd = "XP " + volt.TRMk3Code;
			var rr = _Drv.ExecCmd(cmd, out outpar, 2000);
			switch (rr.Code)
			{
				case 1:
					if (!Silent)
					{
						SendInfo(TRMessage.Info, "Voltage set to " + volt.Bez);
					}
					break;
				case 6:
					if (ReportErrCalib)
					{
						SendInfo(TRMessage.ErrCalib);
						CalibVals.ClearTimerAll();
						throw ExCept.ExcCalibAbort;
					}
					return ReportErrCalib;
				default:
					SendInfo(TRMessage.ErrRespNotOk, cmd, rr.Name);
					return true;
			}
			return false;
		}

		private bool SendCommandOk(string cmd)
		{
			return SendCommandOk(cmd, null, 0);
		}

		private bool SendCommandOk(string cmd, string MessageOk)
		{
			return SendCommandOk(cmd, MessageOk, 0);
		}
		/// <summary>
		/// Returns true only for code 1 and posts MessageOk on success when one is given. A TimeOut
		/// of 0 is passed to the driver unchanged.
		/// </summary>
		private bool SendCommandOk(string cmd, string MessageOk, int TimeOut)
		{
			string outpar;
			var rr = _Drv.ExecCmd(cmd, out outpar, TimeOut);
			switch (rr.Code)
			{
				case 1:
					if (!string.IsNullOrEmpty(MessageOk))
					{
						SendInfo(TRMessage.Info, MessageOk);
					}
					return true;
				default:
					SendInfo(TRMessage.ErrRespNotOk, cmd, rr.Name);
					return false;
			}
		}

        #endregion

		#region Data

		#region fields
		public TRMessage MsgHandler => Msg;
        public Status ActState = new Status(Status.eMinorState.InitInit);
		/// <summary>
		/// Moving averages shared by Messen and the TRex calibration; both clear them before use.
		/// </summary>
		private DeviceControlDev.avgData Avg = new DeviceControlDev.avgData();
	    private DeviceControlDev.clKennzahl[] Kennzahlen = new DeviceControlDev.clKennzahl[3];
		/// <summary>
		/// The module passed to the driver and, through Mk3_All, to Logging.
		/// </summary>
		private GALDAVIK_Module Mk3_Cmd = new GALDAVIK_Module(GALDAVIK_Module.eMod.Mk3, GALDAVIK_Module.eCmd.Msg, "Mk3");
	    private GALDAVIK_Module[] Mk3_All;
	    public GALDAVIK_SerialDriver _Drv;
		private DeviceParameter _Device = new DeviceParameter();
		private DeviceConfig _Config = new DeviceConfig();
		private bool _TaskAbort;
		private bool _Stop;
		public DeviceControlDev.Mk3MainStates _Mk3StateLast = DeviceControlDev.Mk3MainStates.Startup;
		private DeviceControlDev.Mk3MainStates _Mk3State = DeviceControlDev.Mk3MainStates.Startup;
		/// <summary>
		/// The job description: the Start methods fill it and the command handlers read it.
		/// ActTrafo is a struct field, so its members are changed in place.
		/// </summary>
		public DeviceControlDev.sTrafo ActTrafo;
        public TRMessage Msg = new TRMessage();
		private Commands QueCmd = new Commands();
        /// <summary>
        /// Job flag: a Start method sets it to Go, and the thread resets it to No when the queue is
        /// empty. Start methods refuse a new job while it differs from the zero value.
        /// </summary>
        public ExecState ExeState;
	    private static DeviceControlDev _this;
		private int ErrorCounter;
        public Thread _t;
		/// <summary>
		/// The timer is created without a schedule; StartLogging gives it a 5 s period for flushing
		/// the log buffer.
		/// </summary>
		private Timer tmr = new Timer(FlushLogging);
	    /// <summary>
	    /// Lead resistance used by Messe for wire compensation; 0 turns the compensation off.
	    /// </summary>
	    public float Rwires_mOhm;
        public event NotificationDelegate Notification;
		private bool ExtraFilter;
        private bool _AvgInvRatio;
		/// <summary>
		/// Pending tap-output command, empty when there is none; StatusHandler sends and clears it.
		/// </summary>
		private string sTapOutTime = string.Empty;
		private bool _TapOutput_Warning;
		private bool _boolTapInput;
		private int TestParameterN;
		/// <summary>
		/// Cross-thread handshakes: a caller sets a flag to Go, and the idle device thread sets it
		/// to Processing and then to Finished_Ok or Finished_Fail.
		/// </summary>
		public ExecState boolReadSysInfoSingle;
		public ExecState boolWriteSysInfoSingle;
		public int SysInfoNum;
		public ExecState boolReadSysInfo;
		public ExecState boolWriteSysInfo;
		public ExecState boolQuery;
		private DeviceControlDev.Verpolungsdaten VerPolDaten = new DeviceControlDev.Verpolungsdaten();
		/// <summary>
		/// Static, so every instance shares one pacing deadline.
		/// </summary>
		private static int NextTick = 0;
        #endregion

        /// <summary>
        /// Private: instances come from GetInstance. BoolFlag_Changed becomes the static default
        /// handler of all flags, so the instance created last receives every flag change.
        /// </summary>
        private DeviceControlDev()
		{
			_Config.ComPort = "COM2";
			Mk3_All = new GALDAVIK_Module[1] { Mk3_Cmd };
			Mk3ErrorState.BoolFlag.OnChangeDefault = BoolFlag_Changed;
		}

	    /// <summary>
	    /// Creates the instance on first use and returns the same one afterwards.
	    /// </summary>
	    public static DeviceControlDev GetInstance()
		{
			if (_this == null)
			{
				_this = new DeviceControlDev();
			}
			return _this;
		}

		/// <summary>
		/// Call this only after GetInstance has created an instance. With a thread present it
		/// aborts the thread, waits 50 ms and clears _t. It then drops the instance, so the next
		/// GetInstance builds a fresh one.
		/// </summary>
		public static void ClearInstance()
		{
			if (_this._t != null)
			{
				_this.TaskAbort = true;
				Thread.Sleep(50);
				GC.Collect();
				_this._t = null;
			}
			_this = null;
		}

		#region Measurement

		/// <summary>
		/// One measurement read: "?m2" for external voltage and "?m1" otherwise, with a 500 ms
		/// timeout. For code 13 the fields are ratio, angle, test current, gain index, voltage and
		/// an optional imaginary ratio. Other codes leave results untouched.
		/// </summary>
		private GALDAVIK_Responds Messe(ref GotResultEventArgs results, bool NoWireCalc)
		{
            string[] param;
            GALDAVIK_Responds rr;
            rr = ActTrafo.Voltage.isExtVoltage() ? _Drv.ExecCmdPara("?m2", out param, 500) : _Drv.ExecCmdPara("?m1", out param, 500);

            switch (rr.Code)
			{
				case 13: 
					ParameterHandling.GetFloat(param[0], ref results.TurnRatio);
					var ph = 0f;
					ParameterHandling.GetFloat(param[1], ref ph);
					// The angle is folded into -180..180 and the voltage sign is inverted.
					// Example: -200 becomes 160, and 190 becomes -170.
					if (ph < -180f)
					{
						ph += 360f;
					}
					if (ph > 180f)
					{
						ph -= 360f;
					}
					results.Angle = ph;
					ParameterHandling.GetFloat(param[2], ref results.Itest);
					var t = 0;
					ParameterHandling.GetInt(param[3], ref t);
					results.GainX = (eGains)t;
					ParameterHandling.GetFloat(param[4], ref results.Voltage);
					results.Voltage = (0f - results.Voltage);
					if (param.Length >= 6)
					{
						ParameterHandling.GetFloat(param[5], ref results.TurnRatioIm);
					}
					_ = results.TurnRatioIm;
					// Lead compensation scales the ratio by 1 - 1e-6 * R * Itest / Voltage.
					// Example: R = 100, Itest = 10 and Voltage = 100 give k = 0.99999.
					if (!(Rwires_mOhm == 0f) && !NoWireCalc)
					{
						var k = 1f - 1E-06f * Rwires_mOhm * results.Itest / results.Voltage;
						results.TurnRatio *= k;
					}
					break;
            }
            return rr;
		}

        /// <summary>
        /// Measures one phase until enough averaged samples exist or Stop is requested. It chooses
        /// the relay combination, the calibration and the minimum voltage, switches the output on,
        /// then loops: read, scale by FakRat, reject samples with no transformer, correct TRex
        /// readings, average, and publish every third accepted sample through GotResult. Each pass
        /// polls status with exceptions enabled and throws ExcError once the output is no longer
        /// on.
        /// </summary>
        private int Messen(char Ph)
		{
			var itestNotOkCount = 0;
			int cntRatioCalc = 0;
			bool TRNotPresentCheck = false;
			GALDAVIK_Responds rr;
			var i = 0;
			DC_Dev_Test2.Testpoint2 tp = null;

			// Preconditions are the Ready state and a relay combination; if either is missing, the
			// job ends through ExcError.
			if (Mk3State != DeviceControlDev.Mk3MainStates.Ready)
			{
				throw ExCept.ExcError;
			}
			if (ActTrafo.RC == null)
			{
				throw ExCept.ExcError;
			}

			ActState.Set(Status.eMinorState.WorkingMesse);

			RelaisCombination rc;
			// 'F' measures the whole combination as phase A. 'X' and 'Y' use fixed H1_H0
			// combinations with the secondary codes "110" and "000", also as phase A. Any other
			// letter takes that phase from ActTrafo.RC.
			if (Ph == 'F')
			{
				rc = ActTrafo.RC;
				Ph = 'A';
			}
			else if (Ph == 'X')
			{
				rc = new RelaisCombination(0, RelaisCodeH.H1_H0, new RelaisCodeX("110"));
				Ph = 'A';
			}
			else if (Ph == 'Y')
			{
				rc = new RelaisCombination(0, RelaisCodeH.H1_H0, new RelaisCodeX("000"));
				Ph = 'A';
			}
			else
			{
				rc = ActTrafo.RC.Phase(Ph);
			}

			// The "110" secondary also selects a test point whose gain is set after power-on.
			// Without the 250 V option, a 250 V request is lowered to 100 V here, before the
			// calibration lookup and power-on read ActTrafo.Voltage.
			if (rc.Sec.Bez == "110")
			{
				tp = new DC_Dev_Test2.Testpoint2(88, DC_Dev_Test2.Testpoint2.eTestTyp.CMRR, ActTrafo.Voltage);
				if (ActTrafo.Voltage == Peldetix.DataAdapter.ProfilTypes.VoltageType.Voltage_250V && !Device.Mk3Info.Opt250V)
				{
					ActTrafo.Voltage = Peldetix.DataAdapter.ProfilTypes.VoltageType.Voltage_100V;
				}
			}

			// Calibration values are looked up by TRMk3Idx; an index out of range falls back to
			// the first entry.
			CalibVals actCalib = CalibVals.Get(ActTrafo.Voltage.TRMk3Idx);

			SetRelais(rc);
			string rconf = ActTrafo.Standard.GetRelaisConf(rc);
			SendInfo(TRMessage.DataPhase, Ph);
			SendInfo(TRMessage.Info, rconf);
			SendInfo(TRMessage.DataRelais, Ph, rconf, rc);
			SendInfo(TRMessage.SendHeaderInfo, Ph, ActTrafo.Trafo.WindingCombi.TypPrim, ActTrafo.Trafo.WindingCombi.TypSec, ActTrafo.Kennzahl, ActTrafo.Voltage, rconf);
			// A first result carrying only FirstMeasurement and Phase reaches listeners before any
			// data.
			GotResultEventArgs results = new GotResultEventArgs();
			results.FirstMeasurement = true;
			results.Phase = Ph;
            OnGotResult(results);
			PowerOn(ActTrafo.Voltage, true);
			if (tp != null)
			{
				SetGainX(tp.GainX);
			}
			// Threshold for the missing-test-leads warning: 75 % of nominal for external voltage,
			// none at 1 V, and 75 % of the calibrated test voltage otherwise. Example: a
			// calibrated Utest of 98 gives 73.5.
			float utestMin;
			if (ActTrafo.Voltage.isExtVoltage())
			{
				utestMin = ActTrafo.Voltage.Unom * 0.75f;
			}
			else if (ActTrafo.Voltage == Peldetix.DataAdapter.ProfilTypes.VoltageType.Voltage_1V)
			{
				utestMin = float.NegativeInfinity;
			}
			else
			{
				utestMin = actCalib.Utest * 0.75f;
			}
			GetMk3SysInfo(50);
			Avg.Clear();
			Avg.AverageSize(16);
			// At 250 V a sample with no transformer is counted at gain index 7 instead of 1 in the
			// check further down.
			bool unoentvalid = ActTrafo.Voltage == Peldetix.DataAdapter.ProfilTypes.VoltageType.Voltage_250V;
			StatusHandler(true, true, false);

			bool FinishMessen = false;

			do
			{
				results = new GotResultEventArgs();
				rr = Messe(ref results, false);
				if (_Stop)
				{
					break;
				}
				switch (rr.Code)
				{
					default:
						SendInfo(TRMessage.ErrRespNotOk, "?m1", rr.Name);
						break;

					case 13: //13 OK

						results.TurnRatio *= ActTrafo.Trafo.FakRat;
						results.TurnRatioIm *= ActTrafo.Trafo.FakRat;
						results.Kennzahl = ActTrafo.Kennzahl;
						results.Phase = Ph;
						// A magnitude above 9e8 is treated as no transformer response. Such
						// samples clear the averages instead of adding to them.
						bool TRNotPresent = Math.Abs(results.TurnRatio) > 900000000f;
						if (!TRNotPresent)
						{
							if (!float.IsInfinity(results.TurnRatio))
							{
								// Ux_Re and Ux_Im are the voltage divided by the real and
								// imaginary ratios, or 0 when the divisor is 0 or the ratio is
								// infinite. A negative calibration ratio, as the 1 V limits
								// expect, flips their sign.
								if (results.TurnRatio != 0f)
								{
									results.Ux_Re = results.Voltage / results.TurnRatio;
								}
								else
								{
									results.Ux_Re = 0f;
								}
								if (results.TurnRatioIm != 0f)
								{
									results.Ux_Im = results.Voltage / results.TurnRatioIm;
								}
								else
								{
									results.Ux_Im = 0f;
								}
								if (actCalib.Ratio < 0f)
								{
									results.Ux_Re = 0f - results.Ux_Re;
									results.Ux_Im = 0f - results.Ux_Im;
								}
							}
							else
							{
								results.Ux_Re = 0f;
								results.Ux_Im = 0f;
							}
							// External-voltage readings need TRex present and are corrected with
							// its calibration; the test current is then set to 0.
							if (ActTrafo.Voltage == Peldetix.DataAdapter.ProfilTypes.VoltageType.Voltage_Ext)
							{
								if (!Mk3ErrorState.TRexPresent.Value)
								{
									throw ExCept.ExcNoTRex;
								}
								float TP = results.TurnRatio;
								float Ph2 = results.Angle;
								TRexCal.Correct(ref results);
								SendInfo(TRMessage.Info, "TRex", TP, Ph2, results.TurnRatio, results.Angle);
								results.Itest = 0f;
							}
							if (ActTrafo.Voltage == Peldetix.DataAdapter.ProfilTypes.VoltageType.Voltage_250V && !Mk3ErrorState.Opt250VPresent.Value)
							{
								throw ExCept.ExcNoOpt250V;
							}
							if (results.Itest < 0f)
							{
								results.Itest = 0f;
							}

						    // With AvgInvRatio the averages run on 1/ratio and the result is
						    // inverted back. With ExtraFilter the already averaged ratio passes
						    // through avgRatio2 as a second stage, and that stage's resolution is
						    // reported.
						    if (_AvgInvRatio)
						    {
						        results.TurnRatio = 1f / results.TurnRatio;
						        Avg.Average(ref results);
						        if (ExtraFilter)
						        {
						            Avg.avgRatio2.NewValue(results.TurnRatio);
						            results.TurnRatio = (float) (1.0/Avg.avgRatio2.Average());
						        }
						        else
						        {
						            results.TurnRatio = 1f/ results.TurnRatio;
						        }
						    }
						    else
						    {
						        Avg.Average(ref results);
						        if (ExtraFilter)
						        {
						            Avg.avgRatio2.NewValue(results.TurnRatio);
						            results.TurnRatio = (float) Avg.avgRatio2.Average();
						        }
						    }
						    if (ExtraFilter)
						    {
						        results.TRReso = Avg.avgRatio2.ResultResolution;
						    }
						    else
						    {
						        results.TRReso = Avg.avgRatio.ResultResolution;
						    }
						    results.VoltRatio = results.TurnRatio*ActTrafo.Trafo.FakTR2VR;
							// The average depth follows the size of the ratio. Example: a ratio of
							// 50 sets depth 16, 250 sets 24, and 1500 sets 32.
							if (Math.Abs(results.TurnRatio) > 1000f)
							{
								Avg.AverageSize(32);
							}
							else if (Math.Abs(results.TurnRatio) > 100f)
							{
								Avg.AverageSize(24);
							}
							else
							{
								Avg.AverageSize(16);
							}

							// Only every third accepted sample is published. Because i counts
							// accepted samples, it is 2, 5, 8 and so on at publication. Without
							// Continious, the eleventh publication, at i = 32 after 33 accepted
							// samples, is the last.
							cntRatioCalc++;
							if (cntRatioCalc >= 3)
							{
								if (Mk3ErrorState.NoSyncSignal.Value && !TRNotPresentCheck)
								{
									TRNotPresentCheck = true;
									SendInfo(TRMessage.WarnNoSync);
								}
								// The lead warning fires once, because utestMin drops to 0
								// afterwards.
								if (results.Voltage < utestMin)
								{
									SendInfo(TRMessage.WarnNoTestLeads);
									utestMin = 0f;
								}
								FinishMessen = _Stop || (!Continious && i >= 32);
								results.LastMeasurement = FinishMessen;
								results.ShowMeasurement = FinishMessen | Continious;
								SendInfo(TRMessage.Debug,
									$"{Avg.avgRatio.NumOfValues},{results.TurnRatio:F5},{results.Itest:F4},{results.Angle:F3},{results.GainX},{results.Voltage:F2},{Avg.AverageIsFull()},{results.TRReso:F1},{FinishMessen}");
								OnGotResult(results);
								cntRatioCalc = 0;
							}
							i++;
							itestNotOkCount = 0;
						}
						else
						{
							// Three consecutive samples with no transformer at gain index 1 (7 at
							// 250 V) cancel the job with ExcTestSetup. A sample at another gain
							// index, or any accepted sample, resets the count.
							if ((int)results.GainX == (unoentvalid ? 7 : 1))
							{
								itestNotOkCount++;
							}
							else
							{
								itestNotOkCount = 0;
							}
							if (itestNotOkCount > 2)
							{
								throw ExCept.ExcTestSetup;
							}
							Avg.Clear();
						}
						break;

					// A busy reply is retried after 20 ms plus the status-poll wait.
					case 4: //4 BUSY
						Thread.Sleep(20);
						break;
				}
				StatusHandler(true, true, false);
				if (Mk3State != DeviceControlDev.Mk3MainStates.PowerOn)
				{
					throw ExCept.ExcError;
				}
			}
			while (!FinishMessen && !_Stop);
			return 0;
		}

		/// <summary>
		/// Runs only for Voltage_Auto; any other voltage returns 1 unchanged. It measures at 40 V
		/// and chooses from the test current: above 20 gives 10 V, above 2 gives 40 V, and anything
		/// else gives 100 V. Example: It = 5 chooses 40 V. If no code-13 reply arrives, It stays 0
		/// and 100 V is chosen. Two reads are taken, and only the second one is evaluated.
		/// </summary>
		private int AutoVoltage()
		{ //Autovolt
            GALDAVIK_Responds rr;
            var results = new GotResultEventArgs();
			if (Mk3State != DeviceControlDev.Mk3MainStates.Ready)
			{
				throw ExCept.ExcError;
			}
			if (ActTrafo.RC == null)
			{
				throw ExCept.ExcError;
			}
			if (ActTrafo.Voltage != Peldetix.DataAdapter.ProfilTypes.VoltageType.Voltage_Auto)
			{
				return 1;
			}
			Peldetix.DataAdapter.ProfilTypes.VoltageType[] VoltTab = new Peldetix.DataAdapter.ProfilTypes.VoltageType[1] {
				Peldetix.DataAdapter.ProfilTypes.VoltageType.Voltage_40V
			};
			float[] TR = new float[1] {
				float.MaxValue
			};

			float[] It = new float[1];
			ActState.Set(Status.eMinorState.WorkingAutoVolt);
			StatusHandler(true, true, false);
			for (int i = 0; i < VoltTab.Length; i++)
			{
				PowerOn(VoltTab[i], false);
				StatusHandler(true, true, false);
				rr = Messe(ref results, false);
				StatusHandler(true, true, false);
				rr = Messe(ref results, false);
				switch (rr.Code)
				{
					default:
						SendInfo(TRMessage.ErrRespNotOk, "?m1", rr.Name);
						break;
					case 13: //13 OK
						TR[i] = Math.Abs(results.TurnRatio);
						It[i] = results.Itest;
						break;
					case 4:
						break;
				}
				PowerOff();
			}

			if (It[0] > 20f)
			{
				ActTrafo.Voltage = Peldetix.DataAdapter.ProfilTypes.VoltageType.Voltage_10V;
			}
			else if (It[0] > 2f)
			{
				ActTrafo.Voltage = Peldetix.DataAdapter.ProfilTypes.VoltageType.Voltage_40V;
			}
			else
			{
				ActTrafo.Voltage = Peldetix.DataAdapter.ProfilTypes.VoltageType.Voltage_100V;
			}
			SendInfo(TRMessage.Debug, "AutoVoltage", ActTrafo.Voltage.ToString(), $"It={It[0]}");
			SendInfo(TRMessage.DataVoltage, ActTrafo.Voltage);
			return 0;
		}

		/// <summary>
		/// Finds the vector group when ActTrafo.Kennzahl.i is -1; a known group returns 1 without
		/// measuring. For each relay combination in the transformer's search table, it switches on
		/// external voltage or 10 V, takes two reads and keeps the second, recording ratio, angle
		/// and current. Each point ends with power-off and then honours Stop through ExcStop. The
		/// search type finally chooses the group.
		/// </summary>
		private int Kennzahl()
		{ //Kennzahl
			string[] param;
            GALDAVIK_Responds rr;
            clKennzahl[] calib;
            string CMD;
            if (ActTrafo.Voltage.isExtVoltage())
            {
                CMD = "?m2";
            }
            else
            {
                CMD = "?m1";
            }
            if (Mk3State != DeviceControlDev.Mk3MainStates.Ready)
			{
				throw ExCept.ExcError;
			}
			if (ActTrafo.Kennzahl.i != -1)
			{
				return 1;
			}
			// A transformer without a search description cannot be identified; the plain Exception
			// ends the job through the thread's generic handler.
			if (ActTrafo.Trafo.KZS == null)
			{
				throw new Exception("KZS not implemented");
			}
			Kennzahlsuche KZS = ActTrafo.Trafo.KZS;
			ActState.Set(Status.eMinorState.WorkingKennzahl);
			calib = new clKennzahl[KZS.RCTab.Length];
			for (var i = 0; i < KZS.RCTab.Length; i++)
			{
				calib[i] = new clKennzahl(KZS.RCTab[i]);
			}
			StatusHandler(true, true, false);
			foreach (clKennzahl calibVals in calib)
			{

				SetRelais(calibVals.rc.Prim, calibVals.rc.Sec);
				SendInfo(TRMessage.Info, "KZ", $"{calibVals.rc.Prim.Bez}:{calibVals.rc.Sec.Bez}");

				if (ActTrafo.Voltage.isExtVoltage())
				{
					PowerOn(Peldetix.DataAdapter.ProfilTypes.VoltageType.Voltage_Ext, true);
				}
				else
				{
					PowerOn(Peldetix.DataAdapter.ProfilTypes.VoltageType.Voltage_10V, false);
				}

				StatusHandler(true, true, false);
				rr = _Drv.ExecCmdPara(CMD, out param, 500);
				StatusHandler(true, true, false);
				rr = _Drv.ExecCmdPara(CMD, out param, 500);

				switch (rr.Code)
				{
					default:
						SendInfo(TRMessage.ErrRespNotOk, "?m1", rr.Name);
						break;

					case 13: 
						var ratio = 0f;
						ParameterHandling.GetFloat(param[0], ref ratio);
						ParameterHandling.GetFloat(param[2], ref calibVals.Itest);
						ParameterHandling.GetFloat(param[1], ref calibVals.Angle);
						calibVals.Ratio = ratio;
						SendInfo(TRMessage.Debug, $"KZS: {calibVals.Ratio:F5},{calibVals.Itest:F4}");
						break;

					case 4:
						Thread.Sleep(20);
						break;
				}

				if (Mk3State != DeviceControlDev.Mk3MainStates.PowerOn)
				{
					throw ExCept.ExcError;
				}
				StatusHandler(true, true, false);
				PowerOff();
				if (_Stop)
				{
					throw ExCept.ExcStop;
				}
			}
			Peldetix.DataAdapter.ProfilTypes.VectorGroups kzv;
			switch (KZS.SuchTyp)
			{
				// Min and Max choose the entry with the smallest or largest |ratio|, and a
				// negative ratio moves its group on by 6. The debug line reads calib[0] to
				// calib[2], so these modes need at least three entries.
				case Kennzahlsuche.eSuche.Min:
					{
						float _ratio3 = float.MaxValue;
						kzv = Peldetix.DataAdapter.ProfilTypes.VectorGroups.Ukn;
						foreach (clKennzahl rat in calib)
						{
							if (rat.RatioAbs < _ratio3)
							{
								_ratio3 = rat.RatioAbs;
								kzv = rat.Kennzahl;
								if (rat.NegSign)
								{
									kzv = kzv.IncBy(6);
								}
							}
						}
						SendInfo(TRMessage.Debug, "KZS Min", calib[0].Ratio, calib[1].Ratio, calib[2].Ratio, kzv);
						break;
					}
				case Kennzahlsuche.eSuche.Max:
					{
						float _ratio2 = float.MinValue;
						kzv = Peldetix.DataAdapter.ProfilTypes.VectorGroups.Ukn;
						foreach (clKennzahl rat2 in calib)
						{
							if (rat2.RatioAbs > _ratio2)
							{
								_ratio2 = rat2.RatioAbs;
								kzv = rat2.Kennzahl;
								if (rat2.NegSign)
								{
									kzv = kzv.IncBy(6);
								}
							}
						}
						SendInfo(TRMessage.Debug, "KZS Max", calib[0].Ratio, calib[1].Ratio, calib[2].Ratio, kzv);
						break;
					}
				case Kennzahlsuche.eSuche.Fix:
					{
						kzv = calib[0].Kennzahl;
						if (calib[0].NegSign)
						{
							kzv = kzv.IncBy(6);
						}
						break;
					}
				// ByAngle uses only the first entry. Even groups first take 30 degrees off the
				// angle. The angle plus 360 is then counted in 30-degree steps and reduced mod 12,
				// and the group is moved on by that count. Example: -60 gives round(300/30) = 10,
				// so IncBy(10); 45 gives round(13.5) = 14, since Math.Round rounds half to even,
				// which reduces to 2.
				case Kennzahlsuche.eSuche.ByAngle:
				{
					if (calib[0].Kennzahl.isEven)
					{
						calib[0].Angle -= 30f;
					}
					int ii = (int)Math.Round((calib[0].Angle + 360f) / 30f);
					ii %= 12;
					kzv = calib[0].Kennzahl.IncBy(ii);
					SendInfo(TRMessage.Debug, "KZS 3P: ", calib[0].Angle, kzv);
					break;
				}
				default:
					kzv = Peldetix.DataAdapter.ProfilTypes.VectorGroups.Ukn;
					break;
			}
            // The group is published with a valid flag that is false for Ukn, and is stored for
            // the relay lookup in the thread.
            SendInfo(TRMessage.DataKennzahl, !kzv.isUnk, kzv, new Peldetix.DataAdapter.ProfilTypes.VectorGroups[] { kzv });
			ActTrafo.Kennzahl = kzv;
			return 0;
		}

		/// <summary>
		/// Bit-to-name table for the relay word read with "?r"; bits without an entry, such as 256,
		/// never appear in the decoded text.
		/// </summary>
		private class LLRelais
		{
			public uint N;

            public string RelCode;

            private LLRelais(uint n, string rc)
			{
				N = n;
				RelCode = rc;
			}

			public static LLRelais[] Relais = new LLRelais[]
			{
				new LLRelais(1u, "UtoH1"),
				new LLRelais(2u, "VtoH1"),
				new LLRelais(4u, "UtoH2"),
				new LLRelais(8u, "VtoH2"),
				new LLRelais(16u, "UtoH3"),
				new LLRelais(32u, "VtoH3"),
				new LLRelais(64u, "UtoH0"),
				new LLRelais(128u, "VtoH0"),
				new LLRelais(512u, "U1toH"),
				new LLRelais(1024u, "U2toH"),
				new LLRelais(2048u, "U3toH"),
				new LLRelais(4096u, "U4toH"),
				new LLRelais(16777216u, "LineSel"),
				new LLRelais(536870912u, "TCSigOut"),
				new LLRelais(1073741824u, "CalToH"),
				new LLRelais(2147483648u, "CalToX"),
				new LLRelais(65536u, "SelPos0"),
				new LLRelais(131072u, "SelPos1"),
				new LLRelais(262144u, "SelNeg0"),
				new LLRelais(524288u, "SelNeg1"),
				new LLRelais(1048576u, "X0toX1"),
				new LLRelais(2097152u, "X0toX2"),
				new LLRelais(4194304u, "X0toX3"),
				new LLRelais(8388608u, "RelGainX")
			};
		}

		#endregion

		#region Mk3ErrorState
		/// <summary>
		/// Static decoding of the status bits. The flags are shared by the whole process and keep
		/// their previous values between polls for edge detection. Byte and bit positions index the
		/// word built by DataBit2uint.
		/// </summary>
		public class Mk3ErrorState
		{
			public static BoolFlag IIC_Fail = new BoolFlag(0, 5, "IIC Fail", BoolFlag.ErrorClass.Fehler, TRMessage.Error, null);
			public static BoolFlag ADC_Quarz_fail = new BoolFlag(0, 4, "ADC Quarz Fail", BoolFlag.ErrorClass.Fehler, TRMessage.ErrADCQuarz, null);
			public static BoolFlag ADC_Fail = new BoolFlag(0, 3, "ADC not responding", BoolFlag.ErrorClass.Fehler, TRMessage.Error, null);
			public static BoolFlag FreqUnkn = new BoolFlag(0, 2, "Freq unkn", BoolFlag.ErrorClass.Fehler, TRMessage.Error, null);
			public static BoolFlag UnetzUnkn = new BoolFlag(0, 1, "Uline unkn", BoolFlag.ErrorClass.Fehler, TRMessage.Error, null);
			public static BoolFlag Watchdog = new BoolFlag(0, 0, "Watchdog", BoolFlag.ErrorClass.Fehler, TRMessage.Error, null);
			//BYTE 1
			public static BoolFlag EEPROM_Data_Fail = new BoolFlag(1, 5, "EEPROM Data Fail", BoolFlag.ErrorClass.Fehler, TRMessage.Error, null);
			public static BoolFlag OverloadU = new BoolFlag(1, 3, "Overload U", BoolFlag.ErrorClass.Fehler, TRMessage.ErrOvervoltage, null);
			public static BoolFlag CommLost = new BoolFlag(1, 2, "Comm Error", BoolFlag.ErrorClass.Fehler, TRMessage.Error, null);
			public static BoolFlag OverloadI = new BoolFlag(1, 1, "Overcurrent", BoolFlag.ErrorClass.Fehler);
			public static BoolFlag Emergency_pressed = new BoolFlag(1, 0, "Emergency", BoolFlag.ErrorClass.Fehler, TRMessage.Info, TRMessage.Info);
			//BYTE 2
			public static BoolFlag NoSyncSignal = new BoolFlag(2, 4, "No Sync", BoolFlag.ErrorClass.NoMsg);
			/// <summary>
			/// Shares byte 2 bit 4 with NoSyncSignal. It is not listed in AllFlag, so ScanDataBits
			/// never reads it, but its mask still joins MaskWarnung.
			/// </summary>
			public static BoolFlag ADCTiming = new BoolFlag(2, 4, "ADC Timing", BoolFlag.ErrorClass.Warnung, TRMessage.Warning, null);
			public static BoolFlag NeustartH8 = new BoolFlag(2, 0, "H8 Reset", BoolFlag.ErrorClass.Fehler);
			//BYTE 3
			public static BoolFlag Freq_50Hz = new BoolFlag(3, 5, "Freq 50Hz", BoolFlag.ErrorClass.Info, TRMessage.Info, null);
			public static BoolFlag Line230V = new BoolFlag(3, 4, "Line 230V", BoolFlag.ErrorClass.Info, TRMessage.Info, null);
			public static BoolFlag TapChangerIn = new BoolFlag(3, 3, "TapChIn", BoolFlag.ErrorClass.NoMsg, TRMessage.DataTapSwitch, TRMessage.DataTapSwitch, "pressed", "released");
			public static BoolFlag TRexPresent = new BoolFlag(3, 2, "TRexPresent", BoolFlag.ErrorClass.NoMsg, TRMessage.DataTRex, TRMessage.DataTRex, "Ready", "");
			public static BoolFlag Opt250VPresent = new BoolFlag(3, 1, "Opt250VPresent", BoolFlag.ErrorClass.NoMsg, TRMessage.Data250VOpt, TRMessage.Data250VOpt, "Ready", "");

			/// <summary>
			/// The flags ScanDataBits updates, in this order; change handlers fire in this order
			/// within one poll. EEPROM_Data_Fail and ADCTiming are not included.
			/// </summary>
			public static BoolFlag[] AllFlag = new BoolFlag[17]
			{
				IIC_Fail,
				ADC_Quarz_fail,
				ADC_Fail,
				FreqUnkn,
				UnetzUnkn,
				Watchdog,
				OverloadU,
				CommLost,
				OverloadI,
				Emergency_pressed,
				NoSyncSignal,
				Freq_50Hz,
				Line230V,
				TapChangerIn,
				NeustartH8,
				TRexPresent,
				Opt250VPresent
			};
            #region BoolFlag
            public class BoolFlag
			{
				public bool ValueChanged
				{
					get => _Value_Changed;
                    set => _Value_Changed = value;
                }

				public bool ValueLatched
				{
					get => _Value_Latched;
                    set => _Value_Latched = value;
                }

				public bool Value => _Value;

			    /// <summary>
			    /// A null text falls back to "True" or "False". An empty text, as TRexPresent uses
			    /// for absent, stays empty.
			    /// </summary>
			    public string sText => (Value ? sTextPos : sTextNeg) ?? Value.ToString();

			    /// <summary>
			    /// Packs four characters little-endian: Data[0] becomes bits 0-7 and Data[3] bits
			    /// 24-31, each masked to its low byte. Fewer than four characters give 0.
			    /// </summary>
			    public static uint DataBit2uint(char[] Data)
				{
					if (Data.Length >= 4)
					{
						var uint4 = (uint)(Data[0] & 0xFF);
						var uint3 = (uint)(Data[1] & 0xFF);
						var uint2 = (uint)(Data[2] & 0xFF);
						var uint1 = (uint)(Data[3] & 0xFF);
						return (((((uint1 << 8) + uint2) << 8) + uint3) << 8) + uint4;
					}
					return 0u;
				}

				/// <summary>
				/// Edge detection: a rising bit sets ValueLatched, and any change sets ValueChanged
				/// and calls OnChange, or the static default when OnChange is unset. Neither flag
				/// is cleared here; consumers clear them after acting.
				/// </summary>
				public void ReadBit(uint Data)
				{
					_Value_1 = _Value;
					_Value = (Data & Mask) != 0;
					if (_Value && !_Value_1)
					{
						_Value_Latched = true;
					}
					if (_Value != _Value_1)
					{
						_Value_Changed = true;
						if (OnChange != null)
						{
							OnChange(this);
						}
						else if (OnChangeDefault != null)
						{
							OnChangeDefault(this);
						}
					}
				}

				public override string ToString()
				{
					return Name + " " + Value;
				}

				public enum ErrorClass
				{
					NoMsg = 0,
					Fehler = 1,
					Warnung = 2,
					Info = 3
				}

				public ErrorClass ErrCl;

				public DelOnChange OnChange;

				public static DelOnChange OnChangeDefault;

				public TRMessage.ErrorCode TRM_pos;

				public TRMessage.ErrorCode TRM_neg;

				private bool _Value;

				private bool _Value_1;

				private bool _Value_Latched;

				private bool _Value_Changed;

				public bool _AuxBool;
				/// <summary>
				/// Union of the masks of all Fehler-class flags, built as each flag is constructed;
				/// MaskWarnung does the same for Warnung.
				/// </summary>
				public static uint MaskError;

				public static uint MaskWarnung;

				private uint Mask;

				public string Name;

				public string sTextPos;

				public string sTextNeg;

				/// <summary>
				/// Message for the current value: TRM_pos when the bit is set and TRM_neg when it
				/// is clear. Either may be null, and SendInfo then drops the message.
				/// </summary>
				public TRMessage.ErrorCode TRM
				{
					get
					{
						if (!_Value)
						{
							return TRM_neg;
						}
						return TRM_pos;
					}
				}

				public BoolFlag(byte _ByteNum, byte _BitNum, string _Name, ErrorClass w, TRMessage.ErrorCode TRpos, TRMessage.ErrorCode TRneg, string pos, string neg)
					: this(_ByteNum, _BitNum, _Name, w, TRpos, TRneg)
				{
					sTextPos = pos;
					sTextNeg = neg;
				}

				public BoolFlag(byte _ByteNum, byte _BitNum, string _Name, ErrorClass w, TRMessage.ErrorCode pos, TRMessage.ErrorCode neg)
					: this(_ByteNum, _BitNum, _Name, w)
				{
					TRM_pos = pos;
					TRM_neg = neg;
				}

				public BoolFlag(byte _ByteNum, byte _BitNum, string _Name, ErrorClass w)
				{
					_Value = false;
					Name = _Name;
					// The shift count is bit + 8 * byte, since + binds tighter than <<. Example:
					// byte 3, bit 5 gives 1 << 29, and byte 1, bit 0 gives 0x100.
					Mask = (uint)(1 << (int)_BitNum + _ByteNum * 8);
					ErrCl = w;
					if (w == ErrorClass.Fehler)
					{
						MaskError |= Mask;
					}
					if (w == ErrorClass.Warnung)
					{
						MaskWarnung |= Mask;
					}
				}
				public delegate void DelOnChange(BoolFlag bf);
			}
            #endregion
        }

        #endregion

        #region avg Ratio
        /// <summary>
        /// Bundles the moving averages of one measurement. AvgAll lets Clear, AverageSize and
        /// AverageIsFull treat all seven alike, including avgRatio2.
        /// </summary>
        public class avgData
		{
            /// <summary>
            /// Field initializers run before this body, so the array holds the averagers that
            /// already exist.
            /// </summary>
            public avgData()
			{
				AvgAll = new Peldetix.Library.TR.DeviceControl.DC_MovAvg[7] {
				avgRatio,
				avgITest,
				avgAngle,
				avgUtest,
				avgUx_Re,
				avgUx_Im,
				avgRatio2
			};
			}

			/// <summary>
			/// Feeds one sample into six averagers and replaces those result fields with their
			/// averages; Messen feeds avgRatio2 separately. Any exception is swallowed, which
			/// leaves results partly replaced.
			/// </summary>
			public void Average(ref GotResultEventArgs results)
			{
				try
				{
					avgRatio.NewValue(results.TurnRatio);
					avgITest.NewValue(results.Itest);
					avgAngle.NewValue(results.Angle);
					avgUtest.NewValue(results.Voltage);
					avgUx_Re.NewValue(results.Ux_Re);
					avgUx_Im.NewValue(results.Ux_Im);
					results.TurnRatio = avgRatio.Average();
					results.Itest = avgITest.Average();
					results.Angle = avgAngle.Average();
					results.Voltage = avgUtest.Average();
					results.Ux_Re = avgUx_Re.Average();
					results.Ux_Im = avgUx_Im.Average();
				}
				catch
				{
				}
			}

			public void Clear()
			{
				Peldetix.Library.TR.DeviceControl.DC_MovAvg[] avgAll = AvgAll;
				foreach (Peldetix.Library.TR.DeviceControl.DC_MovAvg avg in avgAll)
				{
					avg.Clear();
				}
			}

			public void AverageSize(int n)
			{
				Peldetix.Library.TR.DeviceControl.DC_MovAvg[] avgAll = AvgAll;
				foreach (Peldetix.Library.TR.DeviceControl.DC_MovAvg avg in avgAll)
				{
					avg.AvgSize = n;
				}
			}

			public bool AverageIsFull()
			{
				bool r = true;
				Peldetix.Library.TR.DeviceControl.DC_MovAvg[] avgAll = AvgAll;
				foreach (Peldetix.Library.TR.DeviceControl.DC_MovAvg avg in avgAll)
				{
					r &= avg.IsFull;
				}
				return r;
			}

			public Peldetix.Library.TR.DeviceControl.DC_MovAvg[] AvgAll;

			public Peldetix.Library.TR.DeviceControl.DC_MovAvg avgRatio = new Peldetix.Library.TR.DeviceControl.DC_MovAvg(32);

			public Peldetix.Library.TR.DeviceControl.DC_MovAvg avgITest = new Peldetix.Library.TR.DeviceControl.DC_MovAvg(32);

			public Peldetix.Library.TR.DeviceControl.DC_MovAvg avgAngle = new Peldetix.Library.TR.DeviceControl.DC_MovAvg(32);

			public Peldetix.Library.TR.DeviceControl.DC_MovAvg avgUtest = new Peldetix.Library.TR.DeviceControl.DC_MovAvg(32);

			public Peldetix.Library.TR.DeviceControl.DC_MovAvg avgUx_Re = new Peldetix.Library.TR.DeviceControl.DC_MovAvg(32);

			public Peldetix.Library.TR.DeviceControl.DC_MovAvg avgUx_Im = new Peldetix.Library.TR.DeviceControl.DC_MovAvg(32);

			public Peldetix.Library.TR.DeviceControl.DC_MovAvg avgRatio2 = new Peldetix.Library.TR.DeviceControl.DC_MovAvg(32);
        }

		#endregion

		#region trafo param

		/// <summary>
		/// One vector-group search point: the relay combination, its nominal group, and the
		/// measured ratio, angle and current.
		/// </summary>
		private class clKennzahl
		{
			public Peldetix.DataAdapter.RelaisCombination rc;
			public Peldetix.DataAdapter.ProfilTypes.VectorGroups Kennzahl;

		    private float _ratio;
			public float Angle;
			public float Itest;

			public float Ratio
			{
				get => _ratio;
                set => _ratio = value;
            }

            public float RatioAbs => Math.Abs(_ratio);
            public bool NegSign => _ratio < 0f;

            public clKennzahl(Peldetix.DataAdapter.RelaisCombination _rc)
			{
				rc = _rc;
				Kennzahl = _rc.Kennz;
				Ratio = 0f;
				Itest = 0f;
			}

			public override string ToString()
			{
				return rc + "," + Ratio;
			}
		}

		/// <summary>
		/// Last values read by the wiring check: current from reply field 1, test voltage from
		/// field 2 and ratio from field 3.
		/// </summary>
		private class Verpolungsdaten
		{
			public float StromHX_Check;

			public float Utest;

			public float Ratio;
		}

		public struct sTrafo
		{
			public Peldetix.DataAdapter.ProfilTypes.VoltageType Voltage;

			public Peldetix.DataAdapter.ProfilTypes.TrafoCombinations Trafo;

			public Peldetix.DataAdapter.ProfilTypes.VectorGroups Kennzahl;

			public Peldetix.DataAdapter.clStandard Standard;

			public Peldetix.DataAdapter.RelaisCombination RC;
		}

		#endregion

		#region TR- Device

		#region CalibLimits

		/// <summary>
		/// Acceptance windows for one voltage's calibration result; in MakeCalibRatio a value
		/// outside them only produces a warning.
		/// </summary>
		public class CalLimits
		{
            public static readonly CalLimits CalLim_250V = new CalLimits(1.8f, 2.02f, 3f, 2.5f, 245f);
		    public static readonly CalLimits CalLim_100V = new CalLimits(0.9f, 1.01f, 3f, 2.5f, 101.3f);
		    public static readonly CalLimits CalLim_40V = new CalLimits(0.35f, 0.44f, 3f, 1f, 40f);
		    public static readonly CalLimits CalLim_10V = new CalLimits(0.35f, 0.44f, 3f, 0.8f, 10f);
		    /// <summary>
		    /// The 1 V window is negative, so a valid 1 V calibration ratio is negative and Messen
		    /// flips the Ux signs for it.
		    /// </summary>
		    public static readonly CalLimits CalLim_1V = new CalLimits(-0.061f, -0.054f, 3f, 0.8f, 1f);

		    public float RatioMin;
			public float RatioMax;
			public float PhaseMax;
            private float _CurMax;
			public float UnNom_;

			/// <summary>
			/// Adds 10 to the stored limit unless the device reports 50 Hz. Reading it creates the
			/// singleton if none exists. Example: CalLim_40V allows 1 at 50 Hz and 11 otherwise.
			/// </summary>
			public float CurMax
			{
				get
				{
					if (GetInstance().Device.Mk3Info.Freq50Hz)
					{
						return _CurMax;
					}
					return _CurMax + 10f;
				}
				set => _CurMax = value;
            }

            public CalLimits(float Rmin, float Rmax, float Pmax, float Imax, float Unom_)
			{
				RatioMin = Rmin;
				RatioMax = Rmax;
				PhaseMax = Pmax;
				CurMax = Imax;
				this.UnNom_ = Unom_;
			}

			public bool isRatioOk(float Ratio)
			{
				return RatioMin < Ratio && Ratio < RatioMax;
			}

			public bool isPhaseOk(float Phase)
			{
				return Math.Abs(Phase) < PhaseMax;
			}

			public bool isCurrentOk(float Current)
			{
				return Math.Abs(Current) < CurMax;
			}

			/// <summary>
			/// The check compares the measured value against the nominal value. Example: 80 against
			/// 101.3 gives 0.79 and passes, while 70 gives 0.69 and fails.
			/// </summary>
			public bool isVoltageOk(float Unom)
			{
				return Math.Abs(Unom) / UnNom_ > 0.75f;
			}
		}

		#endregion

		#region CalibValues

		/// <summary>
		/// Values follow declaration order, 0 to 6, and StatusHandler casts the device's state
		/// number straight onto them. NoComm is only ever set locally; a 6 from the device falls
		/// into the resync path.
		/// </summary>
		public enum Mk3MainStates
		{
			Startup,
			Init,
			Ready,
			PowerOn,
			Calibrate,
			Error,
			NoComm
		}

		public delegate void NotificationDelegate(Exception ex);

		/// <summary>
		/// Bit values of the option word exchanged in GetMk3SysInfo and SetMk3SysInfo, which use
		/// the numbers directly.
		/// </summary>
		private enum OptionMask
		{
			Opt_OVP = 1,
			Opt_Safety = 2,
			Opt_1Vtrafo = 4,
			Opt_ICL = 8,
			Opt_Mark0 = 32768,
			Opt_Mark1 = 16384
		}

        /// <summary>
        /// Calibration result for one voltage, plus a validity timestamp in seconds since system
        /// start; 0 means invalid. The static Cal table holds one entry per voltage, in the order
        /// 100, 40, 10, 1 and 250 V.
        /// </summary>
        public class CalibVals
		{
			public int LastCalibTimeStamp;

			public float Ratio;

			public float Angle;

			public float Itest;

			public float Utest;

			public float RatioTrex;

			public float NomAngle;

			public string TRMk3Code;

			public CalLimits CalLim;
			public static int ActTime;

			public Peldetix.DataAdapter.ProfilTypes.VoltageType Volt;
			private static CalibVals[] _Cal;

		    private static CalibVals[] NewCalibVals()
			{
                return new CalibVals[5]
				{
					new CalibVals(Peldetix.DataAdapter.ProfilTypes.VoltageType.Voltage_100V, CalLimits.CalLim_100V),
					new CalibVals(Peldetix.DataAdapter.ProfilTypes.VoltageType.Voltage_40V, CalLimits.CalLim_40V),
					new CalibVals(Peldetix.DataAdapter.ProfilTypes.VoltageType.Voltage_10V, CalLimits.CalLim_10V),
					new CalibVals(Peldetix.DataAdapter.ProfilTypes.VoltageType.Voltage_1V, CalLimits.CalLim_1V),
					new CalibVals(Peldetix.DataAdapter.ProfilTypes.VoltageType.Voltage_250V, CalLimits.CalLim_250V)
				};
			}

			public CalibVals()
			{
			}

			public CalibVals(Peldetix.DataAdapter.ProfilTypes.VoltageType volt, CalLimits CalLim)
			{
				Volt = volt;
				this.CalLim = CalLim;
				TRMk3Code = volt.TRMk3Code;
				SetInvalid();
			}

			/// <summary>
			/// The table is created on first access and reused afterwards.
			/// </summary>
			public static CalibVals[] Cal
			{
				get
				{
					if (_Cal == null)
					{
						_Cal = NewCalibVals();
					}
					return _Cal;
				}
			}

			public void SetActual()
			{
				// Stores ActTime from the most recent CheckForNewCalib call, so a check must come
				// before this call.
				LastCalibTimeStamp = ActTime;
			}

			public void SetInvalid()
			{
				LastCalibTimeStamp = 0;
			}

			public static CalibVals Get(int i)
			{
				// An index out of range falls back to entry 0, the 100 V values; Get by voltage
				// also falls back to that entry.
				if (i < 0 || i >= Cal.Length)
				{
					i = 0;
				}
				return Cal[i];
			}

			public static CalibVals Get(Peldetix.DataAdapter.ProfilTypes.VoltageType volt)
			{
				CalibVals[] cal = Cal;
				foreach (CalibVals calV in cal)
				{
					if (volt.Equals(calV.Volt))
					{
						return calV;
					}
				}
				return Cal[0];
			}

			public static void ClearTimerAll()
			{
				CalibVals[] cal = Cal;
				foreach (CalibVals calV in cal)
				{
					calV.SetInvalid();
				}
			}

			/// <summary>
			/// Decides whether calibration is due and updates the shared ActTime. Invalid entries
			/// are always due. Otherwise the allowed age grows with uptime: more than 300 s below
			/// 600 s of uptime, more than 600 s below 1800 s, and more than 1800 s after that.
			/// Example: at an uptime of 1000 s, calibrated at 500 s, the age of 500 is not above
			/// 600, so no calibration is due.
			/// </summary>
			public bool CheckForNewCalib()
			{
				ActTime = Environment.TickCount / 1000;
				if (LastCalibTimeStamp == 0)
				{
					return true;
				}
				int TimeDif = ActTime - LastCalibTimeStamp;
				if (ActTime < 300)
				{
					return TimeDif > 300;
				}
				if (ActTime < 600)
				{
					return TimeDif > 300;
				}
				if (ActTime < 1800)
				{
					return TimeDif > 600;
				}
				return TimeDif > 1800;
			}

			public override string ToString()
			{
				return $"{Volt},{Ratio},{Angle},{Itest},{Utest}";
			}
		}

        #endregion

        #region TRexCalib
        /// <summary>
        /// Basis values for the TRex correction at angle p: tsin = sin 2p and tcos = (1 - cos 2p) /
        /// 2, which equals sin² p. Example: p = -30 gives tsin ≈ -0.866 and tcos = 0.25; p = ±90
        /// gives tsin 0 and tcos 1.
        /// </summary>
        public struct TRex_tsincos
		{
		    private const double Deg2Rad = 0.017453292519943295;
			private const double Deg2Radx2 = 0.03490658503988659;
			public float tsin;
			public float tcos;

		    public static float Sin2xDeg(float p)
			{
				// Deg2Radx2 is 2π/180, so the argument is twice the angle in radians.
				return (float)Math.Sin((double)p * Deg2Radx2);
			}

			public static float Cos2xDeg(float p)
			{
				return (float)Math.Cos((double)p * Deg2Radx2);
			}

			public TRex_tsincos(float Ph)
			{
				tsin = Sin2xDeg(Ph);
				tcos = (1f - Cos2xDeg(Ph)) * 0.5f;
			}
		}

		/// <summary>
		/// Correction coefficients for one side of the angle range: ratio and phase terms for the
		/// sine and cosine basis, plus the basis at the 30-degree point.
		/// </summary>
		public class TRexKoeff
		{
			public float K_R_s;
			public float K_R_c;
			public float K_P_s;
			public float K_P_c;
			public TRex_tsincos tsincos;
		}

		/// <summary>
		/// Six calibration points at nominal -30, -90, -150, 150, 90 and 30 degrees, measured
		/// through fixed three-phase combinations with groups 1 to 11. Two coefficient sets model
		/// the error on the negative and the positive side of the angle range.
		/// </summary>
		public class TRexCalib
		{
			public class MakeCalib
			{
				public Peldetix.DataAdapter.RelaisCombination RC;
				public CalibVals CalV;

				public MakeCalib(float nomAngle, CalibVals cv, Peldetix.DataAdapter.RelaisCombination rc)
				{
					// Writes the nominal angle into the shared CalibVals, so the table entries and
					// Cal1 to Cal11 refer to the same objects.
					cv.NomAngle = nomAngle;
					RC = rc;
					CalV = cv;
				}
			}

            public TRexKoeff Koeff_1 = new TRexKoeff();

		    public TRexKoeff Koeff_2 = new TRexKoeff();

            public CalibVals Cal1;

			public CalibVals Cal3;

			public CalibVals Cal5;

			public CalibVals Cal7;

			public CalibVals Cal9;

			public CalibVals Cal11;

			public TRexCalib.MakeCalib[] TabSet;

			public bool bTRexCCWRot;

			public bool TRexPhaseInvert;

            private bool ValuesNotValid;

			public TRexCalib()
			{
				Cal1 = new CalibVals();
				Cal3 = new CalibVals();
				Cal5 = new CalibVals();
				Cal7 = new CalibVals();
				Cal9 = new CalibVals();
				Cal11 = new CalibVals();
				TabSet = new MakeCalib[6] {
					new MakeCalib(-30f, Cal1, Peldetix.DataAdapter.ProfilTypes.GetRelaisCombination(Peldetix.DataAdapter.ProfilTypes.Gen_Combi_3P3p, 1)),
					new MakeCalib(-90f, Cal3, Peldetix.DataAdapter.ProfilTypes.GetRelaisCombination(Peldetix.DataAdapter.ProfilTypes.Gen_Combi_3P3p, 3)),
					new MakeCalib(-150f, Cal5, Peldetix.DataAdapter.ProfilTypes.GetRelaisCombination(Peldetix.DataAdapter.ProfilTypes.Gen_Combi_3P3p, 5)),
					new MakeCalib(150f, Cal7, Peldetix.DataAdapter.ProfilTypes.GetRelaisCombination(Peldetix.DataAdapter.ProfilTypes.Gen_Combi_3P3p, 7)),
					new MakeCalib(90f, Cal9, Peldetix.DataAdapter.ProfilTypes.GetRelaisCombination(Peldetix.DataAdapter.ProfilTypes.Gen_Combi_3P3p, 9)),
					new MakeCalib(30f, Cal11, Peldetix.DataAdapter.ProfilTypes.GetRelaisCombination(Peldetix.DataAdapter.ProfilTypes.Gen_Combi_3P3p, 11))
				};
			}

			public CalibVals CalibValues => Cal1;

		    /// <summary>
		    /// Unless ValuesNotValid is set, it applies Koeff_2 for positive angles and Koeff_1
		    /// otherwise. It then applies the rotation direction, a 30-degree shift for even groups
		    /// and the optional inversion, and folds the angle into -180..180. At ±90 degrees tsin
		    /// is 0 and tcos is 1, so the ratio is divided by 1 + K_R_c, the measured ratio of the
		    /// 90-degree point.
		    /// </summary>
		    public void Correct(ref GotResultEventArgs res)
			{
				if (!ValuesNotValid)
				{
					TRex_tsincos tsincos = new TRex_tsincos(res.Angle);
					TRexKoeff ent = res.Angle > 0f ? Koeff_2 : Koeff_1;
					res.TurnRatio /= 1f + ent.K_R_s * tsincos.tsin + ent.K_R_c * tsincos.tcos;
					res.Angle += ent.K_P_s * tsincos.tsin + ent.K_P_c * tsincos.tcos;
				}
				if (bTRexCCWRot)
				{
					res.Angle = 0f - res.Angle;
				}
				if (res.Kennzahl.isEven)
				{
					res.Angle -= 30f;
				}
				if (TRexPhaseInvert)
				{
					res.Angle = 0f - res.Angle;
				}
				if (res.Angle < -180f)
				{
					res.Angle += 360f;
				}
				if (res.Angle > 180f)
				{
					res.Angle -= 360f;
				}
			}
		}
        #endregion
        #endregion

        #endregion

        #region TR_Calibration
        /// <summary>
        /// Calibrates every voltage in table order. Each entry still checks whether it is due, and
        /// 250 V is skipped without the option.
        /// </summary>
        private void MakeCalibRatioAll(bool Silent)
		{
			CalibVals[] cal = CalibVals.Cal;
			foreach (CalibVals c in cal)
			{
				MakeCalibRatio(c, Silent);
			}
		}

		private void MakeCalibRatio()
		{
			MakeCalibRatio(CalibVals.Get(ActTrafo.Voltage.TRMk3Idx), false);
		}

		/// <summary>
		/// Runs the device calibration "XK" for one voltage if it is due, with a 2.2 s timeout.
		/// Ratio, current, angle, test voltage and the optional TRex ratio come from reply fields 1
		/// to 5. A final due check throws ExcCalibAbort on any path that left the entry invalid,
		/// which ends the job.
		/// </summary>
		private void MakeCalibRatio(CalibVals CalV, bool Silent)
		{
			if (Mk3State != DeviceControlDev.Mk3MainStates.Ready)
			{
				throw ExCept.ExcError;
			}
			if ((CalV.Volt == Peldetix.DataAdapter.ProfilTypes.VoltageType.Voltage_250V) && !Device.Mk3Info.Opt250V)
			{
				return;
			}
			if (CalV.CheckForNewCalib())
			{
				ActState.Set(Status.eMinorState.WorkingCalib);
				string[] param;
				GALDAVIK_Responds rr = _Drv.ExecCmdPara("XK " + CalV.TRMk3Code, out param, 2200);
				int CalOk;
				switch (rr.Code)
				{
					case 2:
						StatusHandler(false, true);
						break;
					case 13:
						try
						{
							CalOk = 0;
							ParameterHandling.GetInt(param[0], ref CalOk);
							// Result 0 means failure. The ExcCalibAbort thrown here is caught by
							// the catch below like any parse error, which invalidates the entry,
							// and the final due check then raises ExcCalibAbort again.
							switch (CalOk)
							{
								case 0:
									CalV.SetInvalid();
									StatusHandler(false, true);
									SendInfo(TRMessage.ErrCalib);
									throw ExCept.ExcCalibAbort;
								case 1:
								case 2:
								case 3:
								case 4:
								case 8:
									ParameterHandling.GetFloat(param[1], ref CalV.Ratio);
									ParameterHandling.GetFloat(param[2], ref CalV.Itest);
									ParameterHandling.GetFloat(param[3], ref CalV.Angle);
									ParameterHandling.GetFloat(param[4], ref CalV.Utest);
									if (param.Length >= 6)
									{
										ParameterHandling.GetFloat(param[5], ref CalV.RatioTrex);
									}
									// The test voltage arrives negated. Below 40 % of nominal the
									// result is rejected and Utest is reset to nominal. Example at
									// 100 V: 35 fails, while 60 passes on to the window checks,
									// which only warn.
									CalV.Utest = (0f - CalV.Utest);
									if (CalV.Utest < CalV.Volt.Unom * 0.4f)
									{
										CalV.SetInvalid();
										SendInfo(TRMessage.Error, $"Calib,Uref too low,{CalV.Utest:F1}V");
										CalV.Utest = CalV.Volt.Unom;
									}
									else
									{
										if (!Silent)
										{
											SendInfo(TRMessage.Debug, "Calib", CalV.Volt, CalV.Ratio.ToString("F6"), CalV.Angle.ToString("F4"), CalV.Itest.ToString("F4"), CalV.Utest.ToString("F1"), CalV.RatioTrex.ToString("F6"));
										}
										if (!CalV.CalLim.isRatioOk(CalV.Ratio))
										{
											SendInfo(TRMessage.WarnCalib, "Mag", CalV.Ratio.ToString("F6"));
										}
										if (!CalV.CalLim.isPhaseOk(CalV.Angle))
										{
											SendInfo(TRMessage.WarnCalib, "Phase", CalV.Angle.ToString("F4"));
										}
										if (!CalV.CalLim.isCurrentOk(CalV.Itest))
										{
											SendInfo(TRMessage.WarnCalib, "It", CalV.Itest.ToString("F4"));
										}
										if (!CalV.CalLim.isVoltageOk(CalV.Utest))
										{
											SendInfo(TRMessage.WarnCalib, "Ut", CalV.Utest.ToString("F1"));
										}
										CalV.SetActual();
									}
									break;
								default:
									SendInfo(TRMessage.ErrSyntax, "XK Parameter invalid");
									break;
							}
						}
						catch (Exception e)
						{
							// Only an emergency is rethrown. Every other exception here, including
							// ones from StatusHandler, becomes an ErrCalib message, and the entry
							// is invalidated.
							CalV.SetInvalid();
							if (e.Equals(ExCept.ExcEmergenyPressed))
							{
								throw e;
							}
							SendInfo(TRMessage.ErrCalib, "");
						}
						break;
					case 3:
					case 14:
					case 15:
					case 16:
					default:
						SendInfo(TRMessage.ErrRespNotOk, rr);
						break;
				}
				if (CalV.CheckForNewCalib())
				{
					throw ExCept.ExcCalibAbort;
				}
			}
			else
			{
				SendInfo(TRMessage.Info, "Calib not necessary");
			}
		}

		/// <summary>
		/// Created on first access and kept afterwards.
		/// </summary>
		public TRexCalib TRexCal
		{
			get
			{
				if (_TRexCal == null)
				{
					_TRexCal = new TRexCalib();
				}
				return _TRexCal;
			}
		}

	    public TRexCalib _TRexCal;

		/// <summary>
		/// When Cal1 is due, it measures all six points on Voltage_ExtC. Each point takes seven
		/// reads, and reads 4 to 6 are averaged after a clear, so the stored values are a
		/// three-sample average scaled by FakRat. The rotation direction comes from the sign of
		/// Cal1's angle, then both coefficient sets are computed and the raw and corrected values
		/// posted. Only Cal1 is stamped, so Cal1 alone decides when TRex is recalibrated.
		/// </summary>
		private void MakeCalibRatioTRex()
		{
			if (Mk3State != DeviceControlDev.Mk3MainStates.Ready)
			{
				throw ExCept.ExcError;
			}
			if (TRexCal.Cal1.CheckForNewCalib())
			{
				TRexCalib.MakeCalib[] tabSet = TRexCal.TabSet;
				foreach (TRexCalib.MakeCalib mc in tabSet)
				{
					GotResultEventArgs res = new GotResultEventArgs();
					SetRelais(mc.RC);
					ActState.Set(Status.eMinorState.WorkingCalibTRex);
					PowerOn(Peldetix.DataAdapter.ProfilTypes.VoltageType.Voltage_ExtC, false);
					Avg.Clear();
					for (int i = 0; i < 7; i++)
					{
						StatusHandler(true, true, false);
						var rr = Messe(ref res, false);
						SendInfo(TRMessage.Info, "TRexCal", i, res.TurnRatio * ActTrafo.Trafo.FakRat, res.Angle);
						if (i > 3)
						{
							Avg.Average(ref res);
						}
					}
					mc.CalV.Itest = res.Itest;
					mc.CalV.Angle = res.Angle;
					mc.CalV.Ratio = res.TurnRatio * ActTrafo.Trafo.FakRat;
					PowerOff();
				}
				TRexCal.bTRexCCWRot = TRexCal.Cal1.Angle > 0f;
				TrexCalibCalc(TRexCal.Koeff_1, TRexCal.Cal3, TRexCal.Cal1);
				TrexCalibCalc(TRexCal.Koeff_2, TRexCal.Cal9, TRexCal.Cal11);
				SendInfo(TRMessage.Info, "TRexCal1", "-90/-30(tsin/tcos)", TRexCal.Koeff_1.tsincos.tsin, TRexCal.Koeff_1.tsincos.tcos);
				SendInfo(TRMessage.Info, "TRexCal2", "+90/+30(tsin/tcos)", TRexCal.Koeff_2.tsincos.tsin, TRexCal.Koeff_2.tsincos.tcos);
				SendInfo(TRMessage.Info, "TRexCal1", "", "K_R_c", "K_R_s", "K_P_c", "K_P_s");
				SendInfo(TRMessage.Info, "TRexCal1", TRexCal.bTRexCCWRot ? "CCW" : "CW", TRexCal.Koeff_1.K_R_c, TRexCal.Koeff_1.K_R_s, TRexCal.Koeff_1.K_P_c, TRexCal.Koeff_1.K_P_s);
				SendInfo(TRMessage.Info, "TRexCal2", TRexCal.bTRexCCWRot ? "CCW" : "CW", TRexCal.Koeff_2.K_R_c, TRexCal.Koeff_2.K_R_s, TRexCal.Koeff_2.K_P_c, TRexCal.Koeff_2.K_P_s);
				SendInfo(TRMessage.Info, "TRexCal", "AngleNom", "RatioMeas", "AngleMeas");
				SendCalData(TRexCal.Cal5);
				SendCalData(TRexCal.Cal3);
				SendCalData(TRexCal.Cal1);
				SendCalData(TRexCal.Cal11);
				SendCalData(TRexCal.Cal9);
				SendCalData(TRexCal.Cal7);
				CorrAndShow("Cal1Corr", "C-150", TRexCal.Cal5);
				CorrAndShow("Cal1Corr", "C-90", TRexCal.Cal1);
				CorrAndShow("Cal1Corr", "C-30", TRexCal.Cal3);
				CorrAndShow("Cal1Corr", "C+30", TRexCal.Cal11);
				CorrAndShow("Cal1Corr", "C+90", TRexCal.Cal9);
				CorrAndShow("Cal1Corr", "C+150", TRexCal.Cal7);
				TRexCal.Cal1.SetActual();
			}
		}

		/// <summary>
		/// Solves two coefficients from each of two points. K_R_c = ratio - 1 and K_P_c = nominal
		/// minus measured angle come from the 90-degree point. The 30-degree point, with tsin
		/// negated, then gives K_R_s and K_P_s. Example: a c90 ratio of 1.02 gives K_R_c 0.02. A
		/// c30 angle of -30 gives tsin 0.866 and tcos 0.25, and a c30 ratio of 1.01 then gives
		/// K_R_s = (1 - 1.01 + 0.005) / 0.866 ≈ -0.00577.
		/// </summary>
		private void TrexCalibCalc(TRexKoeff trexcal, CalibVals c90, CalibVals c30)
		{
			trexcal.tsincos = new TRex_tsincos(c30.Angle);
			trexcal.tsincos.tsin = 0f - trexcal.tsincos.tsin;
			trexcal.K_R_c = c90.Ratio - 1f;
			trexcal.K_R_s = (1f - c30.Ratio + trexcal.tsincos.tcos * trexcal.K_R_c) / trexcal.tsincos.tsin;
			trexcal.K_P_c = c90.NomAngle - c90.Angle;
			// The phase term adds the nominal angle for counter-clockwise rotation and subtracts
			// it otherwise.
			if (TRexCal.bTRexCCWRot)
			{
				trexcal.K_P_s = (c30.Angle + c30.NomAngle + trexcal.tsincos.tcos * trexcal.K_P_c) / trexcal.tsincos.tsin;
			}
			else
			{
				trexcal.K_P_s = (c30.Angle - c30.NomAngle + trexcal.tsincos.tcos * trexcal.K_P_c) / trexcal.tsincos.tsin;
			}
		}

		private void SendCalData(CalibVals cal)
		{
			if (cal != null)
			{
				SendInfo(TRMessage.Info, "TRexCal", cal.NomAngle.ToString("F0"), cal.Ratio.ToString("F6"), cal.Angle.ToString("F2"));
			}
		}

		/// <summary>
		/// Applies the finished correction to a stored calibration point and posts the corrected
		/// ratio and angle.
		/// </summary>
		private void CorrAndShow(string tit, string phs, CalibVals cal)
		{
			if (cal != null)
			{
				GotResultEventArgs results = new GotResultEventArgs
				{
					TurnRatio = cal.Ratio,
					Angle = cal.Angle
				};
				TRexCal.Correct(ref results);
				SendInfo(TRMessage.Info, tit, phs, results.TurnRatio.ToString("F6"), results.Angle.ToString("F4"));
			}
		}

		#endregion

		#region TR_Relais_Test

		/// <summary>
		/// The test table is generated once. Its variant depends on the relay board version: above
		/// 3.09, or between 2.29 and 2.99. N below 0 runs every point, and an unmatched N runs the
		/// first point.
		/// </summary>
		private int TestRelais(int N)
		{
			if (DC_Dev_Test.Testpoint.Table == null)
			{
				DC_Dev_Test.Testpoint.Table = DC_Dev_Test.Testpoint.GeneratorTable(_Device.VersHWRelais > 3.09f || (_Device.VersHWRelais > 2.29f && (double)_Device.VersHWRelais < 2.99));
			}
			if (N < 0)
			{
				return TestRelais(DC_Dev_Test.Testpoint.Table);
			}
			DC_Dev_Test.Testpoint[] table = DC_Dev_Test.Testpoint.Table;
			int res;
			foreach (DC_Dev_Test.Testpoint tp in table)
			{
				if (tp.Cd == N)
				{
					res = TestRelais(tp);
					return res;
				}
			}
			return TestRelais(DC_Dev_Test.Testpoint.Table[0]);
		}

		private int TestRelais(DC_Dev_Test.Testpoint tp)
		{
			DC_Dev_Test.Testpoint[] tps = new DC_Dev_Test.Testpoint[1] { tp };
			return TestRelais(tps);
		}

		/// <summary>
		/// For each test point it sets raw relay codes, switches on ActTrafo.Voltage and reads
		/// once. It compares the voltage relative to the calibrated Utest (relH), and relH divided
		/// by the ratio (relX), against the point's windows. Example: a voltage of 50 with Utest
		/// 100 gives relH 0.5, and a ratio of 2 gives relX 0.25, printed as 50 % and 25 % on
		/// failure. The report lines go out as Error and Debug messages.
		/// </summary>
		private int TestRelais(DC_Dev_Test.Testpoint[] tps)
		{
			if (Mk3State != DeviceControlDev.Mk3MainStates.Ready)
			{
				throw ExCept.ExcError;
			}
			SendInfo(TRMessage.Error, $"#Start Relais Test {DateTime.Now.ToString("yyyy.MM.dd HH:mm")}");
			SendInfo(TRMessage.Error, $"#,RelH:RelX, PF, Uhrel, Uxrel, PassH, PassX, Rem ");
			GALDAVIK_Responds rr;
			ActState.Set(Status.eMinorState.WorkingTest);
			CalibVals act = CalibVals.Get(ActTrafo.Voltage.TRMk3Idx);
			DC_Dev_Test.Testpoint[] array = tps;
			foreach (DC_Dev_Test.Testpoint TP in array)
			{
				SetRelaisLL(TP.CodeH, TP.CodeX);
				PowerOn(ActTrafo.Voltage, ReportErrCalib: true, Silent: true);
				StatusHandler(true, true, false);
				GotResultEventArgs results = new GotResultEventArgs();
				rr = Messe(ref results, false);
				if (_Stop)
				{
					break;
				}
				switch (rr.Code)
				{
					default:
						SendInfo(TRMessage.ErrRespNotOk, "?m1", rr.Name);
						break;
					case 13:
						{
							results.Phase = 'A';
							float relH = results.Voltage / act.Utest;
							float relX = relH / results.TurnRatio;
							if (TP.isUhok(relH) && TP.isUxok(relX))
							{
								SendInfo(TRMessage.Debug, $"{TP.Cd},{TP.Bez},ok");
							}
							else
							{
								SendInfo(TRMessage.Error, $"{TP.Cd},{TP.Bez},Fail,{relH * 100f: 0;-0; 0}%,{relX * 100f: 0;-0; 0}%,{TP.Uhmin < relH && relH < TP.Uhmax},{TP.Uxmin < relX && relX < TP.Uxmax},{TP.Comment}");
							}
							OnGotResult(results);
							break;
						}
					case 4:
						Thread.Sleep(20);
						break;
				}
				StatusHandler(true, true, false);
				PowerOff(false, true);
			}
			SendInfo(TRMessage.Error, $"#End of Test !");
			return 0;
		}

		/// <summary>
		/// The table depends on the 250 V option. N below 0, or an N that matches no point, runs
		/// the whole table.
		/// </summary>
		private int ParameterTest(int N)
		{
			DC_Dev_Test2.Testpoint2[] table = Device.Mk3Info.Opt250V ? DC_Dev_Test2.Testpoint2.Table250 : DC_Dev_Test2.Testpoint2.Table100;
			if (N < 0)
			{
				return ParameterTest(table);
			}
			foreach (DC_Dev_Test2.Testpoint2 tp in table)
			{
				if (tp.Cd == N)
				{
					return ParameterTest(tp);
				}
			}
			return ParameterTest(table);
		}

		private int ParameterTest(DC_Dev_Test2.Testpoint2 tp)
		{
			DC_Dev_Test2.Testpoint2[] tps = new DC_Dev_Test2.Testpoint2[1] { tp };
			return ParameterTest(tps);
		}

		/// <summary>
		/// For each point it sets the relays, switches on the point's voltage and sets the optional
		/// gain. It then takes up to DelayCnt reads until the value is in range, followed by AvgCnt
		/// reads; both loops run at least once. TurnRatio becomes the arithmetic mean and Ux_Re the
		/// harmonic mean of |ratio|. Example: ratios 2 and 4 give 3 and 2 / (0.5 + 0.25) ≈ 2.67.
		/// Only the last read's response code is evaluated.
		/// </summary>
		private int ParameterTest(DC_Dev_Test2.Testpoint2[] tps)
		{
			if (Mk3State != DeviceControlDev.Mk3MainStates.Ready)
			{
				throw ExCept.ExcError;
			}
			SendInfo(TRMessage.Error, $"#Start Parameter Test {DateTime.Now.ToString("yyyy.MM.dd HH:mm")}");
			SendInfo(TRMessage.Error, "#,Test,PF, Value, [Diff]");
			GALDAVIK_Responds rr;
			ActState.Set(Status.eMinorState.WorkingTest);
			foreach (DC_Dev_Test2.Testpoint2 TP in tps)
			{
				int cnt = 0;
				SetRelaisLL(TP.CodeH, TP.CodeX);
				CalibVals.Get(TP.Volt.TRMk3Idx);
				GotResultEventArgs results = new GotResultEventArgs();
				PowerOn(TP.Volt, ReportErrCalib: true, Silent: true);
				if (TP.GainX != 0)
				{
					SetGainX(TP.GainX);
				}
				do
				{
					StatusHandler(true, true, false);
					rr = Messe(ref results, false);
					cnt++;
				}
				while (cnt < TP.DelayCnt && !TP.isValueOk(results));
				if (_Stop)
				{
					break;
				}
				float sumRatio = 0f;
				float sumInvRatio = 0f;
				cnt = 0;
				do
				{
					StatusHandler(true, true, false);
					rr = Messe(ref results, TP.NoWireCompensation);
					sumRatio += results.TurnRatio;
					float invRatio = 1f / results.TurnRatio;
					sumInvRatio += Math.Abs(invRatio);
					cnt++;
				}
				while (cnt < TP.AvgCnt);
				results.TurnRatio = sumRatio / cnt;
				results.Ux_Re = cnt / sumInvRatio;
				switch (rr.Code)
				{
					default:
						SendInfo(TRMessage.ErrRespNotOk, "?m1", rr.Name);
						break;
					case 13:
						results.Phase = 'A';
						if (TP.isValueOk(results))
						{
							SendInfo(TRMessage.Debug, $"{TP.Cd:D2},{TP.Bez.PadRight(12)},ok  ,{TP.Format(results).PadLeft(8)},");
						}
						else
						{
							SendInfo(TRMessage.Error, $"{TP.Cd:D2},{TP.Bez.PadRight(12)},Fail,{TP.Format(results).PadLeft(8)},{TP.Comment}");
						}
						OnGotResult(results);
						break;
					case 4:
						Thread.Sleep(20);
						break;
				}
				StatusHandler(true, true, false);
				PowerOff(false, true);
				if (_Stop)
				{
					break;
				}
			}
			SendInfo(TRMessage.Error, "#End of Test !");
			return 0;
		}

		#endregion

		#region TR_Measurement

		#region Notification
		public event EventHandler MeasureEnded;

		public event GotResultEventHandler GotResult;

		public event EventHandler MeasureStarted;

		protected virtual void OnMeasureEnded(EventArgs e)
		{
			if (this.MeasureEnded != null)
			{
				this.MeasureEnded(this, e);
			}
		}

		protected virtual void OnMeasureStarted(EventArgs e)
		{
			if (this.MeasureStarted != null)
			{
				this.MeasureStarted(this, e);
			}
		}

		protected virtual void OnGotResult(GotResultEventArgs e)
		{
			if (this.GotResult != null)
			{
				this.GotResult(this, e);
			}
		}
		#endregion

		/// <summary>
		/// Accepts a job only when ExeState is at its zero value and the state is Ready. It then
		/// checks the setup: a three-phase primary requires external voltage and the reverse, it
		/// needs TRex present, and 250 V needs the option. Each refusal posts a message and
		/// returns. It then fills ActTrafo, marks the job running and queues the commands, always
		/// ending in Finish.
		/// </summary>
		public void StartPh(char Phase, Peldetix.DataAdapter.ProfilTypes.VoltageType Voltage, Peldetix.DataAdapter.ProfilTypes.strWinding WSPrim, Peldetix.DataAdapter.ProfilTypes.strWinding WSSec, Peldetix.DataAdapter.ProfilTypes.VectorGroups Kennzahl, Peldetix.DataAdapter.DataAdapter.Standards Std)
		{
			if (ExeState != 0)
			{
				return;
			}
			if (ActState.Minor == Status.eMinorState.ErrorEmergency)
			{
				SendInfo(TRMessage.ErrEmergencyPressed);
				return;
			}
			if (ActState.Minor != Status.eMinorState.Ready)
			{
				SendInfo(TRMessage.ExcMk3NotReady);
				return;
			}
			// Example: a three-phase primary with 10 V, or a single-phase primary with external
			// voltage, is refused.
			if (WSPrim.Equals(Peldetix.DataAdapter.ProfilTypes.strWinding.Winding_3P) ^ Voltage.isExtVoltage())
			{
				SendInfo(TRMessage.Exc3PExtVolt);
				return;
			}
			if (WSPrim.Equals(Peldetix.DataAdapter.ProfilTypes.strWinding.Winding_3P) && !Mk3ErrorState.TRexPresent.Value)
			{
				SendInfo(TRMessage.ExcTrexNotFound);
				return;
			}
			if ((Voltage == Peldetix.DataAdapter.ProfilTypes.VoltageType.Voltage_250V) && !Mk3ErrorState.Opt250VPresent.Value)
			{
				SendInfo(TRMessage.ExcOpt250VNotFound);
				return;
			}
			ActTrafo.Kennzahl = Kennzahl;
			ActTrafo.Voltage = Voltage;
            ActTrafo.Standard = Peldetix.DataAdapter.clStandard.Get(Std);
            ActTrafo.Trafo = Peldetix.DataAdapter.ProfilTypes.GetTrafoCombination(WSPrim.PrimId, WSSec.SecId, Std);
            ExeState = ExecState.Go;
			OnMeasureStarted(null);
			SendInfo(TRMessage.Info, "Go", Phase);
			ActTrafo.RC = Peldetix.DataAdapter.ProfilTypes.GetRelaisCombination(ActTrafo.Trafo, ActTrafo.Kennzahl.i);
			// A null RC is only logged here; the lookup after the vector-group search may still
			// find one, and AutoVoltage and Messen throw ExcError if it stays null.
			if (ActTrafo.RC == null)
			{
				SendInfo(TRMessage.Info, "StartPh()", $"Transformer invalid: {ActTrafo.Trafo.WindingCombi.TypPrim.PrimId}:{ActTrafo.Trafo.WindingCombi.TypSec.SecId}-{Kennzahl}");
			}
			SendInfo(TRMessage.Info, "StartPh()", $"{ActTrafo.Trafo.WindingCombi.TypPrim.PrimId}:{ActTrafo.Trafo.WindingCombi.TypSec.SecId}-{Kennzahl.i}");
			_Stop = false;
			// Calibration at the requested voltage comes first, then TRex calibration for
			// three-phase primaries, then the vector-group search, so later steps use the detected
			// group.
			QueCmd.NewCmd(Commands.eCommands.MakeCalib);
			if (ActTrafo.Trafo.WindingCombi.TypPrim == Peldetix.DataAdapter.ProfilTypes.strWinding.Winding_3P)
			{
				QueCmd.NewCmd(Commands.eCommands.MakeCalibTRex);
			}
			QueCmd.NewCmd(Commands.eCommands.Kennzahl);
			switch (Phase)
			{
				case 'A':
					SendInfo(TRMessage.DataPhase, 'A');
					// AutoVoltage may change ActTrafo.Voltage, so MakeCalib is queued again for
					// the chosen voltage; if that entry is still fresh, it only reports that
					// calibration is not necessary.
					QueCmd.NewCmd(Commands.eCommands.CheckVerpolung);
					QueCmd.NewCmd(Commands.eCommands.AutoVoltage);
					QueCmd.NewCmd(Commands.eCommands.MakeCalib);
					QueCmd.NewCmd(Commands.eCommands.SendHeaderData);
					QueCmd.NewCmd(Commands.eCommands.MesseA);

					break;
				case 'B':
					SendInfo(TRMessage.DataPhase, 'B');
					QueCmd.NewCmd(Commands.eCommands.CheckVerpolung);
					QueCmd.NewCmd(Commands.eCommands.AutoVoltage);
					QueCmd.NewCmd(Commands.eCommands.MakeCalib);
					QueCmd.NewCmd(Commands.eCommands.SendHeaderData);
					QueCmd.NewCmd(Commands.eCommands.MesseB);
					break;
				case 'C':
					SendInfo(TRMessage.DataPhase, 'C');
					QueCmd.NewCmd(Commands.eCommands.CheckVerpolung);
					QueCmd.NewCmd(Commands.eCommands.AutoVoltage);
					QueCmd.NewCmd(Commands.eCommands.MakeCalib);
					QueCmd.NewCmd(Commands.eCommands.SendHeaderData);
					QueCmd.NewCmd(Commands.eCommands.MesseC);
					break;
				// 'F' measures phases A and B, and also C when the transformer has three limbs.
				case 'F':
					SendInfo(TRMessage.DataPhase, 'A');
					QueCmd.NewCmd(Commands.eCommands.CheckVerpolung);
					QueCmd.NewCmd(Commands.eCommands.AutoVoltage);
					QueCmd.NewCmd(Commands.eCommands.MakeCalib);
					QueCmd.NewCmd(Commands.eCommands.SendHeaderData);
					QueCmd.NewCmd(Commands.eCommands.MesseA);
					QueCmd.NewCmd(Commands.eCommands.MesseB);
					if (ActTrafo.Trafo.Limbs == 3)
					{
						QueCmd.NewCmd(Commands.eCommands.MesseC);
					}
					break;
				// 'M' invalidates all calibrations so that the queued calibration runs even if it
				// was fresh, and it measures nothing.
				case 'M':
					SendInfo(TRMessage.DataPhase, 'A');
					CalibVals.ClearTimerAll();
					QueCmd.NewCmd(Commands.eCommands.CheckVerpolung);
					QueCmd.NewCmd(Commands.eCommands.AutoVoltage);
					QueCmd.NewCmd(Commands.eCommands.MakeCalib);
					QueCmd.NewCmd(Commands.eCommands.SendHeaderData);
					break;
				case 'U':
					QueCmd.NewCmd(Commands.eCommands.CheckVerpolung);
					QueCmd.NewCmd(Commands.eCommands.AutoVoltage);
					break;
				// These letters only post preset data messages; the queue still runs calibration
				// and the vector-group search before Finish.
				case 'X':
					SendInfo(TRMessage.DataTrafo, false, null, null, new Peldetix.DataAdapter.ProfilTypes.strWindingCombi[] { Peldetix.DataAdapter.ProfilTypes.strWindingCombi.Combi_Y_y_, Peldetix.DataAdapter.ProfilTypes.strWindingCombi.Combi_D_d_ });
					break;
				case 'Y':
					SendInfo(TRMessage.DataTrafo, true, Peldetix.DataAdapter.ProfilTypes.strWindingCombi.Combi_D_yn, Peldetix.DataAdapter.ProfilTypes.VectorGroups.V5, null);
					break;
				case 'Z':
					SendInfo(TRMessage.DataKennzahl, false, null, ActTrafo.Trafo.WindingCombi.VG);
					break;
			}
			QueCmd.NewCmd(Commands.eCommands.Finish);
		}

		/// <summary>
		/// Measures an explicit relay combination with a generic transformer and an unknown group.
		/// Unlike the first overload, emergency and not-ready states only post a message, and the
		/// job is still queued.
		/// </summary>
		public void StartPh(Peldetix.DataAdapter.ProfilTypes.VoltageType Voltage, Peldetix.DataAdapter.RelaisCombination RC, Peldetix.DataAdapter.DataAdapter.Standards Std)
		{
			if (ExeState != 0)
			{
				return;
			}
			if (ActState.Minor == Status.eMinorState.ErrorEmergency)
			{
				SendInfo(TRMessage.ErrEmergencyPressed);
			}
			if (ActState.Minor != Status.eMinorState.Ready)
			{
				SendInfo(TRMessage.ExcMk3NotReady);
			}
			ActTrafo.Kennzahl = Peldetix.DataAdapter.ProfilTypes.VectorGroups.Ukn;
			ActTrafo.Voltage = Voltage;
			ActTrafo.Trafo = Peldetix.DataAdapter.ProfilTypes.Gen_Combi_XXxx;
			ActTrafo.RC = RC;
            ActTrafo.Standard = Peldetix.DataAdapter.clStandard.Get(Std);
            ExeState = ExecState.Go;
			OnMeasureStarted(null);
			SendInfo(TRMessage.Info, "StartPh()", $"{ActTrafo.Standard.GetRelaisConf(ActTrafo.RC)}");
			_Stop = false;
			QueCmd.NewCmd(Commands.eCommands.MakeCalib);
			QueCmd.NewCmd(Commands.eCommands.CheckVerpolung);
		    QueCmd.NewCmd(Commands.eCommands.MesseF);
			QueCmd.NewCmd(Commands.eCommands.Finish);
		}

		/// <summary>
		/// Same queue pattern with the fixed H1_H0 / "110" combination and group V0. TestCMMR makes
		/// Messen measure that combination as phase A.
		/// </summary>
		public void StartCMMR(Peldetix.DataAdapter.ProfilTypes.VoltageType Voltage)
		{
			if (ExeState != 0)
			{
				return;
			}
			if (ActState.Minor == Status.eMinorState.ErrorEmergency)
			{
				SendInfo(TRMessage.ErrEmergencyPressed);
			}
			if (ActState.Minor != Status.eMinorState.Ready)
			{
				SendInfo(TRMessage.ExcMk3NotReady);
			}
			ActTrafo.Kennzahl = Peldetix.DataAdapter.ProfilTypes.VectorGroups.V0;
			ActTrafo.Voltage = Voltage;
			ActTrafo.Trafo = Peldetix.DataAdapter.ProfilTypes.Gen_Combi_XXxx;
			ActTrafo.RC = new Peldetix.DataAdapter.RelaisCombination(0, Peldetix.DataAdapter.RelaisCodeH.H1_H0, new Peldetix.DataAdapter.RelaisCodeX("110"));
            ActTrafo.Standard = Peldetix.DataAdapter.clStandard.Get(Peldetix.DataAdapter.DataAdapter.Standards.IEC);
            ExeState = ExecState.Go;
			OnMeasureStarted(null);
			SendInfo(TRMessage.Info, "StartCMMR()", $"{ActTrafo.Standard.GetRelaisConf(ActTrafo.RC)}");
			_Stop = false;
			QueCmd.NewCmd(Commands.eCommands.MakeCalib);
			QueCmd.NewCmd(Commands.eCommands.CheckVerpolung);
			QueCmd.NewCmd(Commands.eCommands.TestCMMR);
			QueCmd.NewCmd(Commands.eCommands.Finish);
		}

		/// <summary>
		/// Same pattern with the "000" secondary, measured through TestACOfs.
		/// </summary>
		public void StartACOfs(Peldetix.DataAdapter.ProfilTypes.VoltageType Voltage)
		{
			if (ExeState != 0)
			{
				return;
			}
			if (ActState.Minor == Status.eMinorState.ErrorEmergency)
			{
				SendInfo(TRMessage.ErrEmergencyPressed);
			}
			if (ActState.Minor != Status.eMinorState.Ready)
			{
				SendInfo(TRMessage.ExcMk3NotReady);
			}
			ActTrafo.Kennzahl = Peldetix.DataAdapter.ProfilTypes.VectorGroups.V0;
			ActTrafo.Voltage = Voltage;
			ActTrafo.Trafo = Peldetix.DataAdapter.ProfilTypes.Gen_Combi_XXxx;
			ActTrafo.RC = new Peldetix.DataAdapter.RelaisCombination(0, Peldetix.DataAdapter.RelaisCodeH.H1_H0, new Peldetix.DataAdapter.RelaisCodeX("000"));
            ActTrafo.Standard = Peldetix.DataAdapter.clStandard.Get(Peldetix.DataAdapter.DataAdapter.Standards.IEC);
            ExeState = ExecState.Go;
			OnMeasureStarted(null);
			SendInfo(TRMessage.Info, "StartACOfs()", $"{ActTrafo.Standard.GetRelaisConf(ActTrafo.RC)}");
			_Stop = false;
			QueCmd.NewCmd(Commands.eCommands.MakeCalib);
			QueCmd.NewCmd(Commands.eCommands.CheckVerpolung);
			QueCmd.NewCmd(Commands.eCommands.TestACOfs);
			QueCmd.NewCmd(Commands.eCommands.Finish);
		}

		/// <summary>
		/// Ends the job. The measuring loops poll _Stop, clearing Continious lets Messen finish,
		/// and emptying the queue sends the thread back to idle. MeasureEnded is raised on the
		/// calling thread.
		/// </summary>
		public void Stop()
		{
			Continious = false;
			_Stop = true;
			OnMeasureEnded(null);
			QueCmd.Clear();
		}

		#endregion

		#region TapOut
		public bool UseTCRelaisAsWarning { get; set; }

		/// <summary>
		/// Ignored in warning mode; otherwise it queues "XT" with the value to two decimals for the
		/// next status poll. A second call before that poll replaces the first.
		/// </summary>
		public float TapOutput
		{
			set
			{
				if (UseTCRelaisAsWarning)
				{
					return;
				}
				sTapOutTime = $"XT {value:F2}";
			}
		}

		/// <summary>
		/// Queues "XT 1" or "XT 0" unless warning mode is on.
		/// </summary>
		public bool TapOutput_1s
		{
			set
			{
				if (!UseTCRelaisAsWarning)
				{
					if (value)
					{
						sTapOutTime = "XT 1";
					}
					else
					{
						sTapOutTime = "XT 0";
					}
				}
			}
		}

		/// <summary>
		/// Acts only in warning mode: true queues "XT -1", a change from true to false queues "XT
		/// 2", and false while already false queues "XT 0".
		/// </summary>
		public bool TapOutput_Warning
		{
			set
			{
				if (!UseTCRelaisAsWarning)
				{
					return;
				}
				if (value)
				{
					sTapOutTime = "XT -1";
				}
				else if (_TapOutput_Warning)
				{
					sTapOutTime = "XT 2";
				}
				else
				{
					sTapOutTime = "XT 0";
				}
				_TapOutput_Warning = value;
			}
		}

		/// <summary>
		/// Mirrors the tap-changer input set by BoolFlag_Changed; assigning any value clears it.
		/// </summary>
		public bool TapInput
		{
			get => _boolTapInput;
            set => _boolTapInput = false;
        }
        #endregion

        public bool Continious { get; set; }

		/// <summary>
		/// Queues calibration of all voltages and then the parameter test at 40 V. Unlike the Start
		/// methods, it checks neither ExeState nor the state and queues no Finish.
		/// </summary>
		public void StartTestParameter(int N)
		{
			_Stop = false;
			ActTrafo.Voltage = Peldetix.DataAdapter.ProfilTypes.VoltageType.Voltage_40V;
			SendInfo(TRMessage.DataPhase, 'T');
			QueCmd.NewCmd(Commands.eCommands.MakeCalibAll);
			TestParameterN = N;
			QueCmd.NewCmd(Commands.eCommands.TestParameter);
		}

		/// <summary>
		/// Queues one calibration at Voltage_10VP and then the relay test.
		/// </summary>
		public void StartTestRelais(int N)
		{
			_Stop = false;
			ActTrafo.Voltage = Peldetix.DataAdapter.ProfilTypes.VoltageType.Voltage_10VP;
			SendInfo(TRMessage.DataPhase, 'T');
			QueCmd.NewCmd(Commands.eCommands.MakeCalib);
			TestParameterN = N;
			QueCmd.NewCmd(Commands.eCommands.TestRelais);
		}

        #region Logging
        /// <summary>
        /// Starts the flush timer at 5 s intervals and opens logging for the modules in Mk3_All.
        /// </summary>
        public void StartLogging(string Logfile, string LogDirectory, string LogDirectoryRoot)
		{
			tmr.Change(5000, 5000);
			Logging.StartLogging(Mk3_All, Logfile, LogDirectory, LogDirectoryRoot);
			Logging.LogTextNL("");
			Logging.LogTextNL("");
			Logging.LogTextNL($"Start new Logging {DateTime.Now}");
		}

		private static void FlushLogging(object o)
		{
			Logging.LogBufferFlush();
		}

		/// <summary>
		/// Flushes before stopping so that buffered text is written, then disables the timer with
		/// -1 for both times.
		/// </summary>
		public void StopLogging()
		{
			Logging.LogBufferFlush();
			Logging.StopLogging();
			tmr.Change(-1, -1);
		}
		#endregion

		#region Communication
		private void SetRelais(Peldetix.DataAdapter.RelaisCombination rc)
		{
			SetRelais(rc.Prim, rc.Sec);
		}

		/// <summary>
		/// Sends "XS" followed by both relay codes. Codes 1 and 2 are accepted, 7 is reported but
		/// not thrown, and 3 throws a plain Exception, which the thread's generic handler turns
		/// into power-off and Stop.
		/// </summary>
		private void SetRelais(Peldetix.DataAdapter.RelaisCodeH Prim, Peldetix.DataAdapter.RelaisCodeX Sec)
		{
			GALDAVIK_Responds rr;
            string[] param;
            string cmd = "XS" + Prim.Code + Sec.Code;
			rr = _Drv.ExecCmdPara(cmd, out param);
			switch (rr.Code)
			{
				case 1: // ok
					break;
				case 2: // OK, But corrected 
					break;
				case 3: // syntext error
					SendInfo(TRMessage.ErrSyntax, "XS wrong code");
					throw new Exception("XS wrong code");
				case 7:
					SendInfo(TRMessage.ErrSyntax, "XS while Power On");
					break;
				default:
					SendInfo(TRMessage.ErrRespNotOk, "XS" + cmd, rr.Name);
					break;
			}
		}

		/// <summary>
		/// Raw variant: the numeric codes follow "XR " directly, with the same response handling.
		/// </summary>
		private void SetRelaisLL(int CodeH, int CodeX)
		{
			GALDAVIK_Responds rr;
			string[] param;
			string cmd = $"XR {(CodeH)}{(CodeX)}";
			rr = _Drv.ExecCmdPara(cmd, out param);
			switch (rr.Code)
			{
				case 1: // ok
					break;
				case 2: // OK, But corrected 
					break;
				case 3: // syntext error
					SendInfo(TRMessage.ErrSyntax, "XR wrong code");
					throw new Exception("XR wrong code");
				case 7:
					SendInfo(TRMessage.ErrSyntax, "XR while Power On");
					break;
				default:
					SendInfo(TRMessage.ErrRespNotOk, "XR" + cmd, rr.Name);
					break;
			}
		}

		/// <summary>
		/// Sends the gain as its enum number after "XG ", with the same response handling as the
		/// relay commands.
		/// </summary>
		private void SetGainX(eGains GainX)
		{
			GALDAVIK_Responds rr;
			string cmd = $"XG {((int)GainX)}";
			rr = _Drv.ExecCmdPara(cmd, out var result);
			switch (rr.Code)
			{
				case 1: // ok
					break;
				case 2: // OK, But corrected 
					break;
				case 3: // syntext error
					SendInfo(TRMessage.ErrSyntax, "XG wrong code");
					throw new Exception("XG wrong code");
				case 7:
					SendInfo(TRMessage.ErrSyntax, "XG while Power On");
					break;
				default:
					SendInfo(TRMessage.ErrRespNotOk, cmd, rr.Name);
					break;
			}
		}

		/// <summary>
		/// Wiring check before measuring, skipped at 1 V. It uses the job's combination, or
		/// H1_H20/X1_X0 when there is none, and runs "MP" with a 1.5 s timeout. It passes when the
		/// reported current is below a limit that depends on the voltage: 260 at 250 V, 300 at 100
		/// V, 400 at 40 V and 600 otherwise. Result 2 always fails, and result 0 raises ExcError.
		/// </summary>
		private int Verpolung()
		{
			if (Mk3State != DeviceControlDev.Mk3MainStates.Ready)
			{
				throw ExCept.ExcError;
			}
			if (ActTrafo.Voltage != Peldetix.DataAdapter.ProfilTypes.VoltageType.Voltage_1V)
			{
                Peldetix.DataAdapter.RelaisCodeH relaisCodeH;
                Peldetix.DataAdapter.RelaisCodeX relaisCodeHX;
				if (ActTrafo.RC == null)
				{
					relaisCodeH = Peldetix.DataAdapter.RelaisCodeH.H1_H20;
					relaisCodeHX = Peldetix.DataAdapter.RelaisCodeX.X1_X0;
				}
				else
				{
					relaisCodeH = ActTrafo.RC.Prim;
					relaisCodeHX = ActTrafo.RC.Sec;
				}
				ActState.Set(Status.eMinorState.WorkingVerpolung);
				SetRelais(relaisCodeH, relaisCodeHX);
				string[] param;
				GALDAVIK_Responds rr = _Drv.ExecCmdPara("MP", out param, 1500);
				switch (rr.Code)
				{
					default:
						SendInfo(TRMessage.ErrSyntax, "MP", rr);
						break;
					case 13: //13 OK
						try
						{
							var i = 0;
							ParameterHandling.GetInt(param[0], ref i);
							switch (i)
							{
								case 0:
									StatusHandler(false, true);
									SendInfo(TRMessage.ErrCalib);
									throw ExCept.ExcError;
								case 1:
								case 2:
									ParameterHandling.GetFloat(param[1], ref VerPolDaten.StromHX_Check);
									ParameterHandling.GetFloat(param[3], ref VerPolDaten.Ratio);
									ParameterHandling.GetFloat(param[2], ref VerPolDaten.Utest);
									var passed = false;
									// Example: at 100 V a reading of 280 passes and 320 raises
									// ExcTestSetup; at 10 V anything below 600 passes.
									if (ActTrafo.Voltage == Peldetix.DataAdapter.ProfilTypes.VoltageType.Voltage_250V)
									{
										if (VerPolDaten.StromHX_Check < 260f)
										{
											passed = true;
										}
									}
									else if (ActTrafo.Voltage == Peldetix.DataAdapter.ProfilTypes.VoltageType.Voltage_100V)
									{
										if (VerPolDaten.StromHX_Check < 300f)
										{
											passed = true;
										}
									}
									else if (ActTrafo.Voltage == Peldetix.DataAdapter.ProfilTypes.VoltageType.Voltage_40V)
									{
										if (VerPolDaten.StromHX_Check < 400f)
										{
											passed = true;
										}
									}
									else if (VerPolDaten.StromHX_Check < 600f)
									{
										passed = true;
									}
									if (i == 2)
									{
										passed = false;
									}
									if (passed)
									{
										SendInfo(TRMessage.Info, $"Success ({VerPolDaten.StromHX_Check:F4}mA,{VerPolDaten.Ratio:F1},{VerPolDaten.Utest:F1}V)");
									}
									else
									{
										SendInfo(TRMessage.Info, $"Failed ({VerPolDaten.StromHX_Check:F4}mA,{VerPolDaten.Ratio:F1},{VerPolDaten.Utest:F1}V)");
										SendInfo(TRMessage.ExcCheckTrafoSetup);
										throw ExCept.ExcTestSetup;
									}
									break;
								default:
									SendInfo(TRMessage.ErrSyntax, "MP", i);
									break;
							}
						}
						catch (ExCept ex)
						{
							// Emergency, setup and device errors are passed on to abort the job. Any
							// other parse error is only reported, and the sequence continues.
							if (ex.Equals(ExCept.ExcEmergenyPressed))
							{
								throw ExCept.ExcEmergenyPressed;
							}
							if (ex.Equals(ExCept.ExcTestSetup) || ex.Equals(ExCept.ExcError) || ex.Equals(ExCept.ExcOvercurrent) || ex.Equals(ExCept.ExcCommLost) || ex.Equals(ExCept.ExcH8Reset))
							{
								throw ex;
							}
							SendInfo(TRMessage.ErrSyntax, "MP E");
						}
						catch (Exception)
						{
							SendInfo(TRMessage.ErrSyntax, "MP E");
						}
						break;
				}
			}
			else
			{
				SendInfo(TRMessage.Info, "HX-Check not necessary");
			}
			return 0;
		}
		#endregion
	}
}
