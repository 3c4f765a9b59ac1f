/*
 * Shows a modal dialog that fills one column of every tap row as a straight line through a
 * reference tap. The user picks a column (Unom, Inom or Rnom), a reference tap, that tap's value,
 * a step per tap and a direction. Changing the column or the tap reloads the value from the rows,
 * and changing the column also derives step and direction from neighbouring taps. SetTapRef opens
 * the dialog and, only on OK, writes into the chosen column of each row in the array passed to the
 * constructor.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using Peldetix.DataAdapter;

namespace Peldetix.Toolbox.RemoteApp.Remote.TrafoConfig.Modify
{
    public class TapRefWizard : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// When true, both EditValueChanged handlers return at once and leave the fields as they
        /// are.
        /// </summary>
        private bool m_init;

        private enum eTapStepDir
        {
            Up,
            Down
        }

        /// <summary>
        /// One selectable target: ColumnName indexes the tap DataRow, Description is the combo
        /// text, and Unit labels the step.
        /// </summary>
        private struct strRefColumn
        {
            public string ColumnName;
            public string Description;
            public string Unit;

            public strRefColumn(string ColumnName, string Description, string Unit)
            {
                this.ColumnName = ColumnName;
                this.Description = Description;
                this.Unit = Unit;
            }

            public override string ToString()
            {
                return this.Description;
            }
        }

        private TrafoProfilStructure.SetupTapsRow[] Taps = null;

        private strRefColumn cRefUnom = new strRefColumn("Unom", "Unom", "V");
        private strRefColumn cRefInom = new strRefColumn("Inom", "Inom", "A");
        private strRefColumn cRefRnom = new strRefColumn("Rnom", "Rnom", "Ω");

        public TapRefWizard(DataAdapter.DataAdapter.DeviceType CurrentDeviceType, TrafoProfilStructure.SetupTapsRow[] Taps)
        {
            this.Taps = Taps;

            InitializeComponent();

            cBStepDir.Properties.Items.AddEnum(typeof(eTapStepDir));
            cBRefTap.Properties.Items.Clear();
            for (int i = 0; i < Taps.Length; i++)
                cBRefTap.Properties.Items.Add(new ImageComboBoxItem(Taps[i].Bezeichnung, Taps[i]));
            // Preselects a tap near the middle: 17 taps give 17 / 2 - 1 = 7, the eighth tap; 2
            // taps give index 0.
            cBRefTap.SelectedIndex = Convert.ToInt16(Taps.Length / 2) - 1;

            cBUnit.Properties.Items.Add(new ImageComboBoxItem(cRefUnom.Description, cRefUnom));
            cBUnit.Properties.Items.Add(new ImageComboBoxItem(cRefInom.Description, cRefInom));
            cBUnit.Properties.Items.Add(new ImageComboBoxItem(cRefRnom.Description, cRefRnom));

            // Setting the unit runs cBUnit_EditValueChanged, which fills value, step and
            // direction. The reference tap is chosen above so that handler can read it. Other
            // device types start with Unom, as SpyMark2 does.
            switch (CurrentDeviceType)
            {
                default:
                case DataAdapter.DataAdapter.DeviceType.SpyMark2:
                    cBUnit.EditValue = cRefUnom;
                    break;
                
                case DataAdapter.DataAdapter.DeviceType.iSCAN2007:
                    cBUnit.EditValue = cRefRnom;
                    break;
            }
        }

        /// <summary>
        /// Column that every read and write uses; the unit combo only ever holds strRefColumn
        /// values.
        /// </summary>
        private strRefColumn cRefColumn
        {
            get
            {
                return (strRefColumn)cBUnit.EditValue;
            }
        }

        public TrafoProfilStructure.SetupTapsRow refTap
        {
            get
            {
                return (TrafoProfilStructure.SetupTapsRow)cBRefTap.EditValue;
            }
        }

        /// <summary>
        /// Blocks until the dialog closes; rows change only if OK was pressed, and the result is
        /// passed back to the caller.
        /// </summary>
        public DialogResult SetTapRef(Transformer Transformer)
        {
            this.ShowDialog();

            if (this.DialogResult == DialogResult.OK)
            {
                // Parsed with the current culture; text that is not a number throws here, after
                // the dialog has closed and before any row is changed.
                float RefStep = Convert.ToSingle(txtRefStep.Text);
                float RefValue = Convert.ToSingle(txtRefValue.Text);

                // Up is the first enum item, so index 0 means values rise with the tap index and
                // Down means they fall.
                int iStepDir = ((int)cBStepDir.SelectedIndex == 0 ? 1 : -1);

                for (int iTap = 0; iTap < this.Taps.Length; iTap++)
                {
                    int RefDiff = iTap - (int)cBRefTap.SelectedIndex;
                    // Example: reference index 7, value 230, step 5, Down gives 230 + 2 * 5 * -1 =
                    // 220 at tap 9 and 240 at tap 5.
                    float Value = RefValue + (RefDiff * (RefStep * iStepDir));

                    ((DataRow)this.Taps[iTap])[this.cRefColumn.ColumnName] = Value;
                }
            }
            return this.DialogResult;
        }
        
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        #region Tap Properties

        /// <summary>
        /// Copies the reference tap's value in the chosen column into the value box; any exception
        /// while reading is swallowed and the box keeps its old text.
        /// </summary>
        private void UpdateRefValue()
        {
            try
            {
                this.txtRefValue.Text = this.refTap[this.cRefColumn.ColumnName].ToString();
            }
            catch
            {
            }
        }

        private void cBUnit_EditValueChanged(object sender, System.EventArgs e)
        {
            if (this.m_init) return;
            this.UpdateRefValue();

            // Step and direction come from the reference tap and the tap after it; for the last tap
            // from the tap before it and the last tap. Example: 230 then 225 gives Down with step 5.
            int iRef = Math.Min(this.cBRefTap.SelectedIndex, this.Taps.Length - 2);
            float tap0 = Convert.ToSingle(this.Taps[iRef][this.cRefColumn.ColumnName]);
            float tap1 = Convert.ToSingle(this.Taps[iRef+1][this.cRefColumn.ColumnName]);
            float dTap = (tap1 - tap0);

            this.cBStepDir.EditValue = (dTap >= 0 ? eTapStepDir.Up : eTapStepDir.Down);
            this.txtRefStep.Text = Math.Abs(dTap).ToString();
            // Example: Rnom gives "Ω / Tap".
            this.lblStepUnit.Text = string.Format("{0} / Tap", this.cRefColumn.Unit);
        }

        /// <summary>
        /// A new reference tap reloads only the value; step and direction keep what was last
        /// derived or typed.
        /// </summary>
        private void cBRefTap_EditValueChanged(object sender, System.EventArgs e)
        {
            if (this.m_init) return;
            this.UpdateRefValue();
        }

        #endregion

        #region VS2003 generated code

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer container when called from Dispose(), then lets the form release
        /// its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private DevExpress.XtraEditors.ImageComboBoxEdit cBUnit;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private System.Windows.Forms.Label label3;
        private DevExpress.XtraEditors.ImageComboBoxEdit cBStepDir;
        private DevExpress.XtraEditors.TextEdit txtRefStep;
        private DevExpress.XtraEditors.LabelControl lblStepUnit;
        private DevExpress.XtraEditors.TextEdit txtRefValue;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.ImageComboBoxEdit cBRefTap;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.SimpleButton btnOK;
        private DevExpress.XtraEditors.SimpleButton btnCancel;

        /// <summary>
        /// Builds and places the controls. Only cBUnit and cBRefTap get change handlers, so picking
        /// a direction recalculates nothing.
        /// </summary>
        private void InitializeComponent()
        {
			this.cBUnit = new DevExpress.XtraEditors.ImageComboBoxEdit();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.label3 = new System.Windows.Forms.Label();
			this.cBStepDir = new DevExpress.XtraEditors.ImageComboBoxEdit();
			this.txtRefStep = new DevExpress.XtraEditors.TextEdit();
			this.lblStepUnit = new DevExpress.XtraEditors.LabelControl();
			this.txtRefValue = new DevExpress.XtraEditors.TextEdit();
			this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
			this.cBRefTap = new DevExpress.XtraEditors.ImageComboBoxEdit();
			this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
			this.btnOK = new DevExpress.XtraEditors.SimpleButton();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.cBUnit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cBStepDir.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtRefStep.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtRefValue.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cBRefTap.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// cBUnit
			// 
			this.cBUnit.Location = new System.Drawing.Point(12, 28);
			this.cBUnit.Name = "cBUnit";
			this.cBUnit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																											new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cBUnit.Size = new System.Drawing.Size(57, 20);
			this.cBUnit.TabIndex = 0;
			this.cBUnit.EditValueChanged += new System.EventHandler(this.cBUnit_EditValueChanged);
			// 
			// labelControl1
			// 
			this.labelControl1.Location = new System.Drawing.Point(12, 63);
			this.labelControl1.Name = "labelControl1";
			this.labelControl1.Size = new System.Drawing.Size(22, 13);
			this.labelControl1.TabIndex = 1;
			this.labelControl1.Text = "Step";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(9, 90);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(60, 20);
			this.label3.TabIndex = 3;
			this.label3.Text = "Step Dir";
			// 
			// cBStepDir
			// 
			this.cBStepDir.Location = new System.Drawing.Point(92, 87);
			this.cBStepDir.Name = "cBStepDir";
			this.cBStepDir.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																											 new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cBStepDir.Size = new System.Drawing.Size(78, 20);
			this.cBStepDir.TabIndex = 83;
			// 
			// txtRefStep
			// 
			this.txtRefStep.Location = new System.Drawing.Point(92, 60);
			this.txtRefStep.Name = "txtRefStep";
			this.txtRefStep.Size = new System.Drawing.Size(78, 20);
			this.txtRefStep.TabIndex = 84;
			// 
			// lblStepUnit
			// 
			this.lblStepUnit.Location = new System.Drawing.Point(176, 63);
			this.lblStepUnit.Name = "lblStepUnit";
			this.lblStepUnit.Size = new System.Drawing.Size(34, 13);
			this.lblStepUnit.TabIndex = 85;
			this.lblStepUnit.Text = "V / Tap";
			// 
			// txtRefValue
			// 
			this.txtRefValue.Location = new System.Drawing.Point(92, 28);
			this.txtRefValue.Name = "txtRefValue";
			this.txtRefValue.Size = new System.Drawing.Size(78, 20);
			this.txtRefValue.TabIndex = 86;
			// 
			// labelControl3
			// 
			this.labelControl3.Location = new System.Drawing.Point(176, 31);
			this.labelControl3.Name = "labelControl3";
			this.labelControl3.Size = new System.Drawing.Size(10, 13);
			this.labelControl3.TabIndex = 87;
			this.labelControl3.Text = "@";
			// 
			// cBRefTap
			// 
			this.cBRefTap.Location = new System.Drawing.Point(192, 28);
			this.cBRefTap.Name = "cBRefTap";
			this.cBRefTap.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																											 new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cBRefTap.Size = new System.Drawing.Size(50, 20);
			this.cBRefTap.TabIndex = 88;
			this.cBRefTap.EditValueChanged += new System.EventHandler(this.cBRefTap_EditValueChanged);
			// 
			// labelControl4
			// 
			this.labelControl4.Location = new System.Drawing.Point(192, 9);
			this.labelControl4.Name = "labelControl4";
			this.labelControl4.Size = new System.Drawing.Size(38, 13);
			this.labelControl4.TabIndex = 89;
			this.labelControl4.Text = "Ref Tap";
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(192, 130);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(50, 23);
			this.btnOK.TabIndex = 90;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(12, 130);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(50, 23);
			this.btnCancel.TabIndex = 91;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// TapRefWizard
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(255, 165);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.labelControl4);
			this.Controls.Add(this.cBRefTap);
			this.Controls.Add(this.labelControl3);
			this.Controls.Add(this.txtRefValue);
			this.Controls.Add(this.lblStepUnit);
			this.Controls.Add(this.txtRefStep);
			this.Controls.Add(this.cBStepDir);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.labelControl1);
			this.Controls.Add(this.cBUnit);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TapRefWizard";
			this.Text = "Tap Reference Wizard";
			((System.ComponentModel.ISupportInitialize)(this.cBUnit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cBStepDir.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtRefStep.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtRefValue.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cBRefTap.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

        }
        #endregion
    }
}
