/*
 * Runs a background thread that drives an ADS1240 converter over SPI and turns its readings into
 * four temperatures. StartADS1240 starts ADSMainThread. That thread opens the SPI port,
 * calibrates, then loops through the channels in ADSMux until ThreadStop is set, storing raw
 * counts in ADCLSB, scaled values in ADCRel and NTC results in Temps. All state is static and
 * shared with callers, who read it through GetActTemp. The Cmd and Data buffers are reused by
 * every command helper, so commands should come from the measuring thread only. Chip select is
 * toggled through the active base board around each SPI transfer.
 */
using System;
using Peldetix.Library.CE.Misc;
using Peldetix.Library.CE.Forms;
using System.Threading;

namespace Peldetix.Library.CE.BaseBoards
{
	public class BBTemp
	{
		public BBTemp(){}


		#region MUX / GPIO Defines

		/// <summary>
		/// Multiplexer byte written after ADS_REG0 by ADS_Init and ADS_SyncMux; ADSMux fixes which
		/// four of these values are used and in which order.
		/// </summary>
		enum eADSMux
		{
			Ch_T11_0	= 0x28,	//00101000
			Ch_T12_0	= 0x38, //00111000
			Ch_T21_0	= 0x08, //00001000
			Ch_T31_0	= 0x18, //00011000
			Ch_0_T31	= 0x81, //10000001
			Ch_0_T11	= 0x82, //10000010
			Ch_0_T12	= 0x83, //10000011
			Ch_0_T21	= 0x80, //10000000
			Ch_T11_T12	= 0x23,	//00100011

		}

		#endregion


		#region Constants / Members / Fields

		/// <summary>
		/// Pause between loop passes and the unit for the calibration waits; at 80 ms per pass, one
		/// five-pass measuring cycle takes roughly 400 ms plus SPI time.
		/// </summary>
		const int TIME_DRDY_ms		= 80; //Peldetix Vorgabe: 20Hz, also mindestens 50ms

		/// <summary>
		/// Equals 2^-24, so multiplying a raw count gives count / 16777216; for example 8388608
		/// becomes 0.5.
		/// </summary>
		const float ADS_LSB = 5.9604645e-08f;

        const uint ADS_REG0 = 0x00;
        /// <summary>
        /// Base byte sent after the mux byte; ADS_Init and ADS_SyncMux set or clear bit 0x40 from
        /// BIPOLAR, so unipolar keeps 0x70 unchanged and bipolar sends 0x30.
        /// </summary>
        const uint ADS_REG2 = 0x70; //01110000

        /// <summary>
        /// Results shared with callers; index i belongs to ADSMux[i], and the arrays are created
        /// once in the static constructor and then overwritten in place.
        /// </summary>
        public static int NumChannel;
        public static int[] ADCLSB;
        public static float[] ADCRel;
        public static float[] Temps;

		static eADSMux[] ADSMux;
        static ColibriSPI spi;
        static NTC ntc;
        static bool ThreadStop;
		static Thread _thread;

        static bool BIPOLAR = false;
        static bool bToggle = false;

        /// <summary>
        /// Shared transmit buffer for every SPI command; each helper overwrites only the bytes it
        /// sends, and Data is replaced by the read-write calls.
        /// </summary>
        static uint[] Cmd = new uint[8];
        static uint[] Data = new uint[3];

        /// <summary>
        /// Running average with factor 0.1, applied only to channel 3 in ADS_CalcTemp.
        /// </summary>
        static DynAvg SkaleKorr;

        #endregion


		#region Constructor

        static BBTemp()
        {
			ADSMux = new eADSMux[]{ eADSMux.Ch_T11_0, eADSMux.Ch_T21_0, eADSMux.Ch_T31_0, eADSMux.Ch_T12_0 };

            NumChannel = 4;
            Temps = new float[NumChannel];
            ADCLSB = new int[NumChannel];
            ADCRel = new float[NumChannel];

			for (int i = 0; i < NumChannel; i++)
			{
				// -35 is what GetActTemp reports until the first measuring cycle writes a computed
				// value.
				Temps[i] =-35.0f;
			}

            SkaleKorr = new DynAvg(0.1f);
        }

