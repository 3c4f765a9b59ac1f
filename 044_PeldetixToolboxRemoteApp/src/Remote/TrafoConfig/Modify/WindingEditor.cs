/*
 * Binds the winding row's WRRange, Material and WRUtest fields to the editors, lists that
 * winding's taps from the transformer, and offers a reference wizard when there are several taps.
 */
namespace Peldetix.Toolbox.RemoteApp.Remote.TrafoConfig.Modify
{
    public partial class WindingEditor : DevExpress.XtraEditors.XtraUserControl
    {
        Peldetix.DataAdapter.Transformer Transformer;
        Peldetix.DataAdapter.TrafoProfilStructure.WindingSystemRow WS;
        Peldetix.DataAdapter.DataAdapter.DeviceType CurrentDeviceType;
        Peldetix.DataAdapter.TrafoProfilStructure.SetupTapsRow[] Taps;

        public WindingEditor(Peldetix.DataAdapter.Transformer Transformer,Peldetix.DataAdapter.TrafoProfilStructure.WindingSystemRow WS, Peldetix.DataAdapter.DataAdapter.DeviceType CurrentDeviceType)
        {
            this.InitializeComponent();
            this.Transformer = Transformer;
            this.WS = WS;
            this.CurrentDeviceType = CurrentDeviceType;
            Library.Forms.DataBind(txtWRRange, WS, "WRRange");
            Library.Forms.DataBind(coefficientEditor, WS, "Material", "EditValue");
            Library.Forms.DataBind(txtWRUtest, WS, "WRUtest");
            // The fetched tap array replaces the designer's binding source as the tree list's data
            // source.
            Taps = Transformer.GetTaps(WS);
            treeListTaps.DataSource = Taps;
            // With zero or one tap the wizard button stays hidden.
            btnWizard.Visible = (Taps.Length > 1);
        }

        private void btnWizard_Click(object sender, System.EventArgs e)
        {
            TapRefWizard W = new TapRefWizard(CurrentDeviceType, Taps);
            W.SetTapRef(Transformer);
            // Redraws the tree list so any tap values changed by the wizard show up.
            treeListTaps.Refresh();
        }
    }
}
