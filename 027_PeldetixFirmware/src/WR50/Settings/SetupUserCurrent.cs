/*
 * Lets the user pick three current values with scroll bars and writes them, in amperes, into the
 * shared configuration. Each bar counts in hundredths of an ampere, with limits set per device
 * type. RoundSpecial turns a bar position into milliamperes on a coarser grid. The ValueChanged
 * handler snaps the bar back onto that grid, sets its arrow step and shows the rounded value in
 * the matching label. OK stores all three rounded values and closes; Cancel closes without
 * writing.
 */
using System;
using Peldetix.Library.CE.Forms;
using System.Windows.Forms;
using Peldetix.Library.CE;

namespace Peldetix.Firmware.WR50.Settings
{
    public class SetupUserCurrent : ExtendedForm
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Shared configuration singleton: it supplies the device type, the lower-limit option and
        /// the three stored currents, and receives the new ones on OK.
        /// </summary>
        private Config _cfg = Config.GetInstance;

        private Button btnOk;
        private Button btnCancel;
        private HScrollBar hScrollBar1;
        private Label lblC1;
        private Label lblC2;
        private HScrollBar hScrollBar2;
        private HScrollBar hScrollBar3;
        private Label lblC3;
        /// <summary>
        /// Guards hScrollBar_ValueChanged against re-entry, because its own snap assignment to
        /// sb.Value raises ValueChanged again.
        /// </summary>
        private bool Lock = false;

        /// <summary>
        /// Creates an new instance of the SetupUserCurrent class.
        /// </summary>
        public SetupUserCurrent()
        {
            // Controls and their ValueChanged wiring must exist before the scroll bars are
            // initialised below.
            InitializeComponent();
            this.Text = ResWR.MainRes.Setup_UserCurrentTitle;
            this.btnCancel.Text = ResWR.MainRes.Setup_UserCurrent_Cancel;
            this.btnOk.Text = ResWR.MainRes.Setup_UserCurrent_OK;

            InitScrollBar(this.hScrollBar1, _cfg.UserCurrent.Value[0]);
            InitScrollBar(this.hScrollBar2, _cfg.UserCurrent.Value[1]);
            InitScrollBar(this.hScrollBar3, _cfg.UserCurrent.Value[2]);
            // Called directly so every label is filled and every bar snapped, even when
            // InitScrollBar left a value unchanged and so raised no event.
            this.hScrollBar_ValueChanged(this.hScrollBar1, null);
            this.hScrollBar_ValueChanged(this.hScrollBar2, null);
            this.hScrollBar_ValueChanged(this.hScrollBar3, null);
        }
        private void InitScrollBar(HScrollBar sb, double startVal)
        {
            switch (_cfg.Type)
            {
                case Config.WRTypes.WR50_12:
                    sb.Minimum = 3;
                    sb.Maximum = 5050;
                    break;
                case Config.WRTypes.WR50_2:
                    // With MinCurrentSettings2A on, the WR50_2 bar starts at 200 (2 A) instead of
                    // 500 (5 A).
                    if (_cfg.MinCurrentSettings2A.Value)
                        sb.Minimum = 200;
                    else
                        sb.Minimum = 500;
                    sb.Maximum = 5050;
                    break;
                case Config.WRTypes.WR14:
                    sb.Minimum = 3;
                    sb.Maximum = 1600;
                    break;
                case Config.WRTypes.WR100:
                    sb.Minimum = 3;
                    sb.Maximum = 10050;
                    break;
                default:
                    sb.Minimum = 3;
                    sb.Maximum = 5050;
                    break;
            }
            // With LargeChange 100 the thumb reaches only Maximum − 99, e.g. 4951 for 5050, which
            // RoundSpecial turns into 50000 mA (50 A); WR14 gives 1501 → 15000 mA and WR100 gives
            // 9951 → 100000 mA.
            sb.LargeChange = 100;
            // Stored amperes become hundredths, e.g. 1.5 A → 150; the result is raised to Minimum,
            // so a stored 0 starts at the lowest position.
            sb.Value = Math.Max(sb.Minimum, (int)(startVal * 100));
        }

        private void SetupUserCurrent_Load(object sender, EventArgs e)
        {

        }

        private void button1_Click(object sender, EventArgs e)
        {
            // An exception is swallowed and the form still closes, so values not yet written keep
            // their old content.
            try
            {
                // RoundSpecial yields milliamperes, so ×0.001 stores amperes, e.g. position 150 →
                // 1500 → 1.5 A.
                _cfg.UserCurrent.Value[0] = RoundSpecial(hScrollBar1.Value) * 0.001f;
                _cfg.UserCurrent.Value[1] = RoundSpecial(hScrollBar2.Value) * 0.001f;
                _cfg.UserCurrent.Value[2] = RoundSpecial(hScrollBar3.Value) * 0.001f;
            }
            catch
            { }
            Close();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            // Closes without touching the configuration, discarding the scroll positions.
            Close();
        }

