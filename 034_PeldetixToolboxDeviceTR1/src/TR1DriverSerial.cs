/*
 * Holds the TR-1 driver and the value types it returns. Driver builds on DriverBase:
 * ConfigureSerialPort has to run before the members that use the SerialH wrapper, while the other
 * calls go through the base Execute, Send and Receive. Text replies are split on commas and parsed
 * with invariant-culture rules into Results, SystemInfo, BatteryInfo and NamePlateTemplates.
 * Stored measurement rows become Measurement values, and MeasurementSet flattens a list of them
 * into header and detail string tables whose first row holds the titles.
 */
using System;
using Peldetix.Toolbox.Library;
using Peldetix.Toolbox.Library.Communication;

namespace Peldetix.Toolbox.Device.TR1
{
	public class TR1DriverSerial
	{
		public TR1DriverSerial()
		{}
	}

	/// <summary>
	/// Filled by MeasureGetResults; the fields stay 0 when the reply cannot be parsed.
	/// </summary>
	public struct Results
	{
		public double	Ratio;
		public double	Ih;
		public double	Phase;

		public override string ToString()
		{
			return string.Format("{0},{1},{2}",Ratio,Ih,Phase);
		}
	}

	/// <summary>
	/// Filled by MeasureUU, which also sets both voltages; ToString prints only the ratio, current
	/// and phase.
	/// </summary>
	internal struct Results2
	{
		public double Ratio;
		public double	Ih;
		public double	Uh;
		public double	Ux;
		public double	Phase;

		public override string ToString()
		{
			return string.Format("{0},{1},{2}",Ratio,Ih,Phase);
		}
	}

	/// <summary>
	/// As this is a struct, the list that Measurements creates lazily is stored only in the copy
	/// whose getter ran; GetAllMeasurements works on one local copy, so its additions are kept.
	/// </summary>
	public struct MeasurementSet
	{
		private System.Collections.Generic.List<Measurement> _Measurement;

		public System.Collections.Generic.List<Measurement> Measurements
		{
			get
			{
				if(_Measurement == null)
				{
					_Measurement = new System.Collections.Generic.List<Measurement>();
					
				}
				return _Measurement;
			}
		}
		/// <summary>
		/// Builds one title row plus one row per measurement, with one column more than
		/// MeasurementHeader.GetColumns; that first column holds "#" or the running row number. Two
		/// measurements give a 3 by 10 table numbered "1" and "2", and an empty set gives a 0 by 0
		/// array.
		/// </summary>
		public string[,] GetHeaderData()
		{
			if(Measurements.Count > 0)
			{
				bool bFirstMeasurement = true;
				string[,] header = new string[Measurements.Count+1, MeasurementHeader.GetColumns().Length +1];
				int nRow = 0;
				int nColumn = 0;
				foreach (Measurement measurement in Measurements)
				{
					if (bFirstMeasurement)
					{
						header[nRow, nColumn++] = "#";
						foreach (string s in MeasurementHeader.GetColumns())
						{
        
							header[nRow, nColumn++] = s;
						}
						bFirstMeasurement = false;
						nRow++;
						nColumn = 0;
					}

					header[nRow, nColumn++] = nRow.ToString();

					MeasurementHeader headerInfo = measurement.Header;
					foreach (string s in headerInfo.GetValues())
					{
						header[nRow, nColumn++] = s;
					}
					nRow++;
					nColumn = 0;
				}
				return header;
			}
			return new string[0,0];
		}

		/// <summary>
		/// Sizes the table from the total detail count plus one title row, with five columns. The
		/// number column counts measurements, not detail rows, so every detail of the second
		/// measurement is numbered "2". Measurements built by the Measurement constructor carry one
		/// detail each, so the numbers then match the rows. An empty set gives a 0 by 0 array.
		/// </summary>
		public string[,] GetDetailData()
		{
			if(Measurements.Count > 0)
			{
				bool bFirstMeasurement = true;
				int nColumn = 0;
				int nRow = 0;
				int nRowCount=0;

			
				foreach (Measurement measurement in Measurements)
				{
					nRowCount+=measurement.Details.Count;
				}
			
				string[,] details = new string[nRowCount+1, MeasurementDetail.GetColumns().Length +1];
				nRow = 0;
				nColumn = 0;
				int detailCount = 1;
				foreach (Measurement measurement in Measurements)
				{
					if (bFirstMeasurement)
					{
						details[nRow, nColumn++] = "#";
						foreach (string s in MeasurementDetail.GetColumns())
						{
        
							details[nRow, nColumn++] = s;
						}
						bFirstMeasurement = false;
						nRow++;
						nColumn = 0;
					}
					foreach (MeasurementDetail measurementDetail in measurement.Details)
					{
						details[nRow, nColumn++] = detailCount.ToString();
						foreach (string s in measurementDetail.GetValues())
						{
							details[nRow, nColumn++] = s;
						}
						nRow++;
						nColumn = 0;
					}
					detailCount++;
				}
				return details;
			}
			return new string[0,0];
		}
	}
	
