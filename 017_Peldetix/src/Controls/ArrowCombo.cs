/*
 * A left/right arrow selector that steps through an untyped Items list and shows the current item
 * in a centered label. Each index change goes through the private CurrentItemIndex setter, which
 * enables or disables the two arrows, refreshes the label and raises SelectedValueChanged.
 * SelectedItem, SelectedIndex and SelectedText are all wrappers over that one setter. Refresh
 * builds the label text from UserFormat if one is set, otherwise from the item's ToString.
 */
using Peldetix.Library.CE.Forms;
using Resco.Controls.OutlookControls;
using System;
using Resco;

using System.Windows.Forms;
using System.Drawing;
using Resco.Controls.SmartGrid;

namespace Peldetix.Controls
{
    public class ArrowCombo : UserControl
    {
        #region Controls
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblVoltageCurrent;
        private Peldetix.Controls.ArrowButton btnNext;
        private Peldetix.Controls.ArrowButton btnPrev;
        #endregion


        #region internal
        /// <summary>
        /// Backing index; the getters read it directly, while every write goes through the
        /// CurrentItemIndex setter so the arrows and label stay in step.
        /// </summary>
        private int _CurrentItemIndex;
        #endregion

       
        #region Public
        
        /// <summary>
        /// items in the combo strip
        /// </summary>
        public System.Collections.ArrayList Items { get; private set; }
        
        /// <summary>
        /// (delegate) used to override the display of the text to the lblt;
        /// </summary>

        public delegate string DelFormatItem(object o);
        /// <summary>
        /// When set, Refresh shows this delegate's result instead of ToString; SelectedText still
        /// reads and matches items by ToString.
        /// </summary>
        public DelFormatItem UserFormat;
        #endregion
        
        #region Internal Changers

        private int CurrentItemIndex
        {
            get
            {
                return _CurrentItemIndex;
            }
            set
            {
                // Compared before the assignment below, because afterwards the old value is gone.
                bool fireEvent = _CurrentItemIndex != value;
                
                
                // With 3 items and value 2, 2 < 2 is false, so Next is disabled and Prev enabled;
                // a disabled control disables both arrows whatever the index.
                if (value < Items.Count - 1 && this.Enabled)
                    btnNext.Enabled = true;
                else
                    btnNext.Enabled = false;

                if (value > 0 && this.Enabled)
                    btnPrev.Enabled = true;
                else
                    btnPrev.Enabled = false;

                _CurrentItemIndex = value;
                // The setter does not range-check, so Items[index] in Refresh can throw; the catch
                // lets the event still fire.
                try
                {
                    this.Refresh();
                }
                catch
                { }
                if (fireEvent)
                {
                    // Raised for any index change, from the arrows or from the public setters,
                    // always with null EventArgs.
                    OnSelectedValueChanged(null);
                }
            }
        }
        


        #endregion

        #region Wrapped accessors
        
        /// <summary>
        /// This property gets and sets the object in the CurrentItemIndex (Set finds the object and sets the appropriate index)
        /// </summary>
        public object SelectedItem
        {
            get
            {
                try
                {
                    // An index outside Items throws here and is turned into null.
                    return  Items[_CurrentItemIndex];
                }
                catch
                {
                    return null;
                }
            }
            set 
            {
                // ArrayList.IndexOf returns -1 when no item Equals the value, which disables Prev
                // and makes Refresh leave the label text unchanged.
                this.SelectedIndex = Items.IndexOf(value);
            }
        }


        /// <summary>
        /// This passes through to the Current Item index
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return _CurrentItemIndex;
            }
            set
            {
                CurrentItemIndex = value;
            }
        }

        /// <summary>
        /// The user interface portion of the current object goes straight to the label
        /// </summary>
        public string SelectedText
        {
            get
            {
                try
                {
                    // A null SelectedItem throws on ToString and yields an empty string.
                    return SelectedItem.ToString();
                }
                catch
                {
                    return string.Empty;
                }
            }
            set 
            {
                // First item whose ToString equals the value wins; with no match the selection
                // falls back to index 0.
                foreach (Object obj in Items)
                {
                    if (value.Equals(obj.ToString()))
                    {
                        SelectedItem = obj;
                        return; //BAIL
                    }
                }
                SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Hides the base Font so that setting it through ArrowCombo also restyles the label.
        /// </summary>
        public new Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                base.Font = value;
                lblVoltageCurrent.Font = value;
            }
        }

        #endregion

       

        #region Init
        public ArrowCombo()
        {
            InitializeComponent();
            btnNext.ArrowDirection=ArrowButton.Directions.Right;
            btnPrev.ArrowDirection=ArrowButton.Directions.Left;
            // Created after InitializeComponent, so code running during it sees a null Items;
            // Refresh checks for that.
            Items = new System.Collections.ArrayList();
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
            this.btnNext = new Peldetix.Controls.ArrowButton();
            this.btnPrev = new Peldetix.Controls.ArrowButton();
            this.lblVoltageCurrent = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.btnNext)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnPrev)).BeginInit();
            this.SuspendLayout();
            // 
            // btnNext
            // 
            this.btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNext.AutoTransparent = false;
            this.btnNext.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(105)))), ((int)(((byte)(211)))));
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
            this.btnPrev.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(105)))), ((int)(((byte)(211)))));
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

       
        #endregion

        #region Arrows Clicking
        private void btnNext_Click(object sender, EventArgs e)
        {
            // Stays in range even before the arrow states have been set by the index setter.
            if (CurrentItemIndex < Items.Count - 1)
                CurrentItemIndex++;
        }

        private void btnPrev_Click(object sender, EventArgs e)
        {
            if (CurrentItemIndex > 0)
                CurrentItemIndex--;
        }

        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                // Pushes the same color onto both arrow buttons and the control itself.
                this.btnNext.BackColor = this.btnPrev.BackColor = base.BackColor = value;
            }
        }

        #endregion


        protected override void OnEnabledChanged(EventArgs e)
        {

            // Reassigning the unchanged index reruns the arrow enable rules for the new Enabled
            // state without raising SelectedValueChanged.
            CurrentItemIndex = CurrentItemIndex;
            base.OnEnabledChanged(e);
        }


        /// <summary>
        /// Override this method to refer ot the CurrentItemIndex variable
        /// </summary>
        public override void Refresh()
        {
            // An empty list or an index below 0 leaves the label as it was, "-" until an item is
            // first shown.
            if (Items != null && Items.Count != 0 && CurrentItemIndex >= 0)
            {
                if (this.UserFormat != null)
                {
                    lblVoltageCurrent.Text = UserFormat(Items[CurrentItemIndex]);
                }
                else
                {
                    lblVoltageCurrent.Text = Items[CurrentItemIndex].ToString();
                }
            }
            base.Refresh();
        }
        
        /// <summary>
        /// Event called whenever a user changes the value through the combo arrows
        /// </summary>
        public event EventHandler SelectedValueChanged;

        private void OnSelectedValueChanged(EventArgs e)
        {
            if (this.SelectedValueChanged != null)
                SelectedValueChanged(this, e);
        }
            
    }
}