        private int RoundToSignificance(Int32 number, Int32 significance)
        {
            double r1 = number / significance;
            r1 = Math.Round(r1, 0);
            return (Convert.ToInt32(r1 * significance));
        }
        /// <summary>
        /// Maps a position in hundredths of an ampere to a rounded current in milliamperes; the
        /// grid depends on the device type and gets coarser as the current grows.
        /// </summary>
        private int RoundSpecial(int z)
        {
            int r;

            switch (_cfg.Type)
            {
                case Config.WRTypes.WR50_12:
                case Config.WRTypes.WR100:
                    // Positions up to 19 map to fixed values (3 → 25 mA, 19 → 200 mA). Up to 104
                    // they round to the nearest 100 mA (57 → 600), 105 to 150 give 1500, 151 to
                    // 200 give 2000, and above that they round to 1000 mA (250 → 3000).
                    if (z <= 3)
                        return 25;
                    if (z <= 6)
                        return 50;
                    if (z <= 8)
                        return 75;
                    if (z <= 10)
                        return 100;
                    if (z <= 19)
                        return 200;
                    if (z <= 104)
                        return ((((z * 10) + 50) / 100) * 100);
                    if (z <= 150)
                        return 1500;
                    if (z <= 200)
                        return 2000;
                    return ((((z * 10) + 500) / 1000) * 1000);
                case Config.WRTypes.WR14:
                    // WR14 keeps 25 mA steps up to position 21 (13 → 125 mA) and rounds to 100 mA
                    // up to 205. Exactly 210 maps to 2500, and anything else rounds to 500 mA,
                    // e.g. 1234 → 12500.
                    if (z <= 3)
                        return 25;
                    if (z <= 6)
                        return 50;
                    if (z <= 8)
                        return 75;
                    if (z <= 11)
                        return 100;
                    if (z <= 13)
                        return 125;
                    if (z <= 16)
                        return 150;
                    if (z <= 18)
                        return 175;
                    if (z <= 21)
                        return 200;
                    if (z <= 205)
                        return ((((z * 10) + 50) / 100) * 100);
                    if (z == 210)
                        return 2500;
                    return ((((z * 10) + 250) / 500) * 500);
                default:
                    // Before rounding, WR50_2 positions above 5000 are capped at 5000.
                    switch (_cfg.Type)
                    {
                        case Config.WRTypes.WR50_2:
                        case Config.WRTypes.WR50_12:
                            if (z > 5000)
                                z = 5000;
                            break;
                        case Config.WRTypes.WR14:
                            if (z > 1500)
                                z = 1500;
                            break;
                        case Config.WRTypes.WR100:
                            if (z > 10000)
                                z = 10000;
                            break;
                    }
                    // Below 10 the position is only scaled (7 → 70 mA). Below 100 it rounds to 100
                    // mA (57 → 600), below 250 to 500 mA (150 → 1500), and above that to 1000 mA
                    // (1234 → 12000).
                    if (z < 10)//below 0.1 A
                        r = z * 10;
                    else if (z < 100)  //0.1 A to 1 A
                        r = ((z + 5) / 10) * 100;
                    else if (z < 250)   //1 A to 2,5 A
                        r = ((z + 25) / 50) * 500;
                    else //above 2,5 A
                        r = ((z + 50) / 100) * 1000;  // glatt
                    break;
            }
            return r;


        }

        private string FormatSpecial(double r)
        {
            // Decimals shrink as the current grows. WR14 shows three below 0.3 A; other types
            // except WR50_2 show three below 0.1 A, while WR50_2 shows two. Then one decimal below
            // 2.5 A and none above, e.g. 0.075 → "0.075 A", 12 → "12 A".
            if (_cfg.Type == Config.WRTypes.WR14)
            {
                if (r < 0.300d)
                    return r.ToString("0.000 A");    // < 0.3A
                else
                    return r.ToString("0.0 A");
            }
            if (_cfg.Type != Config.WRTypes.WR50_2)
                if (r < 0.100)
                    return r.ToString("0.000 A");    // < 0.1A

            if (r < 0.100)
                return r.ToString("0.00 A");    // < 0.1A
            if (r < 1.0)
                return r.ToString("0.0 A");    // < 1.0A
            if (r < 2.5)
                return r.ToString("0.0 A");    // < 2.5A
            return r.ToString("0 A");
        }

        /// <summary>
        /// Arrow-click step in hundredths of an ampere for the current position, banded like the
        /// rounding grid, e.g. WR50_2 at 57 steps by 10 (0.1 A).
        /// </summary>
        private int CalcSmallSteps(int val)
        {
            switch (_cfg.Type)
            {
                case Config.WRTypes.WR50_2:
                    if (val <= 10)
                        return 1;
                    if (val <= 100)
                        return 10;
                    if (val <= 250)
                        return 50;
                    return 100;
                case Config.WRTypes.WR14:
                    if (val <= 17)
                        return 2;
                    if (val <= 200)
                        return 10;
                    return 50;
                case Config.WRTypes.WR50_12:
                case Config.WRTypes.WR100:
                default:
                    if (val <= 10)
                        return 2;
                    if (val <= 100)
                        return 10;
                    if (val <= 200)
                        return 50;
                    return 100;
            }
            
        }

