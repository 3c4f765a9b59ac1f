/*
 * Shows a popup grid with one button per value, checks the button at the current index, and closes
 * with OK when a button is clicked, storing that button's index. Both constructors go through
 * CreatePopupChanger, which lays out rows with SetLine and then sizes and centres the form from
 * the button size and row count. Each button's Name holds its list index, which the click handler
 * reads back. _ButtonSize must be set before CreatePopupChanger runs, because layout and width
 * read it.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Peldetix.Library.CE.Forms;
using Peldetix.Firmware.TR.Controls;
using Peldetix.Firmware.TR.Res;

#endregion

namespace Peldetix.Firmware.TR.Measurement
{
    /// <summary>
    /// Kĺru volba hodnot, voltĂĄţ, blikani atd...
    /// </summary>
    public class PopupChanger : PopUpForm
    {
        public PopupChanger(object[] value, int CurrentIndex, int ObjProLinie, Size ButtonSize)
        {
            // Set before layout; the other constructor keeps the 60x45 default.
            _ButtonSize = ButtonSize;
            CreatePopupChanger(value, CurrentIndex, ObjProLinie);
        }

        /// <summary>
        /// Zobrazi formular s moznymi volbami + JmĂŠno a moĹžnĂŠ hodnoty
        /// </summary>
        /// <param name="value">MoĹžnĂŠ hodnoty</param>
        public PopupChanger(IList<object> value,int CurrentIndex)
        {
            int ObjectALine = 0;

            // Picks buttons per row from the value count: 7 values give 4 per row (rows of 4 and
            // 3), 9 give three rows of 3, and 5 or 10 fall to the default of 5.
            switch (value.Count)
            {
                case 1:
                case 2:
                case 4:
                    ObjectALine = 2;
                    break;
                case 7:
                case 8:
                    ObjectALine = 4;
                    break;

                case 3:
                case 6:
                case 9:
                    ObjectALine = 3;
                    break;
                default:
                    ObjectALine = 5;
                    break;
            }
            CreatePopupChanger(value, CurrentIndex, ObjectALine);
        }

        public void CreatePopupChanger(IList<object> value, int currentIndex, int objectsALine)
        {
            // Runs first so that the Text assigned next replaces the designer's "Select".
            InitializeComponent();
            Text = MainRes.MB_btnSelect;
            _CurrentObjects = value;
            _CurrentObjectIndex = currentIndex;

            int yv = 0;
            // Each pass lays out one row starting at value i, and yv grows by one row height each
            // time; for 7 values at 4 per row, i takes 0 and 4.
            for (int i = 0; i < value.Count; i += objectsALine)
            {
                SetLine(i, objectsALine, ref yv);
            }

            // Width fits a full row even when the last row is shorter: with 60-wide buttons at 4
            // per row, (60+2)*4+4 = 252.
            Width = (_ButtonSize.Width + 2) * objectsALine + 4;
            Height = yv + 25;
            BackColor = Config.GetInstance.ColorPanel.Value;

            CenterForm();

        }

        public DialogResult ShowDialog(bool AllowQuit, string Title)
        {
            // Shows or hides the title bar's close box.
            ControlBox = AllowQuit;
            Text = Title;
            return base.ShowDialog();
        }

        private Size _ButtonSize = new Size(60, 45);

        private void SetLine(int First, int Count, ref int Top)
        {
            const int xmeze = 2;
            int current = First;
            int xv = xmeze;

            for (int i = 0; i < Count; i++)
            {
                current = i + First;
                // Stops the last row early when it holds fewer values than a full row.
                if (current >= _CurrentObjects.Count)
                {
                    break;
                }

                // Vytvoreni tlaciku
                var tlacitko = new VistaButton();
                tlacitko.Location = new Point(xv, Top);
                tlacitko.TextDefault = _CurrentObjects[current].ToString();
                tlacitko.Click += btnVoltage_Click;
                if (current == _CurrentObjectIndex) tlacitko.Checked = true;
                tlacitko.Size = _ButtonSize;
                tlacitko.Name = current.ToString();
                // An empty value hides its button, but its slot stays, since xv still advances.
                tlacitko.Visible = !String.IsNullOrEmpty(tlacitko.TextDefault);
                tlacitko.VistaButtonInflate = new Size(-2, -2);
                Controls.Add(tlacitko);
                xv += tlacitko.Width + 2;
            }
            Top += _ButtonSize.Height + 2;
        }

        private IList<object> _CurrentObjects;

        private int _CurrentObjectIndex;

        public int CurrentObjectIndex
        {
            get { return _CurrentObjectIndex; }
        }

        public object CurrentObject
        {
            get
            {
                try
                {
                    // If indexing throws, for example on an index out of range, the index itself
                    // is returned instead.
                    return _CurrentObjects[_CurrentObjectIndex];
                }
                catch
                {
                    return _CurrentObjectIndex;
                }

            }
        }

        private void btnVoltage_Click(object sender, EventArgs e)
        {
            var btn = (VistaButton)sender;
            // Reads back the list index that SetLine stored in the button's Name.
            _CurrentObjectIndex = Convert.ToInt16(btn.Name);
            // Ends ShowDialog with OK, after which CurrentObjectIndex gives the clicked value's
            // position.
            DialogResult = DialogResult.OK;
            Close();
        }

        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(244, 10);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PopupChanger";
            this.Text = "Select";
            this.ResumeLayout(false);

        }
    }
}
