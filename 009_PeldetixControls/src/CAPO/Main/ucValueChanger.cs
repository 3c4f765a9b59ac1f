/*
 * A row of five buttons (two decrement, a centre one and two increment) that reports each click as
 * an eAction to the callback given in Setup. OnResize recomputes sizes and positions on every size
 * change, which replaces the designer layout. GetButton exposes single buttons, and Text reads and
 * writes the centre caption.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Peldetix.Controls.CAPO.Main
{
    public class ucValueChanger : UserControl
    {
        /// <summary>
        /// DEC, dec, inc, INC and Enter are 0 to 4, and every other name is an alias with one of
        /// those values, so a switch case on DEC also matches eMinusTen and Dec100.
        /// </summary>
        public enum eAction { DEC, dec, inc, INC, Enter,
            // Namen der Capo-Firmware (Frequenz- und Spannungswahl)
            eMinusTen = DEC, eMinusOne = dec, ePlusOne = inc, ePlusTen = INC, eEdit = Enter,
            Dec100 = DEC, Dec10 = dec, Inc10 = inc, Inc100 = INC, Edit = Enter };
        public delegate void delChangerAction(eAction ACTION);

        private System.ComponentModel.IContainer components = null;
        private VistaButton btn_dec2;
        private VistaButton btn_dec1;
        private VistaButton btn_inc2;
        private VistaButton btn_inc1;
        private VistaButton btnU3;

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // Gaps between buttons are 2 px, outer buttons are 4 px wider than inner ones, and the
            // centre is two inner widths. The width therefore splits into 6 units plus 16 px. For
            // width 280 this gives unit 44 and rem 0, so outer 48, inner 44 and centre 88. The
            // buttons sit at x 0, 50, 96, 186 and 232, and the last one ends at 280.
            int idy = Size.Height;
            int idx1 = 2;
            int idx2 = 4;
            int idx = (Size.Width - 4 * idx1 - 2 * idx2) / 6;
            int rem = Size.Width - idx * 6 - 4 * idx1 - 2 * idx2;

            int x0 = 0;
            int x1 = idx, x2 = idx + idx2;
            int x3 = x1 + x1;
            // Pixels left over below one unit go to the centre or the button pairs; for width 290,
            // rem is 4, inner and outer each grow by 1 to 46 and 50, and the row fills exactly
            // 290.
            if ((rem % 2) == 1) x3++;

            switch (rem)
            {
                case 1:
                    x3++;
                    break;

                case 2:
                    x1++;
                    break;

                case 3:
                    x3++;
                    x2++;
                    break;

                case 4:
                    x1++;
                    x2++;
                    break;
            }

            btn_dec2.Size = new System.Drawing.Size(x2, idy);
            btn_dec1.Size = new System.Drawing.Size(x1, idy);
            btnU3.Size = new System.Drawing.Size(x3, idy);
            btn_inc1.Size = new System.Drawing.Size(x1, idy);
            btn_inc2.Size = new System.Drawing.Size(x2, idy);

            btn_dec2.Location = new System.Drawing.Point(x0, 0); x0 += x2 + idx1;
            btn_dec1.Location = new System.Drawing.Point(x0, 0); x0 += x1 + idx1;
            btnU3.Location = new System.Drawing.Point(x0, 0); x0 += x3 + idx1;
            btn_inc1.Location = new System.Drawing.Point(x0, 0); x0 += x1 + idx1;
            btn_inc2.Location = new System.Drawing.Point(x0, 0);
        }

        public ucValueChanger() { InitializeComponent(); }

        /// <summary>
        /// captions needs at least four entries, for the side buttons from left to right; the
        /// centre caption comes from Text. Each call adds new handlers, so a second call makes
        /// every click invoke both callbacks.
        /// </summary>
        public void Setup(delChangerAction action, string[] captions)
        {
            btn_dec2.TextDefault = captions[0];
            btn_dec1.TextDefault = captions[1];
            btn_inc1.TextDefault = captions[2];
            btn_inc2.TextDefault = captions[3];

            btn_dec2.Click += (object s, EventArgs e) => action.Invoke(eAction.DEC);
            btn_dec1.Click += (object s, EventArgs e) => action.Invoke(eAction.dec);
            btn_inc1.Click += (object s, EventArgs e) => action.Invoke(eAction.inc);
            btn_inc2.Click += (object s, EventArgs e) => action.Invoke(eAction.INC);
            btnU3.Click += (object s, EventArgs e) => action.Invoke(eAction.Enter);
        }

        public override string Text
        {
            get { return btnU3.TextDefault; }
            set { btnU3.TextDefault = value; }
        }

        public VistaButton GetButton(eAction action)
        {
            switch (action)
            {
                case eAction.dec: return btn_dec1;
                case eAction.DEC: return btn_dec2;
                case eAction.inc: return btn_inc1;
                case eAction.INC: return btn_inc2;
                case eAction.Enter: return btnU3;
            }
            // Reached only for a value outside the five defined ones.
            return null;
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
            this.btn_dec2 = new VistaButton();
            this.btn_dec1 = new VistaButton();
            this.btn_inc2 = new VistaButton();
            this.btn_inc1 = new VistaButton();
            this.btnU3 = new VistaButton();
            ((System.ComponentModel.ISupportInitialize)(this.btn_dec2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btn_dec1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btn_inc2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btn_inc1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnU3)).BeginInit();
            this.SuspendLayout();
            // 
            // btn_dec2
            // 
            this.btn_dec2.Location = new System.Drawing.Point(0, 0);
            this.btn_dec2.Name = "btn_dec2";
            this.btn_dec2.Size = new System.Drawing.Size(42, 30);
            this.btn_dec2.TabIndex = 12;
            this.btn_dec2.TextDefault = "100 V";
            // 
            // btn_dec1
            // 
            this.btn_dec1.Location = new System.Drawing.Point(58, 3);
            this.btn_dec1.Name = "btn_dec1";
            this.btn_dec1.Size = new System.Drawing.Size(38, 30);
            this.btn_dec1.TabIndex = 11;
            this.btn_dec1.TextDefault = "100 V";
            // 
            // btn_inc2
            // 
            this.btn_inc2.Location = new System.Drawing.Point(238, 3);
            this.btn_inc2.Name = "btn_inc2";
            this.btn_inc2.Size = new System.Drawing.Size(42, 30);
            this.btn_inc2.TabIndex = 10;
            this.btn_inc2.TextDefault = "100 V";
            // 
            // btn_inc1
            // 
            this.btn_inc1.Location = new System.Drawing.Point(181, 3);
            this.btn_inc1.Name = "btn_inc1";
            this.btn_inc1.Size = new System.Drawing.Size(38, 30);
            this.btn_inc1.TabIndex = 9;
            this.btn_inc1.TextDefault = "100 V";
            // 
            // btnU3
            // 
            this.btnU3.Location = new System.Drawing.Point(102, 3);
            this.btnU3.Name = "btnU3";
            this.btnU3.Size = new System.Drawing.Size(75, 30);
            this.btnU3.TabIndex = 8;
            this.btnU3.TextDefault = "100 V";
            // 
            // ucValueChanger
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.btn_dec2);
            this.Controls.Add(this.btn_dec1);
            this.Controls.Add(this.btn_inc2);
            this.Controls.Add(this.btn_inc1);
            this.Controls.Add(this.btnU3);
            this.Name = "ucValueChanger";
            this.Size = new System.Drawing.Size(280, 36);
            ((System.ComponentModel.ISupportInitialize)(this.btn_dec2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btn_dec1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btn_inc2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btn_inc1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnU3)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
