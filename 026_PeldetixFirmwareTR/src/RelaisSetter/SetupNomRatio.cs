/*
 * Lets the user edit four ratio and angle pairs held in a caller's NomRatio array. The constructor
 * copies entries 0 to 3 into two columns of text boxes. The Ok handler parses every box before
 * writing any value back, so the array is changed either in full or not at all, and a successful
 * save closes the form with DialogResult.OK.
 */
namespace Peldetix.Firmware.TR.RelaisSetter
{
    using Peldetix.DataAdapter;
    using Peldetix.Library.CE;
    using Peldetix.Library.CE.Controls;
    using Peldetix.Library.CE.Forms;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class SetupNomRatio : ExtendedForm
    {
        private IContainer components;
        private Label label2;
        private Label label3;
        private TextBox2 textBox1r;
        private TextBox2 textBox1a;
        private Button btnOk;
        private TextBox2 textBox2r;
        private TextBox2 textBox3r;
        private TextBox2 textBox4r;
        private TextBox2 textBox2a;
        private TextBox2 textBox3a;
        private TextBox2 textBox4a;
        /// <summary>
        /// TBr and TBa run parallel to NR: box i in each column edits NR[i], with rows ordered top
        /// to bottom on the form.
        /// </summary>
        private TextBox2[] TBr;
        private TextBox2[] TBa;
        private NomRatio[] NR;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label2 = new Label();
            this.label3 = new Label();
            this.btnOk = new Button();
            this.textBox4a = new TextBox2();
            this.textBox3a = new TextBox2();
            this.textBox2a = new TextBox2();
            this.textBox4r = new TextBox2();
            this.textBox3r = new TextBox2();
            this.textBox2r = new TextBox2();
            this.textBox1a = new TextBox2();
            this.textBox1r = new TextBox2();
            base.SuspendLayout();
            this.label2.Location = new Point(20, 11);
            this.label2.Name = "label2";
            this.label2.Size = new Size(0x42, 0x15);
            this.label2.Text = "Ratio";
            this.label3.Location = new Point(0x74, 11);
            this.label3.Name = "label3";
            this.label3.Size = new Size(0x53, 0x15);
            this.label3.Text = "Angle [°]";
            this.btnOk.Location = new Point(0xc0, 6);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(0x36, 0x17);
            this.btnOk.TabIndex = 8;
            this.btnOk.Text = "Ok";
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            this.textBox4a.Location = new Point(0x74, 0x7a);
            this.textBox4a.Name = "textBox4a";
            this.textBox4a.Size = new Size(90, 0x17);
            this.textBox4a.TabIndex = 7;
            this.textBox3a.Location = new Point(0x74, 0x5d);
            this.textBox3a.Name = "textBox3a";
            this.textBox3a.Size = new Size(90, 0x17);
            this.textBox3a.TabIndex = 5;
            this.textBox2a.Location = new Point(0x74, 0x40);
            this.textBox2a.Name = "textBox2a";
            this.textBox2a.Size = new Size(90, 0x17);
            this.textBox2a.TabIndex = 3;
            this.textBox4r.Location = new Point(20, 0x7a);
            this.textBox4r.Name = "textBox4r";
            this.textBox4r.Size = new Size(90, 0x17);
            this.textBox4r.TabIndex = 6;
            this.textBox3r.Location = new Point(20, 0x5d);
            this.textBox3r.Name = "textBox3r";
            this.textBox3r.Size = new Size(90, 0x17);
            this.textBox3r.TabIndex = 4;
            this.textBox2r.Location = new Point(20, 0x40);
            this.textBox2r.Name = "textBox2r";
            this.textBox2r.Size = new Size(90, 0x17);
            this.textBox2r.TabIndex = 2;
            this.textBox1a.Location = new Point(0x74, 0x23);
            this.textBox1a.Name = "textBox1a";
            this.textBox1a.Size = new Size(90, 0x17);
            this.textBox1a.TabIndex = 1;
            this.textBox1r.Location = new Point(20, 0x23);
            this.textBox1r.Name = "textBox1r";
            this.textBox1r.Size = new Size(90, 0x17);
            this.textBox1r.TabIndex = 0;
            base.AutoScaleDimensions = new SizeF(96f, 96f);
            base.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            base.ClientSize = new Size(0x103, 0xa3);
            base.Controls.Add(this.textBox4a);
            base.Controls.Add(this.textBox3a);
            base.Controls.Add(this.textBox2a);
            base.Controls.Add(this.textBox4r);
            base.Controls.Add(this.textBox3r);
            base.Controls.Add(this.textBox2r);
            base.Controls.Add(this.btnOk);
            base.Controls.Add(this.textBox1a);
            base.Controls.Add(this.textBox1r);
            base.Controls.Add(this.label3);
            base.Controls.Add(this.label2);
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "SetupNomRatio";
            this.Text = "Setup Nominal Ratios";
            base.ResumeLayout(false);
        }

        internal SetupNomRatio(NomRatio[] NR)
        {
            this.InitializeComponent();
            // The array reference itself is kept, so the Ok handler writes into the caller's
            // array.
            this.NR = NR;
            this.TBr = new TextBox2[] { this.textBox1r, this.textBox2r, this.textBox3r, this.textBox4r };
            this.TBa = new TextBox2[] { this.textBox1a, this.textBox2a, this.textBox3a, this.textBox4a };
            // Both loops take their length from the four boxes, so NR needs at least four entries;
            // any further entries are neither shown nor changed.
            for (int i = 0; i < this.TBr.Length; i++)
            {
                this.TBr[i].Text = NR[i].Ratio.ToString();
            }
            for (int j = 0; j < this.TBa.Length; j++)
            {
                // Angles are shown with two decimals, for example 30.5 as "30.50". Because Ok
                // parses the shown text, saving without edits writes back the rounded angle.
                this.TBa[j].Text = NR[j].Angle.ToString("F2");
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            float[] ratios = new float[this.TBr.Length];
            float[] angles = new float[this.TBa.Length];
            try
            {
                for (int i = 0; i < this.TBr.Length; i++)
                {
                    // Convert.ToSingle throws on text that is not a number. Nothing is written
                    // then, and the form stays open.
                    ratios[i] = Convert.ToSingle(this.TBr[i].Text);
                }
                for (int j = 0; j < this.TBa.Length; j++)
                {
                    angles[j] = Convert.ToSingle(this.TBa[j].Text);
                }
            }
            catch (FormatException)
            {
                return;
            }
            catch (OverflowException)
            {
                return;
            }
            // Values reach NR only after all eight boxes have parsed, so a bad angle also leaves
            // every ratio untouched.
            for (int i = 0; i < this.TBr.Length; i++)
            {
                this.NR[i].Ratio = ratios[i];
            }
            for (int j = 0; j < this.TBa.Length; j++)
            {
                this.NR[j].Angle = angles[j];
            }
            base.DialogResult = DialogResult.OK;
            base.Close();
        }
    }
}
