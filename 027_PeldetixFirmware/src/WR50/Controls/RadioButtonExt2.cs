/*
 * Wraps a RadioButton in a Panel so the panel exposes the button's state, label, font and size. It
 * also adds a bitmask that colours the control by whether a given phase is a preferred connection.
 * The inner button's CheckedChanged and Click are re-raised through the public delegate fields
 * with the panel as sender. The SetStr overloads attach the Bef and Rel strings and optional X and
 * Y values.
 */
using System;
using System.Drawing;

using System.Windows.Forms;

namespace Peldetix.Firmware.WR50.Controls
{
    public class RadioButtonExt2 : Panel
    {
        private RadioButton rb;
        public EventHandler CheckedChanged;
        public EventHandler Click;
        public string Bef, Rel;
        public int X, Y;
        public byte CodeOptMag = 0;
        //Code=10 (0001010) 建议为蓝色不推荐为灰色
        //Code=05 (0000101) -B 不鼓励
        //当磁化电压/电流为负表示从磁化侧注入

        public RadioButtonExt2()
        {
            rb = new RadioButton();
            rb.CheckedChanged += new EventHandler(rb_CheckedChanged);
            rb.Click += new EventHandler(rb_Click);
            this.Controls.Add(rb);
        }
        /// <summary>
        /// Copies the panel's current BackColor to the button so both start with the same colour.
        /// The parameterless constructor leaves the button's size and location at their defaults.
        /// </summary>
        public RadioButtonExt2(Size SizePnl, Size SizeRB, System.Drawing.Point LocRB)
        {
            rb = new RadioButton();
            rb.CheckedChanged += new EventHandler(rb_CheckedChanged);
            rb.Click += new EventHandler(rb_Click);
            rb.Size = SizeRB;
            rb.BackColor = this.BackColor;
            this.Size = SizePnl;
            rb.Location = LocRB;
            this.Controls.Add(rb);
        }

        private void rb_CheckedChanged(object sender, EventArgs e)
        {
            if (CheckedChanged != null)
            {
                CheckedChanged(this, e);
            }
        }
        private void rb_Click(object sender, EventArgs e)
        {
            if (Click != null)
            {
                Click(this, e);
            }
        }

        public bool Checked
        {
            get
            {
                return rb.Checked;
            }
            set
            {
                rb.Checked = value;
            }
        }
        public new string Name
        {
            get
            {
                return rb.Name;
            }
            set
            {
                rb.Name = value;
            }
        }
        public new System.Drawing.Font Font
        {
            get
            {
                return rb.Font;
            }
            set
            {
                rb.Font=value;
            }
        }
        public override System.Drawing.Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                // Setting the colour updates the panel and the button together, so SetAutoColor
                // recolours the whole control.
                rb.BackColor=base.BackColor=value;
            }
        }
        public override string Text
        {
            get
            {
                return rb.Text;
            }
            set
            {
                rb.Text = value;
            }
        }
        

        public Size SizeRb
        {
            get
            {
                return rb.Size;
            }
            set
            {
                rb.Size = value;
            }
        }

        /// <summary>
        /// The sign marks the injection side and inverts the answer. Magnitudes 4 to 6 fold onto 1
        /// to 3, and phase p tests bit 3-p. With CodeOptMag 10 (1010), phase 2 tests bit 1, which
        /// is set, so the result is true. Phase 1 tests bit 2, which is clear, so it is false.
        /// Phase -2 gives true xor true, which is false. Math.Abs throws OverflowException for
        /// -128.
        /// </summary>
        public bool isOptimalConnect(sbyte lastphase)
        {
            bool isNegative=lastphase<0;//负数标志从另一侧输入，正好取反
            lastphase = Math.Abs(lastphase);
            if (lastphase > 3)
            {
                lastphase -= 3;
            }
            bool b = (CodeOptMag & (1 << (3 - lastphase))) != 0;
            return b ^ isNegative;
        }

        public void SetAutoColor(sbyte lastphase)
        {
            System.Drawing.Color c;
            if (isOptimalConnect(lastphase))
            {
                c = System.Drawing.Color.Blue;
            }
            else
            {
                c = System.Drawing.Color.DarkGray;
            }
            if (BackColor != c)
            {
                BackColor = c;
            }
        }

        public override string ToString()
        {
            // Uses the panel's own Name, not the hidden Name property that maps to the inner
            // button.
            return base.Name + " / " + Bef;
        }

        #region 设置数据
        public void SetStr(string _Bef, string _Rel)
        {
            Bef = _Bef;
            Rel = _Rel;
            // Name here is the inner button's name, so this overload labels the button with its
            // own name.
            Text = Name;
        }
        public void SetStr(string _Bef, string _Rel, string _txt)
        {
            Bef = _Bef;
            Rel = _Rel;
            Text = _txt;
        }

        public void SetStr(string _Bef, string _Rel, string _txt, int _x, int _y)
        {
            Bef = _Bef;
            Rel = _Rel;
            Text = _txt;
            // X and Y are only stored; they do not move the panel or the button.
            X = _x;
            Y = _y;
        }
        #endregion
    }
}
