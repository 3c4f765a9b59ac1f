using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Resco.Controls.OutlookControls;

namespace Peldetix.Firmware.TR.Controls
{
    public class VistaButtonOld : Resco.Controls.OutlookControls.ImageButton, ISupportInitialize
    {
        private IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) { components.Dispose(); }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            ((ISupportInitialize)this).BeginInit();
            // 
            // VistaButtonOld
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.Name = "VistaButtonOld";
            this.Size = new System.Drawing.Size(97, 31);
            this.TextDefault = "VistaButton";
            this.ResumeLayout(false);
            ((ISupportInitialize)this).EndInit();
        }

        #region ISupportInitialize Members

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        #endregion
        
        public static Color SetNewColor(Color valColor)
        {
            try
            {
                return Peldetix.Library.CE.BaseBoards.ActualBaseBoard.ActBaseBoard.SetNewColor(valColor);
            }
            catch
            {
                return valColor;
            }
        }

        internal Color ForeColorEnabled = Color.Black;
        internal Color ForeColorDisabled = SystemColors.Control;

        internal static Color colBorder = Color.FromArgb(211,105,211);
        internal static GradientColor2 gcDefDisabled = new GradientColor2(Color.LightGray, Color.LightGray);
        internal static GradientColor2 gcDefInactive = new GradientColor2(colBorder, Color.LightGray);
        internal static GradientColor2 gcDefSelected = new GradientColor2(colBorder, Color.LightGreen);
        internal static GradientColor2 gcDefPressed = new GradientColor2(colBorder, Color.LightGreen);

        internal GradientColor2 gcInactive = gcDefInactive;
        internal GradientColor2 gcPressed = gcDefPressed;
        internal GradientColor2 gcSelected = gcDefSelected;
        internal GradientColor2 gcDisabled = gcDefDisabled;
        private bool _UseDefaultFont = true;
        private static Font _Font = new Font("Tahoma", 8F, FontStyle.Bold);

        private Pen BlackLine = new Pen(Color.Black, 1);
        
        public VistaButtonOld()
        {
            InitializeComponent();

            base.GradientColors = gcInactive.GC;
            base.BorderColor = gcInactive.BorderColor;

            base.GradientColorsPressed = gcPressed.GC;

            base.ButtonStyle = ImageButton.ButtonType.Normal;
        }

        public new ImageButton.ButtonType ButtonStyle
        {
            get
            {
                return base.ButtonStyle;
            }
            set { }
        }

        public new GradientColor GradientColors
        {
            get
            {
                return base.GradientColors;
            }
            set
            {
                ;
            }
        }

        private bool _mouseDown;

        private bool _Selected;

        public int Value;

        public bool Selected
        {
            get
            {
                return _Selected;
            }
            set
            {
                _Selected = value;

                if (value)
                {
                    base.BorderColor = gcSelected.BorderColor;
                    this.BackColor = Color.White;

                    base.GradientColors = gcSelected.GC;
                    base.GradientColorsPressed = gcPressed.GC;

                    base.BorderStyle = BorderStyle.FixedSingle;
                }
                else
                {
                    base.BorderColor = gcInactive.BorderColor;
                    this.BackColor = Color.Yellow;

                    base.GradientColors = gcInactive.GC;

                    base.GradientColorsPressed = gcPressed.GC;
                    base.BorderStyle = BorderStyle.None;
                }

                OnEnabledChanged(null);
                Refresh();
            }
        }

        internal void SetStyle(GradientColor2 normal, GradientColor2 pressed)
        {
            if (normal != null)
            {
                base.GradientColors = normal.GC;
            }

            if (pressed != null)
            {
                base.GradientColorsPressed = pressed.GC;
            }
        }

        internal void SetStyle(GradientColor2 normal, GradientColor2 pressed, BorderStyle borderStyle)
        {
            base.BorderStyle = borderStyle;

            SetStyle(normal, pressed);
        }

        public new GradientColor GradientColorsPressed
        {
            get
            {
                return base.GradientColorsPressed;
            }
            set
            {
                ;
            }
        }

        public new Color BorderColor
        {
            get
            {
                return base.BorderColor;
            }
            set
            {
                ;
            }
        }

        public bool UseDefaultFont
        {
            get
            {
                return _UseDefaultFont;
            }
            set
            {
                _UseDefaultFont = value;
            }
        }
       
        

        public new bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;

                if (this.Enabled)
                {
                    base.GradientColors = gcInactive.GC;
                    base.ForeColor = ForeColorEnabled;
                }
                else
                {
                    base.GradientColors = gcDisabled.GC;
                    base.ForeColor = ForeColorDisabled;
                }
            }

        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            _mouseDown = true;
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            _mouseDown = false;
            base.OnMouseUp(e);
        }

       
        protected override void OnPaint(PaintEventArgs e)
        {
            if (UseDefaultFont)
            {
                this.Font = _Font;
            }


            base.OnPaint(e);

            if (_mouseDown)
            {
                e.Graphics.DrawLine(BlackLine, 2, 1, this.Width - 2, 1);
                e.Graphics.DrawLine(BlackLine, 1, 3, 1, this.Height - 3);
                e.Graphics.DrawLine(BlackLine, 1, 2, 2, 2);
            }
            else
            {
                e.Graphics.DrawLine(BlackLine, 3, this.Height - 1, this.Width - 2, this.Height - 1);
                e.Graphics.DrawLine(BlackLine, this.Width - 1, 3, this.Width - 1, this.Height - 3);
                e.Graphics.DrawLine(BlackLine, this.Width - 2, this.Height - 2, this.Width - 1, this.Height - 2);

            }
        }

        protected override void OnGotFocus(EventArgs e)
        {
        }

        #region Nested Types

        internal class GradientColor2
        {
            internal GradientColor GC;
            internal Color BorderColor;

            internal GradientColor2(Color colBorder, Color colButton)
            {
                this.BorderColor = colBorder;
                this.GC = new GradientColor(VistaButtonOld.SetNewColor(colButton), VistaButtonOld.SetNewColor(colButton), FillDirection.LeftToRight);

            }
        }

        #endregion
    }
}
