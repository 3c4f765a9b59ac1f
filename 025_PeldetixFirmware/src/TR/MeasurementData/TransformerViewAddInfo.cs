/*
 * Edits a transformer's nameplate data (name, serial number, type, manufacturer, location,
 * remarks) in six text boxes, each with a label beside it. The constructor sets input validation
 * and replaces the designer label texts with localized resources. SetTrafoProfil binds each box to
 * a column of the transformer's profile. AllowEdit switches all text boxes on or off together.
 */
using System.Windows.Forms;

namespace Peldetix.Firmware.TR.MeasurementData
{
    using Control = System.Windows.Forms.Control;

    public class TransformerViewAddInfo : System.Windows.Forms.UserControl
    {        
        public Library.CE.Controls.TextBox2 txtName;
        private System.ComponentModel.IContainer components;
        private Library.CE.Controls.TextBox2 txtType;
        private Library.CE.Controls.TextBox2 txtManufacturer;
        private Library.CE.Controls.TextBox2 txtLocation;
        private Library.CE.Controls.TextBox2 txtSN;
        private Library.CE.Controls.TextBox2 txtRemarks;
        private System.Windows.Forms.Label lblManufacturer;
        private System.Windows.Forms.Label lblLocation;
        private System.Windows.Forms.Label lblSN;
        private System.Windows.Forms.Label lblType;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Label lblRemarks;
        /// <summary>
        /// Starts false although the boxes start enabled; their state changes only when AllowEdit
        /// is set.
        /// </summary>
        private bool bAllowEdit;
        
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
		


