/*
 * A left/right stepper over an ArrayList: the arrow buttons move a private index by one and the
 * label shows the item at that index. Every index change goes through the CurrentItemIndex setter.
 * That includes the buttons and the SelectedIndex, SelectedItem and SelectedText setters. The
 * setter updates the buttons, redraws the label and raises SelectedValueChanged when the index
 * actually changed.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Peldetix.Controls
{
    public class ArrowCombo : UserControl
    {
        int _CurrentItemIndex;
        public ArrayList Items { get; private set; }
        public delegate string DelFormatItem(Object o);

        /// <summary>
        /// Optional label formatter; while null, Refresh uses the item's ToString.
        /// </summary>
        public DelFormatItem UserFormat = null;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblVoltageCurrent;
        private ArrowButton btnNext;
        private ArrowButton btnPrev;

        private int CurrentItemIndex
        {
            get { return _CurrentItemIndex; }
            set
            {
                // Taken before the assignment so that writing the same value updates the buttons
                // without raising the event.
                bool raiseSelectValueChanged = (_CurrentItemIndex != value);
                // Next is enabled only below the last index and Prev only above 0, and both only
                // while the control itself is enabled.
                btnNext.Enabled = (value < Items.Count - 1 && this.Enabled);
                btnPrev.Enabled = (value > 0 && this.Enabled);
                _CurrentItemIndex = value;
                try { Refresh(); } catch { }
                if (raiseSelectValueChanged) OnSelectedValueChanged(null);
            }
        }

        /// <summary>
        /// An item not in Items gives -1 from IndexOf; the getter then returns null because the
        /// out-of-range access is caught.
        /// </summary>
        public object SelectedItem { get { try { return Items[_CurrentItemIndex]; } catch { return null; } } set { SelectedIndex = Items.IndexOf(value); } }

        public int SelectedIndex { get { return _CurrentItemIndex; } set { CurrentItemIndex = value; } }

        public string SelectedText
        {
            get { try { return SelectedItem.ToString(); } catch { return String.Empty; } }
            set
            {
                // Matches by ToString and the first hit wins; with no match the selection falls
                // back to index 0.
                foreach (var item in Items)
                {
                    if (value.Equals(item.ToString()))
                    {
                        SelectedItem = item;
                        return;
                    }
                }
                SelectedIndex = 0;
            }
        }

        /// <summary>
        /// This hides base Font rather than overriding it, so the label follows only when the font
        /// is set through an ArrowCombo reference.
        /// </summary>
        public new Font Font
        {
            get { return base.Font; }
            set { base.Font = value; lblVoltageCurrent.Font = value; }
        }



        public ArrowCombo()
        {
            InitializeComponent();
            btnNext.ArrowDirection = ArrowButton.Directions.Right;
            btnPrev.ArrowDirection = ArrowButton.Directions.Left;
            Items = new ArrayList();
            btnPrev.Enabled = false;
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            CurrentItemIndex++;
        }

        private void btnPrev_Click(object sender, EventArgs e)
        {
            CurrentItemIndex--;
        }

        public override Color BackColor
        {
            get { return base.BackColor; }
            set { btnNext.BackColor = btnPrev.BackColor = base.BackColor = value; }
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            // Re-runs the setter with the same index so the buttons follow the new Enabled state;
            // no event is raised.
            CurrentItemIndex = CurrentItemIndex;
            base.OnEnabledChanged(e);
        }

        public override void Refresh()
        {
            // With no items or a negative index the label keeps its previous text.
            if (Items != null && Items.Count > 0 && CurrentItemIndex >= 0)
            {
                if (UserFormat!=null) lblVoltageCurrent.Text = UserFormat(Items[CurrentItemIndex]);
                else lblVoltageCurrent.Text = Items[CurrentItemIndex].ToString();
            }
            base.Refresh();
        }

        public event EventHandler SelectedValueChanged;

        private void OnSelectedValueChanged(EventArgs e)
        {
            if (SelectedValueChanged != null) SelectedValueChanged(this, e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btnNext = new ArrowButton();
            this.btnPrev = new ArrowButton();
            this.lblVoltageCurrent = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.btnNext)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnPrev)).BeginInit();
            this.SuspendLayout();
            // 
            // btnNext
            // 
            this.btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNext.AutoTransparent = false;
            this.btnNext.BorderColor = System.Drawing.Color.FromArgb(211, 105, 211);
            this.btnNext.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.btnNext.Location = new System.Drawing.Point(126, 0);
            this.btnNext.Name = "btnNext";
            this.btnNext.Selected = false;
            this.btnNext.Size = new System.Drawing.Size(26, 25);
            this.btnNext.StretchImage = true;
            this.btnNext.TabIndex = 17;
            this.btnNext.TextDefault = ">";
            this.btnNext.UseDefaultFont = true;
            this.btnNext.VistaButtonInflate = new System.Drawing.Size(-2, -2);
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnPrev
            // 
            this.btnPrev.AutoTransparent = false;
            this.btnPrev.BorderColor = System.Drawing.Color.FromArgb(211, 105, 211);
            this.btnPrev.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.btnPrev.Location = new System.Drawing.Point(0, 0);
            this.btnPrev.Name = "btnPrev";
            this.btnPrev.Selected = false;
            this.btnPrev.Size = new System.Drawing.Size(26, 25);
            this.btnPrev.StretchImage = true;
            this.btnPrev.TabIndex = 16;
            this.btnPrev.TextDefault = "<";
            this.btnPrev.UseDefaultFont = true;
            this.btnPrev.VistaButtonInflate = new System.Drawing.Size(-2, -2);
            this.btnPrev.Click += new System.EventHandler(this.btnPrev_Click);
            // 
            // lblVoltageCurrent
            // 
            this.lblVoltageCurrent.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblVoltageCurrent.Location = new System.Drawing.Point(0, 5);
            this.lblVoltageCurrent.Name = "lblVoltageCurrent";
            this.lblVoltageCurrent.Size = new System.Drawing.Size(152, 20);
            this.lblVoltageCurrent.Text = "-";
            this.lblVoltageCurrent.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // ArrowCombo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnPrev);
            this.Controls.Add(this.lblVoltageCurrent);
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
            this.Name = "ArrowCombo";
            this.Size = new System.Drawing.Size(152, 25);
            ((System.ComponentModel.ISupportInitialize)(this.btnNext)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnPrev)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
