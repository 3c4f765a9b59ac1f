/*
 * Builds the service screen: the constructor lays out a read-only text box with Exit and OK
 * buttons and fills the text once from SysInfo. SysInfo collects its sections in a fixed order:
 * application path and version, file information, disk memory, kernel, base board, then the
 * versions of each device board. Exit closes the dialog with DialogResult.Abort and OK closes it
 * with DialogResult.OK, so the caller decides what each result means. If collecting fails, the
 * sections gathered so far stay in the text and the error message follows them.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

using Peldetix.Library.CE;
using Peldetix.Library.CE.BaseBoards;
using Peldetix.Library.CE.Forms;
using Peldetix.Firmware.BaseBoards;
using Peldetix.Firmware.WR50.DevControl;

namespace Peldetix.Firmware.WR50
{
    /// <summary>
    /// Service-Anzeige nach der Anmeldung: Systeminformation (Programm, Speicher, Kernel,
    /// Basiskarte, Kartenversionen); "Exit" beendet die Firmware (DialogResult.Abort).
    /// </summary>
    public class Debug : ExtendedForm
    {
        private readonly DeviceControl _dc;
        private TextBox txtInfo;
        private Button btnExit;
        private Button btnOK;

        public Debug(DeviceControl dc)
        {
            _dc = dc;
            this.txtInfo = new TextBox();
            this.btnExit = new Button();
            this.btnOK = new Button();
            // Layout is suspended while the controls are set up. ResumeLayout(false) at the end
            // releases it without forcing an immediate layout pass.
            this.SuspendLayout();
            this.txtInfo.Multiline = true;
            this.txtInfo.ReadOnly = true;
            this.txtInfo.ScrollBars = ScrollBars.Vertical;
            this.txtInfo.Font = new Font("Courier New", 8F, FontStyle.Regular);
            this.txtInfo.Location = new Point(0, 0);
            this.txtInfo.Size = new Size(320, 208);
            this.btnExit.Location = new Point(4, 212);
            this.btnExit.Size = new Size(90, 24);
            this.btnExit.Text = "Exit";
            // Exit has no click handler. Its DialogResult alone closes the modal form and returns
            // Abort to whoever called ShowDialog.
            this.btnExit.DialogResult = DialogResult.Abort;
            this.btnOK.Location = new Point(226, 212);
            this.btnOK.Size = new Size(90, 24);
            this.btnOK.Text = "OK";
            this.btnOK.DialogResult = DialogResult.OK;
            this.ClientSize = new Size(320, 240);
            this.Controls.Add(this.txtInfo);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.btnOK);
            this.FullScreen = true;
            this.Name = "Debug";
            this.Text = "Service";
            this.ResumeLayout(false);
            // The text is built once, here. Values that change while the screen is open are not
            // refreshed.
            this.txtInfo.Text = SysInfo;
        }

        /// <summary>
        /// Systeminformation als Text; ein Fehler beendet den Bericht mit seiner Meldung.
        /// </summary>
        public static string SysInfo
        {
            get
            {
                StringBuilder strOut = new StringBuilder();
                // One try block covers every section, so the first exception stops the report at
                // that point. Everything appended before it is kept.
                try
                {
                    // The path is the directory of the executing assembly, with the file name
                    // removed.
                    string strPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);
                    strOut.AppendFormat("Application Path:\r\n{0}\r\n", strPath);
                    strOut.AppendFormat("Version: {0}\r\n\r\n", Config.GetInstance.GetApplicationVersion);
                    Startup.GetAllFileInfo(strOut);
                    strOut.AppendLine();

                    IBoard board = ActualBoard.GetBoard;
                    // The memory figures are read for the board's disk path. They are printed in
                    // MB, with the free share as a percentage, for example "12MB/64MB (81% free)".
                    WinCE.MemInf mi = WinCE.GetMemoryInfo(board.PathDisk);
                    strOut.AppendLine("Memory Disk:");
                    strOut.AppendFormat("{0}MB/{1}MB ({2}% free)\r\n\r\n", mi.lpTotalNumberOfUsedMB, mi.lpTotalNumberOfMB, mi.lpTotalNumberOfFreePercent);

                    KernelInfo ki = board.GetKernelInfo;
                    strOut.Append("Kernel:\r\n");
                    strOut.AppendFormat(" Name:   {0}\r\n", ki.Name);
                    strOut.AppendFormat(" Vers:   {0}\r\n", ki.Version);
                    strOut.AppendFormat(" CPU:    {0},{1}\r\n\r\n", ki.CPUName, ki.Freq);

                    BaseBoardInfo bbi = board.GetBaseBoardInfo;
                    strOut.AppendLine("BaseBoard");
                    strOut.AppendLine(" Vers:   " + bbi.Vers.ToString(2));
                    strOut.AppendLine(" HW:     " + bbi.RAN);
                    strOut.AppendLine();

                    // The property is static, so it cannot use the instance field. It takes the
                    // DeviceControl singleton instead.
                    DeviceControl dc = DeviceControl.GetInstance();
                    strOut.AppendLine("Device " + Config.GetInstance.TypeName + "  SN " + DeviceControl.SerialNumber);
                    strOut.AppendLine(" PCU:    " + dc.GetPCUData().Version);
                    strOut.AppendLine(" LDU:    " + dc.GetLDUData().Version);
                    strOut.AppendLine(" IU:     " + dc.GetIUData().Version);
                    // There is one line per configured voltage channel, numbered from 1. Index 0
                    // prints as "UU1". With Num = 0 no UU lines appear.
                    for (byte i = 0; i < Config.GetInstance.UChannels.Num; i++)
                        strOut.AppendLine(" UU" + (i + 1) + ":    " + dc.GetUUData(i).Version);
                    strOut.AppendLine(" FCI:    " + dc.GetFCIData().Version);
                    // The simulation marker appears only while simulation is active in the
                    // configuration.
                    if (Config.GetInstance.SimulationActive)
                        strOut.AppendLine(" Simulation");
                }
                catch (Exception ex)
                {
                    // A blank line separates the partial report from the exception message.
                    strOut.AppendLine();
                    strOut.AppendLine(ex.Message);
                }
                return strOut.ToString();
            }
        }
    }
}
