/*
 * Full-screen list of transformer profiles from the device or the USB key, with two radio buttons
 * to choose the source and a column of seven buttons. Behaviour follows the mode flag set by
 * SelectTrafo. In selection mode, Load and Copy only set a custom DialogResult and leave the work
 * to the caller. In management mode they act directly through Archive, and the Results, New,
 * Delete and USB/Import buttons are shown. Every source change, deletion, copy, creation or
 * transfer calls UpdateLayout, which rebuilds the list from the chosen data adapter; entries wrap
 * TransformerFast in Item for display.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Peldetix.DataAdapter;
using Peldetix.Library.CE.Forms;
using Peldetix.Firmware.WR.Profil.DataAdapters;
using Peldetix.Firmware.WR50;

using Config = Peldetix.Firmware.WR50.Config;
using MainRes = Peldetix.Firmware.TR.Res.MainRes;

namespace Peldetix.Firmware.TR.MeasurementData
{
    /// <summary>
    /// Transformatorauswahl des WR: die Profile im Gerät oder auf dem USB-Stick. In der
    /// Verwaltung (boolSelectTrafo false): Messungen eines Profils anzeigen (Prüfsitzung wählen,
    /// ResultOpenDetails3), Profil als aktuelles laden, neues Profil anlegen (AddTransformer),
    /// löschen, zum Stick kopieren bzw. vom Stick holen. Bei der Auswahl (true): Laden oder Kopieren
    /// gibt SelectTrafo.DialogResultLoad/Clone zurück.
    /// </summary>
    public class SelectTrafoWR : ExtendedForm, ISelectTrafoBase
    {
        private RadioButton rdbDevice;
        private RadioButton rdbUSB;
        private ListBox lstTrafos;
        private Button btnResults;
        private Button btnLoad;
        private Button btnClone;
        private Button btnNew;
        private Button btnDelete;
        private Button btnExport;
        private Button btnClose;

        private bool _SelectTrafo;
        private bool _MultiSelect;

        public SelectTrafoWR()
        {
            this.rdbDevice = new RadioButton();
            this.rdbUSB = new RadioButton();
            this.lstTrafos = new ListBox();
            this.btnResults = new Button();
            this.btnLoad = new Button();
            this.btnClone = new Button();
            this.btnNew = new Button();
            this.btnDelete = new Button();
            this.btnExport = new Button();
            this.btnClose = new Button();
            this.SuspendLayout();
            this.rdbDevice.Location = new Point(4, 2);
            this.rdbDevice.Size = new Size(150, 20);
            this.rdbDevice.Text = MainRes.Results_Save_Device;
            this.rdbDevice.Checked = true;
            // Both radio buttons share the form, so checking one unchecks the other and
            // rdbDevice's CheckedChanged fires either way. That single handler therefore covers
            // switching in both directions.
            this.rdbDevice.CheckedChanged += delegate { UpdateLayout(); };
            this.rdbUSB.Location = new Point(160, 2);
            this.rdbUSB.Size = new Size(150, 20);
            this.rdbUSB.Text = MainRes.Results_Save_USBKey;
            this.lstTrafos.Location = new Point(0, 24);
            this.lstTrafos.Size = new Size(230, 214);
            // A double-click follows the mode: Load in selection mode, Results in management mode.
            this.lstTrafos.DoubleClick += delegate { if (_SelectTrafo) btnLoad_Click(null, null); else btnResults_Click(null, null); };
            // Buttons and captions pair by index. Example: i = 3 is "New" at y = 24 + 90 = 114.
            // The last button starts at y = 204 and ends at 231, inside the 240-pixel client
            // height.
            Button[] buttons = { btnResults, btnLoad, btnClone, btnNew, btnDelete, btnExport, btnClose };
            string[] texts = { "Results", "Load", "Copy", "New", "Delete", "USB", "OK" };
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].Location = new Point(234, 24 + i * 30);
                buttons[i].Size = new Size(84, 27);
                buttons[i].Text = texts[i];
                this.Controls.Add(buttons[i]);
            }
            this.btnResults.Click += new EventHandler(btnResults_Click);
            this.btnLoad.Click += new EventHandler(btnLoad_Click);
            this.btnClone.Click += new EventHandler(btnClone_Click);
            this.btnNew.Click += new EventHandler(btnNew_Click);
            this.btnDelete.Click += new EventHandler(btnDelete_Click);
            this.btnExport.Click += new EventHandler(btnExport_Click);
            // A button with a DialogResult closes a modal form with that result, so OK needs no
            // click handler and returns Cancel.
            this.btnClose.DialogResult = DialogResult.Cancel;
            this.ClientSize = new Size(320, 240);
            this.Controls.Add(this.rdbDevice);
            this.Controls.Add(this.rdbUSB);
            this.Controls.Add(this.lstTrafos);
            this.FullScreen = true;
            this.Name = "SelectTrafoWR";
            this.Text = MainRes.TransformerView_Load_Title;
            this.ResumeLayout(false);
        }

        #region ISelectTrafoBase
        public bool boolSelectTrafo
        {
            get { return _SelectTrafo; }
            set { _SelectTrafo = value; }
        }

        public bool MultiSelect
        {
            get { return _MultiSelect; }
            set
            {
                _MultiSelect = value;
                // MultiExtended lets Delete and Export act on several entries, while
                // SelectedTransformer still reads only SelectedItem.
                lstTrafos.SelectionMode = value ? SelectionMode.MultiExtended : SelectionMode.One;
            }
        }

        public TransformerFast SelectedTransformer
        {
            // Gives null when nothing is selected, which the button handlers check before doing
            // anything.
            get { return lstTrafos.SelectedItem is Item ? ((Item)lstTrafos.SelectedItem).Trafo : null; }
        }

        /// <summary>
        /// Verwaltung: alle Knöpfe; Auswahl: nur Laden, Kopieren und Abbruch.
        /// </summary>
        public void ButtonShowControl()
        {
            // Load, Copy and OK stay visible in both modes.
            btnResults.Visible = btnNew.Visible = btnDelete.Visible = btnExport.Visible = !_SelectTrafo;
        }

        public void USBKeyAttached(bool Attached)
        {
            rdbUSB.Enabled = Attached;
            // Switching to the device fires CheckedChanged, which already rebuilds the list; the
            // else branch covers every other case.
            if (!Attached && rdbUSB.Checked) rdbDevice.Checked = true;
            else UpdateLayout();
        }

        public void SetDatasourceSDCard(bool Force)
        {
            // When Force changes the checked button, the list is rebuilt twice: once through
            // CheckedChanged and once here.
            if (Force) rdbDevice.Checked = true;
            UpdateLayout();
        }

        /// <summary>
        /// Liste der Profile der gewählten Quelle neu füllen (Vorlagen nicht).
        /// </summary>
        public void UpdateLayout()
        {
            rdbUSB.Enabled = DataAdapterKeyFast.GetInstance.IsAvailable;
            DataAdapterFast da = ActualSource;
            lstTrafos.Items.Clear();
            foreach (TransformerFast t in da.Transformers)
            {
                // Entries without a profile row and templates are not listed.
                if (t.ProfilRow == null || t.isTemplate()) continue;
                lstTrafos.Items.Add(new Item(t));
            }
            // The first entry is preselected so Load and Results work at once. An empty list
            // leaves nothing selected, and those handlers return early.
            if (lstTrafos.Items.Count > 0) lstTrafos.SelectedIndex = 0;
            // The caption shows the transfer direction: with the key shown it imports, with the
            // device shown it exports.
            btnExport.Text = rdbUSB.Checked ? "Import" : "USB";
        }

        public new DialogResult ShowDialog()
        {
            // The configured background is applied before every display. Because this method hides
            // the base one, calls through a plain Form reference skip it.
            BackColor = Config.GetInstance.ColorBackground.Value;
            return base.ShowDialog();
        }
        #endregion

        private DataAdapterFast ActualSource
        {
            get
            {
                // Each read with the key selected reloads the key's profile list, so UpdateLayout
                // and Delete each trigger a reload.
                if (rdbUSB.Checked)
                {
                    DataAdapterKeyFast.GetInstance.LoadTransformers();
                    return DataAdapterKeyFast.GetInstance;
                }
                return DataAdapterDeviceFast.GetInstance;
            }
        }

        private TransformerFast[] SelectedTransformers
        {
            get
            {
                List<TransformerFast> l = new List<TransformerFast>();
                foreach (object o in lstTrafos.SelectedItems)
                    l.Add(((Item)o).Trafo);
                return l.ToArray();
            }
        }

        /// <summary>
        /// Messungen des Profils: Prüfsitzung wählen, dann die Ergebnisse anzeigen.
        /// </summary>
        private void btnResults_Click(object sender, EventArgs e)
        {
            TransformerFast tf = SelectedTransformer;
            if (tf == null) return;
            Transformer tr = tf.LoadTransformer(false);
            DialogResult res = DialogResult.Cancel;
            // SelectMeasurement2 returns the chosen header and sets res. Nothing is shown unless
            // res is OK and a header came back; the details dialog is disposed after it closes.
            DataRow header = SelectMeasurement2.Select(tr, ref res);
            if (res != DialogResult.OK || header == null) return;
            TrafoProfilStructure.TrafoCheckRow tc = tr.GetTrafoCheck(header);
            using (ResultOpenDetails3 dlg = new ResultOpenDetails3())
            {
                dlg.ShowDetails(tr, tc);
            }
        }

        private void btnLoad_Click(object sender, EventArgs e)
        {
            if (SelectedTransformer == null) return;
            if (_SelectTrafo)
            {
                DialogResult = SelectTrafo.DialogResultLoad;
                return;
            }
            // In management mode, loading also switches ProfilesOn on and saves the configuration
            // before closing with OK.
            Archive.LoadTransformer(SelectedTransformer);
            Config.GetInstance.ProfilesOn.Value = true;
            Config.GetInstance.Save();
            DialogResult = DialogResult.OK;
        }

        private void btnClone_Click(object sender, EventArgs e)
        {
            if (SelectedTransformer == null) return;
            if (_SelectTrafo)
            {
                DialogResult = SelectTrafo.DialogResultClone;
                return;
            }
            // CloneActualTransformer copies the current profile, so the selected one must be
            // loaded first.
            Archive.LoadTransformer(SelectedTransformer);
            Archive.CloneActualTransformer();
            UpdateLayout();
        }

        /// <summary>
        /// Neues Profil im Dialog AddTransformer; mit OK wird es aktuelles Profil und im Archiv
        /// abgelegt.
        /// </summary>
        private void btnNew_Click(object sender, EventArgs e)
        {
            AddTransformer dlg = AddTransformer.GetInstance;
            if (dlg.NewClearTransformer() == DialogResult.OK)
            {
                // The list is refreshed whatever CreateTransformator returns.
                Archive.CreateTransformator(dlg.transformerWindings, false);
                UpdateLayout();
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            TransformerFast[] sel = SelectedTransformers;
            if (sel.Length == 0) return;
            if (MessageBox2.Show(MainRes.Status_Warning, MainRes.SelectMeasurement_Delete, MessageBoxButtons.YesNo) != DialogResult.Yes)
                return;
            // After the confirmation, deletion acts on the source currently shown, for every
            // selected entry.
            DataAdapterFast da = ActualSource;
            foreach (TransformerFast t in sel)
                da.DeleteTransformer(t, true);
            UpdateLayout();
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            // With the device shown, entries are exported to the key; with the key shown, they are
            // imported. The message shows only the number of folders copied.
            int n = Archive.ImportExport(!rdbUSB.Checked, SelectedTransformers);
            MessageBox1.Show(string.Format("{0}", n), Text);
            UpdateLayout();
        }

        private class Item
        {
            public readonly TransformerFast Trafo;
            public Item(TransformerFast t) { Trafo = t; }
            public override string ToString()
            {
                // Displays "Name / SN", or just the name when the serial field is null or empty.
                string sn = Trafo.ProfilRow.IsAddInfoTrafoSNNull() ? string.Empty : Trafo.ProfilRow.AddInfoTrafoSN;
                return string.IsNullOrEmpty(sn) ? Trafo.ProfilRow.Name : Trafo.ProfilRow.Name + " / " + sn;
            }
        }
    }
}
