/*
 * A panel of six labelled text boxes for a transformer's nameplate data: name, serial number,
 * type, manufacturer, location and remarks. The constructor sets each box's input validation and
 * replaces the designer label texts with localized resources. SetTrafoProfil binds every box to
 * the transformer's Profil source and to one column of the profile table. AllowEdit enables or
 * disables the boxes together.
 */
namespace Peldetix.Firmware.TR.MeasurementData
{
    public class TransformerViewAddInfo : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components;
        private Peldetix.Library.CE.Controls.TextBox2 txtType;
        private Peldetix.Library.CE.Controls.TextBox2 txtManufacturer;
        private Peldetix.Library.CE.Controls.TextBox2 txtLocation;
        private Peldetix.Library.CE.Controls.TextBox2 txtSN;
        private System.Windows.Forms.Label lblManufacturer;
        private System.Windows.Forms.Label lblLocation;
        private System.Windows.Forms.Label lblSN;
        private System.Windows.Forms.Label lblType;
        private System.Windows.Forms.Label lblName;
        private Peldetix.Library.CE.Controls.TextBox2 txtRemarks;
        private System.Windows.Forms.Label lblRemarks;
        public Peldetix.Library.CE.Controls.TextBox2 txtName;
        /// <summary>
        /// Starts false without running the setter, so the boxes keep their designer Enabled state
        /// until AllowEdit is assigned.
        /// </summary>
        private bool bAllowEdit = false;

        #region Von Designer generierter Code
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if ((components != null))
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        //Wird für den Windows.Forms-Designer benötigt

        private void InitializeComponent()
        {
            lblManufacturer = new System.Windows.Forms.Label();
            lblLocation = new System.Windows.Forms.Label();
            lblSN = new System.Windows.Forms.Label();
            lblType = new System.Windows.Forms.Label();
            lblName = new System.Windows.Forms.Label();
            lblRemarks = new System.Windows.Forms.Label();
            txtRemarks = new Peldetix.Library.CE.Controls.TextBox2();
            txtType = new Peldetix.Library.CE.Controls.TextBox2();
            txtManufacturer = new Peldetix.Library.CE.Controls.TextBox2();
            txtLocation = new Peldetix.Library.CE.Controls.TextBox2();
            txtSN = new Peldetix.Library.CE.Controls.TextBox2();
            txtName = new Peldetix.Library.CE.Controls.TextBox2();
            SuspendLayout();
            // 
            // lblManufacturer
            // 
            lblManufacturer.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            lblManufacturer.Location = new System.Drawing.Point(6, 94);
            lblManufacturer.Name = "lblManufacturer";
            lblManufacturer.Size = new System.Drawing.Size(83, 20);
            lblManufacturer.Text = "Manufacturer";
            // 
            // lblLocation
            // 
            lblLocation.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            lblLocation.Location = new System.Drawing.Point(6, 124);
            lblLocation.Name = "lblLocation";
            lblLocation.Size = new System.Drawing.Size(83, 20);
            lblLocation.Text = "Location";
            // 
            // lblSN
            // 
            lblSN.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            lblSN.Location = new System.Drawing.Point(6, 34);
            lblSN.Name = "lblSN";
            lblSN.Size = new System.Drawing.Size(83, 20);
            lblSN.Text = "SN";
            // 
            // lblType
            // 
            lblType.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            lblType.Location = new System.Drawing.Point(6, 64);
            lblType.Name = "lblType";
            lblType.Size = new System.Drawing.Size(83, 20);
            lblType.Text = "Type";
            // 
            // lblName
            // 
            lblName.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            lblName.Location = new System.Drawing.Point(6, 4);
            lblName.Name = "lblName";
            lblName.Size = new System.Drawing.Size(83, 20);
            lblName.Text = "Name";
            // 
            // lblRemarks
            // 
            lblRemarks.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            lblRemarks.Location = new System.Drawing.Point(6, 154);
            lblRemarks.Name = "lblRemarks";
            lblRemarks.Size = new System.Drawing.Size(83, 20);
            lblRemarks.Text = "Remarks";
            // 
            // txtRemarks
            // 
            txtRemarks.Location = new System.Drawing.Point(98, 154);
            txtRemarks.Name = "txtRemarks";
            txtRemarks.Size = new System.Drawing.Size(133, 20);
            txtRemarks.TabIndex = 106;
            // 
            // txtType
            // 
            txtType.Location = new System.Drawing.Point(98, 64);
            txtType.Name = "txtType";
            txtType.Size = new System.Drawing.Size(133, 20);
            txtType.TabIndex = 99;
            // 
            // txtManufacturer
            // 
            txtManufacturer.Location = new System.Drawing.Point(98, 94);
            txtManufacturer.Name = "txtManufacturer";
            txtManufacturer.Size = new System.Drawing.Size(133, 20);
            txtManufacturer.TabIndex = 98;
            // 
            // txtLocation
            // 
            txtLocation.Location = new System.Drawing.Point(98, 124);
            txtLocation.Name = "txtLocation";
            txtLocation.Size = new System.Drawing.Size(133, 20);
            txtLocation.TabIndex = 97;
            // 
            // txtSN
            // 
            txtSN.Location = new System.Drawing.Point(98, 34);
            txtSN.Name = "txtSN";
            txtSN.Size = new System.Drawing.Size(133, 20);
            txtSN.TabIndex = 96;
            // 
            // txtName
            // 
            txtName.Location = new System.Drawing.Point(98, 4);
            txtName.Name = "txtName";
            txtName.Size = new System.Drawing.Size(133, 20);
            txtName.TabIndex = 95;
            // 
            // TransformerViewAddInfo
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            Controls.Add(txtRemarks);
            Controls.Add(lblRemarks);
            Controls.Add(txtType);
            Controls.Add(txtManufacturer);
            Controls.Add(txtLocation);
            Controls.Add(txtSN);
            Controls.Add(txtName);
            Controls.Add(lblManufacturer);
            Controls.Add(lblLocation);
            Controls.Add(lblSN);
            Controls.Add(lblType);
            Controls.Add(lblName);
            Name = "TransformerViewAddInfo";
            Size = new System.Drawing.Size(234, 176);
            ResumeLayout(false);
        }
        #endregion Von Designer generierter Code
        public TransformerViewAddInfo()
            : base()
        {
            //Dieser Aufruf ist für den Windows.Forms-Designer erforderlich.
            InitializeComponent();
            //Fügen Sie Initialisierungen nach dem Aufruf von InitializeComponent hinzu

            txtName.Validation = Peldetix.Library.CE.Controls.SipEnums.eValidation.AlfaOrNumberFreeText;
            // The serial number is the only field that uses the validation allowing special
            // characters; the other five use free text.
            txtSN.Validation = Peldetix.Library.CE.Controls.SipEnums.eValidation.AlfaOrNumberWithSpecChar;
            txtLocation.Validation = Peldetix.Library.CE.Controls.SipEnums.eValidation.AlfaOrNumberFreeText;
            txtManufacturer.Validation = Peldetix.Library.CE.Controls.SipEnums.eValidation.AlfaOrNumberFreeText;
            txtType.Validation = Peldetix.Library.CE.Controls.SipEnums.eValidation.AlfaOrNumberFreeText;
            txtRemarks.Validation = Peldetix.Library.CE.Controls.SipEnums.eValidation.AlfaOrNumberFreeText;

            // Overwrites the English texts from InitializeComponent, so these assignments must
            // follow that call.
            lblRemarks.Text = Res.MainRes.TransformerInfo_NamePlateRemarks;
            lblName.Text = Res.MainRes.TransformerInfo_NamePlateName;
            lblSN.Text = Res.MainRes.TransformerInfo_NamePlateSN;
            lblLocation.Text = Res.MainRes.TransformerInfo_NamePlateLocation;
            lblManufacturer.Text = Res.MainRes.TransformerInfo_NamePlateManufact;
            lblType.Text = Res.MainRes.TransformerInfo_NamePlateType;
        }

