using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Peldetix.DataAdapter;
using Peldetix.Toolbox.RemoteApp.Remote.DataAdapters;
using Peldetix.Toolbox.RemoteApp.Remote.Drivers.Base;

namespace Peldetix.Toolbox.RemoteApp.Remote
{
    /// <summary>
    /// Imports transformers of a TR Mark III into the archive, from its USB key (the key's
    /// PELDETIX\DATA folder) or from the device itself (its data exchange). The transformers are
    /// listed with their serial number and location; Import copies the checked ones with their
    /// checks and measurements into the archive.
    /// </summary>
    public class TRMark3Importer : XtraForm
    {
        private readonly Archiv Archiv;
        private readonly DataAdapter.DataAdapter Source;
        private readonly CheckedListBox lBTransformers = new CheckedListBox { CheckOnClick = true, Location = new Point(8, 8), Size = new Size(420, 220) };
        private readonly SimpleButton btnImport = new SimpleButton { Text = "Import", Location = new Point(272, 236), Size = new Size(75, 23) };
        private readonly SimpleButton btnCancel = new SimpleButton { Text = "Cancel", Location = new Point(353, 236), Size = new Size(75, 23) };

        /// <summary>
        /// Transformers on the USB key at the drive (e.g. "E:\").
        /// </summary>
        public TRMark3Importer(Archiv Archiv, string USBDrive)
            : this(Archiv, new USBKey(USBDrive))
        {
        }

        /// <summary>
        /// Transformers read from the connected device.
        /// </summary>
        public TRMark3Importer(Archiv Archiv, IDevice Device)
            : this(Archiv, Load(Device))
        {
        }

        private TRMark3Importer(Archiv Archiv, DataAdapter.DataAdapter Source)
        {
            this.Archiv = Archiv;
            this.Source = Source;
            Text = "Import";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(436, 267);
            Controls.Add(lBTransformers);
            Controls.Add(btnImport);
            Controls.Add(btnCancel);
            CancelButton = btnCancel;
            foreach (Transformer t in Source.Transformers)
                lBTransformers.Items.Add(new Entry(t));
            btnImport.Click += btnImport_Click;
            btnCancel.Click += delegate { DialogResult = DialogResult.Cancel; Close(); };
        }

        private static DataAdapter.DataAdapter Load(IDevice Device)
        {
            DataAdapter.DataAdapter source = null;
            Device.LoadStruct(ref source);
            return source;
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            foreach (Entry entry in lBTransformers.CheckedItems)
                Archiv.AddTransformer(entry.Transformer, true);
            DialogResult = DialogResult.OK;
            Close();
        }

        private class Entry
        {
            public readonly Transformer Transformer;

            public Entry(Transformer Transformer)
            {
                this.Transformer = Transformer;
            }

            public override string ToString()
            {
                TrafoProfilStructure.ProfilesRow p = Transformer.Profil;
                return string.Format("{0}  {1}  {2}", p.Name, p.AddInfoTrafoSN, p.AddInfoTrafoLocation);
            }
        }
    }
}
