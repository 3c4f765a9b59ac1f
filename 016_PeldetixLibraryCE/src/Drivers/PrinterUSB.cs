/*
 * Drives print jobs to a USB printer on port LPT1: through a PrintCE object, with a logo header,
 * page footers, and simple line and table layout in centimetres. A job runs NewPrint, which
 * creates and configures printce and starts the document and first page. BeginPage follows, then
 * drawing calls that advance the shared vertical cursor y and break pages as needed. EndPrint ends
 * the document and releases printce. The static printer name and settings are read from the
 * registry under \Printers by PrinterAttach, and their color flag selects the logo images and the
 * color mode.
 */
using System;
using System.Windows.Forms;
using System.IO;
using Peldetix.Library.CE.Settings;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.Res;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using Peldetix.Library.CE.BaseBoards;

namespace Peldetix.Library.CE.Drivers
{
	/// <summary>
	/// Summary description for Printer.
	/// </summary>
	public abstract class PrinterUSB
	{
		/// <summary>
		/// The same port is used for the availability check and as PrintCE's output file.
		/// </summary>
		const string PortName = "LPT1:";
		protected abstract string SetupDevice { get; }
		public string FooterLineCenter = string.Empty;
		public string FooterLineLeft = string.Empty;
		public string FooterLineRight = string.Empty;

		protected PrinterUSB(Config config, IBaseBoard board)
		{
			_board = board;
			_config = config;
		}

		/// <summary>
		/// The finalizer ignores any failure, including the case where printce is already null
		/// after EndPrint.
		/// </summary>
		~PrinterUSB()
		{
			try
			{
				printce.UnInit();
			}
			catch
			{
			}
		}
		public DateTime PrintDate;


		/// <summary>
		/// Current vertical cursor in centimetres from the page top.
		/// </summary>
		public double PosY { get { return y; } }


		/// <summary>
		/// Total page count, shown as {1} in the centre footer. NewPrint resets it to 1, so set it
		/// after NewPrint.
		/// </summary>
		public int NumberOfPages
		{
			get { return NrOfPages; }
			set { NrOfPages = value; }
		}

		/// <summary>
		/// Die linke Kante ist 0, da der erste Druckwert am anfang des Papiers liegt
		/// </summary>
		double PageLeftMargin { get { return 0; } }

		/// <summary>
		/// Breite der druckbaren Fläche
		/// </summary>
		double PageRightMargin { get { return printce.PageWidth - 0.75; } }

		/// <summary>
		/// Seitenmitte
		/// </summary>
		double PageCenter { get { return PageLeftMargin + PageRightMargin * 0.5; } }

		/// <summary>
		/// Filled by NewPrint, passed to SilentPrintSetup, then overwritten with the setup that
		/// GetCurrentSetup reads back.
		/// </summary>
		PrintInfo prn_info = new PrintInfo(); //für die GetCurrentSetup-Methode

		/// <summary>
		/// Static list replaced on every attach. The local list in GetAllPrinters is separate from
		/// it.
		/// </summary>
		static List<String> Printers = new List<string>();

		public bool IsAvailable
		{
			get
			{
				// Checks only that the port is valid, not that any printer entry exists in the
				// registry.
				return CEPorts.PortIsValidNoEx(PortName);
			}
		}


		public string PrinterInfo
		{
			get
			{
				// Only these two CPU variants produce text: the printer name and its Color string,
				// each on its own line. On other boards the result is empty.
				if (ColibriT20.isCpuT20 || ColibriiMX6.isCpuT20iMX6)
				{
					var PrinterInfo = new StringBuilder();
					var s = Printersettings;
					PrinterInfo.AppendLine(s.Name);
					PrinterInfo.AppendLine(s.Color);
					return PrinterInfo.ToString();
				}
				return string.Empty;
			}
		}

		/// <summary>
		/// Only the attach path chooses a printer. With several entries, the first is kept, every
		/// printer key is deleted, and WinCE.Suspend is called. With none, the previous name and
		/// settings stay.
		/// </summary>
		public static void PrinterAttach(bool attached)
		{
			if (attached == true)
			{
				Printers = GetAllPrinters();
				if (Printers.Count == 1)
				{
					PrinterName = Printers[0];
					Printersettings = GetPrinterSettings(PrinterName);
				}
				else if (Printers.Count > 1)
				{
					PrinterName = Printers[0];
					Printersettings = GetPrinterSettings(PrinterName);
					DeleteAllPrinters();
					WinCE.Suspend();
				}

			}
			else
			{
				// On detach the registry entries are removed, but PrinterName and Printersettings
				// keep their last values.
				DeleteAllPrinters();
			}
		}
		private static string PrinterName
		{
			get;
			set;
		}
		public PrinterUSB.Printer PrinterSettings
		{
			get { return Printersettings; }
		}
		/// <summary>
		/// Static and shared by all instances. Until PrinterAttach selects a printer it is the
		/// default struct, whose isColor is false.
		/// </summary>
		private static PrinterUSB.Printer Printersettings;

