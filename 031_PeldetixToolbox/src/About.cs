using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Peldetix.Toolbox
{
    /// <summary>
    /// Info window: product name, version and copyright of the Toolbox.
    /// </summary>
    public class About : Form
    {
        public About()
        {
            Assembly a = Assembly.GetExecutingAssembly();
            Text = "Info";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(320, 130);

            Label lblProduct = new Label
            {
                Location = new Point(12, 12),
                Size = new Size(296, 20),
                Font = new Font(Font, FontStyle.Bold),
                Text = "Peldetix Toolbox"
            };
            Label lblVersion = new Label
            {
                Location = new Point(12, 40),
                Size = new Size(296, 20),
                Text = "Version " + a.GetName().Version
            };
            Label lblCopyright = new Label
            {
                Location = new Point(12, 62),
                Size = new Size(296, 20),
                Text = GetCopyright(a)
            };
            Button btnOk = new Button
            {
                Text = "OK",
                DialogResult = DialogResult.OK,
                Size = new Size(80, 26),
                Location = new Point(228, 94)
            };
            Controls.Add(lblProduct);
            Controls.Add(lblVersion);
            Controls.Add(lblCopyright);
            Controls.Add(btnOk);
            AcceptButton = btnOk;
        }

        /// <summary>
        /// Returns the text of the first AssemblyCopyrightAttribute, or an empty string when the
        /// assembly has none, which leaves the label blank.
        /// </summary>
        private static string GetCopyright(Assembly a)
        {
            object[] attributes = a.GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
            return attributes.Length > 0 ? ((AssemblyCopyrightAttribute)attributes[0]).Copyright : string.Empty;
        }
    }
}
