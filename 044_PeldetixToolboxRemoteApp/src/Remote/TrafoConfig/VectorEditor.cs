/*
 * A DevExpress user control with one combo box for choosing the test voltage of a vector-group
 * row, which writes the choice back into that row. SetVector stores the row, fills the combo and
 * selects the row's current value. After that, the selection handler writes the chosen
 * VoltageType's code into the stored row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using Peldetix.DataAdapter;
using static Peldetix.DataAdapter.ProfilTypes;
using Peldetix.Toolbox.RemoteApp.Remote.DataAdapters;
using static Peldetix.DataAdapter.TrafoProfilStructure;

namespace Peldetix.Toolbox.RemoteApp.Remote.TrafoConfig
{
    public class VectorEditor : XtraUserControl 
    {
        private IContainer components;
        private LabelControl labelControl4;
        private LabelControl labelControl2;
        private ImageComboBoxEdit cBTRUtest;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.labelControl4 = new LabelControl();
            this.labelControl2 = new LabelControl();
            this.cBTRUtest = new ImageComboBoxEdit();
            ((ISupportInitialize)(this.cBTRUtest.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // labelControl4
            // 
            this.labelControl4.Appearance.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.labelControl4.Appearance.Options.UseFont = true;
            this.labelControl4.Location = new Point(3, 22);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new Size(42, 13);
            this.labelControl4.TabIndex = 66;
            this.labelControl4.Text = "TR Utest";
            // 
            // labelControl2
            // 
            this.labelControl2.Appearance.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.labelControl2.Appearance.Options.UseFont = true;
            this.labelControl2.Location = new Point(3, 3);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new Size(37, 13);
            this.labelControl2.TabIndex = 65;
            this.labelControl2.Text = "Vector";
            // 
            // cBTRUtest
            // 
            this.cBTRUtest.Location = new Point(74, 19);
            this.cBTRUtest.Name = "cBTRUtest";
            this.cBTRUtest.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton(ButtonPredefines.Combo)});
            this.cBTRUtest.Size = new Size(84, 20);
            this.cBTRUtest.TabIndex = 75;
            this.cBTRUtest.SelectedIndexChanged += new EventHandler(this.cBTRUtest_SelectedIndexChanged);
            // 
            // VectorEditor
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.cBTRUtest);
            this.Controls.Add(this.labelControl4);
            this.Controls.Add(this.labelControl2);
            this.Name = "VectorEditor";
            this.Size = new Size(357, 46);
            ((ISupportInitialize)(this.cBTRUtest.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public VectorEditor()
        {
            InitializeComponent();
        }

        public void SetVector(VectorGroupsRow Vector)
        {
            // The row must be stored before the combo is filled or selected, because selecting a
            // value can raise the handler that writes into it.
            this.Vector = Vector;
            if (null != Vector)
            {
                Archiv.FillTestVoltageCombo(cBTRUtest, Vector);

                try
                {
                    cBTRUtest.EditValue = VoltageType.GetVoltageType(Vector.TRUtest);
                }
                catch
                {
                    // If the stored code cannot be mapped, the first entry is selected, and the
                    // handler can then overwrite TRUtest with that entry's code.
                    cBTRUtest.SelectedIndex = 0;
                }
            }
        }

        private VectorGroupsRow Vector;

        private void cBTRUtest_SelectedIndexChanged(object sender, EventArgs e)
        {
            Vector.TRUtest = ((VoltageType)cBTRUtest.EditValue).TRMk2Code;
        }
    }
}
