/*
 * Lays out the identification page of the new profile dialog in code: the constructor fills the
 * standard list from the Standards enum, preselects IEC and places eight caption and editor rows
 * through AddRow. Id copies the entered texts into an Identification value on each read, while the
 * vector group text is read and written separately through TrafoType and is not part of Id.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Peldetix.DataAdapter;

namespace LibMain
{
    /// <summary>
    /// First page of the new profile dialogs: name, standard and the identification of the
    /// transformer, and its type as text (e.g. "YNyn0", or "YNyn0d5" with a tertiary winding).
    /// </summary>
    public class ProfilIdentificationExt : XtraUserControl
    {
        /// <summary>
        /// The identification as entered.
        /// </summary>
        public struct Identification
        {
            public string Name;
            public DataAdapter.Standards Standard;
            public string Type;
            public string SN;
            public string Location;
            public string Manufacturer;
            public string Remarks;
        }

        private readonly TextEdit txtName = new TextEdit();
        private readonly ImageComboBoxEdit cBStandard = new ImageComboBoxEdit();
        private readonly TextEdit txtTrafoType = new TextEdit();
        private readonly TextEdit txtType = new TextEdit();
        private readonly TextEdit txtSN = new TextEdit();
        private readonly TextEdit txtLocation = new TextEdit();
        private readonly TextEdit txtManufacturer = new TextEdit();
        private readonly TextEdit txtRemarks = new TextEdit();

        public ProfilIdentificationExt()
        {
            // AddEnum lists every Standards value; IEC is the preselection that Id also falls back
            // to.
            cBStandard.Properties.Items.AddEnum(typeof(DataAdapter.Standards));
            cBStandard.EditValue = DataAdapter.Standards.IEC;
            Size = new Size(300, 230);
            AddRow(0, "Name", txtName);
            AddRow(1, "Standard", cBStandard);
            AddRow(2, "Vector group", txtTrafoType);
            AddRow(3, "Type", txtType);
            AddRow(4, "Serial number", txtSN);
            AddRow(5, "Location", txtLocation);
            AddRow(6, "Manufacturer", txtManufacturer);
            AddRow(7, "Remarks", txtRemarks);
        }

        private void AddRow(int row, string caption, Control edit)
        {
            // Rows are 28 pixels apart and each label sits 3 pixels below its editor so the texts
            // line up; e.g. row 2 puts the label at y 62 and the editor at y 59. Row 7 ends at
            // 219, inside the height of 230.
            Controls.Add(new LabelControl { Text = caption, Location = new Point(3, 6 + row * 28) });
            edit.Location = new Point(100, 3 + row * 28);
            edit.Size = new Size(190, 20);
            Controls.Add(edit);
        }

        /// <summary>
        /// Transformer type text, e.g. "YNyn0"; split by ProfilTypes.GetTrafoTypeSplit.
        /// </summary>
        public string TrafoType
        {
            get { return txtTrafoType.Text; }
            set { txtTrafoType.Text = value; }
        }

        public Identification Id
        {
            get
            {
                // A struct, so each read builds a fresh copy and changing it leaves the editors
                // untouched.
                Identification id = new Identification();
                id.Name = txtName.Text;
                // An empty or unexpected EditValue falls back to IEC.
                id.Standard = cBStandard.EditValue is DataAdapter.Standards ? (DataAdapter.Standards)cBStandard.EditValue : DataAdapter.Standards.IEC;
                id.Type = txtType.Text;
                id.SN = txtSN.Text;
                id.Location = txtLocation.Text;
                id.Manufacturer = txtManufacturer.Text;
                id.Remarks = txtRemarks.Text;
                return id;
            }
        }
    }
}