	public struct   Measurement
	{
		/// <summary>
		/// Invariant-culture parse that yields null instead of throwing, so a missing voltage later
		/// exports as an empty cell.
		/// </summary>
		private System.Nullable<double>  ToDbl(string s) 
		{
			try 
			{
				return System.Convert.ToDouble(s,System.Globalization.CultureInfo.InvariantCulture);
			}
			catch 
			{
				return null;
			}
		}

		/// <summary>
		/// Splits the row on commas with empty entries removed, so positions count only non-empty
		/// fields and an empty field moves later values forward. Field 0 becomes the number, fields
		/// 10 to 13 the four texts, 7 to 9 the voltages and rated ratio, and 6 the test voltage.
		/// For the single detail, field 1 is the ratio, 3 the current and 2 the phase, with field 9
		/// reused as the rated ratio for the deviation. Missing positions give empty text or null.
		/// </summary>
		public Measurement(string measurementData)
		{
			_Header = new MeasurementHeader();
			_Details = new System.Collections.Generic.List<MeasurementDetail>();
			string[] values = measurementData.Split(new string[] {","}, StringSplitOptions.RemoveEmptyEntries);
			_Header = new MeasurementHeader(
					 values.Length > 0 ? values[0]:string.Empty,
					 values.Length > 10 ? values[10]:string.Empty,
					 values.Length > 11 ? values[11]:string.Empty,
					 values.Length > 12 ? values[12]:string.Empty,
					 values.Length > 13 ? values[13]:string.Empty,
					 values.Length > 7 ? ToDbl(values[7]) : null,
					 values.Length > 8 ? ToDbl(values[8]) : null,
					 values.Length > 9 ? ToDbl(values[9]) : null,
					 values.Length > 6 ? values[6] : string.Empty

					);
			
			
			_Details.Add(new MeasurementDetail(values.Length > 1 ? values[1]:string.Empty,
				values.Length > 3 ? values[3]:string.Empty,
				values.Length > 2 ? values[2]:string.Empty,
				"0",
				values.Length > 9 ? values[9]:string.Empty  ));
		}

		private MeasurementHeader _Header;
		private System.Collections.Generic.List<MeasurementDetail>	_Details;

		public MeasurementHeader Header
		{
			get { return _Header; }
		}

		public System.Collections.Generic.List<MeasurementDetail> Details
		{
			get { return _Details; }
		}
	}

	public struct MeasurementHeader
	{
		public MeasurementHeader( string N,  string T1,  string T2,  string T3, string T4, System.Nullable<double> PV, System.Nullable<double> SV, System.Nullable<double> NRat, string Utest)
		{
			_No = "0";
			_Ut = string.Empty;
			_T1 = string.Empty;
			_T2 = string.Empty;
			_T3 = string.Empty;
			_T4 = string.Empty;
			_PV = null;
			_SV = null;
			_RN = null;
			_No = N;
			_Ut = Utest;
			_PV = PV;
			_SV = SV;
			_RN = NRat;
			_T1 = T1;
			_T2 = T2;
			_T3 = T3;
			_T4 = T4;
		}
		private string _No ;
		private string _Ut ;
		private string _T1 ;
		private string _T2 ;
		private string _T3 ;
		private string _T4 ;
		private Nullable<double> _PV ;
		private Nullable<double> _SV;
		private Nullable<double> _RN ;

		public string DataSet
		{
			get { return _No; }
		}

