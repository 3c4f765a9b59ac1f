/*
 * Lists Item entries in a list box and, whenever the selection changes, shows the selected item's
 * image from a Resources folder under the board's firmware path, along with its title. Callers
 * fill the control with LoadData, read SelectedItem or SelectedIndex, and subscribe to OnSelect.
 * OnSelect is raised by btnOk_Click after UpdateConfig, and setting SelectedIndex selects an item
 * and raises it in one step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using System.Drawing;
using System.IO;

namespace Peldetix.Firmware.Capo.Settings
{
    public partial class uctlTestModeSelector : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// ToString returns ShortName, so that is the text the list box shows for each entry.
        /// </summary>
        public class Item
        {
            public string ShortName ;
            public string Title ;
            /// <summary>
            /// File name taken relative to ImagePath; if the file is missing, the picture is
            /// cleared.
            /// </summary>
            public string Image;
            public Object Tag;

            public Item(string shortname, string title, string image, Object tag)
            {
                this.ShortName = shortname;
                this.Title = title;
                this.Image = image;
                this.Tag = tag;
            }

            public override string ToString()
            {
                return this.ShortName;
            }
        }

        public string ImagePath;

        #region Auswertungs Zugriff Funktionen
        public Item SelectedItem
        {
            get {
                return lbxVals.SelectedItem as Item;
            }
        }

        public int SelectedIndex
        {
            get
            {
                return lbxVals.SelectedIndex;
            }
            set
            {
                // An index at or past the item count is ignored and OnSelect is not raised;
                // otherwise the item is selected and OnSelect fires at once, as if OK were
                // clicked.
                if (value < lbxVals.Items.Count)
                {
                    lbxVals.SelectedIndex = value;
                    btnOk_Click(null, null);
                }
            }
        }
        #endregion

        /// <summary>
        /// Backing delegate for OnSelect; it is null while nobody is subscribed.
        /// </summary>
        event  EventHandler fg;
        public event EventHandler OnSelect
        {
            add
            {
                fg += value;
            }
            remove
            {
                fg -= value;
            }
        }

        public uctlTestModeSelector()
        {
            InitializeComponent();
            this.ImagePath = Path.Combine(Peldetix.Firmware.BaseBoards.ActualBoard.GetBoard.PathFirmware, "Resources");

            this.lbxVals.SelectedIndexChanged += new EventHandler(lbxVals_SelectedIndexChanged);
            this.lblCapTable.Text = "Select";
        }

        void lbxVals_SelectedIndexChanged(object sender, EventArgs e)
        {
             ReloadValues();
        }

        ~uctlTestModeSelector()
        {
        }

        /// <summary>
        /// Setting SelectedIndex raises SelectedIndexChanged and so ReloadValues, which replaces
        /// Label with the selected item's Title; with Selection -1, Label stays.
        /// </summary>
        public void LoadData(Item[] List, int Selection, string Label)
        {
            this.lblTitel.Text = Label;
            lbxVals.Items.Clear();
            foreach (Item f in List) { lbxVals.Items.Add(f); }
            lbxVals.SelectedIndex = Selection;
  
        }

        public void ReloadValues()
        {
            // With no selection, the picture and the title keep their previous values.
            if (this.SelectedItem == null) { return; }

            string path = Path.Combine(ImagePath, this.SelectedItem.Image);
            if (File.Exists(path))
            {
                // A new Bitmap is loaded from disk on every selection change.
                picBox.Image = new Bitmap(path);
            }
            else
            {
                picBox.Image = null;
            }
 
            this.lblTitel.Text = this.SelectedItem.Title;
            ControlsRefresh();
        }

        public void RefreshPanelColors()
        {
        }

        public void UpdateConfig()
        {
        }

        private void ControlsRefresh()
        {
            bool enabled = true;
            this.lbxVals.Enabled = this.lblCapTable.Enabled = enabled;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            UpdateConfig();
            if (fg != null) { fg(this, EventArgs.Empty); }
        }

    }
}
