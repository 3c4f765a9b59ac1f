using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using LibMain;
using Peldetix.DataAdapter;
using Peldetix.Toolbox.RemoteApp.Remote.DataAdapters;

namespace Peldetix.Toolbox.RemoteApp.Remote.TrafoConfig.New
{
    /// <summary>
    /// Quick setup of a two-winding transformer: identification, type text (primary winding,
    /// secondary winding, vector group, e.g. "YNyn0") and the taps of the primary winding. Finish
    /// adds the transformer to the archive.
    /// </summary>
    public class NewProfilQuick : DevExpress.XtraEditors.XtraForm
    {
        private readonly Archiv Adapter;
        public Transformer CurrentTransformer;

        private readonly ProfilIdentificationExt profilIdentification = new ProfilIdentificationExt();
        private readonly TextEdit txtFirstTap = new TextEdit { Text = "1" };
        private readonly TextEdit txtLastTap = new TextEdit { Text = "1" };
        private readonly SimpleButton btnFinish = new SimpleButton { Text = "Finish" };
        private readonly SimpleButton btnCancel = new SimpleButton { Text = "Cancel" };

        public NewProfilQuick(Archiv Adapter)
        {
            this.Adapter = Adapter;
            Text = "New Profil";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(320, 330);
            profilIdentification.Location = new Point(10, 10);
            profilIdentification.TrafoType = "Dyn5";
            Controls.Add(profilIdentification);
            Controls.Add(new LabelControl { Text = "First tap", Location = new Point(13, 246) });
            txtFirstTap.SetBounds(110, 243, 60, 20);
            Controls.Add(txtFirstTap);
            Controls.Add(new LabelControl { Text = "Last tap", Location = new Point(13, 272) });
            txtLastTap.SetBounds(110, 269, 60, 20);
            Controls.Add(txtLastTap);
            btnFinish.SetBounds(150, 298, 75, 23);
            btnCancel.SetBounds(235, 298, 75, 23);
            Controls.Add(btnFinish);
            Controls.Add(btnCancel);
            AcceptButton = btnFinish;
            CancelButton = btnCancel;
            btnFinish.Click += btnFinish_Click;
            btnCancel.Click += delegate { DialogResult = DialogResult.Cancel; Close(); };
        }

        private void btnFinish_Click(object sender, EventArgs e)
        {
            ProfilIdentificationExt.Identification Id = profilIdentification.Id;
            ProfilTypes.strWinding Prim, Sec;
            ProfilTypes.VectorGroups Vector;
            int FirstTap, LastTap;
            try
            {
                // Type text: primary winding, secondary winding, vector group.
                ArrayList lSchaltgruppe = ProfilTypes.GetTrafoTypeSplit(profilIdentification.TrafoType);
                if (lSchaltgruppe.Count != 3 || !(lSchaltgruppe[0] is ProfilTypes.strWinding) || !(lSchaltgruppe[1] is ProfilTypes.strWinding) || !(lSchaltgruppe[2] is ProfilTypes.VectorGroups))
                    throw new Exception(string.Format(MainRes.AddTrafo_Expert_WindingTypeError, profilIdentification.TrafoType));
                Prim = (ProfilTypes.strWinding)lSchaltgruppe[0];
                Sec = (ProfilTypes.strWinding)lSchaltgruppe[1];
                Vector = (ProfilTypes.VectorGroups)lSchaltgruppe[2];
                FirstTap = Convert.ToInt16(txtFirstTap.Text);
                LastTap = Convert.ToInt16(txtLastTap.Text);
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message, MainRes.strWarning, MessageBoxButtons.OK);
                return;
            }

            // As the wizard does: the transformer first, then its two windings and their vector group.
            CurrentTransformer = Adapter.AddTransformer(Id.Name, Id.Standard);
            CurrentTransformer.AddVectorGroup(Prim.PrimId, Sec.SecId, Vector, string.Empty, FirstTap, LastTap);
            TrafoProfilStructure.ProfilesRow Profil = CurrentTransformer.Profil;
            Profil.AddInfoTrafoSN = Id.SN;
            Profil.AddInfoTrafoLocation = Id.Location;
            Profil.AddInfoTrafoManufacturer = Id.Manufacturer;
            Profil.AddInfoTrafoRemarks = Id.Remarks;
            Profil.AddInfoTrafoType = Id.Type;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