		public static List<string> GetAllPrinters()
		{
			List<string> Printers = new List<string>();
			// If the \Printers key is missing, key is null and the loop throws.
			using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(REGISTRY_PRINTERS_KEY, true))
			{
				foreach (string Name in key.GetSubKeyNames())
				{
					// Every subkey except Ports counts as a printer name.
					if (Name != "Ports")
					{
						Printers.Add(Name);
					}
				}
			}
			return Printers;
		}
		public static void DeleteAllPrinters()
		{
			using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(REGISTRY_PRINTERS_KEY, true))
			{
				foreach (string Name in PrinterUSB.GetAllPrinters())
				{
					try
					{
						// Passing false means a missing key is not an error. A key that still has
						// its own subkeys makes DeleteSubKey throw; that is swallowed and the
						// printer stays.
						key.DeleteSubKey(Name, false);
					}
					catch
					{
					}
				}
			}
		}

		/// <summary>
		/// Reads Color and the two quality values from the printer's subkey, with defaults for
		/// missing values. Without the key or a name, fixed fallbacks are used.
		/// </summary>
		public static PrinterUSB.Printer GetPrinterSettings(string Printername)
		{
			var PrinterSettings = new PrinterUSB.Printer();
			using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(REGISTRY_PRINTERS_KEY))
			{
				PrinterSettings.Name = Printername;
				if (key != null && !string.IsNullOrEmpty(PrinterSettings.Name))
				{
					// If no subkey exists for this name, OpenSubKey returns null and the GetValue
					// calls throw.
					RegistryKey keyCurrentPrinter = key.OpenSubKey(PrinterSettings.Name);
					PrinterSettings.Color = (string)keyCurrentPrinter.GetValue(REGISTRY_CurrentPrinter_VALUE_Color, "Monochrome");
					PrinterSettings.HighQuality = (string)keyCurrentPrinter.GetValue(REGISTRY_CurrentPrinter_VALUE_HighQuality, "");
					PrinterSettings.DraftQuality = (string)keyCurrentPrinter.GetValue(REGISTRY_CurrentPrinter_VALUE_DraftQuality, "");
				}
				else
				{
					PrinterSettings.HighQuality = "";
					PrinterSettings.DraftQuality = "";
					PrinterSettings.Color = "Monochrom";
				}
				// Only a Color of "color", in any letter case, counts. For example, "Color" gives
				// true, while "Monochrome" and the "Monochrom" fallback give false.
				PrinterSettings.isColor = PrinterSettings.Color.ToLower() == "color";
			}
			return PrinterSettings;
		}

		/// <summary>
		/// Path of the printer list below HKEY_LOCAL_MACHINE; each printer is a subkey of it.
		/// </summary>
		const string REGISTRY_PRINTERS_KEY = "\\Printers\\";
		const string REGISTRY_PRINTERS_VALUE_ActualPrinterDeviceId = "ActualPrinterDeviceId";
		const string REGISTRY_CurrentPrinter_VALUE_Color = "Color";
		const string REGISTRY_CurrentPrinter_VALUE_DraftQuality = "Draft Quality";
		const string REGISTRY_CurrentPrinter_VALUE_HighQuality = "High Quality";
		const string REGISTRY_CurrentPrinter_VALUE_Driver = "Driver";

		/// <summary>
		/// Der Tische Kopf 
		/// </summary>
		const double TableHeaderHeight = 0.5;

		/// <summary>
		/// Die Linie unter dem Linksköpfchen
		/// </summary>
		const double TableHeaderLineHeight = 0.1;

		/// <summary>
		/// Höhe des unterten Teils der Tabelle 
		/// </summary>
		const double TableValueHeight = 0.4;

		/// <summary>
		/// Proportion des Seitenfußes
		/// </summary>
		const double FooterHeight = 0.8;

		/// <summary>
		/// Y-Position auf der Seite
		/// </summary>
		double y;

		/// <summary>
		/// Wieviele Aufdrucke enthält insgesammt der Monoliz Aufkleber
		/// </summary>
		int NrOfPages;

		/// <summary>
		/// Kommt wird bei jedem NewPage inkrementiert.
		/// </summary>
		int PageCount;

		/// <summary>
		/// Supplies the language, emulation type, PDF file name and date format for each job.
		/// </summary>
		protected Config _config;
		protected IBaseBoard _board;

		/// <summary>
		/// Textausgabe auf dem Drucker
		/// </summary>
		public PrintCE printce;

		/// <summary>
		/// Layout produced by AutoFormatTable. AddHeigth is extra space after each row; AddHeigth3
		/// is added after every third row.
		/// </summary>
		public class TableStruct
		{
			public TableCell[] Cols;
			public double FontSize;
			public double FontHeight;
			public double PageWidth;
			public double AddHeigth;
			public double AddHeigth3;
		}

		public class TableCell
		{
			/// <summary>
			/// x1 is the column's left edge and xs its width, both in centimetres.
			/// </summary>
			public double x1, xs;
			public TextHorAlign AlignH;
			public string Text;
			public string Header;

			public TableCell(string s, TextHorAlign Aling)
			{
				AlignH = Aling;
				Text = s;
				// Header is always null in a fresh object, so this constructor always leaves an
				// empty header.
				if (Header == null)
				{
					Header = string.Empty;
				}
			}

			/// <summary>
			/// Spans from c1's left edge to c2's right edge. Example: c1.x1 = 1, c2.x1 = 4 and
			/// c2.xs = 2 give x1 = 1 and xs = 5.
			/// </summary>
			public TableCell(string s, TextHorAlign Aling, TableCell c1, TableCell c2)
			{
				AlignH = Aling;
				Text = s;
				Header = s;
				x1 = c1.x1;
				xs = c2.x1 + c2.xs - c1.x1;
			}

			public override string ToString()
			{
				return String.Format("{0:F2},{1:F2},{2},{3}", x1, xs, Text, AlignH);
			}
		}

		public void PrintDiagnostics(string title, string txtInfo)
		{
			PrintDiagnostics(title, txtInfo, true);
		}

		/// <summary>
		/// Any exception while drawing is swallowed, and EndPrint still runs in finally. txtInfo
		/// must not be null.
		/// </summary>
		public void PrintDiagnostics(string title, string txtInfo, bool bShowDate)
		{
			try
			{
				NewPrint();
				BeginPage(false);
				SetFont("Courier New", 10, true);
				PrintLine("");
				PrintLine("");
				if (!string.IsNullOrEmpty(title))
				{
					PrintLine(title);
				}
				SetFont("Courier New", 8, true);
				if (bShowDate)
				{
					PrintLine(string.Format("Date:  {0}", DateTime.Now));
				}
				PrintLine("");
				// Line feeds are dropped and carriage returns split lines, so "a\r\nb" prints two
				// lines. Text separated by a bare "\n" is joined onto one line.
				string[] Lines = txtInfo.Replace("\n", string.Empty).Split('\r');
				foreach (string Line in Lines)
				{
					PrintLine(Line);
				}
				PrintFeed();
			}
			catch
			{
			}
			finally
			{
				EndPrint();
			}
		}

		public void PrintTestPage()
		{
			// If the port is invalid, nothing is printed and printce is not touched.
			if (IsAvailable)
			{
				try
				{
					NewPrint();
					BeginPage(false);
					PrintLine("");
					PrintLine("");
					SetFont("Arial", 16, true);
					// Underline lasts only for the title, because the next SetFont call that names
					// a font resets underline and italic.
					printce.FontUnderline = true;
					PrintLine("Test Page");
					PrintLine("");
					SetFont("Arial", 12, true);
					PrintLine("USB Printer");
					SetFont(8, false);
					PrintLine("  Name: " + PrinterName);
					PrintLine("  ColorSupport: " + (PrinterSettings.isColor ? "yes" : "no"));
					PrintLine("");
					PrintLine("");
					PrintLine(12, true, "Font Test");
					int[] Sizes = new int[] { 16, 14, 12, 10, 9, 8 };
					foreach (int Size in Sizes)
					{
						PrintLine(Size, true, string.Format("Arial {0} Bold", Size));
					}
					foreach (int Size in Sizes)
					{
						PrintLine(Size, false, string.Format("Arial {0}", Size));
					}
					// Italic is set directly because SetFont with only size and weight leaves
					// italic unchanged.
					printce.FontItalic = true;
					foreach (int Size in Sizes)
					{
						PrintLine(Size, false, string.Format("Arial {0} Italic", Size));
					}
					printce.FontItalic = false;
					// Only the font name matters here. Each following PrintLine changes just size
					// and weight, so Courier New stays in effect.
					SetFont("Courier New", 16, false);
					foreach (int Size in Sizes)
					{
						PrintLine(Size, true, string.Format("Courier New {0} Bold", Size));
					}
					foreach (int Size in Sizes)
					{
						PrintLine(Size, false, string.Format("Courier New {0}", Size));
					}
					LineFeed(2);
					PrintLine(12, true, SetupDevice);
					PrintFeed();
				}
				catch (Exception)
				{
				}
				finally
				{
					EndPrint();
				}
			}
		}


		/// <summary>
		/// True when the space left above the footer is smaller than h. Example: PageHeight 27, y
		/// 26 and h 0.5 leave 0.2 cm, so the result is true.
		/// </summary>
		public bool TestNewPage(double h)
		{
			return printce.PageHeight - FooterHeight - y < h;
		}

		/// <summary>
		/// Ende einer Seite
		/// </summary>
		public void EndPage()
		{
			PrintFeedNumeration();
		}

		/// <summary>
		/// Ende einer Seite
		/// </summary>
		public void NewPage()
		{
			// Draws the footer and counts the page. y then restarts at 0 with no header height
			// reserved, unlike BeginPage.
			PrintFeedNumeration();
			PrintFeed();
			y = 0;
			printce.StartPage();
		}


		/// <summary>
		/// With FormFeed false, no new page is started, which suits the first page that NewPrint
		/// already opened.
		/// </summary>
		public void BeginPage(bool FormFeed)
		{
			if (FormFeed)
			{
				printce.StartPage();
			}
			double FeedHeight = PrintFeed();
			double Header = PrintPeldetixHeader();
			// Content starts below the taller of the two top images. Example: a text logo 1.2 cm
			// high and a logo 1.5 cm high give y = 1.5.
			y = Math.Max(FeedHeight, Header);
		}
		/// <summary>
		/// Beginn einer neuen Seite, aber nur wenn der Text ansonsten unten beschnitten wird
		/// </summary>
		public bool NewPage(double d)
		{
			// Breaks the page only when d would not fit, and returns whether it did.
			if (TestNewPage(d))
			{
				PrintFeedNumeration();

				BeginPage(true);

				return true;
			}
			return false;
		}

		void addRow(double ychange)
		{
			// On a break, y becomes the header height and this row's own advance is not added.
			// Text already drawn at the old y stays on the previous page.
			if (TestNewPage(ychange)) {
				PrintFeedNumeration(); 
				BeginPage(true);
				return;
			}
			y += ychange;
		}
		public void LineFeed(double fontSize, double scale)
		{
			// The new font size stays in effect after the feed.
			printce.FontSize = fontSize;
			addRow(scale * printce.GetTextHeight(" "));
		}

		public void LineFeed(double scale)
		{
			addRow(scale * printce.GetTextHeight(" "));
		}

		/// <summary>
		/// Eine Textzeile Vorschub in der aktuellen Schrift.
		/// </summary>
		public void LineFeed()
		{
			LineFeed(1.0);
		}

		void addRow(string str)
		{
			addRow(printce.GetTextHeight(str));
		}


		/// <summary>
		/// Leerzeile hinzufügen
		/// </summary>
		protected void PrintLine()
		{
			// Advances by the height of a sample string, giving one blank line in the current
			// font.
			addRow("test");
		}

		/// <summary>
		/// Text in der aktuellen Schrift ausgeben.
		/// </summary>
		protected void PrintLine(string str)
		{
			// Empty text draws nothing, but it still advances by whatever GetTextHeight reports
			// for it.
			if (!string.IsNullOrEmpty(str))
			{
				printce.DrawText(str, 0, y);
			}
			addRow(str);
		}

		protected void Print_x(double x, string str)
		{
			// Does not move y, so several calls can fill one row before a PrintLine or LineFeed
			// moves down.
			printce.DrawText(str, x, y);
		}

		/// <summary>
		/// Text mit Font ausgeben.
		/// </summary>
		protected void PrintLine(double FontSize, bool FontBold, string str)
		{
			SetFont(FontSize, FontBold);
			if (!string.IsNullOrEmpty(str))
			{
				printce.DrawText(str, 0, y);
			}
			addRow(str);
		}

		public bool FontItalic
		{
			get
			{
				return this.printce.FontItalic;
			}
			set
			{
				this.printce.FontItalic = value;
			}
		}

		public bool FontUnderline
		{
			get
			{
				return this.printce.FontUnderline;
			}
			set
			{
				this.printce.FontUnderline = value;
			}
		}

		protected void SetFont(string FontName, double FontSize, bool FontBold)
		{
			printce.FontName = FontName;
			printce.FontSize = FontSize;
			printce.FontBold = FontBold;
			printce.FontItalic = false;
			printce.FontUnderline = false;
		}

		protected void SetFont(double FontSize, bool FontBold)
		{
			printce.FontSize = FontSize;
			printce.FontBold = FontBold;
		}

		/// <summary>
		/// In einer Zeile mehrere Textstücke durch freien bereich trennen.
		/// </summary>
		protected void PrintLine(params object[] Parameter)
		{
			// Each piece starts after the previous piece's character count plus one, multiplied by
			// the underscore width, rather than its measured width. Example: with an underscore
			// width of 0.2, "Name" then "x" start at 0 and 1.0. Null pieces take no space; empty
			// ones print a fill-in line of underscores.
			double X = 0;
			foreach (object O in Parameter)
			{
				if (O != null)
				{
					string s = O.ToString();
					if (string.IsNullOrEmpty(s))
					{
						s = "_________________________";
					}
					printce.DrawText(s, X, y);

					X += (s.Length + 1) * printce.GetTextWidth("_");
				}
			}
			addRow("T");
		}
		/// <summary>
		/// Exakte Schriftposition
		/// </summary>
		protected void PrintLineReg(string FontName, double FontSize, bool FontBold, string str)
		{
			// Each character is placed in a cell as wide as "W", giving an even pitch in any font.
			// Italic and underline are left as they were.
			printce.FontName = FontName;
			printce.FontSize = FontSize;
			printce.FontBold = FontBold;
			double X = 0;
			double W = printce.GetTextWidth("W");
			for (int i = 0; i < str.Length; i++)
			{
				printce.DrawText(str.Substring(i, 1), X, y);
				X += W;
			}
			addRow(str);
		}

		/// <summary>
		/// Sets the font, draws the whole string at the left edge, and advances by its height.
		/// </summary>
		protected void PrintLineReg2(string FontName, double FontSize, bool FontBold, string str)
		{
			printce.FontName = FontName;
			printce.FontSize = FontSize;
			printce.FontBold = FontBold;
			double W = printce.GetTextWidth(str);
			printce.DrawText(str, 0, y);

			addRow(str);
		}

		/// <summary>
		/// Eine Tabelle konfigurieren.
		/// </summary>
		public TableStruct AutoFormatTable(TableCell[] Cells)
		{
			// Default gap of 0.5 cm between columns.
			double colspace = 0.5;
			return AutoFormatTable(Cells, colspace);
		}

		/// <summary>
		/// Eine Tabelle konfigurieren.
		/// </summary>
		public TableStruct AutoFormatTable(TableCell[] Cells, double colspace)
		{
			// Starts at 10 pt and shrinks by 0.5 pt per pass until the columns plus their gaps fit
			// the printable width. Example: widths 6, 5 and 5 plus three gaps of 0.5 give 17.5,
			// which is accepted if PageWidth is at least that.
			TableStruct TabStr = new TableStruct();
			TabStr.FontSize = 10;
			TabStr.Cols = Cells;
			// Widths are measured in regular weight, the weight that data rows use.
			printce.FontBold = false;

			TabStr.PageWidth = PageRightMargin;

			double X = 0;

			do
			{
				printce.FontSize = TabStr.FontSize;
				X = 0;
				//Überschriften einbeziehen
				foreach (TableCell Celly in Cells)
				{
					Celly.x1 = X;
					// Widths come from each cell's Text only; Header is not measured.
					Celly.xs = printce.GetTextWidth(Celly.Text);
					X += Celly.xs;

					X += colspace;
				}
				if (X > TabStr.PageWidth)
				{
					TabStr.FontSize -= 0.5;
				}
			} while (X > TabStr.PageWidth);

			// Row height is measured at the final font size. AddHeigth is zero, and AddHeigth3
			// adds a quarter row.
			TabStr.FontHeight = printce.GetTextHeight("T");
			TabStr.AddHeigth = TabStr.FontHeight * 0.0;
			TabStr.AddHeigth3 = TabStr.FontHeight * 0.25;

			return TabStr;
		}

		public void PrintTable(TableStruct Table, List<string[]> Lines)
		{
			// The header row is drawn before the first line and again whenever a row would cross
			// into the footer area. Each line's strings map to columns by index.
			int Cols = Table.Cols.Length;
			double h = printce.GetTextHeight("T");
			for (int l = 0; l < Lines.Count; l++)
			{
				string[] L = Lines[l];
				//header year, cal, week
				if (l == 0 || y + h > printce.PageHeight - FooterHeight)
				{
					if (l != 0)
					{
						NewPage();
						// After a break this list overload starts rows 2 cm from the top; the
						// array overload keeps NewPage's 0.
						y = 2;
					}

					printce.FontSize = Table.FontSize;
					printce.FontBold = true;
					double x;
					foreach (TableCell T in Table.Cols)
					{
						x = T.x1;
						switch (T.AlignH)
						{
							case TextHorAlign.hCenter:
								x += T.xs * 0.5;
								break;
							case TextHorAlign.hRight:
								x += T.xs;
								break;
							default:
								break;
						}
						if (T.Header != null)
						{
							printce.DrawAlignedText(T.Header, x, y, T.AlignH, TextVertAlign.vTop);
						}
					}
					y += Table.FontHeight;
					y += Table.AddHeigth;

					// An empty first line prints only the header, with no rule under it. Empty
					// later lines still advance by one row.
					if (l == 0 && L.Length == 0)
					{
						return;
					}
					printce.LineWidth = 0.025;
					printce.DrawLine(0, y, Table.PageWidth, y);
					y += TableHeaderLineHeight;
				}
				//normal
				printce.FontSize = Table.FontSize;
				printce.FontBold = false;
				{
					// Center alignment anchors text at the column's middle and right alignment at
					// its right edge, matching the header placement.
					if (L.Length != 0)
					{
						for (int c = 0; c < Cols; c++)
						{
							TableCell T = Table.Cols[c];
							double x = T.x1;
							switch (T.AlignH)
							{
								case TextHorAlign.hCenter:
									x += T.xs * 0.5;
									break;
								case TextHorAlign.hRight:
									x += T.xs;
									break;
								default:
									break;
							}
							try
							{
								// A line with fewer strings than columns throws here. That is
								// caught, so the missing cells stay blank.
								string s = L[c];
								if (!string.IsNullOrEmpty(s))
								{
									printce.DrawAlignedText(s, x, y, T.AlignH, TextVertAlign.vTop);
								}
							}
							catch
							{
							}
						}
					}
					y += Table.FontHeight + Table.AddHeigth;
					// True for rows 2, 5, 8 and so on, so the extra gap follows every third row.
					if (l % 3 == 2)
					{
						y += Table.AddHeigth3;
					}
				}
			}
		}


		/// <summary>
		/// Same layout as the list overload, with rows taken from the first array dimension. An
		/// array with zero rows prints nothing, not even the header.
		/// </summary>
		public void PrintTable(TableStruct Table, string[,] Daten)
		{
			int Cols = Table.Cols.Length;
			double h = printce.GetTextHeight("T");
			for (int l = 0; l < Daten.GetLength(0); l++)
			{
				//header year, cal, week
				if (l == 0 || y + h > printce.PageHeight - FooterHeight)
				{
					// After this break, y stays at 0 from NewPage.
					if (l != 0)
					{
						NewPage();
					}

					printce.FontSize = Table.FontSize;
					printce.FontBold = true;
					double x;
					foreach (TableCell T in Table.Cols)
					{
						x = T.x1;
						switch (T.AlignH)
						{
							case TextHorAlign.hCenter:
								x += T.xs * 0.5;
								break;
							case TextHorAlign.hRight:
								x += T.xs;
								break;
							default:
								break;
						}
						if (T.Header != null)
						{
							printce.DrawAlignedText(T.Header, x, y, T.AlignH, TextVertAlign.vTop);
						}
					}
					y += Table.FontHeight;
					y += Table.AddHeigth;

					// Zero columns print only the header and stop.
					if (Daten.GetLength(1) == 0)
					{
						return;
					}
					printce.LineWidth = 0.025;
					printce.DrawLine(0, y, Table.PageWidth, y);
					y += TableHeaderLineHeight;
				}
				//normal
				printce.FontSize = Table.FontSize;
				printce.FontBold = false;
				{
					if (Daten.GetLength(1) != 0)
					{
						for (int c = 0; c < Cols; c++)
						{
							TableCell T = Table.Cols[c];
							double x = T.x1;
							switch (T.AlignH)
							{
								case TextHorAlign.hCenter:
									x += T.xs * 0.5;
									break;
								case TextHorAlign.hRight:
									x += T.xs;
									break;
								default:
									break;
							}
							try
							{
								// If the array has fewer columns than Table.Cols, the exception is
								// caught and the cell stays blank.
								string s = Daten[l, c];
								if (!string.IsNullOrEmpty(s))
								{
									printce.DrawAlignedText(s, x, y, T.AlignH, TextVertAlign.vTop);
								}
							}
							catch
							{
							}
						}
					}
					y += Table.FontHeight + Table.AddHeigth;
					if (l % 3 == 2)
					{
						y += Table.AddHeigth3;
					}
				}
			}
		}


		/// <summary>
		/// Bild einbetten, die höhe ergibt sich aus dem Ration der Bitmap
		/// </summary>
		/// <param name="x">Stelle nach rechts von der linkn druckbaren kante</param>
		/// <param name="width">Breite des Bildes</param>
		public void PrintPicture(Bitmap bmp, double x, double y, double width)
		{
			// Height keeps the bitmap's aspect ratio: a 200 × 100 bitmap at width 8 gets height 4.
			// The y parameter hides the cursor field, which is not advanced.
			double height = width / bmp.Width * bmp.Height;
			printce.DrawPicture(bmp, x, y, width, height, true);
		}

		/// <summary>
		/// Bild einbetten, die höhe ergibt sich aus dem Ration der Bitmap
		/// </summary>
		public void PrintPicture(Bitmap bmp)
		{
			// Places the image at x = 8 with width 9, at the cursor.
			PrintPicture(bmp, 8);
		}

		public void PrintPicture_x_width(Bitmap bmp, double x, double width)
		{
			double height = width / bmp.Width * bmp.Height;
			// Draws at the cursor without advancing it, so the caller must feed past the picture.
			double y = this.y;
			printce.DrawPicture(bmp, x, y, width, height, true);
		}


		/// <summary>
		/// Bild einbetten, die höhe ergibt sich aus dem Ration der Bitmap
		/// </summary>
		/// <param name="x">Stelle nach rechts von der linkn druckbaren kante</param>
		public void PrintPicture(Bitmap bmp, double x)
		{
			PrintPicture_x_width(bmp, x, 9);
		}

		/// <summary>
		/// Bild einbetten
		/// </summary>
		public void PrintPicture(Bitmap bitmap, double skal, double dpi)
		{
			// Converts pixels to centimetres: pixels × skal × 2.54 / dpi. Example: 300 px at 300
			// dpi with skal 1 gives 2.54 cm. The image is drawn 1 cm from the left, at the cursor.
			double Width = bitmap.Width * skal * 2.54 / dpi;
			double Height = bitmap.Height * skal * 2.54 / dpi;
			double y = this.y;
			printce.DrawPicture(bitmap, 1, y, Width, Height, true);
		}


		string getPeldetixLogoPath()
		{
			// Both logo files are taken from the Resources folder under the firmware path, in a
			// color or monochrome variant depending on isColor.
			if (PrinterSettings.isColor)
			{
				return Path.Combine(_board.PathFirmware, "Resources\\PeldetixLogoCo.jpg");
			}
			else
			{
				return Path.Combine(_board.PathFirmware, "Resources\\PeldetixLogoMo.jpg");
			}
		}
		string getPeldetixLogoTextPath()
		{
			if (!PrinterSettings.isColor)
			{
				return Path.Combine(_board.PathFirmware, "Resources\\PeldetixLogoTextMo.jpg");
			}
			else
			{
				return Path.Combine(_board.PathFirmware, "Resources\\PeldetixLogoTextCo.jpg");
			}
		}


		/// <summary>
		/// Feed mit Peldetix schriftzug
		/// </summary>
		protected double PrintFeed()
		{
			// Draws the text logo at the top left, passing 0 for width and height. It returns the
			// height from GetPictureSize, which BeginPage uses as header space.
			string strPicFile = getPeldetixLogoTextPath();
			double x, y;
			printce.GetPictureSize(strPicFile, out x, out y);
			printce.DrawPicture(strPicFile, 0, 0, 0, 0, true);
			return y;
		}

		/// <summary>
		/// Feed mit Peldetix schriftzug
		/// </summary>
		protected double PrintPeldetixHeader()
		{
			string strPicFile = getPeldetixLogoPath();
			//load Picture to get hight
			double x, y;
			printce.GetPictureSize(strPicFile, out x, out y);
			// Right-aligned: the logo's left edge sits its measured width before PageRightMargin.
			printce.DrawPicture(strPicFile, PageRightMargin - x, 0, 0, 0, true);
			return y;
		}

		/// <summary>
		/// Druckopbject initialisieren
		/// </summary>
		bool Init()
		{
			// printce is cleared first, so after a failure it stays null. NewPrint's next use of
			// printce then throws.
			printce = null;
			y = 0;
			try
			{				
				printce = new PrintCE();
				printce.Init("");
			}
			catch (Exception e)
			{
				// The error is shown to the user, and the method returns false instead of
				// throwing.
				MessageBox2.Show(e.Message, LibCERes.Status_Error, MessageBoxButtons.OK);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Der Druck ist zuende
		/// </summary>
		protected void EndPrint()
		{
			try
			{
				// After this, printce is null until the next NewPrint. Any failure is swallowed.
				printce.EndDoc();
				printce.UnInit();
				printce = null;
				GC.Collect();
			}
			catch
			{
			}
		}

		/// <summary>
		/// Seitenfuss
		/// </summary>
		protected void PrintFeedNumeration()
		{
			// Resets the font to Arial 9 regular, and that font stays in effect. The centre text
			// is a format string with {0} as the page number and {1} as the total, so "Page {0} of
			// {1}" gives "Page 2 of 3". The right text takes the print date as {0}.
			printce.FontName = "Arial";
			printce.FontSize = 9;
			printce.FontBold = false;
			if (!String.IsNullOrEmpty(FooterLineCenter))
			{
				printce.DrawAlignedText(string.Format(FooterLineCenter, PageCount, NrOfPages), PageCenter, printce.PageHeight, TextHorAlign.hCenter, TextVertAlign.vBottom);
			}

			if (!String.IsNullOrEmpty(FooterLineRight))
			{
				//Time
				printce.DrawAlignedText(string.Format(FooterLineRight, _config.UserDateTimeFormat.ToStringDateTime(PrintDate)), PageRightMargin, printce.PageHeight, TextHorAlign.hRight, TextVertAlign.vBottom);
			}

			if (!String.IsNullOrEmpty(FooterLineLeft))
			{
				printce.DrawAlignedText(FooterLineLeft, PageLeftMargin, printce.PageHeight, TextHorAlign.hLeft, TextVertAlign.vBottom);
			}
			// Counted after drawing, so starting from 1 the first footer shows page 1.
			PageCount++;

		}
		/// <summary>
		/// Druck vorbereiten
		/// </summary>
		protected PrintCE NewPrint()
		{
			// Captured once per job, so every footer shows the same time.
			PrintDate = DateTime.Now;
			Init();
			y = 0;
			NrOfPages = 1;
			PageCount = 1;
			// Every later position and margin is in centimetres.
			printce.MeasureUnit = MeasureUnit.kCentimeters;
			try
			{
				printce.OUTPUTFile = PortName;
				switch (_config.Language)
				{
					case "fr":
						printce.Language = (int)PrintCELanguages.LangFrench;
						break;
					default:
						printce.Language = (int)PrintCELanguages.LangEnglish;
						break;
				}
				
				// The printer type comes from the configured emulation and is later used to pick
				// the paper tray.
				prn_info.port = 9;
				prn_info.printer = _config.Printer_USB_Emulation.Value;				

				// der Modus "draft-mode" wird nicht verwendet
				prn_info.draft_mode = false;

				// Color mode follows the static printer settings: 0 for monochrome and 1 for
				// color. PDF output overrides this below.
				if(PrinterSettings.isColor == false)
				{
					prn_info.color_mode = 0; // Monochrome
				}
				else
				{
					prn_info.color_mode = 1; // Farbe
				}

				// wenn der Drucker als PDFPrinter eingestellt ist, dann möchten wir das PDF-File
				// woanders stehen haben als der Defaultwert vorschlägt
				if (_config.Printer_USB_Emulation.Value == (byte)Printer_Interface_Type.PDF)
				{
                    // Exceptions anywhere in this block are swallowed, so setup continues with
                    // whatever fields were set.
                    printce.PDFFile = _config.Printer_PDF_OutFileName.Value;
                    prn_info.printer = (byte)Printer_Interface_Type.PDF;
                    prn_info.color_mode = 2; //monochrome,att disabled for now
				}
			}
			catch
			{
			}

			// Every case selects the upper tray.
			switch (prn_info.printer)
			{
				case (byte)PrinterType.HP_LaserJet_6L:
					prn_info.paper = (byte)PrinterPaperTray.Upper;
					break;

				case (byte)Printer_Interface_Type.PDF:
					prn_info.paper = (byte)PrinterPaperTray.Upper;
					break;

				default:
					prn_info.paper = (byte)PrinterPaperTray.Upper;
					break;
			}
			prn_info.portrait = true;

			// Applies the setup without a dialog, then reads back the setup actually in effect.
			printce.SilentPrintSetup(IntPtr.Zero, prn_info);
			printce.GetCurrentSetup(out prn_info);

			printce.LeftMargin = 1; //cm
			printce.RightMargin = 1; //cm
			printce.TopMargin = 0.7; //cm
			printce.BottomMargin = 2.4; //cm

			// The document and first page are open when this returns, so the first BeginPage
			// should pass false.
			printce.StartDoc();
			printce.StartPage();
			return printce;
		}

		public string PrinterCMDLanguagesString
		{
			get
			{
				try
				{
					// Returns the text after the first ';'-separated piece that starts with
					// "CMD:". For example, "CMD:PCL,PJL;X" gives "PCL,PJL". A non-empty piece
					// shorter than four characters makes Substring throw, and the result is then
					// empty.
					string[] MetaData = PrinterInfo.Split(';');

					foreach (string s in MetaData)
					{
						if (s != "")
						{
							if (s.Substring(0, 4) == "CMD:")
							{
								return s.Substring(4, s.Length - 4);
							}
						}
					}
					return "";
				}
				catch
				{
					return string.Empty;
				}
			}
		}

		/// <summary>
		/// Values are passed as PrintCE's Language. NewPrint uses only LangFrench for "fr" and
		/// LangEnglish for every other language.
		/// </summary>
		private enum PrintCELanguages : int
		{
			LangEnglish = 0,
			LangRussian = 1,
			LangFrench = 2,
			LangPortuguese = 3,
			LangItalian = 4,
			LangDutch = 5,
		}

		/// <summary>
		/// Registry values for one printer. isColor is derived from Color in GetPrinterSettings.
		/// </summary>
		public struct Printer
		{
			public string Color;
			public string DraftQuality;
			public string HighQuality;
			public string Name;
			public bool isColor;
		}
	}
}
