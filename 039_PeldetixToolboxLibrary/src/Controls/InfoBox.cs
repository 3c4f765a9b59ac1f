/*
 * Builds a fixed-size dialog window in code: a severity icon, the message label, an OK button in
 * the bottom-right corner and, when extended, a read-only scrolling text box with the details. The
 * log type given to the constructor is kept, so the icon shown and the level addToLog writes at
 * always agree.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using log4net;
using Peldetix.Toolbox.Library.Common;

namespace Peldetix.Toolbox.Library.Controls
{
    /// <summary>
    /// Message window of the old Toolbox: title, message and, when extended, the details (for
    /// example a stack trace) in a text box below. addToLog writes the message to the log.
    /// </summary>
    public class InfoBox : Form
    {
        private readonly LogType _logType;

        /// <summary>
        /// The short form gives the compact box; the detail text is passed on but no text box is
        /// created to show it.
        /// </summary>
        public InfoBox(string title, string message, string detail, LogType logType)
            : this(title, message, detail, logType, false)
        {
        }

        public InfoBox(string title, string message, string detail, LogType logType, bool isExtended)
        {
            _logType = logType;

            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            // The height must be set before the button is made, because the button's position is
            // computed from ClientSize: 420x140 puts it at (328, 102), and 420x300 puts it at
            // (328, 262), below the detail box that spans y 92 to 252.
            ClientSize = new Size(420, isExtended ? 300 : 140);

            var icon = new PictureBox
            {
                Location = new Point(12, 12),
                Size = new Size(32, 32),
                Image = (logType == LogType.Error ? SystemIcons.Error : logType == LogType.Warning ? SystemIcons.Warning : SystemIcons.Information).ToBitmap()
            };
            var lblMessage = new Label
            {
                Location = new Point(56, 12),
                Size = new Size(352, 72),
                Text = message
            };
            var btnOk = new Button
            {
                Text = "OK",
                DialogResult = DialogResult.OK,
                Size = new Size(80, 26),
                Location = new Point(ClientSize.Width - 92, ClientSize.Height - 38)
            };
            Controls.Add(icon);
            Controls.Add(lblMessage);
            Controls.Add(btnOk);
            // Enter closes the box through the OK button with DialogResult.OK.
            AcceptButton = btnOk;

            if (isExtended)
            {
                Controls.Add(new TextBox
                {
                    Location = new Point(12, 92),
                    Size = new Size(396, 160),
                    Multiline = true,
                    ReadOnly = true,
                    ScrollBars = ScrollBars.Both,
                    Text = detail
                });
            }
        }

        /// <summary>
        /// Writes the message with the caller's type and method to the log, at the level of the box.
        /// </summary>
        public void addToLog(Type source, string method, string message, string detail)
        {
            ILog log = LogManager.GetLogger(source);
            // The detail goes on its own line only when it has text. For example, method "Load",
            // message "Failed" and an empty detail give "Load: Failed".
            string text = string.Format("{0}: {1}{2}", method, message, string.IsNullOrEmpty(detail) ? string.Empty : Environment.NewLine + detail);
            // This mirrors the icon choice: Error and Warning map to their log levels, and any
            // other type is written as Info.
            switch (_logType)
            {
                case LogType.Error:
                    log.Error(text);
                    break;
                case LogType.Warning:
                    log.Warn(text);
                    break;
                default:
                    log.Info(text);
                    break;
            }
        }
    }
}
