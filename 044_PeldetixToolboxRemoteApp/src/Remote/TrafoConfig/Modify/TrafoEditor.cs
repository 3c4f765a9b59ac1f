using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Peldetix.DataAdapter;

namespace Peldetix.Toolbox.RemoteApp.Remote.TrafoConfig.Modify
{
    /// <summary>
    /// Settings of the selected transformer: its identification, bound to the profile row, then one
    /// winding editor per winding system and one vector editor (test voltage) per vector group.
    /// Changes go straight into the transformer's rows.
    /// </summary>
    public class TrafoEditor : XtraUserControl
    {
        private readonly FlowLayoutPanel pnlEditors = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true };

        public TrafoEditor()
        {
            Controls.Add(pnlEditors);
        }

        public void SetTrafo(Transformer Transformer, TrafoProfilStructure.ProfilesRow Profil)
        {
            pnlEditors.SuspendLayout();
            pnlEditors.Controls.Clear();
            if (Transformer != null && Profil != null)
            {
                pnlEditors.Controls.Add(ProfilEditor(Profil));
                foreach (TrafoProfilStructure.WindingSystemRow ws in Transformer.WindingSystems)
                {
                    GroupControl group = new GroupControl { Text = ws.WindingSystemLongName + " " + ws.Schaltgruppe, Size = new Size(360, 255) };
                    WindingEditor editor = new WindingEditor(Transformer, ws, DataAdapter.DataAdapter.DeviceType.SpyMark2) { Location = new Point(5, 18) };
                    group.Controls.Add(editor);
                    pnlEditors.Controls.Add(group);
                }
                foreach (TrafoProfilStructure.VectorGroupsRow vg in Transformer.VectorGroups)
                {
                    VectorEditor editor = new VectorEditor();
                    editor.SetVector(vg);
                    pnlEditors.Controls.Add(editor);
                }
            }
            pnlEditors.ResumeLayout();
        }

        private static Control ProfilEditor(TrafoProfilStructure.ProfilesRow Profil)
        {
            Panel panel = new Panel { Size = new Size(360, 6 * 26 + 6) };
            string[,] fields = {
                { "Name", "Name" }, { "Type", "AddInfoTrafoType" }, { "Serial number", "AddInfoTrafoSN" },
                { "Location", "AddInfoTrafoLocation" }, { "Manufacturer", "AddInfoTrafoManufacturer" }, { "Remarks", "AddInfoTrafoRemarks" } };
            for (int i = 0; i < fields.GetLength(0); i++)
            {
                panel.Controls.Add(new LabelControl { Text = fields[i, 0], Location = new Point(3, 6 + i * 26) });
                TextEdit edit = new TextEdit { Name = "txt" + fields[i, 1], Location = new Point(100, 3 + i * 26), Size = new Size(250, 20) };
                panel.Controls.Add(edit);
                Library.Forms.DataBind(edit, Profil, fields[i, 1]);
            }
            return panel;
        }
    }
}
