/*
 * Draws owner-painted buttons by hand in OnPaint: a solid fill, a gray frame and a black shadow
 * edge. When the button is selected or pressed, the drawing shifts by pixel offsets. Colors come
 * from shared static presets, and the Selected, Enabled and mouse-button states swap between them
 * and repaint at once. SelectVector builds on this button to cycle through an array of vector
 * groups on each click. It keeps the index in Value, shows a caption chosen by the group count,
 * keeps one tap changer settings object per group, and raises SelectedValueChanged after every
 * update.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Peldetix.Firmware.TR.TapChanger;

namespace Peldetix.Firmware.TR.Controls {
	public class VistaButton : System.Windows.Forms.UserControl, System.ComponentModel.ISupportInitialize
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Pairs a border color with a fill whose start and end are the same button color, because
        /// SetNewColor returns its argument unchanged. Painting uses only the start color.
        /// </summary>
        internal class GradientColor2
        {   
            internal  Resco.Controls.OutlookControls.GradientColor GC;
            internal System.Drawing.Color BorderColor;
            internal  GradientColor2(System.Drawing.Color colBorder, System.Drawing.Color colButton)
            {
                BorderColor = colBorder;
                GC = new Resco.Controls.OutlookControls.GradientColor(SetNewColor(colButton), SetNewColor(colButton), Resco.Controls.OutlookControls.FillDirection.ToRight);
            }

        }

        internal static System.Drawing.Color colBorder = Color.FromArgb(211, 105, 211);
        internal static GradientColor2 gcDefDisabled = new GradientColor2(Color.LightGray, Color.LightGray);
        /// <summary>
        /// These presets are single static instances, and each button's gc fields point at them by
        /// default. Changing a preset's fields therefore affects every button that still references
        /// it.
        /// </summary>
        internal static GradientColor2 gcDefInactive = new GradientColor2(colBorder, Color.LightGray);
        internal static GradientColor2 gcDefSelected = new GradientColor2(colBorder, Color.LightGreen);
        internal static GradientColor2 gcDefPressed = new GradientColor2(colBorder, Color.LightGreen);

        internal System.Drawing.Color ForeColorEnabled = System.Drawing.Color.Black;
        internal System.Drawing.Color ForeColorDisabled = System.Drawing.SystemColors.Control;

		private static System.Drawing.Font _Font = new System.Drawing.Font("Tahoma",8,System.Drawing.FontStyle.Bold);
        internal GradientColor2 gcInactive = gcDefInactive;
        internal GradientColor2 gcPressed = gcDefPressed;
        internal GradientColor2 gcSelected = gcDefSelected;
        internal GradientColor2 gcDisabled = gcDefDisabled;

        private SolidBrush BorderLine = new SolidBrush(Color.Gray);
        private Pen BorderPen = new Pen(Color.Gray);
        private Pen BlackLine = new Pen(Color.Black, 1);
        private SolidBrush BlackBrush = new SolidBrush(Color.Black);

        internal string _TextDefault;
		
		/// <summary>
		/// Inset in pixels applied by the edge helpers below. It is 1 on both axes while Selected
		/// and 0 otherwise.
		/// </summary>
		private int OfsX = 0, OfsY = 0;
		/// <summary>
		/// Holds the object the button currently represents. SelectVector sets it to the shown
		/// vector group and exposes it as SelectedItem.
		/// </summary>
		internal object Item;
        public int Value;
        private bool _Selected;
        private bool _mouseDown;

        public VistaButton()
        {
            this.InitializeComponent();
            this.GradientColors = this.gcInactive.GC;
            this.BorderColor = this.gcInactive.BorderColor;
            this.GradientColorsPressed = this.gcPressed.GC;
            this.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.Gradient;
            this._textAlignment = new System.Drawing.StringFormat();
            this._textAlignment.Alignment = System.Drawing.StringAlignment.Center;
            this._textAlignment.LineAlignment = System.Drawing.StringAlignment.Center;

        }

        public string TextDefault
        {
            get { return this._TextDefault; }
            set
            {
                this._TextDefault = value;
                this.Refresh();
            }
        }

        public bool StretchImage { get; set; }

        public bool AutoTransparent { get; set; }

        public bool Checked { get; set; }

        public object ImageDefault { get; set; }

        public bool BorderEnabled { get; set; }



        /// <summary>
        /// The getter reports the current offsets. The setter discards its value, so the offsets
        /// change only through Selected.
        /// </summary>
        public Size VistaButtonInflate
        {
            get { return new Size(this.OfsX, this.OfsY); }
            set { }
        }

        
        public override Color BackColor
        {
            get { return base.BackColor; }
            set
            {
                base.BackColor = value;
            }
        }

        public static Color SetNewColor(Color valColor)
        {
            return valColor;
        }
        
        public Resco.Controls.OutlookControls.ImageButton.ButtonType ButtonStyle { get; set; }
        public Resco.Controls.OutlookControls.GradientColor GradientColors { get; set; }


		/// <summary>
		/// Selecting shrinks the drawn face by one pixel on each side and switches to the selected
		/// border and green fill on a white background. Deselecting restores the gray fill on
		/// yellow. Both branches repaint at once.
		/// </summary>
		public bool Selected {
			get { return this._Selected; }
			set 	{
				
				this._Selected = value;
			
				if (value)
				{
					this.OfsX = 1;
					this.OfsY = 1;

                    this.BorderColor = this.gcSelected.BorderColor;
					this.BackColor = System.Drawing.Color.White;
					this.GradientColors = this.gcSelected.GC;
					this.GradientColorsPressed = this.gcPressed.GC;
					this.BorderStyle = System.Windows.Forms.BorderStyle.None;
				}
				else
				{
					this.OfsX = 0;
					this.OfsY = 0;
					
					this.BorderColor = this.gcInactive.BorderColor;
					this.BackColor = System.Drawing.Color.Yellow;
					this.GradientColors = this.gcInactive.GC;
					this.GradientColorsPressed = this.gcPressed.GC;
					this.BorderStyle = System.Windows.Forms.BorderStyle.None;
				}
				this.OnEnabledChanged(null);
				this.Refresh();
			}
		}

		/// <summary>
		/// A null argument keeps the current colors for that state.
		/// </summary>
		internal void SetStyle(GradientColor2 normal, GradientColor2 pressed)
		{
            if (normal != null)
            {
                this.GradientColors = normal.GC;
            }
            if (pressed != null)
                this.GradientColorsPressed = pressed.GC;
		}

        /// <summary>
        /// Sets the border style before the colors. Both changes take effect only at the next
        /// paint.
        /// </summary>
        internal void SetStyle(GradientColor2 normal, GradientColor2 pressed, System.Windows.Forms.BorderStyle borderStyle)
        {
            this.BorderStyle = borderStyle;
            this.SetStyle(normal,pressed);
        }

        public Resco.Controls.OutlookControls.GradientColor GradientColorsPressed { get; set; }
        public Color BorderColor { get; set; }

		/// <summary>
		/// Gets/Sets the default Font if no Font has been defined.
		/// </summary>
        public bool UseDefaultFont { get; set; }


        /// <summary>
        /// Hides the base property, so the color switch runs only through a VistaButton-typed
        /// reference. Setting it to true also replaces a selected button's green fill with the
        /// inactive gray one, so set Enabled before Selected.
        /// </summary>
        public new bool Enabled
        {
            get { return base.Enabled; }
            set
            {
                base.Enabled = value;
                if (Enabled)
                {
                    this.GradientColors = this.gcInactive.GC;
                    this.ForeColor = this.ForeColorEnabled;
                }
                else
                {
                    this.GradientColors = this.gcDisabled.GC;
                    this.ForeColor = this.ForeColorDisabled;
                }
            }
        }

		/// <summary>
		/// Repaints synchronously before the base handler raises MouseDown. Handlers therefore see
		/// the pressed look already drawn.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e) {
			this._mouseDown = true;
			this.Refresh();
			base.OnMouseDown (e);
		}

		protected override void OnMouseUp(MouseEventArgs e) {
			this._mouseDown = false;
			this.Refresh();
			base.OnMouseUp (e);
		}

		#region properites

        private System.Drawing.StringFormat _textAlignment;
        /// <summary>
        /// The getter always reports BottomCenter. The setter reacts only to MiddleCenter, which
        /// centers the text horizontally and sets its line alignment to Far.
        /// </summary>
        public Resco.Controls.OutlookControls.Alignment TextAlignment
        {
            get { return Resco.Controls.OutlookControls.Alignment.BottomCenter; }
            set
            {
                Resco.Controls.OutlookControls.Alignment al = (Resco.Controls.OutlookControls.Alignment)value;
                if (al == Resco.Controls.OutlookControls.Alignment.MiddleCenter)
                {
                    this._textAlignment.Alignment = System.Drawing.StringAlignment.Center;
                    this._textAlignment.LineAlignment = System.Drawing.StringAlignment.Far;
                }
            }
        }

		#endregion

		#region methods

        /// <summary>
        /// These helpers give the left, top, right and bottom edges and the width and height, each
        /// inset by the offset plus ofs. For example, with Width 111 and OfsX 1: l(2)=3, r(4)=106
        /// and w(2)=111-(1+2)*2=105.
        /// </summary>
        private int l(int ofs) { return this.OfsX + ofs; }
        private int o(int ofs) { return this.OfsY + ofs; }
        private int r(int ofs) { return this.Width - this.OfsX - ofs; }
        private int u(int ofs) { return this.Height - this.OfsY - ofs; }
        private int w(int ofs) { return this.Width - (this.OfsX + ofs) * 2; }
        private int h(int ofs) { return this.Height - (this.OfsY + ofs) * 2; }
		
		private void DrawButton(Graphics g, bool Pressed)
		{
			// A pressed button moves its face one pixel right and down.
			int i = Pressed ? 1 : 0;
			// Fills with the start color of the pressed or normal fill, chosen from the mouse
			// state.
			using (SolidBrush br = new SolidBrush((this._mouseDown ? this.GradientColorsPressed : this.GradientColors).StartColor))
			g.FillRectangle(br, new Rectangle(i + this.l(2), i + this.o(2), this.w(2) - 1, this.h(2) - 1));
			
			// Draws the gray frame as four separate lines: top, right, bottom and left. This
			// leaves the corners open for a rounded look.
			g.DrawLine(this.BorderPen, i + this.l(2), i + this.o(1), i + this.r(4), i + this.o(1));
			g.DrawLine(this.BorderPen, i + this.r(3), i + this.o(2), i + this.r(3), i + this.u(4));
			g.DrawLine(this.BorderPen, i + this.l(2), i + this.u(3), i + this.r(4), i + this.u(3));
			g.DrawLine(this.BorderPen, i + this.l(1), i + this.o(2), i + this.l(1), i + this.u(4));
			// While pressed, the text starts at l(3) plus the shift i, so it moves two pixels
			// relative to the face rest position.
			if (this._mouseDown)
				g.DrawString(this._TextDefault, this.UseDefaultFont ? _Font : this.Font, this.BlackBrush, new RectangleF(i + this.l(3), i + this.o(3), this.w(2), this.h(3)), this._textAlignment);
			else
				g.DrawString(this._TextDefault, this.UseDefaultFont ? _Font : this.Font, this.BlackBrush, new RectangleF(i + this.l(2), i + this.o(2), this.w(2), this.h(3)), this._textAlignment);

		}

		

		/// <summary>
		/// Clears to BackColor, draws the outline and face, and then adds black edges. It draws top
		/// and left edges when pressed (sunken) and bottom and right edges otherwise (raised).
		/// </summary>
		protected override void OnPaint(PaintEventArgs e) {

            int y = this.VistaButtonInflate.Height;

            e.Graphics.FillRectangle(new SolidBrush(this.BackColor), new Rectangle(this.o(0), this.l(0), this.w(0), this.h(0)));
			// Only None and FixedSingle get a face. With any other border style, only the
			// background is filled.
			switch (this.BorderStyle)
			{
				case BorderStyle.FixedSingle:
				case BorderStyle.None:
					if (this.BorderStyle == BorderStyle.FixedSingle)
						e.Graphics.DrawRectangle(new Pen(BorderColor), this.o(0), this.l(0), this.w(0), this.h(0));
					// A selected button gets a full-size outline around the inset face.
					if (this._Selected)
                        e.Graphics.DrawRectangle(new Pen(BorderColor), 0, 0, this.Width - 1, this.Height - 1); 
					this.DrawButton(e.Graphics, this._mouseDown);
					
					if (this._mouseDown)
					{
						e.Graphics.DrawLine(this.BlackLine, this.l(2), this.o(1), this.r(4), this.o(1));
						e.Graphics.DrawLine(this.BlackLine, this.l(1), this.o(2), this.l(1), this.u(4));

						e.Graphics.DrawLine(this.BlackLine, this.l(1), this.o(2), this.l(2), this.o(2));

					}
					else
					{
						e.Graphics.DrawLine(this.BlackLine, this.l(3), this.u(2), this.r(3), this.u(2));
						e.Graphics.DrawLine(this.BlackLine, this.r(2), this.o(3), this.r(2), this.u(3));

						e.Graphics.DrawLine(this.BlackLine, this.r(3), this.u(3), this.r(2), this.u(3));
					}

					break;
			}
		}

		/// <summary>
		/// Leaving out the base call means GotFocus handlers attached to this control are not
		/// raised.
		/// </summary>
		protected override void OnGotFocus(EventArgs e) {
		}
		#endregion

		#region Component Designer generated code

        protected override void Dispose(bool disposing) {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		private void InitializeComponent() {
            this.BeginInit();
            this.SuspendLayout();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Font = new System.Drawing.Font("Tahoma", 8f, System.Drawing.FontStyle.Bold);
            this.Name = "VistaButton";
            this.Size = new System.Drawing.Size(97, 31);
            this.TextDefault = "VistaButton";
            this.EndInit();
            this.ResumeLayout(false);
		}

		#endregion

        #region ISupportInitialize Members

        /// <summary>
        /// BeginInit and EndInit do nothing, so the designer-generated BeginInit/EndInit pairs have
        /// no effect.
        /// </summary>
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        #endregion
    }

    /// <summary>
    /// Each click advances to the next vector group and wraps to the first after the last.
    /// </summary>
    public class SelectVector : VistaButton
    {
        IContainer components ;

        public SelectVector()
        {
            InitializeComponent();
            this.Click += new System.EventHandler(this.SelectVector_Click);
            // Replaces the default disabled text color with the configured one.
            ForeColorDisabled = Config.GetInstance.VistaButtonForeColorDisabled;
        }
    
        internal Peldetix.DataAdapter.TrafoProfilStructure.VectorGroupsRow[] Vectors;

        private ucTapChanger.TapChangerSettings[] _TapIndex;

        /// <summary>
        /// Allocates a fresh settings object for each group and drops any earlier ones. This does
        /// not reset Value or the caption, so call UpdateVectorLabel afterwards. Passing null
        /// throws when Length is read.
        /// </summary>
        public void SetVectors(Peldetix.DataAdapter.TrafoProfilStructure.VectorGroupsRow[] vectors)
        {
            Vectors = vectors;
            _TapIndex = new ucTapChanger.TapChangerSettings[Vectors.Length];
            for (int i = 0; i < _TapIndex.Length; i++)
                _TapIndex[i] = new ucTapChanger.TapChangerSettings();
        }

        public object SelectedItem { get { return this.Item; } }

        private void InitializeComponent()
        {
            this.BeginInit();
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "SelectVector";
            this.Size = new System.Drawing.Size(78, 25);
            this.TextDefault = "2: D:Yn-5";
            this.VistaButtonInflate = new System.Drawing.Size(-2, -2);
            this.EndInit();
            this.ResumeLayout(false);

        }

        private System.EventHandler selectedValueChanged;

        public event System.EventHandler SelectedValueChanged
        {
            add
            {
                this.selectedValueChanged += value;
            }
            remove
            {
                this.selectedValueChanged -= value;
            }
        }

        /// <summary>
        /// Settings are stored per index in Value. When no array exists or Value is past its end,
        /// the getter returns null and the setter ignores the assignment.
        /// </summary>
        internal Peldetix.Firmware.TR.TapChanger.ucTapChanger.TapChangerSettings TapSettings
        {
            get
            {
                
                if (_TapIndex == null || _TapIndex.Length <= Value)
                    return null;
                return _TapIndex[Value];
            }
            set
            {
                if (_TapIndex == null || _TapIndex.Length <= Value)
                    return;
                _TapIndex[Value] = value;
            }
        }

        /// <summary>
        /// Wraps Value by the group count. With 3 groups and Value 4, it returns group 1.
        /// </summary>
        public Peldetix.DataAdapter.TrafoProfilStructure.VectorGroupsRow CurrentVector
        {
            get
            {
                if (this.Vectors == null || Vectors.Length == 0) 
                    return null;
                return Vectors[Value % Vectors.Length];
            }
        }

        /// <summary>
        /// Advances from the current index. UpdateVectorLabel wraps it, so with 3 groups, Value 2
        /// becomes 3 and then 0.
        /// </summary>
        private void SelectVector_Click(object sender, System.EventArgs e)
        {
            UpdateVectorLabel(this.Value + 1);
        }

        public void UpdateVectorLabel(int i)
        {
            // With no groups, Value stays unchanged.
            if (Vectors.Length != 0)
                this.Value = i % Vectors.Length;
            UpdateVectorLabel();
            // Raises the event on every call, even when the index did not change, and passes null
            // event arguments.
            if (selectedValueChanged != null)
                selectedValueChanged(this, null);
        }

        /// <summary>
        /// Picks the caption form by group count: CaptionShortAlone for one group, CaptionShortNum
        /// for two, and CaptionShortNumNumA for three or more. An empty array blanks the caption
        /// and clears Item. SetVectors must have run first, or reading Length throws.
        /// </summary>
        public void UpdateVectorLabel()
        {
            int i = Vectors.Length == 0 ? 0 : this.Value % Vectors.Length;
            if (Vectors.Length==0) {
                this.TextDefault = "";
                this.Item = null;
            }
            else if (Vectors.Length == 1)
            {
                this.TextDefault = CurrentVector.CaptionShortAlone;
                this.Item = Vectors[i];
            }
            else if (Vectors.Length == 2)
            {
                this.TextDefault = CurrentVector.CaptionShortNum;
                this.Item = Vectors[i];
            }
            else
            {
                this.TextDefault = CurrentVector.CaptionShortNumNumA;
                this.Item = Vectors[i];
            }
            

        }

        protected override void Dispose(bool disposing) {
		    if (disposing)
		    {
			    if ( components != null ) {
				    components.Dispose();
			    }
		    }
		    base.Dispose( disposing );
	    }


    }
}
