/*
 * Defines a Resco image button that fills with gradients whose two ends are the same color, and
 * switches them among inactive, selected, pressed and disabled sets held as GradientColor2 pairs.
 * Each pair's color passes through the board's SetNewColor when the pair is built, so the static
 * defaults are adjusted once, at type load. The constructor applies the inactive and pressed sets.
 * After that, Selected, Enabled and SetStyle write the base colors directly, while the hiding
 * public color properties ignore assignments. OnPaint adds a one-pixel black edge whose side
 * depends on whether the mouse is held down.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Peldetix.Firmware.TR.Controls {
	public class VistaButtonOld : Resco.Controls.OutlookControls.ImageButton, System.ComponentModel.ISupportInitialize {

		private System.ComponentModel.IContainer components;
		public int Value;
		private bool _Selected;

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this).BeginInit();
			this.AutoScaleMode = AutoScaleMode.Inherit;
			this.Font = new Font("Tahoma", 8F, FontStyle.Bold);
			this.Name = "VistaButtonOld";
			this.Size = new Size(97, 31);
			this.TextDefault = "VistaButton";
			this.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)this).EndInit();
		}

		public void BeginInit() {
		}

		public void EndInit() {
		}

		/// <summary>
		/// Hides the base property, and the setter discards its value, so assignments from the
		/// designer or from callers leave the style unchanged. GradientColors,
		/// GradientColorsPressed and BorderColor below behave the same way.
		/// </summary>
		public new Resco.Controls.OutlookControls.ImageButton.ButtonType ButtonStyle {
			get { return (Resco.Controls.OutlookControls.ImageButton.ButtonType) base.ButtonStyle; }
			set { }
		}
		public new Resco.Controls.OutlookControls.GradientColor GradientColors {
			get { return base.GradientColors; }
			set { }
		}
		/// <summary>
		/// Copies border color, gradient and pressed gradient from gcSelected or gcInactive, then
		/// calls OnEnabledChanged with null and Refresh so the new colors are painted at once.
		/// </summary>
		public bool Selected {
			get { return _Selected; }
			set {
				_Selected = value;
				if (value) {
					base.BorderColor = gcSelected.BorderColor;
					this.BackColor = Color.White;
					base.GradientColors = gcSelected.GC;
					base.GradientColorsPressed = gcPressed.GC;
					this.BorderStyle = BorderStyle.FixedSingle;
				}
				else {
					base.BorderColor = gcInactive.BorderColor;
					this.BackColor = Color.Yellow;
					base.GradientColors = gcInactive.GC;
					base.GradientColorsPressed = gcPressed.GC;
					this.BorderStyle = BorderStyle.None;
				}
				this.OnEnabledChanged(null);
				this.Refresh();
			}
		}
		/// <summary>
		/// A null argument leaves that gradient as it is, and the border color is not touched here.
		/// </summary>
		internal void SetStyle(GradientColor2 normal,GradientColor2 pressed) {
			if (normal != null) base.GradientColors = normal.GC;
			if (pressed != null) base.GradientColorsPressed = pressed.GC;
		}
		internal void SetStyle(GradientColor2 normal, GradientColor2 pressed, BorderStyle borderStyle) {
			this.BorderStyle = borderStyle;
			SetStyle(normal, pressed);
		}
		public new Resco.Controls.OutlookControls.GradientColor GradientColorsPressed {
			get { return base.GradientColorsPressed; }
			set { }
		}
		public new Color BorderColor {
			get { return base.BorderColor; }
			set { }
		}

		private bool _UseDefaultFont = true;
		
		public bool UseDefaultFont {
			get { return _UseDefaultFont; }
			set { _UseDefaultFont = value; }
		}

		/// <summary>
		/// color of Text
		/// </summary>
		internal Color ForeColorEnabled = Color.Black;
		/// <summary>
		/// color of Text
		/// </summary>
		internal Color ForeColorDisabled = SystemColors.Control;
		/// <summary>
		///標準の色
		/// </summary>
		internal GradientColor2 gcInactive = gcDefInactive;
		/// <summary>
		/// pressed
		/// </summary>
		internal GradientColor2 gcPressed = gcDefPressed;
		/// <summary>
		/// 選択済み
		/// </summary>
		internal GradientColor2 gcSelected = gcDefSelected;
		/// <summary>
		/// 無効時
		/// </summary>
		internal GradientColor2 gcDisabled = gcDefDisabled;


		#region デフォルトのＦｏｎｔ

		/// <summary>
		/// Shared by every instance; OnPaint assigns it on each paint while UseDefaultFont is true,
		/// replacing any font set elsewhere.
		/// </summary>
		private static Font _Font = new Font("Tahoma", 8F, FontStyle.Bold);
		#endregion
		#region デフォルトのColor値

		//外枠
		internal static Color colBorder = Color.FromArgb(211,105,211);

		//無効な時
		internal static GradientColor2 gcDefDisabled = new GradientColor2(Color.LightGray, Color.LightGray);
		//非選択時
		internal static GradientColor2 gcDefInactive = new GradientColor2(colBorder, Color.LightGray);
		//選択済み時
		internal static GradientColor2 gcDefSelected = new GradientColor2(colBorder,Color.LightGreen);
		//Pressed時
		internal static GradientColor2 gcDefPressed = new GradientColor2(colBorder, Color.LightGreen);
		#endregion
		/// <summary>
		/// Instance field initializers run before this body, so gcInactive and gcPressed already
		/// hold the static defaults.
		/// </summary>
		public VistaButtonOld() {
			InitializeComponent();
			base.GradientColors = gcInactive.GC;
			base.BorderColor = gcInactive.BorderColor;
			base.GradientColorsPressed = gcPressed.GC;
			base.ButtonStyle = ButtonType.Normal;
		}
		/// <summary>
		/// separate classがなんかよくないからこれに
		/// </summary>
		internal class GradientColor2 {
			internal Resco.Controls.OutlookControls.GradientColor GC;
			internal Color BorderColor;
			internal GradientColor2(Color colBorder, Color colButton) {
				this.BorderColor = colBorder;
				// Both gradient ends get the same adjusted color, so the fill is solid.
				this.GC = new Resco.Controls.OutlookControls.GradientColor(VistaButtonOld.SetNewColor(colButton), VistaButtonOld.SetNewColor(colButton), Resco.Controls.OutlookControls.FillDirection.BottomToTop);
			}
		}
		/// <summary>
		/// Enabling applies gcInactive's gradient and ForeColorEnabled, and disabling applies
		/// gcDisabled and ForeColorDisabled; Selected is not consulted either way.
		/// </summary>
		public new bool Enabled {
			get { return base.Enabled; }
			set {
				base.Enabled = value;
				if (Enabled) {
					base.GradientColors = gcInactive.GC;
					this.ForeColor = ForeColorEnabled;
				} else {
					base.GradientColors = gcDisabled.GC;
					this.ForeColor = ForeColorDisabled;
				}
			}
		}
		/// <summary>
		/// Any exception from the board lookup returns the color unchanged.
		/// </summary>
		public static Color SetNewColor(Color valColor) {
			try {
				return Peldetix.Firmware.BaseBoards.ActualBoard.GetBoard.SetNewColor(valColor);
			} catch (Exception) {
				return valColor;
			}
		}
		/// <summary>
		/// Set on mouse down and cleared on mouse up; only OnPaint reads it.
		/// </summary>
		bool _mouseDown;
		private Pen BlackLine = new Pen(Color.Black, 1);
		protected override void OnMouseDown(MouseEventArgs e) {
			_mouseDown = true;
			base.OnMouseDown(e);
		}
		protected override void OnMouseUp(MouseEventArgs e) {
			_mouseDown = false;
			base.OnMouseUp(e);
		}
		protected override void OnPaint(PaintEventArgs e) {
			if (UseDefaultFont) {
				this.Font = _Font;
			}
			base.OnPaint(e);
			if (_mouseDown) {
				// At the default 97 by 31 size, this draws the top edge at y=1 from x=2 to 95, the
				// left edge at x=1 from y=3 to 28, and a short corner segment.
				e.Graphics.DrawLine(BlackLine, 2, 1, this.Width - 2, 1);
				e.Graphics.DrawLine(BlackLine, 1, 3, 1, this.Height - 3);
				e.Graphics.DrawLine(BlackLine, 1, 2, 2, 2);
			} else {
				// At the same size, this draws the bottom edge at y=30 and the right edge at x=96.
				e.Graphics.DrawLine(BlackLine, 3, this.Height - 1, this.Width - 2, this.Height - 1);
				e.Graphics.DrawLine(BlackLine, this.Width - 1, 3, this.Width - 1, this.Height - 3);
				e.Graphics.DrawLine(BlackLine, this.Width - 2, this.Height - 2, this.Width - 1, this.Height - 2);
			}
		}

		/// <summary>
		/// Does not call base, so the base class's got-focus handling is skipped.
		/// </summary>
		protected override void OnGotFocus(EventArgs e) {
		}
	}
}
