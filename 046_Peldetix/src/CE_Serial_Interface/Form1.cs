/*
 * Bridges two serial ports in both directions, with menu items that choose the COM numbers, baud
 * rates and parity of the route. Two background threads each read one port a byte at a time and
 * forward short bursts to the other port. Every forwarded byte also goes to a shared logger. The
 * logger builds text lines tagged with the source port and stores finished lines in one of two
 * string arrays. A UI timer drains these arrays into the list box, alternating between them
 * through the DB flag. Other menu items toggle digital outputs through the DigitalIO singleton,
 * and Exit ends the threads through KillThread before disposing the ports.
 */
using System;
using Peldetix.Firmware.WR50.Drivers;

namespace CE_Serial_Interface
{
	/// <summary>
	/// Summary description for Form1.
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
        /// <summary>
        /// Reader thread that forwards bytes arriving on P1 to P2; T_Rd2 does the reverse.
        /// </summary>
        private System.Threading.Thread T_Rd1;
        private System.Threading.Thread T_Rd2;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.MenuItem menuItem9;
        /// <summary>
        /// Bytes forwarded in either direction since the gauge was last updated; both reader
        /// threads add to it and timer1_Tick samples and clears it.
        /// </summary>
        private int ByteCount;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.MenuItem menuItem11;
        private System.Windows.Forms.MenuItem menuV1_HW;
        private System.Windows.Forms.MenuItem menuV1_HP;
        private System.Windows.Forms.MenuItem menuV1_WP;
        private System.Windows.Forms.MenuItem menuV2_HW;
        private System.Windows.Forms.MenuItem menuV2_HP;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.MenuItem menuSTOP;
        private System.Windows.Forms.MenuItem menuItem3;
        private System.Windows.Forms.MenuItem menuItem4;
        private System.Windows.Forms.MenuItem menuItem5;
        private System.Windows.Forms.MenuItem menuItem6;
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.MenuItem menuItem8;
        private System.Windows.Forms.MenuItem menuItem7;
        private System.Windows.Forms.MenuItem menuItemBR;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.MenuItem menuV2_WP;
		/// <summary>
		/// Number of filled entries in SL1, as Id2 is for SL2; AddItem advances them and
		/// timer1_Tick resets them to zero after draining.
		/// </summary>
		private int Id1;
        private int Id2;
        /// <summary>
        /// Selects the array roles: while true, AddItem writes into SL1 and timer1_Tick drains SL2,
        /// and each tick flips it so the roles swap.
        /// </summary>
        private bool DB;
        /// <summary>
        /// Loop condition for both reader threads and UpdateListBox; the Exit handler sets it.
        /// </summary>
        private bool KillThread;

		/// <summary>
		/// One end of the bridge: ConfigPort sets its COM number, baud rate and parity, TRd1 reads
		/// from it and TRd2 writes to it; P2 plays the opposite roles.
		/// </summary>
		private SerialNETT.Port P1 = new SerialNETT.Port();

		private SerialNETT.Port P2 = new SerialNETT.Port();
        // Digital IO Instance
		private DigitalIO DIO = DigitalIO.GetInstance();

        // Line- Buffer:
        private System.Collections.ArrayList DB1 = new System.Collections.ArrayList(64);
        private System.Collections.ArrayList DB2 = new System.Collections.ArrayList(64);
        /// <summary>
        /// Log lines waiting for the list box; once an array holds 31 entries, further lines only
        /// overwrite its last slot with "Data Lost".
        /// </summary>
        private string[] SL1 = new string[32];
        private string[] SL2 = new string[32];

        public Form1()
        {
            InitializeComponent();
            // Enables timer1 so queued log lines start flowing into the list box.
            StartListBox();
        }

