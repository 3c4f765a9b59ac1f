using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Peldetix.Controls.CT1
{
    /// <summary>
    /// One tap of a connector strip: either a title button, or a checkbox with a colored mark bar.
    /// </summary>
    public class Tapconfig : UserControl
    {
        // Zu diesem TAP gehörender Button
        public Button Button
        {
            get
            {
                return btnButton;
            }
        }

        // Alle TAP die zu der Steckerleiste gehören
        public static List<Tapconfig> AllTaps = new List<Tapconfig>();

        // Zuletzt gesetzter Modus des TAP
        private Mode currentMode = Mode.Title;


        /// <summary>
        /// Der aktuelle Status, in dem der TAP ist
        /// </summary>
        public enum Mode
        {
            Title,
            ActiveControl,
            InactiveControl
        }

        /// <summary>
        /// Standard Konstruktor
        /// </summary>
        public Tapconfig()
        {
            InitializeComponent();
            // Every created instance is added to the shared AllTaps list.
            AllTaps.Add(this);

            //Koordinaten und Höhe müssen bestimmt werden, um die TAP gleichmäßig zu vergrößern
            cbBox.Location = new System.Drawing.Point(4, 0);
            cbBox.Size = new System.Drawing.Size(23, 23);
            cbBox.BackColor = Color.Transparent;


       }
        /// <summary>
        /// Tapconfig Klick Auswertung
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnButton_Click(object sender, EventArgs e)
        {
            // Clicks on both the button and the checkbox are passed on as this control's own
            // Click.
            OnClick(e);
        }

        /// <summary>
        /// CheckBox Checked ESetzung
        /// </summary>
        public bool Checked
        {
            set
            {
                // Ignored while the checkbox is disabled, so an inactive tap stays unchecked.
                if (cbBox.Enabled)
                {
                    cbBox.Checked = value;
                }
                }
            get
            {
                return cbBox.Checked;
            }
        }

        /// <summary>
        /// Ändert den Hintergrund des Controls
        /// </summary>
        public override Color BackColor
        {
            set
            {
                base.BackColor = value;
                cbBox.BackColor = value;
            }

            //Hintergrund des Controls
            get
            {
                return base.BackColor;
            }
        }

        /// <summary>
        /// Farbe der Markierungsleiste
        /// </summary>
        public Color ColorMark
        {
            set
            {
                pnlMark.BackColor = value;
            }
            get
            {
                return pnlMark.BackColor;
            }
        }

        /// <summary>
        /// Farbe der gesamten TAP
        /// </summary>
        public Color Color
        {
            set
            {
                // Goes through the overridden BackColor, so the checkbox gets the color as well.
                this.BackColor = value;
                btnButton.BackColor = value;
            }
            get
            {
                return this.BackColor;
            }
        }
        /// <summary>
        /// Config des TAP
        /// </summary>
        /// <param name="m"></param>
        private void Config(Mode m)
        {
            // Title shows only the button. Both control modes hide the button and show the
            // checkbox and the mark; an inactive checkbox stays visible but disabled.
            currentMode = m;
            switch (m)
            {
                case Mode.Title:
                    cbBox.Visible = false;
                    btnButton.Visible = true;
                    pnlMark.Visible = false;
                    break;
                case Mode.ActiveControl:
                    btnButton.Visible = false;
                    cbBox.Visible = true;
                    cbBox.Enabled = true;
                    pnlMark.Visible = true;
                    break;
                case Mode.InactiveControl:
                    btnButton.Visible = false;
                    cbBox.Visible = true;
                    cbBox.Enabled = false;
                    // Cleared directly, because the Checked setter ignores values while the
                    // checkbox is disabled.
                    cbBox.Checked = false;
                    pnlMark.Visible = true;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Zum Aktivieren oder Deaktivieren der TAP
        /// </summary>
        public bool Enabled
        {
            set
            {
                // Switches to a checkbox mode and hides any title text, but does not erase it.
                if (value)
                    Config(Mode.ActiveControl);
                else
                    Config(Mode.InactiveControl);
            }
            get
            {
                // Read from the checkbox. In Title mode it keeps the state of the last control
                // mode, and is true before any mode was set.
                return cbBox.Enabled;
            }
        }
        /// <summary>
        /// Gibt den Button Text zurück bzw. legt den Button Text fest.
        /// </summary>
        public new string Text
        {
            set
            {
                // Setting the text always switches the tap to Title mode.
                Config(Mode.Title);
                btnButton.Text = value;
            }
            get
            {
                // Returns empty in a control mode, even if a text was set earlier.
                if (currentMode == Mode.Title)
                    return btnButton.Text;
                else
                    return "";
            }
        }
        #region Vom Designer generierter Code - Rührt so wenig daran wie möglich!
        /// <summary> 
        /// Bereinigung aller verwendeten Ressourcen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
                AllTaps.Remove(this);
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.CheckBox cbBox;
        private System.Windows.Forms.Button btnButton;
        private System.Windows.Forms.Panel pnlMark;

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.cbBox = new System.Windows.Forms.CheckBox();
            this.btnButton = new System.Windows.Forms.Button();
            this.pnlMark = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // cbBox
            // 
            this.cbBox.BackColor = System.Drawing.Color.Yellow;
            this.cbBox.Location = new System.Drawing.Point(4, 0);
            this.cbBox.Name = "cbBox";
            this.cbBox.Size = new System.Drawing.Size(23, 23);
            this.cbBox.TabIndex = 1;
            this.cbBox.Click += new System.EventHandler(this.btnButton_Click);
            // 
            // btnButton
            // 
            this.btnButton.Location = new System.Drawing.Point(0, 0);
            this.btnButton.Name = "btnButton";
            this.btnButton.Size = new System.Drawing.Size(23, 23);
            this.btnButton.TabIndex = 2;
            this.btnButton.Text = "X5";
            this.btnButton.Click += new System.EventHandler(this.btnButton_Click);
            // 
            // pnlMark
            // 
            this.pnlMark.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.pnlMark.Location = new System.Drawing.Point(0, 0);
            this.pnlMark.Name = "pnlMark";
            this.pnlMark.Size = new System.Drawing.Size(4, 23);
            // 
            // Tapconfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.BackColor = System.Drawing.Color.Goldenrod;
            this.Controls.Add(this.pnlMark);
            this.Controls.Add(this.cbBox);
            this.Controls.Add(this.btnButton);
            this.Name = "Tapconfig";
            this.Size = new System.Drawing.Size(23, 23);
            this.ResumeLayout(false);

        }

        #endregion

        #endregion

    }
}
