/*
 * Reads processor, board and OS-image data from the native SysInfoLib.dll, wraps the module's GPIO
 * pins for several module families, and sets thread affinity. SysInfoProcessor lets native code
 * fill a 300-char buffer, then decodes fields at fixed char indexes; the library version chooses
 * which clock-speed index is used. GPIO's static constructor picks a backend from Family. Each
 * GPIO constructor only records settings and registers the pin in static dictionaries keyed by
 * name. InitAll then writes those settings to the hardware, and Set, InLevel and the binary
 * helpers call the chosen backend.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Peldetix.Library.CE.BaseBoards
{
	#region SysInfoProcessor

	public class SysInfoProcessor
	{
		/// <summary>
		/// Values are char (16-bit) indexes into the buffer, not byte offsets, so one char holds
		/// one ushort field. A uint field takes the char at its index and the next one.
		/// </summary>
		private enum Offsets
		{
			wVersion              = 0,
			szProcessCore         = 1,
			wCoreRevision         = 41,
			szProcessorName       = 42,
			wProcessorRevision    = 82,
			szCatalogNumber       = 83,
			szVendor              = 183,
			dwInstructionSet      = 284,	/* v2.17 */
			dwInstructionSetNew   = 283,	/* v2.18 */
			dwClockSpeed          = 286,	/* v2.17 */
			dwClockSpeedNew       = 285,	/* v2.18 */
		}

		public struct strSystemSpeeds
		{
			public int CpuSpeed;
			public int RamSpeed;
			public int BusSpeed;
		}

		[DllImport("SysInfoLib.dll", EntryPoint = "SILGetLibVersion")]
		unsafe static extern void SILGetLibVersion(int* pVerMaj, int* pVerMin, int* pBuild);

		/// <summary>
		/// The managed wrapper passes pointers to CpuSpeed, RamSpeed and BusSpeed, in that order,
		/// into these three parameters.
		/// </summary>
		[DllImport("SysInfoLib.dll", EntryPoint = "GetSystemSpeeds")]
		unsafe static extern void GetSystemSpeeds(int* pVerMaj, int* pVerMin, int* pBuild);

		[DllImport("SysInfoLib.dll", EntryPoint = "GetProcessorInfo")]
		unsafe static extern bool GetProcessorInfo(char* Buf);
		
		static Version _SILGetLibVersion = null;
		public static unsafe Version SILGetLibVersion()
		{
            if (_SILGetLibVersion == null)
            {
                try
                {
                    int major, minor, build;
                    SILGetLibVersion(&major, &minor, &build);
                    _SILGetLibVersion = new Version(major, minor, build);
                }
                catch 
                {
                    _SILGetLibVersion = new Version(0,0,0,0);
                }
            }
            return _SILGetLibVersion;
		}

		/// <summary>
		/// On isT20iMX6 boards the native call is skipped and all speeds stay 0. If the call
		/// throws, the fields it did not write stay 0. The struct is a local, so its fields can
		/// have their addresses taken without fixed.
		/// </summary>
		public static unsafe strSystemSpeeds GetSystemSpeeds()
		{
			strSystemSpeeds speeds = new strSystemSpeeds();
            if (Peldetix.Library.CE.BaseBoards.ActualBaseBoard.ActBaseBoard.isT20iMX6) return speeds;

			try { GetSystemSpeeds(&speeds.CpuSpeed, &speeds.RamSpeed, &speeds.BusSpeed); return speeds; }
			catch { }
			return speeds;
		}

		/// <summary>
		/// The return value of GetProcessorInfo is ignored. The array starts zero-filled, so fields
		/// the native code does not write read as 0 or as empty strings. Example: library major 2
		/// reads dwClockSpeed from chars 285 and 286, and major 0 reads chars 286 and 287. The
		/// highest char read is 287, inside the 300-char buffer.
		/// </summary>
		public unsafe SysInfoProcessor()
		{

			Version Version = SILGetLibVersion();
			char[] chInfo = new char[300];
			// The array is pinned so the native call can write into it without the GC moving it.
			fixed (char* Buf = &chInfo[0])
			{
				GetProcessorInfo(Buf);
				wVersion = Read_ushort(Buf, Offsets.wVersion);
				wCoreRevision = Read_ushort(Buf, Offsets.wCoreRevision);
				wProcessorRevision = Read_ushort(Buf, Offsets.wProcessorRevision);

				dwClockSpeed = Read_uint(Buf, Version.Major != 0 ? Offsets.dwClockSpeedNew : Offsets.dwClockSpeed);

                szProcessCore = Read_string(Buf, Offsets.szProcessCore, 40);
                szProcessorName = Read_string(Buf, Offsets.szProcessorName, 40);
                szCatalogNumber = Read_string(Buf, Offsets.szCatalogNumber, 100);
                szVendor = Read_string(Buf, Offsets.szVendor, 100);

			}
		}


		unsafe ushort Read_ushort(char* Buf, Offsets Offset)
		{
			return Buf[(int)Offset];
		}
		/// <summary>
		/// The low word comes first. Example: 0x1234 at Offset and 0x0001 at Offset+1 give
		/// 0x00011234.
		/// </summary>
		unsafe uint Read_uint(char* Buf, Offsets Offset)
		{
			ushort ush1 = Read_ushort(Buf, Offset);
			ushort ush2 = Read_ushort(Buf, Offset + 1);
			return (uint)ush1 + (uint)(ush2 << 16);

		}
		/// <summary>
		/// Takes exactly Len chars, then trims trailing NULs first and trailing spaces second. "ABC
		/// \0\0" becomes "ABC". "A\0 " becomes "A\0", because the NUL is not at the end when NULs
		/// are trimmed.
		/// </summary>
		unsafe string Read_string(char* Buf, Offsets Offset, int Len)
		{
            string Ret1 = new string(Buf, (int)Offset, Len);
			char[] SpaceZ = { '\0' };
			char[] Space0 = { ' ' };
			string Ret2 = Ret1.TrimEnd(SpaceZ);
			string Ret3 = Ret2.TrimEnd(Space0);
			return Ret3;
		}

		public ushort    wVersion;
		public string szProcessCore;
		public ushort    wCoreRevision;
		public string szProcessorName;
		public ushort    wProcessorRevision;
		public string szCatalogNumber;
		public string szVendor;
		public uint    dwInstructionSet;		/* v2.17 */
		public uint    dwClockSpeed;
	}

	#endregion

	#region HWBoardVersion

	
	public class HWBoardVersion
	{
        /// <summary>
        /// Sequential layout keeps two 16-bit fields followed by one 32-bit field, in the order the
        /// native call writes them.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct hwcfg
		{
			public ushort VerMaj;
			public ushort VerMin;
			public uint Variant;
		}

        [DllImport("SysInfoLib.dll", EntryPoint = "GetBoardVersion")]
        public static extern unsafe bool GetBoardVersion(hwcfg* data);

        [DllImport("SysInfoLib.dll", EntryPoint = "GetBoardSerial")]
        public static extern unsafe bool GetBoardSerial(uint* data);

		public System.Version Version;
		public string strVersion;
        public uint SN;
		public unsafe HWBoardVersion()
		{
			hwcfg CfgBuf;
            GetBoardVersion(&CfgBuf);
			Version = new System.Version(CfgBuf.VerMaj, CfgBuf.VerMin,   
				(int)CfgBuf.Variant >> 16,			
				(int)CfgBuf.Variant & 0xFFFF
				);
			strVersion = Version.ToString(2);
            uint data;
            GetBoardSerial(&data);
            SN = data;

		}
	}
	#endregion

	#region SysInfoOS

	public class SysInfoOS
	{
		[DllImport("SysInfoLib.dll", EntryPoint = "GetImageInfo")]
        unsafe private static extern bool GetImageInfo(uint* BSPVER, ushort* PSYSTEMTIME);

		public string Version;
		public DateTime DateTime;
        public unsafe SysInfoOS()
		{
			// Only BSPVER[1] and BSPVER[2] are read. Version is the low word of [1], a dot, and
			// the low word of [2], and the high word of [2] is appended only when it is nonzero.
			// Example: [1]=0x1 and [2]=0x00030007 give "1.7.3".
			uint[] BSPVER = new uint[3];
			ushort[] SYSTEMTIME = new ushort[8];
            // Both arrays stay pinned for the whole native call.
            fixed (ushort* DateTimePtr = &SYSTEMTIME[0])
            {
                fixed (uint* BSPVERPtr = &BSPVER[0])
                {
                    GetImageInfo(BSPVERPtr, DateTimePtr);
                    uint subversion = BSPVER[2] >> 16;
                    Version = string.Format("{0}.{1}", BSPVER[1] & 0xFFFF, BSPVER[2] & 0xFFFF);
                    if (subversion > 0) Version += string.Format(".{0}", subversion);
                    // The ushort array follows the Win32 SYSTEMTIME order, so index 2 (day of
                    // week) is skipped and index 7 (milliseconds) is dropped. If year or month are
                    // left at 0, the DateTime constructor throws out of this constructor.
                    DateTime = new DateTime(SYSTEMTIME[0], // year
                        SYSTEMTIME[1], // month
                        SYSTEMTIME[3], // day
                        SYSTEMTIME[4], // hour
                        SYSTEMTIME[5], // min
                        SYSTEMTIME[6] // sec
                        );
                }
            }

		}
	}

	#endregion

	#region GPIO

	/// <summary>
	/// Toolkit for the Colibri GPIO
	/// </summary>
	public class GPIO
	{

        public enum IoType { Input = 0, Output = 1, InputPullUp = 2 }

		/************************************************************************/
		/* FAMILY INDEPENDNT                                               */
		/************************************************************************/
		static ColibriGPIOHandler GPIOHdl = null;
		/// <summary>
		/// Handle from Gpio_Init, passed to every gpio.* call. It is set only for TdxLib families,
		/// while GPIOHdl is set only for PXA270, PXA320 and T20.
		/// </summary>
		static IntPtr TdxLib_GPIOHdl = default(IntPtr);
        /// <summary>
        /// Every constructed pin goes into AllGPIO and into exactly one of the other two
        /// dictionaries. Only IoType.Input goes to AllGPIOIn, so InputPullUp pins land in
        /// AllGPIOOut. Reusing a name throws from Dictionary.Add.
        /// </summary>
        public static Dictionary<string, GPIO> AllGPIO;
        public static Dictionary<string, GPIO> AllGPIOIn;
        public static Dictionary<string, GPIO> AllGPIOOut;

		/// <summary>
		/// Read from Colibri.GetKernelInfo on every access, and each method switches on it.
		/// </summary>
		public static ColibriFamily Family { get { return Colibri.GetKernelInfo.Family; } }

		/// <summary>
		/// Runs once before the first GPIO use. For any family not listed, both handles stay unset,
		/// but the dictionaries are still created.
		/// </summary>
		static GPIO()
		{
			switch (Family)
			{
				case ColibriFamily.PXA270:
				case ColibriFamily.PXA320:
				case ColibriFamily.T20: GPIOHdl = ColibriGPIOHandler.GetInstance; break;
				case ColibriFamily.TdxLib_iMX6:
				case ColibriFamily.TdxLib_T20:
					TdxLib_GPIOHdl = gpio.Gpio_Init(null);
					gpio.Gpio_Open(TdxLib_GPIOHdl);
					break;
			}
			AllGPIO = new Dictionary<string, GPIO>();
            AllGPIOIn = new Dictionary<string, GPIO>();
            AllGPIOOut = new Dictionary<string, GPIO>();
		}

		#region TdxLib
		/// <summary>
		/// Used only on TdxLib families, in place of GPIONr and Level.
		/// </summary>
		gpio.uIo TdxLibIO;
		gpio.tIoLevel TdxLibLevel;
		gpio.tIoAltFn TdxLibAltFn;
		#endregion


		public uint GPIONr;
		public string GPIOName;
		public string Info;
		public GPIO.IoType IoDirection;
	    public uint Level;
		public string Name;
        public string SODIMM;

		/// <summary>
		/// Touches no hardware except the name lookup through Gpio_NormalizeIo. On TdxLib families
		/// the start level goes to TdxLibLevel and Level stays 0, and SODIMM is built from the
		/// number instead of being copied from info. On PXA and T20, GPIOName stays null unless the
		/// T20Port overload sets it.
		/// </summary>
		public GPIO(string Name, uint GPIO, IoType iotype, string info, int StartLevel)
		{
			switch (Family)
			{
				case ColibriFamily.PXA270:
				case ColibriFamily.PXA320:
				case ColibriFamily.T20:
					GPIONr = GPIO;
					Level = StartLevel > 0 ? 1u : 0u;
					IoDirection = iotype;
                    Info = info;
					this.Name = Name;
                    SODIMM = info;
					break;
				case ColibriFamily.TdxLib_iMX6:
				case ColibriFamily.TdxLib_T20:
					TdxLibIO = new gpio.uIo((ushort)GPIO, 32);
					TdxLibLevel = StartLevel > 0 ? gpio.tIoLevel.ioHigh : gpio.tIoLevel.ioLow;
					IoDirection = iotype;
					GPIONr = GPIO;		//like on base manual B5, ...
					// All three directions map to the same alternate function.
					switch (iotype)
					{
						case Peldetix.Library.CE.BaseBoards.GPIO.IoType.Input: TdxLibAltFn = gpio.tIoAltFn.ioAltFnGpio; break;
						case Peldetix.Library.CE.BaseBoards.GPIO.IoType.Output: TdxLibAltFn = gpio.tIoAltFn.ioAltFnGpio; break;
						case Peldetix.Library.CE.BaseBoards.GPIO.IoType.InputPullUp: TdxLibAltFn = gpio.tIoAltFn.ioAltFnGpio; break;
					}
					Info = info;
					this.Name = Name;
                    SODIMM = string.Format("SODIMM{0}", GPIONr);
					GPIOName = gpio.Gpio_NormalizeIo(TdxLib_GPIOHdl, TdxLibIO).ToString();
					break;
			}
			AllGPIO.Add(Name, this);
            if (IoDirection == IoType.Input) AllGPIOIn.Add(Name, this);
            else AllGPIOOut.Add(Name, this);
		}

		/// <summary>
		/// PXA shares value 0 with A. A pin number is port * 8 + bit.
		/// </summary>
		public enum T20Port
		{
			//--Ports (we cannot use T20 port names because of they clash with Special_I2C)
			A = 0,
			B = 1,
			C = 2,
			D = 3,
			E = 4,
			F = 5,
			G = 6,
			H = 7,
			I = 8,
			J = 9,
			K = 10,
			L = 11,
			M = 12,
			N = 13,
			O = 14,
			P = 15,
			Q = 16,
			R = 17,
			S = 18,
			T = 19,
			U = 20,
			V = 21,
			W = 22,
			X = 23,
			Y = 24,
			Z = 25,
			AA = 26,
			BB = 27,
			PXA = 0,
		}
		/// <summary>
		/// The base constructor runs first, then GPIOName is overwritten, which also replaces the
		/// normalized name on TdxLib families. Example: Port C (2) and bit 5 give GPIONr 21 and
		/// GPIOName "C5".
		/// </summary>
		public GPIO(string Name, T20Port Port, uint GPIO, GPIO.IoType IoType, string info, int StartLevel) : this(Name, ((uint)Port) * 8 + GPIO, IoType, info, StartLevel)
		{
			GPIOName = string.Format("{0}{1}", Port.ToString(), GPIO.ToString());
		}

		/// <summary>
		/// Writes the stored direction and level to the pin. On TdxLib families the pin is made a
		/// GPIO, its direction is set, outputs get their level, and a matching config string is
		/// stored volatile. On T20 both Input and Output also drive Level, and InputPullUp only
		/// sets pull state 2. On PXA, InputPullUp does nothing.
		/// </summary>
		public void Init()
		{
			switch (Family)
			{
				case ColibriFamily.TdxLib_iMX6:
				case ColibriFamily.TdxLib_T20:
					switch (IoDirection)
					{
						case GPIO.IoType.Input:
							gpio.Gpio_ConfigureAsGpio(TdxLib_GPIOHdl, TdxLibIO);
							gpio.Gpio_SetDir(TdxLib_GPIOHdl, TdxLibIO, gpio.tIoDirection.ioInput);
							gpio.Gpio_SetConfigString(TdxLib_GPIOHdl, TdxLibIO, "AltFn=-1,Dir=in,pull=none", "", Peldetix.Library.CE.TdxCommon.ParamStorageType.StoreVolatile);
							break;
						case GPIO.IoType.Output:
							gpio.Gpio_ConfigureAsGpio(TdxLib_GPIOHdl, TdxLibIO);
							gpio.Gpio_SetDir(TdxLib_GPIOHdl, TdxLibIO, gpio.tIoDirection.ioOutput);
							gpio.Gpio_SetLevel(TdxLib_GPIOHdl, TdxLibIO, TdxLibLevel);
							gpio.Gpio_SetConfigString(TdxLib_GPIOHdl, TdxLibIO, "AltFn=-1,Dir=out", "", Peldetix.Library.CE.TdxCommon.ParamStorageType.StoreVolatile);
							break;
						case GPIO.IoType.InputPullUp:
							gpio.Gpio_ConfigureAsGpio(TdxLib_GPIOHdl, TdxLibIO);
							gpio.Gpio_SetDir(TdxLib_GPIOHdl, TdxLibIO, gpio.tIoDirection.ioInput);
							gpio.Gpio_SetConfigString(TdxLib_GPIOHdl, TdxLibIO, "AltFn=-1,Dir=in,pull=up", "", Peldetix.Library.CE.TdxCommon.ParamStorageType.StoreVolatile);
							break;
					}
					break;
				case ColibriFamily.T20:
					switch (IoDirection)
					{
						case GPIO.IoType.Input:
                            GPIOHdl.SetAltFn(GPIONr, uint.MaxValue, false);
							GPIOHdl.SetLevel(GPIONr, Level != 0);
							break;
						case GPIO.IoType.Output:
                            GPIOHdl.SetAltFn(GPIONr, uint.MaxValue, true);
							GPIOHdl.SetLevel(GPIONr, Level != 0);
							break;
						case GPIO.IoType.InputPullUp:
							GPIOHdl.TegraSetPullState(GPIONr, 2);
							break;
					}
                    break;
                // PXA pins use the shared handle, which the static constructor sets for T20 and
                // PXA alike.
                case ColibriFamily.PXA270:
                case ColibriFamily.PXA320:
                    switch (IoDirection)
                    {
                        case GPIO.IoType.Input:
                            GPIOHdl.SetAltFn(GPIONr, 0, false);
                            break;
                        case GPIO.IoType.Output:
                            // Level is passed as the SetAltFn argument for PXA outputs.
                            GPIOHdl.SetAltFn(GPIONr, Level, true);
                            break;
                    }
                    break;
			}
		}
		/// <summary>
		/// Same formula as the T20Port constructor: port * 8 + bit.
		/// </summary>
		public static uint GetGPIONum(T20Port port, uint GPIO)
		{
			return (uint) port * 8 + GPIO;
		}

        /// <summary>
        /// Calls on pins that are not Output, including InputPullUp, return silently. Level is
        /// cached before the hardware write. The default branch serves PXA and T20 through GPIOHdl.
        /// </summary>
        public void Set(bool bLevel)
        {
            if (IoDirection != GPIO.IoType.Output) return;
            Level = (uint)(bLevel ? 1 : 0);
            switch (Family)
            {
                case ColibriFamily.TdxLib_iMX6:
                case ColibriFamily.TdxLib_T20: gpio.Gpio_SetLevel(TdxLib_GPIOHdl, TdxLibIO, bLevel ? gpio.tIoLevel.ioHigh : gpio.tIoLevel.ioLow); break;
                default: GPIOHdl.SetLevel(GPIONr, bLevel); break;
            }
        }

        public void Set() { Set(true); }
        public void Clr() { Set(false); }

        /// <summary>
        /// Reads the pin from hardware each time rather than the cached Level, so it also reports
        /// output pins.
        /// </summary>
        public bool InLevel
        {
            get
            {
                switch (Family)
                {
                    case ColibriFamily.TdxLib_iMX6:
                    case ColibriFamily.TdxLib_T20:
                        return gpio.Gpio_GetLevel(TdxLib_GPIOHdl, TdxLibIO) == gpio.tIoLevel.ioHigh;
                    default: return GPIOHdl.GetLevel(GPIONr);
                }
            }
        }
        /// <summary>
        /// Must run after every pin is constructed. A pin created afterwards needs its own Init.
        /// </summary>
        public static void InitAll()
        {
            foreach (KeyValuePair<string, GPIO> Item in GPIO.AllGPIO)
                Item.Value.Init();
        }
        /// <summary>
        /// Formatting reads the hardware through InLevel.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0},{1},({2}),{3}", Name, Info, GPIOName, InLevel);
        }

        /// <summary>
        /// Bit i of Value drives grp[i], least significant bit first. Example: Value 5 on three
        /// pins sets grp[0], clears grp[1] and sets grp[2]. C# masks shift counts to 5 bits, so a
        /// 33rd pin would reuse bit 0.
        /// </summary>
        public static void SetBinary(GPIO[] grp, int Value)
        {
            for (int i = 0 ; i < grp.Length ; i++) grp[i].Set((Value & (1 << i)) != 0);
        }
        /// <summary>
        /// Does the reverse of SetBinary. Example: grp[0] and grp[2] high and grp[1] low give 5.
        /// </summary>
        public static int GetBinary(GPIO[] grp)
        {
            int ret = 0;
            for (int i = 0 ; i < grp.Length ; i++) if (grp[i].InLevel) ret += (1 << i);
            return ret;
        }


	}
	#endregion

	#region Multiprocessing

	public static class Multiprocessing
	{
		private const uint PUserKDataARM = 0xFFFFC800;
		private const uint SYSHANDLE_OFFSET = 4;
		private const int SYS_HANDLE_BASE = 64;
		private const int SH_WIN32 = 0;
		private const int SH_CURTHREAD = 1;
		private const int SH_CURPROC = 2;
		private const uint PUserKDataX86 = 0x5800;

		// Sets a thread affinity mask for the specified thread. A thread affinity mask is a bit vector in which 
		// each bit represents a processor that a thread is allowed to run on.
		[DllImport("coredll.dll")]
		static extern bool CeSetThreadAffinity(IntPtr hThread, uint dwProcessor);

		// in t20support2.dll
		[DllImport("t20support2.dll")]
		public static extern uint GetCurrentProcessorNumber();

		/// <summary>
		/// Passes both arguments straight to CeSetThreadAffinity and returns its result.
		/// </summary>
		public static bool SetThreadAffinity(IntPtr hThread, uint dwProcessor)
		{
			return CeSetThreadAffinity(hThread, dwProcessor);
		}

        /// <summary>
        /// Reads the non-public instance field "DONT_USE_InternalThread" of the current Thread
        /// through reflection. If the runtime has no such field, GetField returns null and the
        /// GetValue call throws NullReferenceException.
        /// </summary>
        public static IntPtr GetCurrentThreadId()
        {
            System.Reflection.FieldInfo v_nativeFieldInfo = typeof(System.Threading.Thread).GetField("DONT_USE_InternalThread", System.Reflection.BindingFlags.Instance | 
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.GetField);
            IntPtr nativeCurrentThreadPtr = (IntPtr)v_nativeFieldInfo.GetValue(System.Threading.Thread.CurrentThread);
            return nativeCurrentThreadPtr;
        }

	}

	#endregion

}
