/*
 * Pops up the tap table for one winding, preselects a row and closes as soon as the selection
 * changes. The constructor loads the winding into TapsSelect, applies the edit rights and scroll
 * position, and only then subscribes to selection changes. The handler records the active row in
 * SelectedRow and ends the dialog with OK.
 */
using System;
using System.Windows.Forms;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Forms;

using resc = Peldetix.Firmware.TR.Res.MainRes;
using Peldetix.DataAdapter;

namespace Peldetix.Firmware.TR.TapChanger
{
    public partial class TapSelector : PopUpForm
    {
        Transformer _trafo;
        TrafoProfilStructure.WindingSystemRow _winding;
        /// <summary>
        /// Stays -1 unless a selection change closed the dialog.
        /// </summary>
        public int SelectedRow = -1;
        public TapSelector(Transformer transformer, TrafoProfilStructure.WindingSystemRow Winding, bool AllowEdit, int SelRow)
        {
            InitializeComponent();
            this.TapsSelect.ShowTR = true;
            _trafo = transformer;
            _winding = Winding;
            this.TapsSelect.SetWinding(_trafo, Winding);
            this.BackColor = Config.GetInstance.ColorPanel.Value;
            CenterForm();
            this.Text = resc.TapChangerSelection_Title + " " + Winding.WindingSystem;
            this.TapsSelect.BackColor = this.BackColor;
            this.TapsSelect.AllowEdit = AllowEdit;
            this.TapsSelect.GTaps.ActiveRowIndex = SelRow;
            this.TapsSelect.GTaps.ActiveColumnIndex = 0;
            // Scrolls so that up to two rows show above the selection: SelRow 5 puts row 3 on top,
            // and SelRow 1 puts row 0 on top.
            this.TapsSelect.GTaps.TopmostRowIndex = Math.Max(0, SelRow - 2);

            this.TapsSelect.GTaps.SelectionChanged += new EventHandler(GTaps_SelectionChanged);

        }

        void GTaps_SelectionChanged(object sender, EventArgs e)
        {
            

            SelectedRow = this.TapsSelect.GTaps.ActiveRowIndex;

            this.DialogResult = DialogResult.OK;
            this.Close();
        }


    }
}
