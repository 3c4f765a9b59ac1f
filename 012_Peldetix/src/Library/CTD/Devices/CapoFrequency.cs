/*
 * Describes the output frequency setting and turns it into the "OAcsSig" command and a display
 * caption. It is built from numbers, a sweep list or text such as "50Hz ±10%". The nominal value
 * and deviation live in the freq object, and FType picks whether As_mHz yields the nominal value
 * or its lower or upper bound. Cmd and Verify go through As_mHz, while Caption always shows the
 * nominal value.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Peldetix.Library.SerialDriver;
using Peldetix.Library.CE.Misc;
using Peldetix.Library.CE.Mathematics;

namespace Peldetix.Library.CTD.Devices
{
	public class CapoFrequency : CapoCommand, ICaption
	{
		public enum eFreqDevType
		{
			F_Normal,
			F_Min,
			F_Plus
		}

		public int[] SweepValues { get; set; }

		public bool isSweep { get { return SweepValues != null; } }


		public CapoFrequencyB freq { get; private set; }


		public eFreqDevType FType { get; set; }


		public CapoFrequency(int freq_mHz, int freqDev_proz, CapoFrequencyB.eFreqType FreqType)
		{
			freq = new CapoFrequencyB(freq_mHz, freqDev_proz, FreqType);
			FType = eFreqDevType.F_Normal;
		}

		public CapoFrequency(int freq_mHz, int freqDev_proz, int freqLow_mHz, int freqHigh_mHz)
		{
			freq = new CapoFrequencyB(freq_mHz, freqDev_proz, freqLow_mHz, freqHigh_mHz);
			FType = eFreqDevType.F_Normal;
			
		}


		#region Constructors
		private void ExtractNumber(string fin, ref float Num1, ref float Num2)
		{
			StringBuilder sbN1 = new StringBuilder();
			StringBuilder sbN2 = new StringBuilder();

			// Digits and dots up to the first other character form Num1, and every later digit or
			// dot is appended to Num2, so "50Hz ±10%" gives 50 and 10. A value that fails to
			// convert stays as the caller passed it.
			fin = fin.Replace("...", "");
			bool isN1 = true;
			foreach (char c in fin.Trim())
			{
				if (isN1)
				{
					if (char.IsDigit(c) || c == '.')
						sbN1.Append(c);
					else
						isN1 = false;
				}
				else
				{
					if (char.IsDigit(c) || c == '.')
						sbN2.Append(c);
				}
			}
			try
			{
				if (sbN1.Length > 0)
					Num1 = Convert.ToSingle(sbN1.ToString());

				if (sbN2.Length > 0)
					Num2 = Convert.ToSingle(sbN2.ToString());


			}
			catch { }
		}

		public CapoFrequency(string Freq) : this( Freq, false) { }

		public CapoFrequency(string Freq, bool ThrowExceptions)
		{
			float Num1 = 0, Num2 = 0;
			ExtractNumber(Freq, ref Num1, ref Num2);

			if (Num1 == 0)
			{
				if (ThrowExceptions)
					throw new ArgumentException("Frequency out of range");
				else
					Num1 = 0;
			}

			if (Num2 == 0)
			{
				// Num1 is in Hz and is rounded to mHz, so "50.5" becomes 50500; a non-zero Num2
				// becomes a whole-percent deviation.
				this.freq = new CapoFrequencyB((int)(Num1 * 1000 + 0.5)); ;
				this.FType = eFreqDevType.F_Normal;
			}
			else
			{
				this.freq = new CapoFrequencyB((int)(Num1 * 1000 + 0.5), (int)(Num2 + 0.5));
				this.FType = eFreqDevType.F_Normal;

			}
		}

        

		/// <summary>
		/// Constructor, Freq in mHz fest
		/// </summary>
		/// <param name="Freq_mHz"></param>
		public CapoFrequency(int Freq_mHz) : this(Freq_mHz, 0, CapoFrequencyB.eFreqType.Single) 
		{
			this.FType = eFreqDevType.F_Normal; 
		}

		public CapoFrequency(int Freq_mHz, int FreqDev_proz) : this(Freq_mHz, FreqDev_proz, CapoFrequencyB.eFreqType.Pair)
		{
			this.FType = eFreqDevType.F_Normal; 
		}

		/// <summary>
		/// The first value also sets the nominal frequency, truncated to mHz. The sweep list holds
		/// every value including the first, so {50, 60.5} stores 50000 and 60500.
		/// </summary>
		public CapoFrequency(float[] Values) : this((int)(Values[0] * 1000))
		{
			int[] vi = new int[Values.Length];
			for (int i = 0; i < Values.Length; i++)
				vi[i] = (int)(Values[i] * 1000);
			SweepValues = vi;
		}

		public CapoFrequency(int[] Values) : this(Values[0])
		{
			int[] vi = new int[Values.Length];
			for (int i = 0; i < Values.Length; i++)
				vi[i] = Values[i];
			SweepValues = vi;
		}


		#endregion

		public float As_Hz()
		{
			return As_mHz() * 0.001f;
		}

		public int As_mHz()
		{
			int f = freq.Freq_mHz;
			// This is integer arithmetic: 50000 mHz at 10% gives a diff of 5000, so F_Min yields
			// 45000 and F_Plus 55000. A non-zero FreqLow_mHz or FreqHigh_mHz takes precedence over
			// these.
			int diff = freq.Freq_mHz * freq.FreqDev_proz / 100;

			switch (FType)
			{
				case eFreqDevType.F_Min:
					if (freq.FreqLow_mHz != 0)
						return freq.FreqLow_mHz;
					f = f - diff;
					break;
				case eFreqDevType.F_Plus:
					if (freq.FreqHigh_mHz != 0)
						return freq.FreqHigh_mHz;
					f = f + diff;
					break;
			}
			return f;
		}


		#region Overrides

		/// <summary>
		/// Returns: "OAcsSig,-1," and freq in mHz
		/// </summary>
		public override string Cmd
		{
			get
			{
				return string.Format("OAcsSig,-1,{0:F0}", As_mHz());
			}
		}

		public GALDAVIK_Responds ExecCommand() { return base.ExecCommand(); }
		#endregion

		#region Implementation of CTD.ICaption

		public override string Caption
		{
			get
			{
				// True when the value rounded to 0.1 Hz has no tenths. For 50020 mHz, 50070 % 1000
				// = 70 and 70 / 100 = 0, so the caption is "50 Hz". For 50480, the remainder 530
				// gives 5, so the caption is "50.5 Hz".
				bool isFull = ((freq.Freq_mHz + 50) % 1000) / 100 == 0;
				string Fmt = "?";

				switch (FType)
				{
					case eFreqDevType.F_Min:
						Fmt = "{0:F0}Hz -{1:F0}%";
						break;
					case eFreqDevType.F_Plus:
						Fmt = "{0:F0}Hz +{1:F0}%";
						break;
					case eFreqDevType.F_Normal:
						if (freq.FreqType == CapoFrequencyB.eFreqType.Pair)
							Fmt = "{0:F0}Hz ±{1:F0}%";
						else
							Fmt = isFull ? "{0:F0} Hz" : "{0:F1} Hz";
						break;
				}

				// The "..." suffix marks a sweep, and ExtractNumber strips it again when a caption
				// is parsed back.
				if (SweepValues != null)
					Fmt += "...";

				return string.Format(Fmt, freq.Freq_mHz * 0.001f, freq.FreqDev_proz);
			}
		}
		#endregion

		public CapoFrequency()
		{

		}

		public CapoFrequency ChangeType(eFreqDevType ftype)
		{
			// The result keeps the freq object but not SweepValues, so it is never a sweep.
			return new CapoFrequency() { freq = freq, FType = ftype };
		}

		public CapoFrequency SetValue(int Freq, eFreqDevType ftype)
		{
			return new CapoFrequency() { freq = new CapoFrequencyB(Freq, freq.FreqDev_proz, freq.FreqType), FType = ftype };
		}

		/// <summary>
		/// statische Überprüfung
		/// </summary>
		/// <param name="cbx"></param>
		/// <returns></returns>
		public static CapoFrequency Verify(ComboBox cbx)
		{
			CapoFrequency cf = cbx.SelectedItem as CapoFrequency;
			if (cf != null)
				return cf;

			cf = new CapoFrequency(cbx.Text);
			// Free text is parsed without exceptions, so unreadable input gives 0 Hz and returns
			// null, like anything else below 10 Hz.
			if (cf.As_Hz() < 10) 
				return null;
			
			return cf;
		}
	}
}