		#endregion


		public static bool ThreadRunning { get; private set; }
		public static Exception AbortEx { get; private set; }

		public static void ADS_Config()
		{
        }

        public static void StartADS1240()
        {
            // Other families only get a message; the method does not return there, so the thread
            // is still started whenever ThreadRunning is false.
            switch (Colibri.GetKernelInfo.Family)
            {
            case ColibriFamily.T20:
                break;
            case ColibriFamily.TdxLib_iMX6:
                break;
            case ColibriFamily.TdxLib_T20:
                break;
            default:
                MessageBox1.Show("Only for T20/iMX6");
                break;
            }

            // ThreadRunning is set by the thread itself after its one-second start delay, and
            // reset in its finally block.
            if (false == ThreadRunning)
            {
                ThreadStop = false;
                _thread = new System.Threading.Thread(ADSMainThread);
                _thread.Name = "ADSMainThread";
                _thread.Priority = ThreadPriority.AboveNormal;
                _thread.Start();
            }

        }

        public static bool StopADS1240()
        {
            // Returns false at once when nothing is running and no live thread exists.
            if (false == ThreadRunning && (_thread == null || false == _thread.IsAlive)) return false;

		
            ThreadStop = true;
            _thread.Abort();

			// Polls every 10 ms for about one second, aborting again at the halfway point; returns
			// false as soon as the thread has cleared ThreadRunning, and true if it is still
			// running after 100 polls.
			for ( int i = 0; i < 100; i++)
			{
                
				System.Threading.Thread.Sleep(10); //blocking=false with timeout 1 sec
                if (i == 50)
                {
                    _thread.Abort();
                }

				if (false == ThreadRunning) return false;
			}
			
			return true;
        }

		public static Version GetVersion()
		{
            // Uses the running SPI object when there is one, otherwise creates a temporary one
            // only to check which library applies.
            if ((spi ?? new ColibriSPI(ActualBaseBoard.ActBaseBoard.GetKernelInfo.Family)).useTDXLib)
                return ColibriTdxLib.GetVersionTdxAllLibrary();
            else
                return ColibriSPILib.GetVersion();

		}




        private static void ADSMainThread()
        {
            // Waits one second before touching the hardware; ThreadRunning stays false during this
            // delay.
            System.Threading.Thread.Sleep(1000);

            ThreadRunning = true;
            
            spi = new ColibriSPI(ActualBaseBoard.ActBaseBoard.GetKernelInfo.Family);

            ntc = new NTC(NTC.eNTC.NTC_10k_2k7, 0.5f);

			try
			{
				// Any exception, including the ThreadAbortException raised by Abort in
				// StopADS1240, ends the loop and is kept in AbortEx; the finally block then
				// deinitializes SPI and clears ThreadRunning.
				ProcTempMessung(spi);
			}
			catch (Exception ex)
			{
				AbortEx = ex;
			}
			finally
			{

				spi.SPIDeinit();

	            ThreadRunning = false;
			}


        }

		public static float[] GetActTemp()
		{
			// Returns the live array rather than a copy, so callers see values change as the
			// thread writes them.
			return Temps;
	
		}