		/// <summary>
		/// Returns an empty string; the serial-number column in GetValues is filled from T1.
		/// </summary>
		public string SerialNumber
		{
			get {return "";}
		}


		public string Utest
		{
			get { return _Ut; }
		}

		public string T1
		{
			get { return _T1; }
		}

		public string T2
		{
			get { return _T2; }
		}

		public string T3
		{
			get { return _T3; }
		}

		public string T4
		{
			get { return _T4; }
		}

		public System.Nullable<double>  PrimVolt
		{
			get { return _PV; }
		}

		public System.Nullable<double>  SecVolt
		{
			get { return _SV; }
		}

		public System.Nullable<double>  RatedRatio
		{
			get { return _RN; }
		}

	
		/// <summary>
		/// Nine titles in the same order as GetValues; the two arrays have to stay aligned index by
		/// index.
		/// </summary>
		public static string[] GetColumns()
		{
			string[] theResult = new string[9];
			theResult[0] = ResDataExport.Tit_Number;
			theResult[1] = ResDataExport.Tit_SN;
			theResult[2] = ResDataExport.Tit_Subscriber;
			theResult[3] = ResDataExport.Tit_Manu;
			theResult[4] = ResDataExport.Tit_ManuDate;

			theResult[5] = ResDataExport.Tit_PV;
			theResult[6] = ResDataExport.Tit_SV;
			theResult[7] = ResDataExport.Tit_NomRatio;
			theResult[8] = ResDataExport.Tit_Utest;
			return theResult;
		}      


		/// <summary>
		/// Null voltages or ratio become empty strings through Nullable ToString, and numbers are
		/// formatted with the current culture.
		/// </summary>
		public string[] GetValues()
		{
			System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("de-CH");
			string[] theResult = new string[9];
			theResult[0] = _No;
			theResult[1] = _T1;
			theResult[2] = _T2;
			theResult[3] = _T3;
			theResult[4] = _T4;

			theResult[5] = _PV.ToString();
			theResult[6] = _SV.ToString();
			theResult[7] = _RN.ToString();
			theResult[8] = _Ut;
		
			return theResult;
		}
	}

	public struct   MeasurementDetail
	{
		private double _Ratio;
		private double _Itest;
		private double _Phase;
		private double _Diff;

		/// <summary>
		/// Text that cannot be parsed becomes 0 through ConvertDouble. The deviation is the
		/// percentage by which the absolute ratio exceeds the rated ratio: 10.05 against 10 gives
		/// about 0.5, and 9.9 against 10 about -1. A rated ratio of 0, or text that cannot be
		/// parsed, leaves it 0.
		/// </summary>
		public MeasurementDetail(string Ratio, string It, string Phase, string N, string RatRatio)
		{
			_Ratio = 0;
			_Itest = 0;
			_Phase = 0;
			_Diff = 0;
			_Ratio = Driver.ConvertDouble(Ratio);
			_Phase = Driver.ConvertDouble(Phase);
			_Itest =Driver.ConvertDouble(It);
			try
			{
				double n =Driver.ConvertDouble(RatRatio);
				if (n!=0)
					_Diff=(Math.Abs(_Ratio/n)-1)*100;
			}
			catch
			{
			}
		}

		public double Ratio
		{
			get { return _Ratio; }
		}

		public double Itest
		{
			get { return _Itest; }
		}

		public double Phase
		{
			get { return _Phase; }
		}

		/// <summary>
		/// Four titles in the same order as GetValues, which fills the matching four cells.
		/// </summary>
		public static string[] GetColumns()
		{
			string[] theResult = new string[4];
			theResult[0] = ResDataExport.Tit_Ratio;
			theResult[1] = ResDataExport.Tit_Itest;
			theResult[2] = ResDataExport.Tit_Phase;
			theResult[3] = ResDataExport.Tit_Diff;
			return theResult;
		}    

		public string[] GetValues()
		{
			string[] theResult = new string[4];

			theResult[0] = _Ratio.ToString();
			theResult[1] = _Itest.ToString();
			theResult[2] = _Phase.ToString();
			theResult[3] = _Diff.ToString();
			return theResult;
		}
	}