        /// <summary>
        /// Rows are 30 px apart from y=4: Name, SN, Type, Manufacturer, Location, Remarks. Tab
        /// order follows TabIndex 95–106, so it runs Name, SN, Location, Manufacturer, Type,
        /// Remarks.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblManufacturer = new System.Windows.Forms.Label();
            this.lblLocation = new System.Windows.Forms.Label();
            this.lblSN = new System.Windows.Forms.Label();
            this.lblType = new System.Windows.Forms.Label();
            this.lblName = new System.Windows.Forms.Label();
            this.lblRemarks = new System.Windows.Forms.Label();
            this.txtRemarks = new Peldetix.Library.CE.Controls.TextBox2();
            this.txtType = new Peldetix.Library.CE.Controls.TextBox2();
            this.txtManufacturer = new Peldetix.Library.CE.Controls.TextBox2();
            this.txtLocation = new Peldetix.Library.CE.Controls.TextBox2();
            this.txtSN = new Peldetix.Library.CE.Controls.TextBox2();
            this.txtName = new Peldetix.Library.CE.Controls.TextBox2();
            this.SuspendLayout();
            // 
            // lblManufacturer
            // 
            this.lblManufacturer.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.lblManufacturer.Location = new System.Drawing.Point(6, 94);
            this.lblManufacturer.Name = "lblManufacturer";
            this.lblManufacturer.Size = new System.Drawing.Size(83, 20);
            this.lblManufacturer.Text = "Manufacturer";
            // 
            // lblLocation
            // 
            this.lblLocation.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.lblLocation.Location = new System.Drawing.Point(6, 124);
            this.lblLocation.Name = "lblLocation";
            this.lblLocation.Size = new System.Drawing.Size(83, 20);
            this.lblLocation.Text = "Location";
            // 
            // lblSN
            // 
            this.lblSN.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.lblSN.Location = new System.Drawing.Point(6, 34);
            this.lblSN.Name = "lblSN";
            this.lblSN.Size = new System.Drawing.Size(83, 20);
            this.lblSN.Text = "SN";
            // 
            // lblType
            // 
            this.lblType.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.lblType.Location = new System.Drawing.Point(6, 64);
            this.lblType.Name = "lblType";
            this.lblType.Size = new System.Drawing.Size(83, 20);
            this.lblType.Text = "Type";
            // 
            // lblName
            // 
            this.lblName.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.lblName.Location = new System.Drawing.Point(6, 4);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(83, 20);
            this.lblName.Text = "Name";
            // 
            // lblRemarks
            // 
            this.lblRemarks.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.lblRemarks.Location = new System.Drawing.Point(6, 154);
            this.lblRemarks.Name = "lblRemarks";
            this.lblRemarks.Size = new System.Drawing.Size(83, 20);
            this.lblRemarks.Text = "Remarks";
            // 
            // txtRemarks
            // 
            this.txtRemarks.Location = new System.Drawing.Point(98, 154);
            this.txtRemarks.Name = "txtRemarks";
            this.txtRemarks.Size = new System.Drawing.Size(133, 20);
            this.txtRemarks.TabIndex = 106;
            // 
            // txtType
            // 
            this.txtType.Location = new System.Drawing.Point(98, 64);
            this.txtType.Name = "txtType";
            this.txtType.Size = new System.Drawing.Size(133, 20);
            this.txtType.TabIndex = 99;
            // 
            // txtManufacturer
            // 
            this.txtManufacturer.Location = new System.Drawing.Point(98, 94);
            this.txtManufacturer.Name = "txtManufacturer";
            this.txtManufacturer.Size = new System.Drawing.Size(133, 20);
            this.txtManufacturer.TabIndex = 98;
            // 
            // txtLocation
            // 
            this.txtLocation.Location = new System.Drawing.Point(98, 124);
            this.txtLocation.Name = "txtLocation";
            this.txtLocation.Size = new System.Drawing.Size(133, 20);
            this.txtLocation.TabIndex = 97;
            // 
            // txtSN
            // 
            this.txtSN.Location = new System.Drawing.Point(98, 34);
            this.txtSN.Name = "txtSN";
            this.txtSN.Size = new System.Drawing.Size(133, 20);
            this.txtSN.TabIndex = 96;
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(98, 4);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(133, 20);
            this.txtName.TabIndex = 95;
            // 
            // TransformerViewAddInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.txtRemarks);
            this.Controls.Add(this.lblRemarks);
            this.Controls.Add(this.txtType);
            this.Controls.Add(this.txtManufacturer);
            this.Controls.Add(this.txtLocation);
            this.Controls.Add(this.txtSN);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblManufacturer);
            this.Controls.Add(this.lblLocation);
            this.Controls.Add(this.lblSN);
            this.Controls.Add(this.lblType);
            this.Controls.Add(this.lblName);
            this.Name = "TransformerViewAddInfo";
            this.Size = new System.Drawing.Size(234, 176);
            this.ResumeLayout(false);
        }

        public TransformerViewAddInfo()
		{
			InitializeComponent();

            this.txtName.Validation = Library.CE.Controls.SipEnums.eValidation.ALL;
            // Only the serial number is limited to numeric input; the other boxes accept any
            // input.
            this.txtSN.Validation = Library.CE.Controls.SipEnums.eValidation.NUMERIC;
            this.txtLocation.Validation = Library.CE.Controls.SipEnums.eValidation.ALL;
            this.txtManufacturer.Validation = Library.CE.Controls.SipEnums.eValidation.ALL;
            this.txtType.Validation = Library.CE.Controls.SipEnums.eValidation.ALL;
            this.txtRemarks.Validation = Library.CE.Controls.SipEnums.eValidation.ALL;

            // Overrides the fixed English texts set in InitializeComponent.
            this.lblRemarks.Text = global::Peldetix.Firmware.Res.MainRes.TransformerInfo_NamePlateRemarks;
            this.lblName.Text = global::Peldetix.Firmware.Res.MainRes.TransformerInfo_NamePlateName;
            this.lblSN.Text = global::Peldetix.Firmware.Res.MainRes.TransformerInfo_NamePlateSN;
            this.lblLocation.Text = global::Peldetix.Firmware.Res.MainRes.TransformerInfo_NamePlateLocation;
            this.lblManufacturer.Text = global::Peldetix.Firmware.Res.MainRes.TransformerInfo_NamePlateManufact;
            this.lblType.Text = global::Peldetix.Firmware.Res.MainRes.TransformerInfo_NamePlateType;		
		}

        public void SetTrafoProfil(Peldetix.DataAdapter.Transformer Trafo)
        {
            // All six boxes share the one profile source and differ only in the column they show.
            this.txtName.DataSource = Trafo.Profil;
            this.txtName.DataColumn = Trafo._structure.Profiles.NameColumn.ColumnName;

            this.txtSN.DataSource = Trafo.Profil;
            this.txtSN.DataColumn = Trafo._structure.Profiles.AddInfoTrafoSNColumn.ColumnName;

            this.txtLocation.DataSource = Trafo.Profil;
            this.txtLocation.DataColumn = Trafo._structure.Profiles.AddInfoTrafoLocationColumn.ColumnName;

            this.txtManufacturer.DataSource = Trafo.Profil;
            this.txtManufacturer.DataColumn = Trafo._structure.Profiles.AddInfoTrafoManufacturerColumn.ColumnName;

            this.txtType.DataSource = Trafo.Profil;
            this.txtType.DataColumn = Trafo._structure.Profiles.AddInfoTrafoTypeColumn.ColumnName;

            this.txtRemarks.DataSource = Trafo.Profil;
            this.txtRemarks.DataColumn = Trafo._structure.Profiles.AddInfoTrafoRemarksColumn.ColumnName;
        }

        public bool AllowEdit
        {
            get { return bAllowEdit; }
            set
            {
                bAllowEdit = value;
                foreach (Control ctrl in Controls)
                {
                    // Exact type match: subclasses of TextBox2 and the labels are left unchanged.
                    if (typeof(Library.CE.Controls.TextBox2) == ctrl.GetType())
                        ctrl.Enabled = value;
                }
            }
        }
    }
}
