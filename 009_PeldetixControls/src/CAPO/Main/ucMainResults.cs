/*
 * Shows the results of a capacitance or inductance measurement on a small WinForms panel, plus the
 * test voltage, frequency, current, power and temperature. Init subscribes to the device control's
 * events and posts each UI update with BeginInvoke. NewResults or those events pass a result to
 * UpdateResults, which formats it with the device's formatters into the labels. Tapping a region
 * of the panel steps through which quantity a line shows; each property setter relabels its line
 * and raises NewDisplaySettings. A one-second timer reads the temperature sensor and switches
 * between automatic and manual temperature. Init must run before any result arrives, because
 * UpdateResults dereferences DC.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Peldetix.Library.CE.Misc;
using Peldetix.Library.CTD;
using Peldetix.Library.CTD.DeviceControl;
using Peldetix.Library.CTD.Devices;
using System.Linq;
using Peldetix.Library.CE.BaseBoards;
using Peldetix.Library.CE.DeviceControl;
using Peldetix.Library.CTD.LengthCorrection;
using Peldetix.Library.CE.Controls.SIPTR;
using Peldetix.Device.Driver.CAPO.Format;
using System.Timers;

namespace Peldetix.Controls.CAPO.Main
{
	// Peldetix.Control verdeckt sonst System.Windows.Forms.Control
	using Control = System.Windows.Forms.Control;

	public class ucMainResults : UserControl
	{
		/// <summary>
		/// Set only by Init and null until then. The timer tick and ClearResults check it before
		/// they touch the device.
		/// </summary>
		IDeviceControl DC;
		/// <summary>
		/// Grey used for stale or inactive values by SetControl and SetControl_Power.
		/// </summary>
		System.Drawing.Color ColorInvalid = Color.FromArgb(96, 96, 96);

		/// <summary>
		/// When false, the ResultR3 setter in Cx mode turns the Ir and Ic choices into Itx_10k, so
		/// tapping skips them.
		/// </summary>
		public bool ShowCxIrIc = false;

		public enum StatusSwitch { No, Open, Close, Emerg, Hot }
		public enum StatusEarth { No, Earth, NoEarth }
		public enum eShowSpecial { None, Series, OilCorrection, LengthCorrection }

		System.Windows.Forms.Timer Tmr1s = new System.Windows.Forms.Timer();
		/// <summary>
		/// True while the sensor gives a usable reading. Its callback relabels LR5 and sets ActTemp
		/// to NaN when the value turns false.
		/// </summary>
		public BoolEvent TempAuto;
		/// <summary>
		/// NaN means no temperature is known. NewResults copies this value into each result.
		/// </summary>
		public float ActTemp;
		double LenCorrLengthDUT = 0;
		LengthCorrection.LenCorrItem LenCorr;

		/// <summary>
		/// Value labels that turn grey when measurement settings change and black again when a
		/// result with bShow arrives.
		/// </summary>
		List<Control> FadingNewSettings;
		/// <summary>
		/// Starts empty, so SetControl calls on this list change nothing unless controls are added
		/// to it.
		/// </summary>
		List<Control> FadingOnOff;


		/// <summary>
		/// The numeric values matter, because the tap handlers step a choice by casting int + 1. A
		/// value past the last member falls to the setter's default case and wraps round, e.g.
		/// P_10k (1) + 1 = 2 gives P again.
		/// </summary>
		public enum eResultL1 { Cx = 1, Lx = 2 }
		public enum eResultL2_Cx { tand = 0, PF = 1, Res = 2 }
		public enum eResultL2_Lx { Q = 0, Res=1}
		public enum eResultR3 { Itx = 0, Ife_Ir = 1, Im_Ic = 2, Itx_10k = 3 }
		public enum eResultR4 { P = 0, P_10k = 1 }
		private eResultL1 _ResultL1;
		private eResultL2_Cx _ResultL2_Cx;
		private eResultL2_Lx _ResultL2_Lx;
		private eResultR3 _ResultR3;
		private eResultR4 _ResultR4;

		public eShowSpecial ShowSpecialValue { get; set; }

		/// <summary>
		/// Series takes priority over length correction, and length correction over oil correction.
		/// The length-correction item is looked up even when another mode wins.
		/// </summary>
		public void ShowSpecial(bool OilCorr, bool Series, int LCType, double lenCorrLengthDUT)
		{
			if (Series) ShowSpecialValue = eShowSpecial.Series;
			else if (LCType > 0) ShowSpecialValue = eShowSpecial.LengthCorrection;
			else if (OilCorr) ShowSpecialValue = eShowSpecial.OilCorrection;
			else ShowSpecialValue = eShowSpecial.None;

			this.LenCorrLengthDUT = lenCorrLengthDUT;
			this.LenCorr = LengthCorrection.GetLenCorrection(LCType);
		}


		public enum eColor { Black, Dark }
		public void SetControl(eColor col, List<Control> lst)
		{
			Color c = (col == eColor.Dark ? ColorInvalid : Color.Black);
			lst.ForEach(e => e.ForeColor = c);
		}

		public eResultL1 ResultL1
		{
			get { return _ResultL1; }
			set
			{
				// Setting the same value does nothing and raises no event. A change reapplies the
				// current L2 choice of the new mode, which raises NewDisplaySettings.
				if (_ResultL1 == value) return;
				switch (value)
				{
					case eResultL1.Cx:
					default:
						_ResultL1 = eResultL1.Cx;
						// The self-assignment runs the setter again only for its event.
						// UpdateResults sets LL2's text for the Cx choices.
						ResultL2_Cx = ResultL2_Cx;
						LL1.Text = "Cxp:";
						break;
					case eResultL1.Lx:
						_ResultL1 = value;
						LL1.Text = "Lxp:";
						ResultL2_Lx = ResultL2_Lx;
						break;
				}
			}
		}
		public eResultL2_Cx ResultL2_Cx
		{
			get { return _ResultL2_Cx; }
			set
			{
				// Out-of-range values land in default, so repeated taps cycle tand, PF, Res, then
				// back to tand.
				switch (value)
				{
					case eResultL2_Cx.tand: default: _ResultL2_Cx = eResultL2_Cx.tand; break;
					case eResultL2_Cx.PF: _ResultL2_Cx = eResultL2_Cx.PF; break;
					case eResultL2_Cx.Res: _ResultL2_Cx = eResultL2_Cx.Res; break;
				}
				SendDisplayEvents();
			}
		}
		public eResultL2_Lx ResultL2_Lx
		{
			get { return _ResultL2_Lx; }
			set
			{
				switch (value)
				{
					// Q (0) + 1 = Res (1), and Res + 1 = 2 falls to default, giving Q again.
					case eResultL2_Lx.Q: default: LL2.Text = "Q:"; _ResultL2_Lx = eResultL2_Lx.Q; break;
					case eResultL2_Lx.Res: LL2.Text = "Rp:"; _ResultL2_Lx = eResultL2_Lx.Res; break;
				}
				SendDisplayEvents();
			}
		}
		public eResultR3 ResultR3
		{
			get { return _ResultR3; }
			set
			{
				// The labels follow ResultL1 as it is at the time of the call. Changing ResultL1
				// does not rerun this setter.
				if (ResultL1 == eResultL1.Cx)
				{
					if (!ShowCxIrIc)
					{
						// With ShowCxIrIc false, taps from Itx (0) step to 1, which becomes
						// Itx_10k (3). From there, 3 + 1 = 4 falls to default Itx, so the cycle is
						// Itx and Itx_10k only.
						if (value == eResultR3.Ife_Ir || value == eResultR3.Im_Ic)
						{
							value = eResultR3.Itx_10k;
						}
					}
					switch (value)
					{
						case eResultR3.Itx: default: LR3.Text = "Itx:"; _ResultR3 = eResultR3.Itx; LR3.Visible = true; pbIx10k.Visible = false; break;
						case eResultR3.Ife_Ir: LR3.Text = "Ir:"; _ResultR3 = value; LR3.Visible = true; pbIx10k.Visible = false; break;
						case eResultR3.Im_Ic: LR3.Text = "Ic:"; _ResultR3 = value; LR3.Visible = true; pbIx10k.Visible = false; break;
						// The 10 kV choice hides the text label and shows an image in its place.
						// Cx mode uses pbIx10k and Lx mode uses pbIr10k, and the other image is
						// hidden.
						case eResultR3.Itx_10k: _ResultR3 = value; LR3.Visible = false; pbIx10k.Visible = true; break;
					}
					pbIr10k.Visible = false;
				}
				else
				{ // Lx
					switch (value)
					{
						case eResultR3.Itx: default: LR3.Text = "Itx:"; _ResultR3 = eResultR3.Itx; LR3.Visible = true; pbIr10k.Visible = false; break;
						case eResultR3.Ife_Ir: LR3.Text = "Ife:"; _ResultR3 = value; LR3.Visible = true; pbIr10k.Visible = false; break;
						case eResultR3.Im_Ic: LR3.Text = "Im:"; _ResultR3 = value; LR3.Visible = true; pbIr10k.Visible = false; break;
						case eResultR3.Itx_10k: LR3.Visible = false; _ResultR3 = value; pbIr10k.Visible = true; break;
					}
					pbIx10k.Visible = false;
				}
				SendDisplayEvents();
			}
		}
		public eResultR4 ResultR4
		{
			get { return _ResultR4; }
			set
			{
				// Both choices use the same label. Only the image changes: pBP for P and pB10k for
				// P_10k.
				switch (value)
				{
					case eResultR4.P:
					default:
						LR4.Text = "P:"; pB10k.Visible = false; pBP.Visible = true; _ResultR4 = eResultR4.P;
						break;
					case eResultR4.P_10k:
						LR4.Text = "P:";
						pB10k.Visible = true;
						pBP.Visible = false;
						_ResultR4 = eResultR4.P_10k;
						break;
				}
				SendDisplayEvents();
			}
		}
		public bool ShowQualityAssistant { get { return spotQuality.Visible; } set { spotQuality.Visible = value; } }

		public event EventHandler<DisplayChangeEventArgs> NewDisplaySettings;

		/// <summary>
		/// Raised synchronously from each setter, including the default choices made in the
		/// constructor, which no subscriber can have seen yet.
		/// </summary>
		void SendDisplayEvents()
		{
			if (NewDisplaySettings != null)
			{
				NewDisplaySettings(this, new DisplayChangeEventArgs(ResultL1, ResultL2_Cx, ResultL2_Lx, ResultR3, ResultR4));
			}
		}

		/// <summary>
		/// A snapshot of all five display choices at the moment of the change.
		/// </summary>
		public class DisplayChangeEventArgs : EventArgs
		{
			public DisplayChangeEventArgs(eResultL1 l1, eResultL2_Cx l2c, eResultL2_Lx l2l, eResultR3 r3, eResultR4 r4)
			{
				L1 = l1;
				L2C = l2c;
				L2L = l2l;
				R3 = r3;
				R4 = r4;
			}
			public eResultL1 L1;
			public eResultL2_Cx L2C;
			public eResultL2_Lx L2L;
			public eResultR3 R3;
			public eResultR4 R4;
		}
		/// <summary>
		/// Records each control's bounds in its parent's coordinates. Hit testing uses these saved
		/// rectangles, so moving a control later does not move its tap area.
		/// </summary>
		Rectangle[] CalcRec(params Control[] ctr)
		{
			Rectangle[] rec = new Rectangle[ctr.Length];
			for (int i = 0; i < ctr.Length; i++)
			{
				rec[i] = new Rectangle(ctr[i].Left, ctr[i].Top, ctr[i].Width, ctr[i].Height);
			}
			return rec;
		}
		Rectangle[] recLL1;
		Rectangle[] recLL2;
		Rectangle[] recItest;
		Rectangle[] recTemp;
		Rectangle[] recP;

		public ucMainResults()
		{
			InitializeComponent();
			this.FadingNewSettings = new List<Control>(new Control[] { LL1Value, LL1Unit, LL2Value, LL2Unit, LR3Value, LR4Value });
			this.FadingOnOff = new List<Control>();
			// The list is empty here, so this has no visible effect.
			SetControl(eColor.Dark, FadingOnOff);
			// The paired images are stacked on one spot, so switching visibility swaps them in
			// place. pBP sits one pixel up and left of pB10k: pB10k at (184,66) puts pBP at
			// (183,65).
			pbIx10k.Location = pbIr10k.Location;
			pbIr10k.Size = pbIx10k.Size;
			pBP.Location = new Point(pB10k.Location.X - 1, pB10k.Location.Y - 1);
			pBP.Size = pB10k.Size;

			// The rectangles are taken after the repositioning above, so the image tap areas match
			// where the images now are.
			recLL1 = CalcRec(LL1, LL1Value, LL1Unit);
			recLL2 = CalcRec(LL2, LL2Value, LL2Unit);
			recItest = CalcRec(LR3, LR3Value, pbIx10k, pbIr10k);
			recP = CalcRec(LR4, LR4Value, pB10k, pBP);
			recTemp = CalcRec(LR5, LR5Value);
			// Picture boxes receive their own clicks, which the panel does not see. Faking a
			// MouseDown at the box's Location sends the tap into the same hit test, and that point
			// is the top-left corner of the rectangle recorded for the box.
			pBP.Click += (s, e) => pnlNormal_MouseDown(pBP, new MouseEventArgs(MouseButtons.Left, 1, pBP.Location.X, pBP.Location.Y, 0));
			pB10k.Click += (s, e) => pnlNormal_MouseDown(pB10k, new MouseEventArgs(MouseButtons.Left, 1, pB10k.Location.X, pB10k.Location.Y, 0));
			pbIr10k.Click += (s, e) => pnlNormal_MouseDown(pbIr10k, new MouseEventArgs(MouseButtons.Left, 1, pbIr10k.Location.X, pbIr10k.Location.Y, 0));
			pbIx10k.Click += (s, e) => pnlNormal_MouseDown(pbIx10k, new MouseEventArgs(MouseButtons.Left, 1, pbIx10k.Location.X, pbIx10k.Location.Y, 0));
			// The temperature labels take the tap on the desktop as well; it lies inside recTemp.
			LR5.Click += (s, e) => pnlNormal_MouseDown(LR5, new MouseEventArgs(MouseButtons.Left, 1, LR5.Location.X, LR5.Location.Y, 0));
			LR5Value.Click += (s, e) => pnlNormal_MouseDown(LR5Value, new MouseEventArgs(MouseButtons.Left, 1, LR5Value.Location.X, LR5Value.Location.Y, 0));

			// _ResultL1 starts at 0, which is not a member because Cx = 1. So this first
			// assignment is not skipped by the equality check and sets the labels.
			ResultL1 = eResultL1.Cx;
			ResultL2_Cx = eResultL2_Cx.tand;
			ResultR3 = eResultR3.Itx;
			ResultR4 = eResultR4.P;
			LastResult = new Peldetix.Library.CTD.DeviceControl.GotResultEventArgs();
			// DC is still null here, so ClearResults writes the dash placeholders.
			ClearResults();

			pnlNormal.MouseDown += pnlNormal_MouseDown;

			// The earth images and the four switch images are stacked on one spot. SetImageEarth
			// and SetImageSwitch show only one of each group.
			pBEarth.Location = pBEarthNo.Location;
			pBSwitchOpen.Location = pBSwitch.Location;
			pbEmerg.Location = pBSwitch.Location;
			pbHot.Location = pBSwitch.Location;
			SetImageSwitch(StatusSwitch.Open);
			SetImageEarth(StatusEarth.NoEarth);

			LR1.Text = "Ut:";
			LR2.Text = "f:";
			LR3.Text = "Itx:";
			LR4.Text = "P:";
			LR5.Text = "ϑ:";
			LL2Unit.Text = "";
			LL2.Text = "tanδ:";
			// The bar runs from 0 to 200 with a marker at 150. UpdateResults feeds it from
			// Itrms_mA.
			CurrentBar.MaxValue = 200;
			CurrentBar.Marker = 150;
			CurrentBar.Visible = true;

			TempAuto = new BoolEvent(false, (bool b) =>
			{
				if (b)
				{
					LR5.Text = "ϑa:";
				}
				else
				{
					ActTemp = float.NaN;
					LR5.Text = "ϑm:";
				}
			});
			// A Forms timer ticks on the UI thread, so it can set labels directly. Readings below
			// -25 count as no sensor and switch to manual mode: -30 gives manual, while 22.5 gives
			// automatic with ActTemp 22.5.
			Tmr1s.Interval = 1000;
			Tmr1s.Tick += (s, e) =>
			{
				if (this.DC != null)
				{
					float t = BBTemp.GetActTemp()[0];
					if (t >= -25)
					{
						TempAuto.Value = true;
						ActTemp = t;
					}
					else
					{
						TempAuto.Value = false;
					}
					LR5Value.Text = DC.Device.CapoDevice.FormatTemp.Format(ActTemp, "{0} {1}");
				}
			};
			Tmr1s.Enabled = true;

			// The mid position is 4 px lower for the smaller power-unit font. The designer's
			// (139,68) gives (139,72).
			LocLL2UnitLarge = LL2Unit.Location;
			LocLL2UnitMid = new Point(LocLL2UnitLarge.X, LocLL2UnitLarge.Y + 4);

			LL1Aux.Visible = false;
			LL2Aux.Visible = false;
			pbIr10k.Visible = false;
			pbIx10k.Visible = false;
		}
		Point LocLL2UnitLarge;
		Point LocLL2UnitMid;

		/// <summary>
		/// Each region is tested on its own, and the action of every region that contains the point
		/// runs.
		/// </summary>
		void pnlNormal_MouseDown(object sender, MouseEventArgs e)
		{
			isInRect(recLL1, e, () =>
			{
				// A tap on the primary line only redraws the last result.
				UpdateResults();
			});
			isInRect(recLL2, e, () =>
			{
				if (ResultL1 == eResultL1.Cx) ResultL2_Cx = (eResultL2_Cx)((int)ResultL2_Cx + 1);
				else ResultL2_Lx = (eResultL2_Lx)((int)ResultL2_Lx + 1);
				UpdateResults();
			});
			isInRect(recItest, e, () =>
			{
				ResultR3 = (eResultR3)((int)ResultR3 + 1);
				UpdateResults();
			});
			isInRect(recP, e, () =>
			{
				ResultR4 = (eResultR4)((int)ResultR4 + 1);
				UpdateResults();
			});
			// The temperature can be entered by hand only while the sensor gives no reading.
			// ActTemp is reset to NaN before parsing, so empty or unparsable input leaves no
			// temperature.
			isInRect(recTemp, e, () =>
			{
				if (!TempAuto.Value)
				{
					string s = NumericInput.Input("Enter Temperatur", float.IsNaN(ActTemp) ? "" : ActTemp.ToString("F1"), false, Peldetix.Library.CE.Controls.SipEnums.eNegPos.NegativeAllowed, -20, 100, true);
					try
					{
						ActTemp = float.NaN;
						if (!string.IsNullOrEmpty(s)) ActTemp = float.Parse(s);
					}
					catch { }
				}

			});
		}


		/// <summary>
		/// While a measurement runs, the voltage block has a red background with white text.
		/// Otherwise it is plain with grey text.
		/// </summary>
		void SetControl_Power(bool On)
		{
			if (On)
			{
				this.panel1.BackColor = Color.Red;
				LR1.ForeColor = Color.White;
				LR1Value.ForeColor = Color.White;
			}
			else
			{
				this.panel1.BackColor = this.BackColor;
				LR1.ForeColor = ColorInvalid;
				LR1Value.ForeColor = ColorInvalid;
			}
		}

		public GotResultEventArgs LastResult { get; private set; }
		public Color BorderColor
		{
			get
			{
				return this.pnlBorder.BackColor;
			}
			set
			{
				this.pnlLineH.BackColor = this.pnlLineV.BackColor = this.pnlBorder.BackColor = value;
			}
		}


		/// <summary>
		/// Each handler posts its UI work with BeginInvoke so that it runs on the control's thread,
		/// which needs the control's handle to exist.
		/// </summary>
		public void Init(IDeviceControl dc)
		{
			DC = dc;
			LastResult = new Peldetix.Library.CTD.DeviceControl.GotResultEventArgs();
			DC.GotResult += (o, r) =>
			{
				// nothing is needed
			};
			DC.MeasureStarted += (o, e) =>
			{
				// LastResult is replaced before posting, so the queued update shows an empty
				// result.
				LastResult = new GotResultEventArgs();
				this.BeginInvoke(new Action(() =>
				{
					SetControl_Power(true);
					UpdateResults(LastResult);
					// The nested BeginInvoke queues the fade-in behind the update that was just
					// posted.
					this.BeginInvoke(new Action(() =>
					{
						SetControl(eColor.Black, FadingOnOff);
					}));
				}));
			};

			DC.MeasureEnded += (s, e) =>
			{
				this.BeginInvoke(new Action(() =>
				{
					SetControl_Power(false);
					SetControl(eColor.Dark, FadingOnOff);
					CurrentBar.Visible = false;
				}));
			};
			DC.MsgHandler.MessageHandler += data =>
			{
				if (data.ErrorCode == DCMessage.DataSafetySwitchPressed)
				{
					Action a = new Action(() =>
					{
						UpdateResults();
					});
					this.BeginInvoke(a);
				}
			};
			DC.EventNewSettings += (s, e) =>
			{
				// These settings only grey the old values. The frequency parameters below clear
				// the values entirely.
				if (e.parameter is CapoTestSetup || e.parameter is CapoFrequency || e.parameter is CapoTestVoltageBase)
				{
					Action a = new Action(() =>
					{
						SetControl(eColor.Dark, FadingNewSettings);
					});
					this.BeginInvoke(a);
				}
				if (e.parameter is CapoFrequencyB || e.parameter is CapoTestFreq)
				{
					Action a = new Action(() =>
					{
						ClearResults();
					});
					this.BeginInvoke(a);
				}
			};
			ClearResults();
			SetControl_Power(false);
		}
		/// <summary>
		/// Stamps the current temperature and the manual-entry flag onto the caller's result object
		/// before it is shown.
		/// </summary>
		public void NewResults(GotResultEventArgs r)
		{
			LastResult = r;
			r.Temp = this.ActTemp;
			r.bTempUser = !TempAuto.Value;
			UpdateResults(r);
		}
		public void UpdateResults()
		{
			this.UpdateResults(LastResult);
		}
		public void UpdateResults(GotResultEventArgs results)
		{
			// Must run on the UI thread. Any other thread gets an exception.
			if (this.InvokeRequired) throw new Exception("darf nicht sein");

			// The oil-correction factor comes from the device's table at the result's temperature.
			// It is NaN when there is no temperature or no table.
			if (ShowSpecialValue == eShowSpecial.OilCorrection)
			{
				if (float.IsNaN(results.Temp) || DC.OilCorrTab == null)
				{
					results.CorrectionFactor = float.NaN;
				}
				else
				{
					results.CorrectionFactor = DC.OilCorrTab.GetFactor(results.Temp);
					results.bCorrectionActive = true;
				}
			}
			// The primary mode is decided for each result from Cxp and Freq. A change runs the
			// ResultL1 setter and raises NewDisplaySettings.
			ResultL1 = Capo25.Calc_Is_Inductive(results.Cxp, results.Freq) ? eResultL1.Lx : eResultL1.Cx;


			IDevice cap = DC.Device.CapoDevice;
			// A result with bAdjust set leaves the value lines unchanged, but the flags, voltage,
			// frequency, quality and current bar below still update.
			if (!results.MeasFlgs.bAdjust)
			{
				switch (ResultL1)
				{
					case eResultL1.Cx:
						LL1Value.Text = cap.FormatCx.Format(results);
						LL1Unit.Text = cap.FormatCx.Unit(results);
						switch (ShowSpecialValue)
						{
							case eShowSpecial.OilCorrection:
							case eShowSpecial.None:
								LL1Aux.Text = "";
								LL1Aux.Visible = false;
								break;
							case eShowSpecial.Series:
								LL1Aux.Text = cap.FormatCx.Format(results.Cxs, "Cxs: {0} {1}");
								LL1Aux.Visible = true;
								break;
							case eShowSpecial.LengthCorrection:
								// Corrects Cxp for the length passed to ShowSpecial and appends
								// the correction's own unit.
								var c = this.LenCorr.Correct(results.Cxp,this.LenCorrLengthDUT);
								LL1Aux.Text = cap.FormatCx.Format(c, "{0} {1}") + this.LenCorr.Unit;
								LL1Aux.Visible = true;
								break;
						}
						switch (ResultL2_Cx)
						{
							case eResultL2_Cx.PF:
								LL2Value.Text = cap.FormatPF.Format(results);
								LL2Unit.Text = cap.FormatPF.Unit(results);
								LL2.Text = "PF:";
								switch (ShowSpecialValue)
								{
									case eShowSpecial.None:
									default:
										LL2Aux.Text = "";
										LL2Aux.Visible = false;
										break;
									case eShowSpecial.Series:
										LL2Aux.Text = cap.FormatRs.Format(results.Rs, "Rs: {0} {1}");
										LL2Aux.Visible = true;
										break;
									case eShowSpecial.OilCorrection:
										LL2Aux.Text = cap.FormatPF.Format(GotResultEventArgs.Calc_PFOitTempCorr(results.Tand, results.CorrectionFactor), "@ϑ {0} {1}");
										LL2Aux.Visible = true;
										break;
								}
								break;
							case eResultL2_Cx.tand:
								LL2Value.Text = cap.FormatTand_TandPercent.Format(results.Tand);
								LL2Unit.Text = cap.FormatTand_TandPercent.Unit(results);
								LL2.Text = "tanδ:";
								switch (ShowSpecialValue)
								{
									case eShowSpecial.None:
									default:
										LL2Aux.Text = "";
										LL2Aux.Visible = false;
										break;
									case eShowSpecial.Series:
										LL2Aux.Text = cap.FormatRs.Format(results.Rs, "Rs: {0} {1}");
										LL2Aux.Visible = true;
										break;
									case eShowSpecial.OilCorrection:
										// Without a factor the auxiliary line shows dashes instead
										// of a corrected value.
										if (float.IsNaN(results.CorrectionFactor))
										{
											LL2Aux.Text = "@ϑ  -.--";
										}
										else
										{
											LL2Aux.Text = cap.FormatTand_TandPercent.Format(GotResultEventArgs.Calc_TandOilTempCorr(results.Tand, results.CorrectionFactor), "@ϑ {0} {1}");
										}
										LL2Aux.Visible = true;
										break;
								}
								break;
							case eResultL2_Cx.Res:
								LL2Value.Text = cap.FormatRp.Format(results);
								LL2Unit.Text = cap.FormatRp.Unit(results);
								LL2.Text = "Rp:";
								switch (ShowSpecialValue)
								{
									case eShowSpecial.None:
									default:
										LL2Aux.Text = "";
										LL2Aux.Visible = false;
										break;
									case eShowSpecial.Series:
										LL2Aux.Text = cap.FormatRs.Format(results.Rs, "Rs: {0} {1}");
										LL2Aux.Visible = true;
										break;
								}
								break;
							default:
								LL2Value.Text = "??";
								break;
						}
						ShowIxx(results, cap);
						break;
					case eResultL1.Lx:
						ShowIxx(results, cap);
						LL1Value.Text = cap.FormatLx.Format(results);
						LL1Unit.Text = cap.FormatLx.Unit(results);
						switch (ShowSpecialValue)
						{
							case eShowSpecial.None: LL1Aux.Text = ""; LL1Aux.Visible = false; break;
							case eShowSpecial.Series: LL1Aux.Text = cap.FormatLx.Format(results.Lxs, "Ls: {0} {1}"); LL1Aux.Visible = true; break;
						}
						switch (ResultL2_Lx)
						{
							case eResultL2_Lx.Q:
								LL2Value.Text = cap.FormatQind.Format(results);
								LL2Unit.Text = cap.FormatQind.Unit(results);
								LL2Aux.Visible = false;
								LL2Aux.Text = "";
								break;
							case eResultL2_Lx.Res:
								LL2Value.Text = cap.FormatRp.Format(results);
								LL2Unit.Text = cap.FormatRp.Unit(results);
								switch (ShowSpecialValue)
								{
									case eShowSpecial.None: LL2Aux.Text = ""; LL2Aux.Visible = false; break;
									case eShowSpecial.Series: LL2Aux.Text = cap.FormatRs.Format(results.Rs, "Rs: {0} {1}"); LL2Aux.Visible = true; break;
								}
								break;
							default:
								LL2Value.Text = "??";
								break;
						}
						break;
				}

				// Einheit nachwerfen
				switch (LL2Unit.Text) {
				case "mW": case "kW": case "W": case "MW":
					LL2Unit.Font = FntMid;
					LL2Unit.Location = LocLL2UnitMid;
					break;
				default:
					LL2Unit.Font = FntLarge;
					LL2Unit.Location = LocLL2UnitLarge;
                    break;
				}


				switch (ResultR4)
				{
					case eResultR4.P: LR4Value.Text = ResultR4 == eResultR4.P ? cap.FormatPwr.Format(results.P, "{0} {1}") : cap.FormatPwr.Format(results.P_at10kV, "{0} {1}"); break;
					case eResultR4.P_10k: var s = cap.FormatPwr.Format(results.P_at10kV, "{0} {1}"); LR4Value.Text = s; break;

				}
			}
			// bClear wipes the display through ClearResults after the values above have been
			// written.
			if (results.MeasFlgs.bClear)
			{
				ClearResults();
			}
			if (results.MeasFlgs.bShow)
			{
				SetControl(eColor.Black, FadingNewSettings);
			}
			if (!results.MeasFlgs.DoNotUpdateVoltFreq)
			{
				// In TEST mode the raw voltage is shown with two decimals, so 12.3456 becomes
				// "12.35 V".
				if (results.MeasParameter != null && results.MeasParameter.TestSetup.Mode == MeasureSetup.TEST)
				{
					LR1Value.Text = string.Format("{0:F2} V", results.Ux);
				}
				else
				{
					LR1Value.Text = cap.FormatVolt.Format(results, "{0} {1}");
				}
				// For the last result the caption of the configured frequency command replaces the
				// measured frequency.
				if (results.MeasFlgs.bLast)
				{
					if (results.MeasParameter != null)
						LR2Value.Text = string.Format("{0}", ((CapoCommand)results.MeasParameter.Freq).Caption);
				}
				else
				{
					LR2Value.Text = cap.FormatFreq.Format(results, "{0} {1}");
				}
			}
			lblQ.Text = cap.FormatMQual.Format(results, "{0}");
			spotQuality.CenterColor = cap.QualtityColor(results.RatioQual);
			// The bar is visible only while the device state reports it is working.
			CurrentBar.Visible = DC.ActState.isWorking();
			// The cast truncates: 123.9 mA shows as 123.
			CurrentBar.Value = (int)results.Itrms_mA;
			CurrentBar.BackColor = System.Drawing.Color.Gray;
		}

		/// <summary>
		/// Itx_10k shows the current that Calc_I_at10k derives from the result's Ux and Ix.
		/// </summary>
		void ShowIxx(GotResultEventArgs results, IDevice cap)
		{
			switch (ResultR3)
			{
				case eResultR3.Itx:
					LR3Value.Text = cap.FormatIx.Format(results.Ix, "{0} {1}");
					break;
				case eResultR3.Im_Ic:
					if (ResultL1 == eResultL1.Cx)
					{
						LR3Value.Text = cap.FormatIx.Format(results.Im, "{0} {1}");
					}
					else
					{
						LR3Value.Text = cap.FormatIx.Format(results.Im, "{0} {1}");
					}
					break;
				case eResultR3.Ife_Ir:
					if (ResultL1 == eResultL1.Cx)
					{
						LR3Value.Text = cap.FormatIx.Format(results.Ife, "{0} {1}");
					}
					else
					{
						LR3Value.Text = cap.FormatIx.Format(results.Ife, "{0} {1}");
					}
					break;
				case eResultR3.Itx_10k:
					LR3Value.Text = cap.FormatIx.Format(GotResultEventArgs.Calc_I_at10k(results.Ux, results.Ix), "{0} {1}");
					break;
			}
		}

		/// <summary>
		/// Once Init has run, the display is cleared by rendering a fresh empty result through
		/// UpdateResults. Before that, fixed placeholders are written.
		/// </summary>
		public void ClearResults()
		{
			LastResult = new Peldetix.Library.CTD.DeviceControl.GotResultEventArgs();
			if (this.DC != null)
			{
				UpdateResults(new GotResultEventArgs());
			}
			else
			{
				LL1Value.Text = "--.-";
				LL2Value.Text = "--";
				LR1Value.Text = "---";
				LR2Value.Text = "---";
				LR3Value.Text = "--.-";
				lblQ.Text = "Q: --";
				lblStatus.Text = "";
				spotQuality.CenterColor = this.BackColor;
			}
		}

		/// <summary>
		/// StatusEarth.No hides both images.
		/// </summary>
		public void SetImageEarth(StatusEarth stat)
		{
			pBEarth.Visible = stat == StatusEarth.Earth;
			pBEarthNo.Visible = stat == StatusEarth.NoEarth;
		}
		/// <summary>
		/// StatusSwitch.No hides all four images.
		/// </summary>
		public void SetImageSwitch(StatusSwitch stat)
		{
			pBSwitch.Visible = stat == StatusSwitch.Close;
			pBSwitchOpen.Visible = stat == StatusSwitch.Open;
			pbEmerg.Visible = stat == StatusSwitch.Emerg;
			pbHot.Visible = stat == StatusSwitch.Hot;
		}

		/// <summary>
		/// Stops at the first rectangle that contains the point, so the action runs at most once
		/// per region.
		/// </summary>
		void isInRect(Rectangle[] arr, MouseEventArgs e, Action action)
		{
			foreach (Rectangle x in arr)
			{
				if (x.Contains(e.X, e.Y))
				{
					action.Invoke();
					break;
				}
			}
		}

		/// <summary>
		/// The two fonts UpdateResults switches LL2Unit between, to fit power units.
		/// </summary>
		System.Drawing.Font FntLarge = new Font("Tahoma", 18, FontStyle.Bold);
		System.Drawing.Font FntMid = new Font("Tahoma", 15, FontStyle.Bold);

		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// pB10k and pbEmerg are added to the control itself rather than to pnlNormal, so their
		/// Location is relative to the whole control.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucMainResults));
			this.LL1Value = new System.Windows.Forms.Label();
			this.LL2Value = new System.Windows.Forms.Label();
			this.LR1Value = new System.Windows.Forms.Label();
			this.LR3Value = new System.Windows.Forms.Label();
			this.lblQ = new System.Windows.Forms.Label();
			this.LR2Value = new System.Windows.Forms.Label();
			this.pnlLineV = new System.Windows.Forms.Panel();
			this.lblStatus = new System.Windows.Forms.Label();
			this.LR4Value = new System.Windows.Forms.Label();
			this.pnlNormal = new System.Windows.Forms.Panel();
			this.pbIx10k = new System.Windows.Forms.PictureBox();
			this.pbIr10k = new System.Windows.Forms.PictureBox();
			this.LL1Aux = new System.Windows.Forms.Label();
			this.pbHot = new System.Windows.Forms.PictureBox();
			this.pBP = new System.Windows.Forms.PictureBox();
			this.LR5 = new System.Windows.Forms.Label();
			this.LR5Value = new System.Windows.Forms.Label();
			this.LL2Aux = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.LR1 = new System.Windows.Forms.Label();
			this.LL2Unit = new System.Windows.Forms.Label();
			this.pBSwitchOpen = new System.Windows.Forms.PictureBox();
			this.pBSwitch = new System.Windows.Forms.PictureBox();
			this.pBEarth = new System.Windows.Forms.PictureBox();
			this.pBEarthNo = new System.Windows.Forms.PictureBox();
			this.LR4 = new System.Windows.Forms.Label();
			this.LR3 = new System.Windows.Forms.Label();
			this.LR2 = new System.Windows.Forms.Label();
			this.LL1Unit = new System.Windows.Forms.Label();
			this.pnlLineH = new System.Windows.Forms.Panel();
			this.LL2 = new System.Windows.Forms.Label();
			this.LL1 = new System.Windows.Forms.Label();
			this.pnlBorder = new System.Windows.Forms.Panel();
			this.pbEmerg = new System.Windows.Forms.PictureBox();
			this.pB10k = new System.Windows.Forms.PictureBox();
			this.CurrentBar = new ucCurrentBar();
			this.spotQuality = new ColorSpot();
			this.pnlNormal.SuspendLayout();
			this.panel1.SuspendLayout();
			this.pnlBorder.SuspendLayout();
			this.SuspendLayout();
			// 
			// LL1Value
			// 
			this.LL1Value.Font = new System.Drawing.Font("Tahoma", 18F, System.Drawing.FontStyle.Bold);
			this.LL1Value.Location = new System.Drawing.Point(15, 17);
			this.LL1Value.Name = "LL1Value";
			this.LL1Value.Size = new System.Drawing.Size(119, 30);
			this.LL1Value.Text = "100.00";
			this.LL1Value.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// LL2Value
			// 
			this.LL2Value.Font = new System.Drawing.Font("Tahoma", 18F, System.Drawing.FontStyle.Bold);
			this.LL2Value.Location = new System.Drawing.Point(15, 68);
			this.LL2Value.Name = "LL2Value";
			this.LL2Value.Size = new System.Drawing.Size(119, 30);
			this.LL2Value.Text = "0.00000";
			this.LL2Value.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// LR1Value
			// 
			this.LR1Value.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
			this.LR1Value.Location = new System.Drawing.Point(27, 3);
			this.LR1Value.Name = "LR1Value";
			this.LR1Value.Size = new System.Drawing.Size(74, 15);
			this.LR1Value.Text = "2500 V";
			// 
			// LR3Value
			// 
			this.LR3Value.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
			this.LR3Value.Location = new System.Drawing.Point(213, 46);
			this.LR3Value.Name = "LR3Value";
			this.LR3Value.Size = new System.Drawing.Size(74, 15);
			this.LR3Value.Text = "125 mA";
			// 
			// lblQ
			// 
			this.lblQ.Location = new System.Drawing.Point(5, 37);
			this.lblQ.Name = "lblQ";
			this.lblQ.Size = new System.Drawing.Size(45, 15);
			this.lblQ.Text = "2.3";
			this.lblQ.Visible = false;
			// 
			// LR2Value
			// 
			this.LR2Value.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
			this.LR2Value.Location = new System.Drawing.Point(213, 28);
			this.LR2Value.Name = "LR2Value";
			this.LR2Value.Size = new System.Drawing.Size(74, 15);
			this.LR2Value.Text = "50 Hz";
			// 
			// pnlLineV
			// 
			this.pnlLineV.BackColor = System.Drawing.Color.Black;
			this.pnlLineV.Location = new System.Drawing.Point(180, 0);
			this.pnlLineV.Name = "pnlLineV";
			this.pnlLineV.Size = new System.Drawing.Size(1, 102);
			// 
			// lblStatus
			// 
			this.lblStatus.Location = new System.Drawing.Point(276, 27);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(20, 15);
			this.lblStatus.Text = "SL";
			// 
			// LR4Value
			// 
			this.LR4Value.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
			this.LR4Value.Location = new System.Drawing.Point(213, 64);
			this.LR4Value.Name = "LR4Value";
			this.LR4Value.Size = new System.Drawing.Size(126, 15);
			this.LR4Value.Text = "12.5 W";
			// 
			// pnlNormal
			// 
			this.pnlNormal.Controls.Add(this.pbIx10k);
			this.pnlNormal.Controls.Add(this.pbIr10k);
			this.pnlNormal.Controls.Add(this.LL1Aux);
			this.pnlNormal.Controls.Add(this.pbHot);
			this.pnlNormal.Controls.Add(this.pBP);
			this.pnlNormal.Controls.Add(this.LR5);
			this.pnlNormal.Controls.Add(this.LR5Value);
			this.pnlNormal.Controls.Add(this.LL2Aux);
			this.pnlNormal.Controls.Add(this.panel1);
			this.pnlNormal.Controls.Add(this.CurrentBar);
			this.pnlNormal.Controls.Add(this.LL2Unit);
			this.pnlNormal.Controls.Add(this.pBSwitchOpen);
			this.pnlNormal.Controls.Add(this.pBSwitch);
			this.pnlNormal.Controls.Add(this.pBEarth);
			this.pnlNormal.Controls.Add(this.pBEarthNo);
			this.pnlNormal.Controls.Add(this.LR4);
			this.pnlNormal.Controls.Add(this.LR3);
			this.pnlNormal.Controls.Add(this.LR2);
			this.pnlNormal.Controls.Add(this.LL1Unit);
			this.pnlNormal.Controls.Add(this.pnlLineH);
			this.pnlNormal.Controls.Add(this.LL2);
			this.pnlNormal.Controls.Add(this.LL1);
			this.pnlNormal.Controls.Add(this.LR4Value);
			this.pnlNormal.Controls.Add(this.lblStatus);
			this.pnlNormal.Controls.Add(this.pnlLineV);
			this.pnlNormal.Controls.Add(this.LR2Value);
			this.pnlNormal.Controls.Add(this.spotQuality);
			this.pnlNormal.Controls.Add(this.lblQ);
			this.pnlNormal.Controls.Add(this.LR3Value);
			this.pnlNormal.Controls.Add(this.LL2Value);
			this.pnlNormal.Controls.Add(this.LL1Value);
			this.pnlNormal.Location = new System.Drawing.Point(1, 1);
			this.pnlNormal.Name = "pnlNormal";
			this.pnlNormal.Size = new System.Drawing.Size(316, 102);
			// 
			// pbIx10k
			// 
			this.pbIx10k.Image = ((System.Drawing.Image)(resources.GetObject("pbIx10k.Image")));
			this.pbIx10k.Location = new System.Drawing.Point(196, 56);
			this.pbIx10k.Name = "pbIx10k";
			this.pbIx10k.Size = new System.Drawing.Size(26, 12);
			// 
			// pbIr10k
			// 
			this.pbIr10k.Image = ((System.Drawing.Image)(resources.GetObject("pbIr10k.Image")));
			this.pbIr10k.Location = new System.Drawing.Point(183, 48);
			this.pbIr10k.Name = "pbIr10k";
			this.pbIr10k.Size = new System.Drawing.Size(26, 12);
			// 
			// LL1Aux
			// 
			this.LL1Aux.Location = new System.Drawing.Point(49, 2);
			this.LL1Aux.Name = "LL1Aux";
			this.LL1Aux.Size = new System.Drawing.Size(127, 15);
			this.LL1Aux.Text = "Csx: 100 pF";
			this.LL1Aux.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.LL1Aux.Visible = false;
			// 
			// pbHot
			// 
			this.pbHot.Image = ((System.Drawing.Image)(resources.GetObject("pbHot.Image")));
			this.pbHot.Location = new System.Drawing.Point(277, 65);
			this.pbHot.Name = "pbHot";
			this.pbHot.Size = new System.Drawing.Size(16, 16);
			// 
			// pBP
			// 
			this.pBP.Image = ((System.Drawing.Image)(resources.GetObject("pBP.Image")));
			this.pBP.Location = new System.Drawing.Point(184, 50);
			this.pBP.Name = "pBP";
			this.pBP.Size = new System.Drawing.Size(26, 12);
			// 
			// LR5
			// 
			this.LR5.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular);
			this.LR5.Location = new System.Drawing.Point(186, 83);
			this.LR5.Name = "LR5";
			this.LR5.Size = new System.Drawing.Size(25, 15);
			this.LR5.Text = "ϑ:";
			this.LR5.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// LR5Value
			// 
			this.LR5Value.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
			this.LR5Value.Location = new System.Drawing.Point(213, 83);
			this.LR5Value.Name = "LR5Value";
			this.LR5Value.Size = new System.Drawing.Size(74, 15);
			this.LR5Value.Text = "25.3°C";
			// 
			// LL2Aux
			// 
			this.LL2Aux.Location = new System.Drawing.Point(49, 52);
			this.LL2Aux.Name = "LL2Aux";
			this.LL2Aux.Size = new System.Drawing.Size(127, 15);
			this.LL2Aux.Text = " 12.0 W@10kV";
			this.LL2Aux.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.LR1);
			this.panel1.Controls.Add(this.LR1Value);
			this.panel1.Location = new System.Drawing.Point(186, 5);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(110, 22);
			// 
			// LR1
			// 
			this.LR1.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular);
			this.LR1.Location = new System.Drawing.Point(0, 3);
			this.LR1.Name = "LR1";
			this.LR1.Size = new System.Drawing.Size(25, 15);
			this.LR1.Text = "Ut:";
			this.LR1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// LL2Unit
			// 
			this.LL2Unit.Font = new System.Drawing.Font("Tahoma", 18F, System.Drawing.FontStyle.Bold);
			this.LL2Unit.Location = new System.Drawing.Point(139, 68);
			this.LL2Unit.Name = "LL2Unit";
			this.LL2Unit.Size = new System.Drawing.Size(38, 30);
			// 
			// pBSwitchOpen
			// 
			this.pBSwitchOpen.Image = ((System.Drawing.Image)(resources.GetObject("pBSwitchOpen.Image")));
			this.pBSwitchOpen.Location = new System.Drawing.Point(294, 65);
			this.pBSwitchOpen.Name = "pBSwitchOpen";
			this.pBSwitchOpen.Size = new System.Drawing.Size(16, 16);
			// 
			// pBSwitch
			// 
			this.pBSwitch.Image = ((System.Drawing.Image)(resources.GetObject("pBSwitch.Image")));
			this.pBSwitch.Location = new System.Drawing.Point(299, 68);
			this.pBSwitch.Name = "pBSwitch";
			this.pBSwitch.Size = new System.Drawing.Size(16, 16);
			// 
			// pBEarth
			// 
			this.pBEarth.Image = ((System.Drawing.Image)(resources.GetObject("pBEarth.Image")));
			this.pBEarth.Location = new System.Drawing.Point(294, 78);
			this.pBEarth.Name = "pBEarth";
			this.pBEarth.Size = new System.Drawing.Size(16, 16);
			// 
			// pBEarthNo
			// 
			this.pBEarthNo.Image = ((System.Drawing.Image)(resources.GetObject("pBEarthNo.Image")));
			this.pBEarthNo.Location = new System.Drawing.Point(299, 85);
			this.pBEarthNo.Name = "pBEarthNo";
			this.pBEarthNo.Size = new System.Drawing.Size(16, 16);
			// 
			// LR4
			// 
			this.LR4.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular);
			this.LR4.Location = new System.Drawing.Point(186, 64);
			this.LR4.Name = "LR4";
			this.LR4.Size = new System.Drawing.Size(25, 15);
			this.LR4.Text = "P:";
			this.LR4.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.LR4.Visible = false;
			// 
			// LR3
			// 
			this.LR3.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular);
			this.LR3.Location = new System.Drawing.Point(186, 46);
			this.LR3.Name = "LR3";
			this.LR3.Size = new System.Drawing.Size(25, 15);
			this.LR3.Text = "It:";
			this.LR3.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// LR2
			// 
			this.LR2.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular);
			this.LR2.Location = new System.Drawing.Point(186, 28);
			this.LR2.Name = "LR2";
			this.LR2.Size = new System.Drawing.Size(25, 15);
			this.LR2.Text = "f:";
			this.LR2.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// LL1Unit
			// 
			this.LL1Unit.Font = new System.Drawing.Font("Tahoma", 18F, System.Drawing.FontStyle.Bold);
			this.LL1Unit.Location = new System.Drawing.Point(140, 17);
			this.LL1Unit.Name = "LL1Unit";
			this.LL1Unit.Size = new System.Drawing.Size(38, 30);
			this.LL1Unit.Text = "pF";
			// 
			// pnlLineH
			// 
			this.pnlLineH.BackColor = System.Drawing.Color.Black;
			this.pnlLineH.Location = new System.Drawing.Point(0, 51);
			this.pnlLineH.Name = "pnlLineH";
			this.pnlLineH.Size = new System.Drawing.Size(180, 1);
			// 
			// LL2
			// 
			this.LL2.Location = new System.Drawing.Point(3, 53);
			this.LL2.Name = "LL2";
			this.LL2.Size = new System.Drawing.Size(80, 15);
			this.LL2.Text = "tanδ:";
			// 
			// LL1
			// 
			this.LL1.Location = new System.Drawing.Point(3, 2);
			this.LL1.Name = "LL1";
			this.LL1.Size = new System.Drawing.Size(80, 15);
			this.LL1.Text = "Cx:";
			// 
			// pnlBorder
			// 
			this.pnlBorder.BackColor = System.Drawing.Color.Red;
			this.pnlBorder.Controls.Add(this.pnlNormal);
			this.pnlBorder.Location = new System.Drawing.Point(0, 0);
			this.pnlBorder.Name = "pnlBorder";
			this.pnlBorder.Size = new System.Drawing.Size(318, 104);
			// 
			// pbEmerg
			// 
			this.pbEmerg.Image = ((System.Drawing.Image)(resources.GetObject("pbEmerg.Image")));
			this.pbEmerg.Location = new System.Drawing.Point(278, 83);
			this.pbEmerg.Name = "pbEmerg";
			this.pbEmerg.Size = new System.Drawing.Size(16, 16);
			// 
			// pB10k
			// 
			this.pB10k.Image = ((System.Drawing.Image)(resources.GetObject("pB10k.Image")));
			this.pB10k.Location = new System.Drawing.Point(184, 66);
			this.pB10k.Name = "pB10k";
			this.pB10k.Size = new System.Drawing.Size(26, 12);
			// 
			// CurrentBar
			// 
			this.CurrentBar.Location = new System.Drawing.Point(302, 20);
			this.CurrentBar.Name = "CurrentBar";
			this.CurrentBar.Size = new System.Drawing.Size(10, 47);
			this.CurrentBar.TabIndex = 0;
			// 
			// spotQuality
			// 
			this.spotQuality.Location = new System.Drawing.Point(5, 25);
			this.spotQuality.Name = "spotQuality";
			this.spotQuality.Size = new System.Drawing.Size(14, 14);
			this.spotQuality.TabIndex = 0;
			// 
			// ucMainResults
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.pB10k);
			this.Controls.Add(this.pbEmerg);
			this.Controls.Add(this.pnlBorder);
			this.Name = "ucMainResults";
			this.Size = new System.Drawing.Size(318, 104);
			this.pnlNormal.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.pnlBorder.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.Label LL1Value;
		private System.Windows.Forms.Label LL2Value;
		private System.Windows.Forms.Label LR1Value;
		private System.Windows.Forms.Label LR3Value;
		private System.Windows.Forms.Label lblQ;
		private ColorSpot spotQuality;
		private System.Windows.Forms.Label LR2Value;
		private System.Windows.Forms.Panel pnlLineV;
		private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.Label LR4Value;
		private System.Windows.Forms.Panel pnlNormal;
		private System.Windows.Forms.Panel pnlBorder;
		private System.Windows.Forms.Label LL2;
		private System.Windows.Forms.Label LL1;
		private System.Windows.Forms.Panel pnlLineH;
		private System.Windows.Forms.Label LL1Unit;
		private System.Windows.Forms.Label LR1;
		private System.Windows.Forms.Label LR4;
		private System.Windows.Forms.Label LR3;
		private System.Windows.Forms.Label LR2;
		private System.Windows.Forms.PictureBox pBEarthNo;
		private System.Windows.Forms.PictureBox pBEarth;
		private System.Windows.Forms.PictureBox pBSwitchOpen;
		private System.Windows.Forms.PictureBox pBSwitch;
		private System.Windows.Forms.Label LL2Unit;
		private System.Windows.Forms.PictureBox pbEmerg;
		private ucCurrentBar CurrentBar;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label LL2Aux;
		private System.Windows.Forms.Label LR5;
		private System.Windows.Forms.Label LR5Value;
		private System.Windows.Forms.PictureBox pB10k;
		private System.Windows.Forms.PictureBox pBP;
		private System.Windows.Forms.PictureBox pbHot;
		private System.Windows.Forms.Label LL1Aux;
		private System.Windows.Forms.PictureBox pbIr10k;
		private System.Windows.Forms.PictureBox pbIx10k;
	}
}