        private void hScrollBar_ValueChanged(object sender, EventArgs e)
        {
            HScrollBar sb = (HScrollBar)sender;

            // Updated before the Lock check, so the step also follows the value set by the snap
            // below.
            sb.SmallChange = CalcSmallSteps(sb.Value);

            if (Lock) return;
            Lock = true;
            // Converts the rounded mA back to hundredths and moves the bar there, e.g. 57 → 600 mA
            // → 60. The bar is held at Minimum when the grid point lies lower, as for WR50_12
            // position 3 → 25 mA → 2 → 3.
            int i = Math.Max(sb.Minimum, RoundSpecial(sb.Value) / 10);
            if (i != sb.Value) sb.Value = i;

            // The label shows RoundSpecial of the snapped position, so it can differ from the bar,
            // e.g. 0.025 A while the bar sits at 3.
            string str = FormatSpecial(RoundSpecial(sb.Value) * 0.001);
            if (sender == hScrollBar1)
                lblC1.Text = "U1 = " + str;
            if (sender == hScrollBar2)
                lblC2.Text = "U2 = " + str;
            if (sender == hScrollBar3)
                lblC3.Text = "U3 = " + str;
            Lock = false;
        }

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.hScrollBar1 = new System.Windows.Forms.HScrollBar();
            this.lblC1 = new System.Windows.Forms.Label();
            this.lblC2 = new System.Windows.Forms.Label();
            this.hScrollBar2 = new System.Windows.Forms.HScrollBar();
            this.hScrollBar3 = new System.Windows.Forms.HScrollBar();
            this.lblC3 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(167, 109);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(60, 23);
            this.btnOk.TabIndex = 3;
            this.btnOk.Text = "Ok";
            this.btnOk.Click += new System.EventHandler(this.button1_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(79, 109);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(60, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.button2_Click);
            // 
            // hScrollBar1
            // 
            this.hScrollBar1.Location = new System.Drawing.Point(97, 15);
            this.hScrollBar1.Maximum = 59;
            this.hScrollBar1.Minimum = 2;
            this.hScrollBar1.Name = "hScrollBar1";
            this.hScrollBar1.Size = new System.Drawing.Size(130, 18);
            this.hScrollBar1.TabIndex = 13;
            this.hScrollBar1.Value = 2;
            this.hScrollBar1.ValueChanged += new System.EventHandler(this.hScrollBar_ValueChanged);
            // 
            // lblC1
            // 
            this.lblC1.Location = new System.Drawing.Point(12, 15);
            this.lblC1.Name = "lblC1";
            this.lblC1.Size = new System.Drawing.Size(82, 18);
            this.lblC1.Text = "B1= 11 A";
            // 
            // lblC2
            // 
            this.lblC2.Location = new System.Drawing.Point(12, 45);
            this.lblC2.Name = "lblC2";
            this.lblC2.Size = new System.Drawing.Size(82, 18);
            this.lblC2.Text = "B1= 11 A";
            // 
            // hScrollBar2
            // 
            this.hScrollBar2.Location = new System.Drawing.Point(97, 45);
            this.hScrollBar2.Maximum = 59;
            this.hScrollBar2.Minimum = 2;
            this.hScrollBar2.Name = "hScrollBar2";
            this.hScrollBar2.Size = new System.Drawing.Size(130, 18);
            this.hScrollBar2.TabIndex = 18;
            this.hScrollBar2.Value = 2;
            this.hScrollBar2.ValueChanged += new System.EventHandler(this.hScrollBar_ValueChanged);
            // 
            // hScrollBar3
            // 
            this.hScrollBar3.Location = new System.Drawing.Point(97, 75);
            this.hScrollBar3.Maximum = 59;
            this.hScrollBar3.Minimum = 2;
            this.hScrollBar3.Name = "hScrollBar3";
            this.hScrollBar3.Size = new System.Drawing.Size(130, 18);
            this.hScrollBar3.TabIndex = 19;
            this.hScrollBar3.Value = 2;
            this.hScrollBar3.ValueChanged += new System.EventHandler(this.hScrollBar_ValueChanged);
            // 
            // lblC3
            // 
            this.lblC3.Location = new System.Drawing.Point(12, 75);
            this.lblC3.Name = "lblC3";
            this.lblC3.Size = new System.Drawing.Size(82, 18);
            this.lblC3.Text = "B1= 11 A";
            // 
            // SetupUserCurrent
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(242, 147);
            this.ControlBox = false;
            this.Controls.Add(this.lblC3);
            this.Controls.Add(this.hScrollBar3);
            this.Controls.Add(this.hScrollBar2);
            this.Controls.Add(this.lblC2);
            this.Controls.Add(this.lblC1);
            this.Controls.Add(this.hScrollBar1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Name = "SetupUserCurrent";
            this.Text = "Set User defined Ranges";
            this.Load += new System.EventHandler(this.SetupUserCurrent_Load);
            this.ResumeLayout(false);


        }
        #endregion
    }
}