	/// <summary>
	/// Text fields travel to the device with dots turned into semicolons and come back with the
	/// reverse change on recall; NamePlateStore sends no value for RatedRatio.
	/// </summary>
	public struct   NamePlateTemplates
	{
		public string SerialNumber;
		public string Subscriber;
		public string Manufacturer;
		public string ManuDate;
		public string Utest;
		public double RatHighVoltage;
		public double RatLowVoltage;
		public double RatedRatio;

		public override string ToString()
		{
			return string.Format("SN={0},Sub={1},Mfg={2},Dat={3},Utest={4},HV={5},SV={6},Rat={7}",
				SerialNumber,
				Subscriber,
				Manufacturer,
				ManuDate,
				Utest,
				RatHighVoltage,
				RatLowVoltage,
				RatedRatio);
		}
	}

	public struct	SystemInfo
	{
		public string Equipment;

		public double dblVersion;
		public string FWVersion;

		public string SN;
		public string RIN;

		/// <summary>
		/// The bool argument is ignored and only selects this constructor, which fills "?" and
		/// empty-string placeholders instead of the nulls of default(SystemInfo).
		/// </summary>
		internal SystemInfo(bool a)
		{
			Equipment = "?";
			dblVersion = 0;
			FWVersion = "?";
			SN = "?";
			RIN = "";
			HWVersion = "";
			FW2Version = "";
			FreeText = "";
			Lic = "";
			MeasurementCount=0;
		}

		public string		HWVersion;
		public string		FW2Version;
		public string		FreeText;
		public string		Lic;
		public int			MeasurementCount;

		public override string ToString()
		{
			return string.Format("{0},{1},{2}",Equipment,FWVersion,SN);
		}
	}

	public struct   BatteryInfo
	{
		/// <summary>
		/// In volts, after GetBatteryVoltage scales the raw reply by 0.001.
		/// </summary>
		public double BatteryVoltage;
		public double ChargingCurrent;
		public int ChargerPlugedIn;

		public override string ToString()
		{
			return string.Format("Ubatt={0}V, Icharge={1}mA, Ch={2}",BatteryVoltage,ChargingCurrent,ChargerPlugedIn);
		}
	}

	public class Driver : Peldetix.Toolbox.Library.Driver.DriverBase
	{

		/// <summary>
		/// Created in ConfigureSerialPort and null until then.
		/// </summary>
		SerialH  SerDrv;
		Serial port;
		/// <summary>
		/// Measurement count reported while in simulation.
		/// </summary>
		private int _nDBCountSimulation = 3;	// a little bit quick & dirty

		public Driver()
		{
		}

		/// <summary>
		/// Keeps the port and a SerialH wrapper around it; the wrapper's carriage-return terminator
		/// matches the NewLine set here.
		/// </summary>
		protected override void ConfigureSerialPort(Serial _port)
		{
			port = _port;
			SerDrv=new SerialH(_port);
			port.SetPortSettings(19200, 8, System.IO.Ports.StopBits.One, System.IO.Ports.Parity.None,
									System.IO.Ports.Handshake.None);
			port.NewLine = "\r";
		}


		/// <summary>
		/// Returns two firmware paths separated by a semicolon, a TCP port and a timeout in seconds
		/// through the out parameters.
		/// </summary>
		protected override void ConfigureUsbPort(out string firmwareAssembly, out int tcpPort, out int timeoutSecons)
		{
			firmwareAssembly = @"Program Files\Peldetix.Firmware.TR1\Peldetix.Firmware.TR1.exe;FFSDISK\TR1_FIRMWARE\Peldetix.Firmware.TR1.exe";
			tcpPort = 695;
			timeoutSecons = 10;	// default
		}