        ~Form1()
        {

        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Form1));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuV1_HW = new System.Windows.Forms.MenuItem();
            this.menuV1_HP = new System.Windows.Forms.MenuItem();
            this.menuV1_WP = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menuV2_HW = new System.Windows.Forms.MenuItem();
            this.menuV2_HP = new System.Windows.Forms.MenuItem();
            this.menuV2_WP = new System.Windows.Forms.MenuItem();
            this.menuItemBR = new System.Windows.Forms.MenuItem();
            this.menuSTOP = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.menuItem6 = new System.Windows.Forms.MenuItem();
            this.menuItem11 = new System.Windows.Forms.MenuItem();
            this.menuItem8 = new System.Windows.Forms.MenuItem();
            this.menuItem7 = new System.Windows.Forms.MenuItem();
            this.menuItem9 = new System.Windows.Forms.MenuItem();
            this.menuItem5 = new System.Windows.Forms.MenuItem();
            this.label1 = new System.Windows.Forms.Label();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.timer1 = new System.Windows.Forms.Timer();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuItem1);
            this.mainMenu1.MenuItems.Add(this.menuItem2);
            this.mainMenu1.MenuItems.Add(this.menuSTOP);
            this.mainMenu1.MenuItems.Add(this.menuItem3);
            this.mainMenu1.MenuItems.Add(this.menuItem11);
            this.mainMenu1.MenuItems.Add(this.menuItem5);
            // 
            // menuItem1
            // 
            this.menuItem1.MenuItems.Add(this.menuV1_HW);
            this.menuItem1.MenuItems.Add(this.menuV1_HP);
            this.menuItem1.MenuItems.Add(this.menuV1_WP);
            this.menuItem1.Text = "B 1.0";
            // 
            // menuV1_HW
            // 
            this.menuV1_HW.Text = "Host <> WR50";
            this.menuV1_HW.Click += new System.EventHandler(this.menuV1_HW_Click);
            // 
            // menuV1_HP
            // 
            this.menuV1_HP.Text = "Host <> Prt";
            this.menuV1_HP.Click += new System.EventHandler(this.menuV1_HP_Click);
            // 
            // menuV1_WP
            // 
            this.menuV1_WP.Enabled = false;
            this.menuV1_WP.Text = "WR50 <> Prt";
            this.menuV1_WP.Click += new System.EventHandler(this.menuV1_WP_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.MenuItems.Add(this.menuV2_HW);
            this.menuItem2.MenuItems.Add(this.menuV2_HP);
            this.menuItem2.MenuItems.Add(this.menuV2_WP);
            this.menuItem2.MenuItems.Add(this.menuItemBR);
            this.menuItem2.Text = "B 2.0";
            this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
            // 
            // menuV2_HW
            // 
            this.menuV2_HW.Text = "Host <> WR50";
            this.menuV2_HW.Click += new System.EventHandler(this.menuV2_HW_Click);
            // 
            // menuV2_HP
            // 
            this.menuV2_HP.Text = "Host <> Prt";
            this.menuV2_HP.Click += new System.EventHandler(this.menuV2_HP_Click);
            // 
            // menuV2_WP
            // 
            this.menuV2_WP.Enabled = false;
            this.menuV2_WP.Text = "WR50 <> Prt";
            this.menuV2_WP.Click += new System.EventHandler(this.menuV2_WP_Click);
            // 
            // menuItemBR
            // 
            this.menuItemBR.Text = "Host 38400 baud";
            this.menuItemBR.Click += new System.EventHandler(this.menuItemBR_Click);
            // 
            // menuSTOP
            // 
            this.menuSTOP.Text = "STOP";
            this.menuSTOP.Click += new System.EventHandler(this.menuSTOP_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.MenuItems.Add(this.menuItem4);
            this.menuItem3.MenuItems.Add(this.menuItem6);
            this.menuItem3.Text = "DIO";
            this.menuItem3.Click += new System.EventHandler(this.menuItem3_Click);
            // 
            // menuItem4
            // 
            this.menuItem4.Text = "Rel Interface";
            this.menuItem4.Click += new System.EventHandler(this.menuItem4_Click);
            // 
            // menuItem6
            // 
            this.menuItem6.Text = "Rel Warnlampe";
            this.menuItem6.Click += new System.EventHandler(this.menuItem6_Click);
            // 
            // menuItem11
            // 
            this.menuItem11.MenuItems.Add(this.menuItem8);
            this.menuItem11.MenuItems.Add(this.menuItem7);
            this.menuItem11.MenuItems.Add(this.menuItem9);
            this.menuItem11.Text = "Debug";
            // 
            // menuItem8
            // 
            this.menuItem8.Text = "Log";
            this.menuItem8.Click += new System.EventHandler(this.menuItem8_Click);
            // 
            // menuItem7
            // 
            this.menuItem7.Text = "Test Message";
            this.menuItem7.Click += new System.EventHandler(this.menuItem7_Click_1);
            // 
            // menuItem9
            // 
            this.menuItem9.Text = "Gauge";
            this.menuItem9.Click += new System.EventHandler(this.menuItem9_Click);
            // 
            // menuItem5
            // 
            this.menuItem5.Text = "Exit";
            this.menuItem5.Click += new System.EventHandler(this.menuItem5_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(0, 24);
            this.label1.Size = new System.Drawing.Size(248, 16);
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // listBox1
            // 
            this.listBox1.Location = new System.Drawing.Point(24, 48);
            this.listBox1.Size = new System.Drawing.Size(272, 158);
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(256, 32);
            this.progressBar1.Size = new System.Drawing.Size(56, 8);
            this.progressBar1.Value = 55;
            // 
            // Form1
            // 
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.ClientSize = new System.Drawing.Size(320, 289);
            this.ControlBox = false;
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.listBox1);
            this.Controls.Add(this.label1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Menu = this.mainMenu1;
            this.Text = "Form1";
            this.Load += new System.EventHandler(this.Form1_Load);

        }
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		static void Main() 
		{
			System.Windows.Forms.Application.Run(new Form1());
		}

		private void Form1_Load(object sender, System.EventArgs e)
		{
            // The threads start before any route is configured; their loops catch every exception
            // and sleep 10 ms, so they keep running until ports are enabled.
            StartRdThreads();
            // The check marks mirror the current relay output levels read from the digital I/O
            // board.
            menuItem4.Checked = DIO.GetPort(DigitalIOPort.Interface);
            menuItem6.Checked = DIO.GetPort(DigitalIOPort.Flash);
		}

        private void StartRdThreads()
        {
            T_Rd1 = new System.Threading.Thread(new System.Threading.ThreadStart(this.TRd1));
            // AboveNormal priority schedules the byte loops ahead of normal-priority work such as
            // the UI thread's list box updates.
            T_Rd1.Priority = System.Threading.ThreadPriority.AboveNormal;
            T_Rd2 = new System.Threading.Thread(new System.Threading.ThreadStart(this.TRd2));
            T_Rd2.Priority = System.Threading.ThreadPriority.AboveNormal;
            T_Rd1.Start();
            T_Rd2.Start();
        }


        private void TRd1()
        {
            byte cTemp;
            int bytesRead = 0;
            byte[] Buffer = new byte[8];
            int Byte0 = 0;

            // Each pass reads at most one byte. A burst goes to P2 when a read returns nothing
            // after at least one byte was buffered, or once five bytes are held, so only indices 0
            // to 4 of Buffer are used. Example: A, B, C followed by an empty read sends ABC, and
            // eight bytes in a row go out as 5 and then 3.
            while (KillThread == false)
            {
                try
                {
                    P1.Read_1Ch(out cTemp, out bytesRead);

                    if (bytesRead != 0)
                    {
                        Buffer[Byte0] = cTemp;
                        LoggingData((char)cTemp, 1);
                        Byte0++;
                    }

                    // The loop sleeps only when it is idle with nothing buffered, so an empty read
                    // with bytes pending goes straight to the flush below.
                    if ((bytesRead == 0) && (Byte0 == 0))
                    {
                        System.Threading.Thread.Sleep(2);
                    }

                    if (((Byte0 > 0) && (bytesRead == 0)) ||(Byte0 > 4))
                    {
                        // Debug.
                        System.Threading.Thread.Sleep(0);
                        P2.Write(Buffer, Byte0);
                        // Feeds the gauge in timer1_Tick, which reads and clears the count.
                        ByteCount += Byte0;
                        Byte0 = 0;
                        // Debug:
                        System.Threading.Thread.Sleep(0);
                    }
                }
                catch (System.NullReferenceException)
                {
                    // Any exception is swallowed and the loop retries after 10 ms, and bytes
                    // already in Buffer are kept for the next flush.
                    System.Threading.Thread.Sleep(10);
                }
                catch
                {
                    System.Threading.Thread.Sleep(10);
                }
            }
        }

        private void TRd2()
        {
            byte        cTemp;
            int         bytesRead = 0;
            byte[]      Buffer = new byte[16];
            int         Byte0 = 0;

            while (KillThread == false)
            {
                try
                {
                    // Mirror of TRd1 with the ports swapped: it reads P2, logs as port 2 and
                    // writes bursts to P1 under the same five-byte or empty-read flush rule.
                    P2.Read_1Ch(out cTemp, out bytesRead);

                    if (bytesRead != 0)
                    {
                        Buffer[Byte0] = cTemp;
                        LoggingData((char)cTemp, 2);
                        Byte0++;
                    }

                    if ((bytesRead == 0) && (Byte0 == 0))
                    {
                        System.Threading.Thread.Sleep(2);
                    }

                    if (((Byte0 > 0) && (bytesRead == 0)) || (Byte0 > 4))
                    {
                        // Debug.
                        System.Threading.Thread.Sleep(0);
                        P1.Write(Buffer, Byte0);
                        ByteCount += Byte0;
                        Byte0 = 0;
                        // Debug:
                        System.Threading.Thread.Sleep(0);
                    }
                }
                catch (System.NullReferenceException)
                {
                    System.Threading.Thread.Sleep(10);
                }
                catch
                {
                    System.Threading.Thread.Sleep(10);
                }
            }
        }

        /// <summary>
        /// Reconfigures both ports for one route and reports the result in label1. The sign of p1
        /// and p2 encodes parity: a negative value gives no parity, zero or positive gives even
        /// parity, and the absolute value is the COM number. A baud rate of 0 means 19200. Example:
        /// ConfigPort(1, -3, 19200, 38400, ...) opens COM1 at 19200 with even parity and COM3 at
        /// 38400 without parity. The method returns true only when both ports were enabled.
        /// </summary>
        bool ConfigPort(int p1, int p2, int Baudrate_1, int Baudrate_2, string Text)
        {
            string str = "";

            try
            {
                // Ports are closed and route check marks cleared first, so settings are never
                // changed on an open port and a failed attempt leaves no route checked.
                PortClose();
                UnCheckAllMenu();

                if (Baudrate_1 != 0)
                {
                    P1.BaudRate = Baudrate_1;
                }
                else
                {
                    P1.BaudRate     = 19200;
                }

                if (Baudrate_2 != 0)
                {
                    P2.BaudRate = Baudrate_2;
                }
                else
                {
                    P2.BaudRate = 19200;
                }

                P1.Handshake = SerialNET.Handshake.None;
                P2.Handshake = SerialNET.Handshake.None;

                if (p1 < 0)
                {
                    P1.Parity = SerialNET.Parity.No;
                }
                else
                {
                    P1.Parity = SerialNET.Parity.Even;
                }

                if (p2 < 0)
                {
                    P2.Parity = SerialNET.Parity.No;
                }
                else
                {
                    P2.Parity = SerialNET.Parity.Even;
                }

                P1.ComPort = Math.Abs(p1);
                P2.ComPort = Math.Abs(p2);

                P1.ByteSize = 8;
                P2.ByteSize = 8;

                try
                {
                    P1.Enabled = true;
                }
                catch (Exception e)
                {
                    // Records which port failed before rethrowing, so the outer catch shows this
                    // short message instead of the full exception text.
                    str = "Open Com " + Convert.ToString(P1.ComPort) + " Exception";
                    throw e;
                }

                try
                {
                    P2.Enabled = true;
                }
                catch (Exception e)
                {
                    str = "Open Com " + Convert.ToString(P2.ComPort) + " Exception";
                    throw e;
                }

                // The one-unit read timeout is applied after both ports are open; the reader loops
                // poll with it.
                P1.TimeoutRd = 1;
                P2.TimeoutRd = 1;

                label1.Text = Text;
                return true;
            }
            catch (Exception e)
            {
                // str is still empty only when the failure came from something other than enabling
                // a port, and then the full exception text is shown.
                if (str.Length == 0)
                {
                    str = e.ToString();
                }
            }
            label1.Text = str;
            return false;
        }



        /// <summary>
        /// Exceptions while disabling are ignored; if P1 throws, P2 is left unchanged.
        /// </summary>
        void PortClose()
        {
            try
            {
                P1.Enabled = false;
                P2.Enabled = false;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Clears the check mark on every item under both route submenus. menuItemBR sits in the
        /// second submenu, so its state is saved first and restored afterwards to keep the baud
        /// choice across route changes.
        /// </summary>
        void UnCheckAllMenu()
        {
            // BR Checked Status ablegen
            bool stat = menuItemBR.Checked;

            foreach (System.Windows.Forms.MenuItem Item in menuItem1.MenuItems)
            {
                Item.Checked = false;
            }
            foreach (System.Windows.Forms.MenuItem Item in menuItem2.MenuItems)
            {
                Item.Checked = false;
            }
            menuItemBR.Checked = stat;
        }

        private void menuV1_HW_Click(object sender, System.EventArgs e)
        {
            // With the 38400 option checked, the host port on COM3 runs at 38400 without parity
            // through its negative number; otherwise both ports run at 19200 with even parity.
            if (menuItemBR.Checked == true) // Host 38400 Baud
            {
                if (ConfigPort(1, -3, 19200, 38400, "Host(Com3) <> WR50(Com1)") == true)
                {
                    ((System.Windows.Forms.MenuItem)sender).Checked = true;
                }
            }
            else // Normal Host 19200 Baud
            {
                if (ConfigPort(1, 3, 19200, 19200, "Host(Com3) <> WR50(Com1)") == true)
                {
                    ((System.Windows.Forms.MenuItem)sender).Checked = true;
                }
            }
        }

        /// <summary>
        /// The printer port COM2 is opened without parity either way; only the host side on COM3
        /// switches between 38400 with no parity and 19200 with even parity.
        /// </summary>
        private void menuV1_HP_Click(object sender, System.EventArgs e)
        {
            if (menuItemBR.Checked == true) // Host 38400 Baud
            {
                if (ConfigPort(-2, -3, 19200, 38400, "Host(Com3) <> Prt(Com2)") == true)
                {
                    ((System.Windows.Forms.MenuItem)sender).Checked = true;
                }
            }
            else // Normal Host 19200 Baud
            {
                if (ConfigPort(-2, 3, 19200, 19200, "Host(Com3) <> Prt(Com2)") == true)
                {
                    ((System.Windows.Forms.MenuItem)sender).Checked = true;
                }
            }
        }

        /// <summary>
        /// Baud rates of 0 fall back to 19200 in ConfigPort; COM1 gets even parity and COM2 none.
        /// This item starts disabled in InitializeComponent.
        /// </summary>
        private void menuV1_WP_Click(object sender, System.EventArgs e)
        {
            if (ConfigPort(1, -2, 0, 0, "WR50(Com1) <> Prt(Com2)") == true)
            {
                ((System.Windows.Forms.MenuItem)sender).Checked = true;
            }
        }

        /// <summary>
        /// In the 2.0 layout the host is on COM2 and is carried by p1, so P1 is the host side,
        /// unlike the 1.0 items where the host is P2.
        /// </summary>
        private void menuV2_HW_Click(object sender, System.EventArgs e)
        {
            if (menuItemBR.Checked == true) // Host 38400 Baud
            {
                if (ConfigPort(-2, 1, 38400, 19200, "Host(Com2) <> WR50(Com1)") == true)
                {
                    ((System.Windows.Forms.MenuItem)sender).Checked = true;
                }
            }
            else // Normal Host 19200 Baud
            {
                if (ConfigPort(2, 1, 19200, 19200, "Host(Com2) <> WR50(Com1)") == true)
                {
                    ((System.Windows.Forms.MenuItem)sender).Checked = true;
                }
            }
        }

        /// <summary>
        /// The printer on COM3 is opened without parity either way; the host side on COM2 switches
        /// as in menuV2_HW_Click.
        /// </summary>
        private void menuV2_HP_Click(object sender, System.EventArgs e)
        {
            if (menuItemBR.Checked == true) // Host 38400 Baud
            {
                if (ConfigPort(-2, -3, 38400, 19200, "Host(Com2) <> Prt(Com3)") == true)
                {
                    ((System.Windows.Forms.MenuItem)sender).Checked = true;
                }
            }
            else // Normal Host 19200 Baud
            {
                if (ConfigPort(2, -3, 19200, 19200, "Host(Com2) <> Prt(Com3)") == true)
                {
                    ((System.Windows.Forms.MenuItem)sender).Checked = true;
                }
            }
        }

        private void menuV2_WP_Click(object sender, System.EventArgs e)
        {
            if (ConfigPort(1, -3, 0, 0, "WR50(Com1) <> Prt(Com3)") == true)
            {
                ((System.Windows.Forms.MenuItem)sender).Checked = true;
            }
        }

        /// <summary>
        /// Clears the route check marks and closes both ports; the reader threads keep looping
        /// until a new route is configured.
        /// </summary>
        private void menuSTOP_Click(object sender, System.EventArgs e)
        {
            UnCheckAllMenu();
            // STOP
            try
            {
                PortClose();
            }
            catch
            {
            }
            label1.Text = "stopped";
        }




        /////////////////////////////////////////////////////////////////////////////
        //////// DebugMenu
        /////////////////////////////////////////////////////////////////////////////
        private void menuItem4_Click(object sender, System.EventArgs e)
        {
            ((System.Windows.Forms.MenuItem)sender).Checked = !((System.Windows.Forms.MenuItem)sender).Checked;
            // The new check state becomes the output level of the Interface pin.
            DIO.SetInterface(((System.Windows.Forms.MenuItem)sender).Checked);
        }
        private void menuItem6_Click(object sender, System.EventArgs e)
        {
            ((System.Windows.Forms.MenuItem)sender).Checked = !((System.Windows.Forms.MenuItem)sender).Checked;
            // The same toggling is applied to the Flash output pin.
            DIO.SetFlash(((System.Windows.Forms.MenuItem)sender).Checked);
        }

        private void menuItem7_Click(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Checked in NewLine, so switching the Log item takes effect at the next line boundary.
        /// </summary>
        bool Logging
        {
            get
            {
                return menuItem8.Checked;
            }
        }

        private void menuItem8_Click(object sender, System.EventArgs e)
        {
            ((System.Windows.Forms.MenuItem)sender).Checked = !((System.Windows.Forms.MenuItem)sender).Checked;
        }

        private void menuItem2_Click(object sender, System.EventArgs e)
        {
        }

        private void menuItem9_Click(object sender, System.EventArgs e)
        {
            ((System.Windows.Forms.MenuItem)sender).Checked = !((System.Windows.Forms.MenuItem)sender).Checked;
        }

        private void menuItemBR_Click(object sender, System.EventArgs e)
        {
            ((System.Windows.Forms.MenuItem)sender).Checked = !((System.Windows.Forms.MenuItem)sender).Checked;
        }

        // Logging.
        static int LastPort = -1;
        /// <summary>
        /// Shared line buffer for both reader threads and the lock object in LoggingData. LastPort
        /// starts at -1, so the first byte from either port opens a new line.
        /// </summary>
        static System.Text.StringBuilder Buf = new System.Text.StringBuilder(64);
        
        /// <summary>
        /// Passes the current line, cut to 39 characters, to AddItem when logging is on, and
        /// empties the buffer either way, so lines are dropped rather than queued while logging is
        /// off.
        /// </summary>
        void NewLine()
        {
            if (Buf.Length > 0)
            {
                if (Logging)
                {
                    try
                    {
                        string s = Buf.ToString(0, Math.Min(Buf.Length, 39));
                        AddItem(s);
                    }
                    catch (Exception)
                    {
                    }
                }
                Buf.Length = 0;
            }
        }

        /// <summary>
        /// Builds log lines of the form "1:text" or "2:text" under a lock, because both reader
        /// threads call it. A change of source port closes the previous line. Characters from 16 up
        /// to 159 are appended while the buffer is shorter than 31; at exactly 31, "..." is added
        /// once and later characters are dropped. Any other character is written as % plus two hex
        /// digits and closes the line. Example: bytes O, K, 13 from port 2 give "2:OK%0D".
        /// </summary>
        void LoggingData(char x, int Port)
        {
            lock (Buf)
            {
            if (Port != LastPort)
            {
                LastPort = Port;
                NewLine();
            }
            if (Buf.Length == 0)
            {
                Buf.Append(LastPort.ToString());
                Buf.Append(":");
            }
            if ((x >= 16)&&(x <160))
            {
                if (Buf.Length < 31)
                {
                    if (0 != (x & 0xff))
                    {
                        Buf.Append(x);
                    }
                    else
                    {
                        // NoAction
                    }
                }
                else
                {
                    if (Buf.Length == 31)
                    {
                        Buf.Append("...");
                    }
                    else
                    {
                        // NoAction
                    }
                }
            }
            else
            {
                Buf.Append("%");
                Buf.Append(System.Convert.ToByte(x).ToString("X2"));
                NewLine();
            }
            }
        }

        /// <summary>
        /// Stores a finished line in the array that timer1_Tick is not draining on its current
        /// tick, chosen by DB.
        /// </summary>
        void AddItem(string str)
        {
            if (DB)
            {
                if (Id1 < SL1.Length - 1)
                {
                    SL1[Id1] = str; Id1++;
                }
                else
                {
                    SL1[SL1.Length - 1] = "Data Lost";
                }
            }
            else
            {
                if (Id2 < SL2.Length - 1)
                {
                    SL2[Id2] = str; Id2++;
                }
                else
                {
                    SL2[SL1.Length - 1] = "Data Lost";
                }
            }
        }

        private void menuItem7_Click_1(object sender, System.EventArgs e)
        {
            // Sends a fixed identification line ending in CR LF to both ports, each prefixed with
            // its own COM number, and shows the text in label1; write errors are ignored.
            string str = "Com Bypass Version 2.0";

            try
            {
                P1.Write("Com" + Convert.ToString(P1.ComPort) + ": " + str + "\r\n");
                P2.Write("Com" + Convert.ToString(P2.ComPort) + ": " + str + "\r\n");
            }
            catch
            {
            }
            label1.Text = str + "";
        }

        private void ClosingForm(object sender, System.EventArgs e)
        {
            P1.Dispose();
            P2.Dispose();
        }

        private void menuItem5_Click(object sender, System.EventArgs e)
        {
            // KillThread is set right after the exit request, and the 200 ms pause gives the
            // reader loops time to see it before both ports are disposed.
            System.Windows.Forms.Application.Exit();
            KillThread = true;
            System.Threading.Thread.Sleep(200);
            P1.Dispose();
            P2.Dispose();
        }

        private void menuItem3_Click(object sender, System.EventArgs e) // DIO
        {
        }

        void StartListBox()
        {
            timer1.Enabled = true;
        }

        /// <summary>
        /// Drains DB1 or DB2 in turn into the list box, holding it at 100 items, and loops until
        /// KillThread is set; timer1_Tick does the same job for SL1 and SL2 in bounded steps.
        /// </summary>
        void UpdateListBox()
        {
            while (KillThread == false)
            {
                System.Threading.Thread.Sleep(100);

                if (DB)
                {
                    for (int i = 0; i < DB2.Count; i++)
                    {
                        listBox1.Items.Add(DB2[i]);
                        if (listBox1.Items.Count > 100)
                        {
                            listBox1.Items.RemoveAt(0);
                        }
                    }
                    DB2.Clear();
                }
                else
                {
                    for (int i = 0; i < DB1.Count; i++)
                    {
                        listBox1.Items.Add(DB1[i]);
                        if (listBox1.Items.Count > 100)
                        {
                            listBox1.Items.RemoveAt(0);
                        }
                    }
                    DB1.Clear();
                }
                DB = !DB;
                listBox1.TopIndex = Math.Max(listBox1.Items.Count - 8, 0);
            }
        }

        /// <summary>
        /// Runs on the UI thread and drains one of the two line arrays per tick, then flips DB so
        /// AddItem switches to the array just emptied. Each tick allows about 60 ms of list box
        /// work. Past that it adds "Data Lost" and drops the remaining entries, because the count
        /// is reset to zero regardless.
        /// </summary>
        private void timer1_Tick(object sender, System.EventArgs e)
        {
            int T0 = Environment.TickCount;

            System.Threading.Thread.Sleep(0);

            if (DB)
            {
                for (int i = 0; i < Id2; i++)
                {
                    listBox1.Items.Add(SL2[i]);
                    // EndFilter
                    if (listBox1.Items.Count > 100)
                    {
                        // Keeps the list at 100 items by removing the oldest entry.
                        listBox1.Items.RemoveAt(0);
                    }
                    if ( Environment.TickCount - T0 > 60 )
                    {
                        listBox1.Items.Add( "Data Lost");
                        break;
                    }
                }
                if (Id2 != 0)
                {
                    // Scrolls so the last eight lines are visible; with 5 items TopIndex stays at
                    // 0.
                    listBox1.TopIndex = Math.Max(listBox1.Items.Count - 8, 0);
                }
                Id2 = 0;
            }
            else
            {
                // Smooths the gauge by keeping three quarters of the old value and adding a
                // quarter of the bytes counted, capped at 100. Example: an old value of 55 and 200
                // bytes give (165 + 100) / 4 = 66. This runs only on every second tick.
                progressBar1.Value = (3 * progressBar1.Value + Math.Min(ByteCount, 100)) / 4;
                progressBar1.Visible = menuItem9.Checked;
                ByteCount = 0;

                for (int i = 0; i < Id1; i++)
                {
                    listBox1.Items.Add(SL1[i]);
                    // EndFilter
                    if (listBox1.Items.Count > 100)
                    {
                        listBox1.Items.RemoveAt(0);
                    }
                    if ( Environment.TickCount - T0 > 60 )
                    {
                        listBox1.Items.Add( "Data Lost");
                        break;
                    }
                }
                if (Id1 != 0)
                {
                    listBox1.TopIndex = Math.Max(listBox1.Items.Count - 8, 0);
                }
                Id1 = 0;
            }

            DB = !DB;
            System.Threading.Thread.Sleep(20);
        }
	}
}