		private static void ProcTempMessung(ColibriSPI spi)
		{
            //DRate=20Hz -> TDrdy = 50ms!!

            spi.SPIInit(8, false, ColibriSPILib.SPIMode.SPI_MODE_1); //CPOL0 => ThreadPoll CS4 => sDelay = 2
            int ch = 0;

            // Setup order: configure with channel 3's mux, resynchronize, configure again, then
            // run offset and gain calibration with two pass times of waiting after each.
            ADS_Init(ADSMux[3]);    //RTD 3

            ADS_DSYNC();
            Thread.Sleep(10);       //oder warten bis nDRDY=Low

            ADS_Init(ADSMux[3]);    //RTD 3
            //Messung vorbereiten
            ADS_SelfOffsetCal();	//Eingang Kurzschliesen
            
            Thread.Sleep(2*TIME_DRDY_ms);      //wait for ready (2xTime)
            ADS_SystemGainCal();

            Thread.Sleep(2 * TIME_DRDY_ms);      //wait for ready

            // Each pass reads the conversion for the channel selected one pass earlier, then
            // selects the next. Passes starting at ch 0, 1 and 2 read ADCLSB[0..2] and select mux
            // 1, 2 and 3. The pass ending at ch 3 computes temperatures and runs one calibration.
            // The next pass moves ch 3 to 4 with no read or switch, and the one after wraps ch 4
            // to 0 and reselects mux 0, so a full cycle is five passes.
            do
			{
				switch (ch)
				{
				case 0:
				case 1:
				case 2:
					ADCLSB[ch] = ADS_ReadData(); //20ms pass
					break;
				}
	

				ch++;
				switch (ch)
				{
					//auf naechsten CH umschalten
				case 1:						//Nachste Messung mit Syncfehler
				case 2:
				case 3:
					ADS_SyncMux(ADSMux[ch]); //25ms pass
					break;
				case 5:
					ch = 0;
					ADS_SyncMux(ADSMux[ch]); //25ms pass
					break;
				}

				switch (ch)
				{
					//Fataler Fehler (nach 3 Messungen Reinit und reconfigure)
				case 3:
					ADS_CalcTemp();  //schwaecheln im 17Hz Takt
	
                    //Auto- Skalierung und Nullpunkt-Korrektur
                    if (bToggle)
                    {
                        ADS_SelfOffsetCal();	//Offset zum Teil gefixed (NullpunktKorrektur, Aus)
                    }
                    else
                    {
                        ADS_SystemGainCal();	//Skalierung Messbereich Voll gefixed eine/2 Sek (ICN1, ICN2 <-----> VFC, AGND)
                    }
                    bToggle = !bToggle;

                    break;
				case 4:
					break;

				}

                System.Threading.Thread.Sleep(TIME_DRDY_ms);		//Sampling ca 17Hz

            } while (false == ThreadStop);


			

			return;
		}


		private static void SyncTime_xxx000 ()
		{
		}

	


		private static void ADS_CalcTemp ()
		{
	        float fKorSkale = 1.0f; 

			// Channel 3 is smoothed through SkaleKorr. Channels 0 to 2 are scaled directly and
			// passed to the NTC as absolute values, so a negative reading reaches Calc_Temp
			// without its sign.
			ADCRel[3] = SkaleKorr.NewValue(ADCLSB[3] * ADS_LSB);   //2ms

	        for (int ch = 0; ch < 3; ch++)
	        {
		        ADCRel[ch] = ADCLSB[ch] * ADS_LSB; 
		        ADCRel[ch] *= fKorSkale;

                ntc.Calc_Temp(ref Temps[ch], Math.Abs(ADCRel[ch]));    //4ms
	        }  



			return;
		}


		/// <summary>
		/// Same register write as ADS_Init, but preceded by 0xFC, the byte ADS_DSYNC sends on its
		/// own, and sent write-only as six bytes.
		/// </summary>
		private static void ADS_SyncMux(eADSMux mux)
		{
			ADS_CS_Active();
			Cmd[0] = 0xFC; //RegSet0
			Cmd[1] = 0x50; //RegSet1
			Cmd[2] = 0x02; //WriteSet1 (Address0, 3 Register)

			Cmd[3] = ADS_REG0; //Reg0 Muxx-> an Prozesswert anpassen
			Cmd[4] = (uint)mux; //Reg0 -> Muxx gesetzt
            Cmd[5] = ADS_REG2; //Reg1 -> Ausgang nutzen

            if (BIPOLAR)
                Cmd[5] &= 0xBF; //10111111
            else
                Cmd[5] |= 0x40; //01000000

            spi.SPIWritePolling(Cmd, 6);
			ADS_CS_InActive();

		}