		/// <summary>
		/// Invariant-culture parse that returns 0 when the text cannot be converted, so "12.5" is
		/// 12.5 under any user culture and "abc" is 0.
		/// </summary>
		public static double ConvertDouble(string s)
		{
			try
			{
				return System.Convert.ToDouble(s,System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
			}
			catch
			{
				return 0;
			}
		}

		/// <summary>
		/// Joins the first two fields of the "gvl" reply, so fields A and 1.2 give "A V1.2". A
		/// non-empty reply needs at least two fields.
		/// </summary>
		public string GetVersion()
		{
			if (!Simulation)
			{
				string[] theResult = GetVersionInfo();
				if (theResult.Length>0)
					return string.Format("{0} V{1}", theResult[0] ,theResult[1] );
				else
					return string.Empty;
			}
			else
				return "TR-1 1.00 [Simulation]";
		}

		/// <summary>
		/// Third field of the same "gvl" reply, so a non-empty reply needs at least three fields;
		/// simulation returns a fixed number.
		/// </summary>
		public string GetSerialNumber()
		{
			if (!Simulation)
			{
				string[] theResult = GetVersionInfo();
				if (theResult.Length>0)
					return theResult[2];
				else
					return string.Empty;
			}
			else
				return "271000";
		}


		/// <summary>
		/// Third comma-separated field of the "ai" reply, parsed as an integer; a shorter or
		/// non-numeric reply throws.
		/// </summary>
		public int GetMeasurementCount()
		{
			if (!Simulation)
			{
				string answer = Execute("ai").Answer;
				string[] splits = answer.Split(',');

				string tmp = splits[2];
				int theResult = System.Convert.ToInt32(tmp);
				return theResult;
			}
			else
				return _nDBCountSimulation;
		}

		/// <summary>
		/// Strips the "\r\nEnd" trailer before parsing. In simulation the row is empty, which gives
		/// a measurement with empty text and null values.
		/// </summary>
		public Measurement GetMeasurement(int index)
		{
			string measurementData = GetMeasurementDataRow(index).Replace("\r\nEnd","");

			return new Measurement(measurementData);
		}

		/// <summary>
		/// Reads rows 0 to count-1 with one command per row.
		/// </summary>
		public MeasurementSet GetAllMeasurements()
		{
			MeasurementSet theResult = new MeasurementSet();

			int count = GetMeasurementCount();
			for (int i=0;i<count;i++)
			{
				theResult.Measurements.Add(GetMeasurement(i));
			}
			return theResult;
		}


		public void DeleteMeasurement(int index)
		{
			if (!Simulation)
			{
				throw new Exception("Function not implemented");
			}
		}

		public void DeleteAllMeasurements()
		{
			if (!Simulation)
			{
				// Nothing is sent in simulation.
				this.Execute("ac 3131");
			}
		}

		public void Reboot()
		{
			if (!Simulation)
			{
				// The raw command carries its own carriage return and goes out through Send, not
				// Execute.
				this.Send("zzzResetH8Controller\r");
			}
		}

		
		public enum	TestVoltage:int
		{
			eNoChange=0,
			ePT=1,
			e20V=2,
			e10V=3,
			e5V=4,
			e1V=5,
			eCT=6,
		}


		/// <summary>
		/// eNoChange and any value not listed send no command, so the device's setting stays as it
		/// was.
		/// </summary>
		public void SetTestVoltage(TestVoltage tv)
		{
			switch (tv)
			{
				case TestVoltage.ePT:
					Execute("sr 40");
					break;
				case TestVoltage.e20V:
					Execute("sr 20");
					break;
				case TestVoltage.e10V:
					Execute("sr 10");
					break;
				case TestVoltage.e5V:
					Execute("sr 5");
					break;
				case TestVoltage.e1V:
					Execute("sr 1");
					break;
				case TestVoltage.eCT:
					Execute("sr 15");
					break;
				default:
					break;		
			}
		}
		void SetTestVoltage(float volt)
		{
			Execute("sr "+volt.ToString());
		}

		public Results MeasureSingle(TestVoltage Voltage)
		{
			// Waits 15000 ms by default for the result.
			return MeasureSingle(Voltage,15000);
		}

		public Results MeasureSingle(TestVoltage Voltage, int TimeOut)
		{
			// Start and result come as separate replies: MeasureStart consumes the
			// acknowledgement, then MeasureGetResults waits up to TimeOut for the measurement
			// line.
			MeasureStart(MeasTypes.Single,Voltage); 
			return MeasureGetResults(TimeOut);
		}

		/// <summary>
		/// Fields 1 to 5 are parsed into the two voltages, current, ratio and phase only when the
		/// reply has a carriage return and more than five fields; otherwise all stay 0. A second
		/// reply is then read and dropped.
		/// </summary>
		private Results2 MeasureUU(int TimeOut)
		{
		

			Results2 r=new Results2();
			Send("mD11");
			string retVal=Receive();
			string[] splits;  
			splits=retVal.Split(',');
			if (retVal.Contains("\r")&&(splits.Length>5))
			{
				r.Uh=ConvertDouble(splits[1]);
				r.Ux=ConvertDouble(splits[2]);
				r.Ih=ConvertDouble(splits[3]);
				r.Ratio=ConvertDouble(splits[4]);
				r.Phase=ConvertDouble(splits[5]);
			};
			retVal=Receive();
			return r;
		}

		public enum MeasTypes:int
		{
			Single=0,
			Cont=1
		}


		/// <summary>
		/// Returns the status of the start command. If the first reply has no "Wait", one more
		/// reply is read within 200 ms and dropped. Unknown types send nothing and return GALDAVIK_Fail.
		/// </summary>
		public SerialH.GALDAVIK_Responds  MeasureStart(MeasTypes t, TestVoltage TV)
		{
			SerialH.GALDAVIK_Responds resp=SerialH.GALDAVIK_Responds.GALDAVIK_Fail;
			string answer;
			switch (t)
			{
				case MeasTypes.Single:
					SetTestVoltage(TV);
					// answer is never null here, because RecData assigns its out text on every
					// path.
					resp=SerDrv.ExecCmd("ma 0",out answer);
					if (!answer.Contains("Wait"))
						SerDrv.RecData(out answer,200);
					break;
				case MeasTypes.Cont:
					SetTestVoltage(TV);
					resp=SerDrv.ExecCmd("ma11",out answer);
					if (!answer.Contains("Wait"))
						SerDrv.RecData(out answer,200);
					break;
			}
			return resp;
		}

		/// <summary>
		/// Waits up to TimeOut for one reply and maps fields 1, 2 and 3 to ratio, phase and current
		/// in that order, so "x,10.02,0.15,1.3" gives Ratio 10.02, Phase 0.15 and Ih 1.3. A reply
		/// without a carriage return, or with too few fields, leaves zeros.
		/// </summary>
		public Results MeasureGetResults(int TimeOut)
		{
		
			Results r=new Results();
			string retVal;
			SerDrv.RecData(out retVal,TimeOut);
			try
			{
				string[] splits;        	
				if (retVal.Contains("\r"))
				{
					splits=retVal.Split(',');
					r.Ratio=ConvertDouble(splits[1]);
					r.Phase=ConvertDouble(splits[2]);
					r.Ih=ConvertDouble(splits[3]);
				}
			}
			catch
			{
			}
			return r;
		}


		public void MeasureStop()
		{
            Send("er");
		}

		private string[] GetVersionInfo()
		{
			return Execute("gvl").AnswerAsStringArray;
		}

		/// <summary>
		/// Passes the index twice, e.g. index 4 sends "ad 4,4"; simulation returns an empty row.
		/// </summary>
		public string GetMeasurementDataRow(int index)
		{
			if (!Simulation)
			{
				return Execute(string.Format("ad {0},{0}",index)).Answer;
			}
			else
				return string.Empty;
		}


		/// <summary>
		/// The "pr" command for the set goes out before the eight "pg" reads. Semicolons in the
		/// text fields are turned back into dots, undoing NamePlateStore, and the numeric fields
		/// come from AnswerAsFloat.
		/// </summary>
		public NamePlateTemplates NamePlateRecall(string DataSet)
		{
			NamePlateTemplates np=new NamePlateTemplates();
			Execute("pr"+DataSet);
			np.RatHighVoltage = Execute("pg1").AnswerAsFloat;
			np.RatLowVoltage = Execute("pg2").AnswerAsFloat;
			np.RatedRatio = Execute("pg3").AnswerAsFloat;
			np.SerialNumber = Execute("pg4").Answer.Replace(";", ".").Trim();
			np.Subscriber = Execute("pg5").Answer.Replace(";", ".").Trim();
			np.Manufacturer = Execute("pg6").Answer.Replace(";", ".").Trim();
			np.ManuDate = Execute("pg7").Answer.Replace(";", ".").Trim();
			np.Utest = Execute("pg8").Answer.Trim();
			return np;
		}

		/// <summary>
		/// Sends the eight "pd" fields first and the "ps" command for DataSet last. Voltages go out
		/// with three decimals and en-US dots, so 11000 becomes "pd111000.000", and dots in the
		/// text fields become semicolons. A null text field throws on Replace.
		/// </summary>
		public void NamePlateStore(string DataSet, NamePlateTemplates NP)
		{
			Execute("pd1"+ NP.RatHighVoltage.ToString("0.000",System.Globalization.CultureInfo.GetCultureInfo("en-US")));
			Execute("pd2"+ NP.RatLowVoltage.ToString("0.000",System.Globalization.CultureInfo.GetCultureInfo("en-US"))); 
			Execute("pd3");
			Execute("pd4"+ NP.SerialNumber.Replace(".",";"));
			Execute("pd5"+ NP.Subscriber.Replace(".",";"));
			Execute("pd6"+ NP.Manufacturer.Replace(".",";") );
			Execute("pd7"+ NP.ManuDate.Replace(".",";") );
			Execute("pd8"+ NP.Utest);
			Execute("ps"+ DataSet);

		}
		
		/// <summary>
		/// Recalls set 0 and then stores under DataSet, so the target set takes set 0's contents.
		/// </summary>
		public void NamePlateClear(string DataSet)
		{
			Execute("pr0");
			Execute("ps"+ DataSet);
		}


		/// <summary>
		/// Field 0 is scaled by 0.001, so 7400 becomes 7.4; field 1 is the charging current and
		/// field 2 the charger flag. A short or malformed reply leaves later fields at 0, while
		/// earlier ones keep the values already set.
		/// </summary>
		public BatteryInfo GetBatteryVoltage()
		{
			string result=Execute("gb").Answer;
			BatteryInfo batInfo = new BatteryInfo();
			string[] values;
        	
			try
			{
				values=result.Split(',');
				batInfo.BatteryVoltage=ConvertDouble(values[0])*0.001;
				batInfo.ChargingCurrent=ConvertDouble(values[1]);
				batInfo.ChargerPlugedIn = System.Convert.ToInt32(values[2]);
			}
			catch
			{
			}
			return batInfo;
		}

		public SystemInfo GetSystemInfo()
		{
			return GetSystemInfo(false);
		}

		/// <summary>
		/// Fills the fields from "gvl" and, when ExtendedInfo is set, also from "gvb", "gvt", "go"
		/// and "gl". An exception stops the filling, and fields not reached keep the placeholders
		/// of SystemInfo(bool). dblVersion is 0 when the firmware text is not a number.
		/// </summary>
		public SystemInfo GetSystemInfo(bool ExtendedInfo)
		{
			string	result;
			string[] values;
        	
			SystemInfo sysInfo = new SystemInfo(false);
			try
			{
				result=Execute("gvl").Answer;
				values=result.Split(',');
				sysInfo.Equipment=values[0];
				sysInfo.FWVersion=values[1];
				sysInfo.SN=values[2];
				sysInfo.RIN=values[3];
				sysInfo.dblVersion=ConvertDouble(sysInfo.FWVersion);
			
				if (ExtendedInfo)
				{
					result=Execute("gvb").Answer;
					values=result.Split(',');
					sysInfo.HWVersion=values[0];
					sysInfo.FW2Version=values[1];
					sysInfo.FreeText=Execute("gvt").Answer;
					result=Execute("go").Answer;
					values=result.Split(',');
					sysInfo.MeasurementCount = Convert.ToInt32(values[0]);
					sysInfo.Lic=Execute("gl").Answer;
				}
			}
			catch
			{
			}
			return sysInfo;
		}

		/// <summary>
		/// Asks for "gvl" with a 200 ms wait and counts any non-empty reply text without an error
		/// status as connected. An error status, empty text or an exception reports false, for
		/// example when SerDrv has not been set yet.
		/// </summary>
		public bool TR1Connected
		{
			get
			{
				try
				{
					string a;
					if (SerialH.GALDAVIK_Responds.GALDAVIK_Error == SerDrv.ExecCmd("gvl",out a,200))
						return false; // wait for timeout
				
					if (a!="")
						return true;		// response received
				}
				catch
				{
				}
				return false; //TR-1 not connected
			}

		}

		/// <summary>
		/// Needs ConfigureSerialPort to have run, since SerDrv is created there.
		/// </summary>
		public bool IsOpen
		{
			get
				{
					return SerDrv.IsOpen;
				}
		}

	}
}
