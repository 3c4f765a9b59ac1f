/*
 * A user control that pairs a WindingEditor with a vector-group combo box. The caller builds it
 * with a winding system, then calls SetVector with the primary winding id, which configures the
 * editor's buttons and can preselect a vector group. When the editor raises WindingChanged, this
 * control raises VectorChanged. It then rebuilds the combo items from the winding combination for
 * the primary id and the editor's Schaltgruppe, keeps the earlier choice if the new list still
 * offers it, and enables the combo only while the editor's Use is set.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Peldetix.DataAdapter;

namespace Peldetix.Toolbox.RemoteApp.Remote.TrafoConfig.New
{
    public class VectorEditor : DevExpress.XtraEditors.XtraUserControl
    {
        public bool AllowChangeUse
        {
            set
            {
                this.windingEditor1.AllowChangeUse = value;
            }
        }

        /// <summary>
        /// Primary winding id from SetVector; it stays empty until SetVector is called and feeds
        /// Combi and WindingPrimId.
        /// </summary>
        string TypPrim = string.Empty;

        public VectorEditor(Peldetix.DataAdapter.DataAdapter.WS WindingSystem)
        {
            InitializeComponent();
            this.Winding = WindingSystem;
            this.windingEditor1.WindingSystemSec = WindingSystem;
            // The handler is attached after WindingSystemSec is set, so no change raised during
            // that assignment reaches this control.
            windingEditor1.WindingChanged+=new EventHandler(windingEditor1_WindingChanged);
        }

        public void SetVector(string TypPrim,bool AllowChangeUse)
        {
            // Stored before SetButtons, so that any WindingChanged handling set off by SetButtons
            // already computes Combi from the new primary id.
            this.TypPrim = TypPrim;
            this.windingEditor1.AllowChangeUse = AllowChangeUse;
            this.windingEditor1.SetButtons(TypPrim);
        }
      
        public Peldetix.DataAdapter.DataAdapter.WS Winding;

        public void SetVector(string TypPrim, ProfilTypes.VectorGroups Vector, bool AllowChangeUse)
        {
            SetVector(TypPrim, AllowChangeUse);
            // The VectorGroup setter throws unless cbVector already lists the value, so this
            // succeeds only after the items have been rebuilt for the current windings.
            this.VectorGroup = Vector;
        }

        void ChangeVector(string Vector)
        {
        }

        public bool Use
        {
            get { return this.windingEditor1.Use; }
            set { this.windingEditor1.Use = value; }
        }

        public ProfilTypes.strWindingCombi Combi
        {
            get
            {
                // Worked out afresh on every read from the primary id and the editor's current
                // Schaltgruppe; its VG list supplies the combo items.
                return ProfilTypes.GetWindingCombination(TypPrim, this.windingEditor1.Schaltgruppe);
            }
        }

        public string WindingPrimId
        {
            get { return TypPrim; }
        }
        
        public string WindingSecId
        {
            get { return this.windingEditor1.Schaltgruppe; }
            set { this.windingEditor1.Schaltgruppe = value; }
        }

        public Peldetix.DataAdapter.DataAdapter.WS WindingSystemSec
        {
            get { return this.windingEditor1.WindingSystemSec; }
        }
      
        public int WindingSystemSecFirstTap
        {
            get { return windingEditor1.FirstTap; }
        }

        public int WindingSystemSecLastTap
        {
            get { return windingEditor1.LastTap; }
        }

        public ProfilTypes.VectorGroups VectorGroup
        {
            get
            {
                // If no item is selected and EditValue is null, this unboxing cast throws
                // NullReferenceException.
                return (ProfilTypes.VectorGroups)this.cbVector.EditValue;
            }
            set
            {
                // Only values present as combo items are accepted; the error message names the
                // value and the joined primary and secondary ids.
                if (this.cbVector.Properties.Items.GetItem(value) != null)
                {
                    this.cbVector.EditValue = (ProfilTypes.VectorGroups)value;
                }
                else
                {
                    throw new Exception(string.Format(MainRes.AddTrafo_Expert_TTypeVectorError, value, WindingPrimId + WindingSecId));
                }
            }
        }

        public event EventHandler VectorChanged;

        protected void OnVectorChanged()
        {
            // Does nothing when there are no subscribers; otherwise it raises the event with this
            // control as sender.
            if (VectorChanged != null)
            {
                VectorChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Event Wickelungspolung wurde verändert
        /// Vektorgruppen neu Eintragen
        /// </summary>
        void windingEditor1_WindingChanged(object sender, EventArgs e)
        {
            // Raised before the rebuild, so subscribers that read VectorGroup here still get the
            // previous selection.
            OnVectorChanged();
            // Any failure in the lookup or the rebuild is swallowed, and the combo keeps whatever
            // items it holds at that point.
            try
            {
                ProfilTypes.strWindingCombi Combi = this.Combi;
                // Saved before Clear, so the user's choice can survive the rebuild.
                object OrgVector = this.cbVector.EditValue;

                this.cbVector.Properties.Items.Clear();
                this.cbVector.Properties.Items.Clear();
                foreach (ProfilTypes.VectorGroups P in Combi.VG)
                {
                    this.cbVector.Properties.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem(P.ToString(), P));
                }
                // The first offered group is the default; for example, if the old group is still
                // among the new items, the check below selects it again, and otherwise the first
                // entry stays.
                this.cbVector.SelectedIndex = 0;

                if (this.cbVector.Properties.Items.GetItem(OrgVector) != null)
                {
                    this.cbVector.EditValue = OrgVector;
                }
            }
            catch
            { }

            // Runs even when the rebuild failed, so the combo's enabled state always follows Use.
            this.cbVector.Enabled = this.windingEditor1.Use;
        }

        private System.ComponentModel.IContainer components;
        private WindingEditor windingEditor1;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.ImageComboBoxEdit cbVector;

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
            this.windingEditor1 = new WindingEditor();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.cbVector = new DevExpress.XtraEditors.ImageComboBoxEdit();
            ((System.ComponentModel.ISupportInitialize)(this.cbVector.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // windingEditor1
            // 
            this.windingEditor1.Location = new System.Drawing.Point(0, 0);
            this.windingEditor1.Name = "windingEditor1";
            this.windingEditor1.Size = new System.Drawing.Size(280, 174);
            this.windingEditor1.TabIndex = 3;
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(160, 117);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(31, 13);
            this.labelControl1.TabIndex = 4;
            this.labelControl1.Text = "Vector";
            // 
            // cbVector
            // 
            this.cbVector.Location = new System.Drawing.Point(217, 114);
            this.cbVector.Name = "cbVector";
            this.cbVector.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbVector.Size = new System.Drawing.Size(54, 20);
            this.cbVector.TabIndex = 5;
            // 
            // VectorEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cbVector);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.windingEditor1);
            this.Name = "VectorEditor";
            this.Size = new System.Drawing.Size(280, 174);
            ((System.ComponentModel.ISupportInitialize)(this.cbVector.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
