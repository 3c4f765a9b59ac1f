/*
 * Lists the files handed in by the caller and moves them to the export folder on request. Export
 * copies each file, replacing any file of the same name, and deletes the source only after its
 * copy has succeeded. Failures are skipped silently and are not counted. The click handler shows
 * the count and then relists whatever is left in the database folder.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Peldetix.Library.CE;
using Peldetix.Library.CE.Forms;

namespace Peldetix.Firmware.WR50.MeasurementData
{
    /// <summary>
    /// Messdaten im alten Datenbankformat (DATABASE-Ordner): Liste der Dateien; "Export" kopiert
    /// sie auf den USB-Stick (Upgrade-Ordner) und löscht sie danach im Gerät.
    /// </summary>
    public class ResultLegacy : ExtendedForm
    {
        private readonly string _DatabaseFolder;
        private readonly string _ExportFolder;
        /// <summary>
        /// Full paths. Only their file names are shown and used as target names.
        /// </summary>
        private readonly string[] _Files;

        private ListBox lstFiles;
        private Label lblState;
        private Button btnExport;
        private Button btnClose;

        public ResultLegacy(string DatabaseFolder, string ExportFolder, string[] Files)
        {
            _DatabaseFolder = DatabaseFolder;
            _ExportFolder = ExportFolder;
            _Files = Files;

            this.lstFiles = new ListBox();
            this.lblState = new Label();
            this.btnExport = new Button();
            this.btnClose = new Button();
            this.SuspendLayout();
            this.lstFiles.Location = new Point(0, 0);
            this.lstFiles.Size = new Size(320, 170);
            this.lblState.Location = new Point(4, 174);
            this.lblState.Size = new Size(312, 24);
            this.btnExport.Location = new Point(4, 206);
            this.btnExport.Size = new Size(100, 28);
            this.btnExport.Text = "Export";
            this.btnExport.Click += new EventHandler(btnExport_Click);
            this.btnClose.Location = new Point(216, 206);
            this.btnClose.Size = new Size(100, 28);
            this.btnClose.Text = "OK";
            this.btnClose.DialogResult = DialogResult.OK;
            this.ClientSize = new Size(320, 240);
            this.Controls.Add(this.lstFiles);
            this.Controls.Add(this.lblState);
            this.Controls.Add(this.btnExport);
            this.Controls.Add(this.btnClose);
            this.FullScreen = true;
            this.Name = "ResultLegacy";
            this.Text = "Old results";
            this.ResumeLayout(false);

            foreach (string f in _Files)
                lstFiles.Items.Add(Path.GetFileName(f));
        }

        /// <summary>
        /// Kopiert alle Dateien in den Exportordner; nur vollständig kopierte werden gelöscht.
        /// Rückgabe: Zahl der exportierten Dateien.
        /// </summary>
        public int Export()
        {
            int n = 0;
            // Makes sure the target folder exists before copying.
            FileSystem.CheckAndCreateTransformerFolder(_ExportFolder);
            foreach (string f in _Files)
            {
                // Files that no longer exist, for example after an earlier export, are skipped and
                // not counted.
                if (!File.Exists(f)) continue;
                try
                {
                    // With overwrite set to true, a file of the same name in the export folder is
                    // replaced.
                    File.Copy(f, Path.Combine(_ExportFolder, Path.GetFileName(f)), true);
                    // The delete follows the copy in the same try block. A failed copy leaves the
                    // source in place. A failed delete leaves the file in both places and it is
                    // not counted.
                    File.Delete(f);
                    n++;
                }
                catch { }
            }
            return n;
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            int n = Export();
            // Shows exported against offered files, for example "3 / 5" followed by the export
            // folder.
            lblState.Text = string.Format("{0} / {1} -> {2}", n, _Files.Length, _ExportFolder);
            lstFiles.Items.Clear();
            // The list is rebuilt from the folder itself, so it shows every file still there, not
            // only the remaining entries of _Files.
            foreach (string f in Directory.GetFiles(_DatabaseFolder))
                lstFiles.Items.Add(Path.GetFileName(f));
        }
    }
}