		private static int ADS_ReadData()
		{
            int AIN = 0;
	
			ADS_CS_Active();
            Cmd[0] = 0x01;
            spi.SPIWritePolling(Cmd, 1);


            Cmd[0] = 0;
            Cmd[1] = 0;
            Cmd[2] = 0;
            Cmd[3] = 0;
            Cmd[4] = 0;
			spi.SPIReadWritePolling(out Data, Cmd, 3);
            // Assembles the three received bytes, most significant first, into a value between 0
            // and 16777215.
            int iRaw = (int)(Data[0] << 16) |	(int)(Data[1]<< 8) | (int)(Data[2]);

			// In bipolar mode, shifting left by 8 and then arithmetically right by 7 sign-extends
			// bit 23 and doubles the value: 0x800000 becomes -16777216 and 0x000001 becomes 2.
			if (BIPOLAR)
			{
                AIN = iRaw << 8;
                AIN >>= 7;
			}
			else
			{
				AIN = iRaw;
			}

			ADS_CS_InActive();

	
            return AIN;
		}

		private static void ADS_Init()
		{
			ADS_Init(ADSMux[0]);
		}

		/// <summary>
		/// Sends five bytes through the read-write call, so Data is replaced with whatever is
		/// clocked back; two command bytes precede ADS_REG0, the mux and the ADS_REG2 byte.
		/// </summary>
		private static void ADS_Init(eADSMux mux)
		{
			ADS_CS_Active();
            Cmd[0] = 0x50; //01010000
            Cmd[1] = 0x02;
				
			Cmd[2] = ADS_REG0;
			Cmd[3] = (uint)mux;
            Cmd[4] = ADS_REG2;  //Split because of 0x50 0x02
            if (false == BIPOLAR ) //UniPolar
			{
				Cmd[4] |= 0x40; //01000000
			}
			else
			{
                Cmd[4] &= 0xBF; //10111111
			}

            spi.SPIReadWritePolling(out Data, Cmd, 5);
			ADS_CS_InActive();
		}



		//Platform specific
		private static void ADS_CS_Active()
		{
            // The board drives this pin inverted, so true here pulls the chip-select line low.
            ActualBaseBoard.ActBaseBoard.SetADS1240CS(true);
		}


		private static void ADS_CS_InActive()
		{
            ActualBaseBoard.ActBaseBoard.SetADS1240CS(false);
		}



		private static void ADS_SelfCal()
		{
			//Vollstaendige Kalibrierung 3x ADS_RTIME = 490ms
			ADS_CS_Active();
			Cmd[0] = 0xF0;
            spi.SPIWritePolling(Cmd, 1);
			ADS_CS_InActive();
		}

		private static void ADS_SystemGainCal()
		{
			//Vollstaendige Kalibrierung 3x ADS_RTIME = 490ms
			ADS_CS_Active();
			Cmd[0] = 0xF4;
            spi.SPIWritePolling(Cmd, 1);
			ADS_CS_InActive();

		}

		private static void ADS_SelfOffsetCal()
		{
			//Vollstaendige Kalibrierung 3x ADS_RTIME = 490ms
			ADS_CS_Active();
			Cmd[0] = 0xF1;
            spi.SPIWritePolling(Cmd, 1);
			ADS_CS_InActive();
		}



		private static void ADS_DSYNC()
		{
			//Gearbeitete Messung sofort beenden
			ADS_CS_Active();
			Cmd[0] = 0xFC;
            spi.SPIWritePolling(Cmd, 1);
			ADS_CS_InActive();
		}



		private static void ADS_Mux(eADSMux mux)
		{
			ADS_CS_Active();
			Cmd[0] = 0x51;  //Nur MUX
			Cmd[1] = 0x00;
			Cmd[2] = (uint)mux;
            spi.SPIWritePolling(Cmd, 3);
			ADS_CS_InActive();
		}

	}
}