        /// <summary>
        /// All six boxes share the same DataSource, Trafo.Profil, and differ only in the column
        /// name taken from the profile table schema. The boxes show no transformer data until this
        /// is called, and a second call rebinds them to another transformer.
        /// </summary>
        public void SetTrafoProfil(Peldetix.DataAdapter.Transformer Trafo)
        {
            txtName.DataSource = Trafo.Profil;
            txtName.DataColumn = Trafo._structure.Profiles.NameColumn.ColumnName;

            txtSN.DataSource = Trafo.Profil;
            txtSN.DataColumn = Trafo._structure.Profiles.AddInfoTrafoSNColumn.ColumnName;

            txtLocation.DataSource = Trafo.Profil;
            txtLocation.DataColumn = Trafo._structure.Profiles.AddInfoTrafoLocationColumn.ColumnName;

            txtManufacturer.DataSource = Trafo.Profil;
            txtManufacturer.DataColumn = Trafo._structure.Profiles.AddInfoTrafoManufacturerColumn.ColumnName;

            txtType.DataSource = Trafo.Profil;
            txtType.DataColumn = Trafo._structure.Profiles.AddInfoTrafoTypeColumn.ColumnName;

            txtRemarks.DataSource = Trafo.Profil;
            txtRemarks.DataColumn = Trafo._structure.Profiles.AddInfoTrafoRemarksColumn.ColumnName;
        }

        public bool AllowEdit
        {
            get
            {
                return bAllowEdit;
            }
            set
            {
                bAllowEdit = value;
                // Only direct children of the control are visited. The exact-type check skips
                // labels and would also skip any subclass of TextBox2.
                foreach (System.Windows.Forms.Control c in Controls)
                {
                    if (typeof(Peldetix.Library.CE.Controls.TextBox2) == c.GetType())
                    {
                        c.Enabled = value;
                    }
                }
            }
        }
    }
}
