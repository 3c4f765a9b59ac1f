/*
 * Turns the unit into a transparent serial relay between the host port and the device port, for
 * debugging traffic between the two. ShowDialog stops the normal readers on both ports,
 * reconfigures the ports and starts two polling threads, one for each direction. The threads copy
 * whatever bytes arrive and add their counts to shared counters. A 200 ms timer turns those
 * counters into arrow indicators. The Stop button aborts the relay and hands both ports back to
 * their normal owners.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO.Ports;
using System.Threading;

using Peldetix.Library.CE.Forms;
using Peldetix.Library.TR;
using Peldetix.Library.SerialDriver;
using Peldetix.Library.CE.SerialPort;
using Peldetix.Library.CE.Drivers;

namespace Peldetix.Firmware.TR.Settings
{
	public class DebugComBypass : ExtendedForm
	{
		private System.ComponentModel.IContainer components;
        private Button btnStop;
        private Label lblInfo;
        private System.Windows.Forms.Timer timer1;
        private Label label2;
        private Label label3;
        private Label lblHD;
        private Label lblDH;

        /// <summary>
        /// Both relay threads are created in the constructor and started in ShowDialog; a Thread
        /// can be started only once, so each form instance supports a single bypass session.
        /// </summary>
        DeviceControlDev device;
        Thread thd_bypassH2D, thd_bypassD2H;

        
        SerialPortMessageProvider HostProv;
        /// <summary>
        /// These fields are static because the two thread loops are static methods and can reach
        /// only static state.
        /// </summary>
        static System.IO.Ports.SerialPort PortHost;
        static ISerialPort2 PortDev;

        /// <summary>
        /// Byte counts moved since the last timer tick; the threads add to them and timer1_Tick
        /// reads and clears them.
        /// </summary>
        static int HostAct, DevAct;

		#region Dispose
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Erforderliche Methode zur Unterstützung des Designers - diese Methode nicht mit
		/// dem Quelltext-Editor ändern.
		/// </summary>
		private void InitializeComponent()
		{
            this.btnStop = new System.Windows.Forms.Button();
            this.lblInfo = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lblHD = new System.Windows.Forms.Label();
            this.lblDH = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnStop
            // 
            this.btnStop.Location = new System.Drawing.Point(230, 178);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(74, 25);
            this.btnStop.TabIndex = 0;
            this.btnStop.Text = "Stop";
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // lblInfo
            // 
            this.lblInfo.Location = new System.Drawing.Point(132, 185);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(92, 18);
            this.lblInfo.Text = "19200,8,E,1";
            // 
            // timer1
            // 
            this.timer1.Interval = 200;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(3, 185);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(37, 18);
            this.label2.Text = "Host";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(71, 185);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(37, 18);
            this.label3.Text = "Dev";
            // 
            // lblHD
            // 
            this.lblHD.Location = new System.Drawing.Point(37, 193);
            this.lblHD.Name = "lblHD";
            this.lblHD.Size = new System.Drawing.Size(28, 18);
            this.lblHD.Text = "->";
            // 
            // lblDH
            // 
            this.lblDH.Location = new System.Drawing.Point(37, 178);
            this.lblDH.Name = "lblDH";
            this.lblDH.Size = new System.Drawing.Size(28, 18);
            this.lblDH.Text = "<-";
            // 
            // DebugComBypass
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(318, 215);
            this.ControlBox = false;
            this.Controls.Add(this.lblDH);
            this.Controls.Add(this.lblHD);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.btnStop);
            this.FullScreen = true;
            this.Name = "DebugComBypass";
            this.Text = "DebugComBypass";
            this.ResumeLayout(false);

        }
		#endregion

        public DebugComBypass()
        {
            InitializeComponent();
            thd_bypassH2D = new Thread(new ThreadStart(BypassH2D));
            thd_bypassH2D.Name = "BypassH2D";
            thd_bypassH2D.Priority = ThreadPriority.AboveNormal;

            thd_bypassD2H = new Thread(new ThreadStart(ByPassD2H));
            thd_bypassD2H.Name = "BypassD2H";
            thd_bypassD2H.Priority = ThreadPriority.AboveNormal;

        }

        /// <summary>
        /// Returns Cancel without showing the form if the device is null or the host's provider is
        /// not a SerialPortMessageProvider.
        /// </summary>
        public DialogResult ShowDialog(DeviceControlDev device, Host host)
        {
            this.device = device;
            this.timer1.Enabled = true;

            HostProv = (host.PortHost._provider as SerialPortMessageProvider);
            if (device == null || HostProv == null)
            {
                this.Close();
                this.DialogResult = DialogResult.Cancel;
                return this.DialogResult;
            }
            PortHost = HostProv._port;
            PortDev = device._Drv.SerPort;

            // The regular receive threads are aborted so they do not compete with the relay
            // threads for incoming bytes.
            device._t.Abort();
            HostProv._thdRecMessage.Abort();

            // wait for closing of Device Port
            int cnt = 2000;
            // Polls every 10 ms for up to 2000 ms (200 polls) and leaves early as soon as the
            // device port reports closed.
            while (cnt > 0)
            {
                cnt -= 10;
                Thread.Sleep(10);
                if (!PortDev.IsOpen) break;
            }
            if (PortDev.IsOpen) MessageBox1.Show("Could not close DevCom Port");

            PortDev.Open();
            PortHost.ReadTimeout = 10;
            // The host switches to even parity, matching the "19200,8,E,1" shown in lblInfo;
            // btnStop_Click sets it back to None.
            PortHost.Parity = Parity.Even;
                 
            Thread.Sleep(100);
            PortDev.SerPort.ReadTimeout = 2;
            PortHost.ReadTimeout = 2;
            // A threshold of 1 and read timeouts of 2 ms keep single bytes moving through the
            // relay without waiting for a batch.
            PortHost.ReceivedBytesThreshold = 1;
            PortDev.SerPort.ReceivedBytesThreshold = 1;


            thd_bypassD2H.Start();
            thd_bypassH2D.Start();

            return this.ShowDialog();

        }



        /// <summary>
        /// Aborts the relay, then restarts the host receive thread, restores no parity, reopens the
        /// host port if needed and reinitialises the device before closing with Abort.
        /// </summary>
        private void btnStop_Click(object sender, System.EventArgs e)
        {
            timer1.Enabled = false;
            timer1 = null;
            lblHD.Text = lblDH.Text = "xx";
            thd_bypassD2H.Abort();
            thd_bypassH2D.Abort();
            Thread.Sleep(200);
            
            HostProv.StartRecMessageThread();
            HostProv._port.Parity = Parity.None;
            if (!HostProv._port.IsOpen) HostProv._port.Open();

            device.Initialize2();

            Thread.Sleep(200);
            DialogResult = DialogResult.Abort;

            Close();

        }

        /// <summary>
        /// Device-to-host loop: sleeps 1 ms while nothing is waiting, otherwise forwards everything
        /// available. It ends only through Thread.Abort, whose exception is swallowed here.
        /// </summary>
        private static void ByPassD2H()
        {
            try
            {
                while (true)
                {
                    if (PortDev.BytesToRead == 0)
                    {
                        Thread.Sleep(1);
                        continue;
                    }

                    string current = PortDev.ReadExisting();
                    PortHost.Write(current);

                    DevAct += current.Length;
                }
            }
            catch (ThreadAbortException)
            { }
        }

        private static void BypassH2D()
        {
            try
            {
                while (true)
                {
                    // Unlike the device side, this loop also idles while the host port is closed.
                    if (!PortHost.IsOpen || PortHost.BytesToRead == 0)
                    {
                        Thread.Sleep(1);
                        continue;
                    }

                    string current = PortHost.ReadExisting();
                    PortDev.Write(current);

                    HostAct += current.Length;
                }
            }
            catch (ThreadAbortException)
            { }
        }

        /// <summary>
        /// An arrow is shown only if bytes flowed during the last 200 ms. For example, 5 bytes from
        /// the host show "-&gt;", and the next tick with no traffic clears it.
        /// </summary>
        private void timer1_Tick(object sender, System.EventArgs e)
        {
            lblHD.Text = HostAct > 0 ? "->" : "";
            lblDH.Text = DevAct > 0 ? "<-" : "";
            HostAct = DevAct = 0;
        }

	}
}
