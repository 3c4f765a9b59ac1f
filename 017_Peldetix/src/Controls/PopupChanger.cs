/*
 * Shows a modal grid of buttons, one per non-null entry of an object array, and records which
 * entry the user taps. The constructors choose how many buttons go in a row and call
 * CreatePopupChanger, which stores the array and the preselected index and then lays out one row
 * per SetLine call. Each button's Name holds its array index, so a click can turn it back into
 * _CurrentObjectIndex, set OK and close the dialog.
 */
using System;

using System.ComponentModel;
using System.Drawing;
using Peldetix.Library.CE.Resources;
using System.Windows.Forms;

using OurPopupChangerButton = Peldetix.Controls.VistaButton;

namespace Peldetix.Controls
{
    public class PopupChanger : Peldetix.Library.CE.Forms.PopUpForm
    {

        private object[] _CurrentObjects;
        private int _CurrentObjectIndex;

        private IContainer components;

        public int CurrentObjectIndex
        {
            get { return _CurrentObjectIndex; }
        }

        public object CurrentObject { get { 
     
            try { return _CurrentObjects[_CurrentObjectIndex];}
            catch { return _CurrentObjectIndex; }
        } }

        /// <summary>
        /// Places up to Count buttons, starting at index First, from left to right on row Top. It
        /// stops early at the end of the array, then moves Top down by one button height plus 2. A
        /// null entry gets no button but still moves x along, so it leaves a gap in the row.
        /// </summary>
        private void SetLine(int First, int Count, ref int Top)
        {
            int _left = 2;

            int _objIndex = First;

            for (int i = 0; i < Count; i++)
            {
                _objIndex = i + First;
                if (_objIndex >= _CurrentObjects.Length) break;


                if (_CurrentObjects[_objIndex] != null)
                {
                    OurPopupChangerButton button = new OurPopupChangerButton();
                    button.Location = new Point(_left, Top);
                    button.TextDefault = _CurrentObjects[_objIndex].ToString();
                    button.Click += new EventHandler(btnVoltage_Click);
                    if (_objIndex == _CurrentObjectIndex)
                    {
                        button.Checked = true;
                    }

                    button.Size = _ButtonSize;

                    // btnVoltage_Click reads the chosen index back from this Name.
                    button.Name = _objIndex.ToString();

                    // An entry whose ToString is empty keeps its slot but stays hidden.
                    button.Visible = !(string.IsNullOrEmpty(button.TextDefault));

                    button.VistaButtonInflate = new Size(-2, -2);

                    this.Controls.Add(button);
                }



                _left += _ButtonSize.Width + 2;
            }
            Top += (_ButtonSize.Height + 2);
        }

        /// <summary>
        /// The four-argument constructor must set this before CreatePopupChanger runs, because
        /// SetLine and the width calculation both read it.
        /// </summary>
        private Size _ButtonSize = new Size(60, 45);


        public PopupChanger(object[] value, int CurrentIndex, int ObjProLinie,Size ButtonSize)
        {

            _ButtonSize = ButtonSize;
            CreatePopupChanger(value, CurrentIndex, ObjProLinie);
        }

        public PopupChanger(object[] value, int CurrentIndex)
        {
            int _objProLine = 0;

            // For example, 7 entries give 4 per row (a row of 4, then a row of 3). Any count not
            // listed, such as 0 or 10, gives 5 per row.
            switch (value.Length)
            {
                case 1:
                case 2:
                case 4:
                    _objProLine = 2; break;
                case 7:
                case 8:
                    _objProLine = 4; break;
                case 3:
                case 6:
                case 9:
                    _objProLine = 3; break;
                default:
                    _objProLine = 5; break;

            }

            CreatePopupChanger(value, CurrentIndex, _objProLine);

        }

        public void CreatePopupChanger(object[] value, int currentIndex, int objectsALine)
        {
            InitializeComponent();

            _CurrentObjects = value;
            _CurrentObjectIndex = currentIndex;

            int top = 0;

            for (int i = 0; i < value.Length; i += objectsALine)
            {
                SetLine(i, objectsALine, ref top);
            }

            // With 4 per row and 60x45 buttons, the width is (60+2)*4+4 = 252. Seven entries make
            // two rows, so top is 94 and the height is 119.
            this.Width = (_ButtonSize.Width + 2) * objectsALine + 4 ;
            this.Height = top + 25;


            this.BackColor = Peldetix.Library.CE.Settings.Config._config.ColorPanel.Value;
            
            this.CenterForm();
        }

        public DialogResult ShowDialog(bool AllowQuit, string Title)
        {
            // With AllowQuit set, the dialog can be closed without a choice, and
            // CurrentObjectIndex then keeps the index that was passed in.
            ControlBox = AllowQuit;
            this.Text = Title;
            return this.ShowDialog();
        }

        void btnVoltage_Click(object sender, EventArgs e)
        {
            OurPopupChangerButton btn = (OurPopupChangerButton)sender;
            _CurrentObjectIndex = Convert.ToInt16(btn.Name);
            this.DialogResult = DialogResult.OK;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) { components.Dispose(); }
            base.Dispose(disposing);
        }

        #region Von Windows Form-Designer generierter Code

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // PopupChanger
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(244, 10);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PopupChanger";
            this.Text = "Select";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
