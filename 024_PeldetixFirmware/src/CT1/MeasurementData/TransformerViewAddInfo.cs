/*
 * Shows a transformer profile's nameplate details (name, serial number, type, manufacturer,
 * location, remarks) as editable text boxes. The constructor sets input validation and localized
 * label text. SetTrafoProfil then binds every box to one column of the same profile row through
 * the TextBox2 DataSource/DataColumn pair, so the boxes stay empty until it is called. AllowEdit
 * switches all the text boxes on or off together.
 */
using System;
using System.Windows.Forms;
using System.Data;
using Peldetix.DataAdapter;

namespace Peldetix.Firmware.CT1.MeasurementData
{
    public class TransformerViewAddInfo : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Last transformer passed to SetTrafoProfil; null until that call.
        /// </summary>
        Transformer trafo;
        /// <summary>
        /// Backing value for AllowEdit; only the setter applies it to the controls.
        /// </summary>
        bool bAllowEdit;
        #region InitializeComponent()
        private System.ComponentModel.IContainer components;
        #endregion
        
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
        /// <summary>
        /// Public, unlike the other boxes, so code outside the class can reach the name box
        /// directly.
        /// </summary>
        public Peldetix.Library.CE.Controls.TextBox2 txtName;


        public TransformerViewAddInfo()
        {
            InitializeComponent();
            txtName.Validation = Peldetix.Library.CE.Controls.SipEnums.eValidation.AlfaOrNumberFreeText;
            // The serial number box uses eValidation.All, while every other box uses
            // AlfaOrNumberFreeText.
            txtSN.Validation = Peldetix.Library.CE.Controls.SipEnums.eValidation.All;
            txtLocation.Validation = Peldetix.Library.CE.Controls.SipEnums.eValidation.AlfaOrNumberFreeText;
            txtManufacturer.Validation = Peldetix.Library.CE.Controls.SipEnums.eValidation.AlfaOrNumberFreeText;
            txtType.Validation = Peldetix.Library.CE.Controls.SipEnums.eValidation.AlfaOrNumberFreeText;
            txtRemarks.Validation = Peldetix.Library.CE.Controls.SipEnums.eValidation.AlfaOrNumberFreeText;
      

            //set label
            lblRemarks.Text = Res.MainRes.TransformerInfo_NamePlateRemarks;
            // These resource texts replace the placeholder texts set in InitializeComponent, so
            // they must be assigned after that call.
            lblName.Text = Res.MainRes.TransformerInfo_NamePlateName;
            lblSN.Text = Res.MainRes.TransformerInfo_NamePlateSN;
            lblLocation.Text = Res.MainRes.TransformerInfo_NamePlateLocation;
            lblManufacturer.Text = Res.MainRes.TransformerInfo_NamePlateManufact;
            lblType.Text = Res.MainRes.TransformerInfo_NamePlateType;

            txtType.TextChanged += delegate(object sender, EventArgs e)
            {
                if (trafo != null) { }
            };

        }

        public void SetTrafoProfil(Transformer Trafo)
        {
            // All six boxes share the one row from Trafo.Profil. Column names come from the typed
            // table's column objects rather than literals, and a null Trafo throws here before any
            // field changes.
            txtName.DataSource = (System.Data.DataRow)Trafo.Profil;
            txtName.DataColumn = Trafo._structure.Profiles.NameColumn.ColumnName;
            txtSN.DataSource = (System.Data.DataRow)Trafo.Profil;
            txtSN.DataColumn = Trafo._structure.Profiles.AddInfoTrafoSNColumn.ColumnName;
            txtLocation.DataSource = (System.Data.DataRow)Trafo.Profil;
            txtLocation.DataColumn = Trafo._structure.Profiles.AddInfoTrafoLocationColumn.ColumnName;
            txtManufacturer.DataSource = (System.Data.DataRow)Trafo.Profil;
            txtManufacturer.DataColumn = Trafo._structure.Profiles.AddInfoTrafoManufacturerColumn.ColumnName;
            txtType.DataSource = (System.Data.DataRow)Trafo.Profil;
            txtType.DataColumn = Trafo._structure.Profiles.AddInfoTrafoTypeColumn.ColumnName;
            txtRemarks.DataSource = (System.Data.DataRow)Trafo.Profil;
            txtRemarks.DataColumn = Trafo._structure.Profiles.AddInfoTrafoRemarksColumn.ColumnName;

            // Stored only after all bindings succeed, so a failed cast leaves the earlier
            // transformer in place.
            trafo = Trafo;           
        }

        public bool AllowEdit
        {
            get { return bAllowEdit; }
            // Stores the flag first, then applies it to the boxes.
            set { bAllowEdit = value; EnableDisable(value); }
        }

        private void EnableDisable(bool Enable)
        {
            foreach (System.Windows.Forms.Control virct in this.Controls)
            {
                // Exact type match: labels, and any subclass of TextBox2, keep their state. Only
                // direct children of this control are checked.
                if (typeof(Peldetix.Library.CE.Controls.TextBox2) == virct.GetType())
                {
                    virct.Enabled = Enable;
                }
            }

        }

        #region Dispose()
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region InitializeComponent()
        /// <summary>
        /// Rows are 30 px apart, in the order Name, SN, Type, Manufacturer, Location, Remarks, with
        /// labels at x=6 and boxes at x=98.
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

        #endregion

       
    }
}
