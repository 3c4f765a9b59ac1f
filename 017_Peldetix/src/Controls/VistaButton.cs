/*
 * Draws a rounded-looking button by hand instead of relying on the base control's painting.
 * OnPaint fills the background, draws an optional border, then calls DrawButton to fill the face
 * and edges and write TextDefault; the shadow lines that follow depend on whether the mouse is
 * held down. The Selected and Enabled setters swap the gradient and border colours from the shared
 * GradientColor2 presets, and Selected also shifts every drawing coordinate by one pixel through
 * OfsX and OfsY. The mouse overrides only set _mouseDown and repaint, so the pressed look lasts
 * exactly from press to release.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Peldetix.Library.CE;

namespace Peldetix.Controls
{
  public class VistaButton : System.Windows.Forms.UserControl, System.ComponentModel.ISupportInitialize
  {
    /// <summary>
    /// The presets are static and shared: each new button's gc fields point to these same objects,
    /// so changing a preset's members changes every button that still uses it.
    /// </summary>
    public static Color colBorder = Color.FromArgb(211, 105, 211);
    public static GradientColor2 gcDefDisabled = new GradientColor2(Color.LightGray, Color.LightGray);
    public static GradientColor2 gcDefInactive = new GradientColor2(colBorder, Color.LightGray);
    public static GradientColor2 gcDefSelected = new GradientColor2(colBorder, Color.LightGreen);
    public static GradientColor2 gcDefPressed = new GradientColor2(colBorder, Color.LightGreen);

    public GradientColor2 gcInactive = gcDefInactive;
    public GradientColor2 gcPressed = gcDefPressed;
    public GradientColor2 gcSelected = gcDefSelected;
    public GradientColor2 gcDisabled = gcDefDisabled;

    private System.Drawing.SolidBrush BorderLine = new SolidBrush(Color.Gray);
    private Pen BorderPen = new Pen(Color.Gray);
    private Pen BlackLine = new Pen(Color.Black, 1.0F);
    private SolidBrush BlackBrush = new SolidBrush(Color.Black);
    private SolidBrush GrayBrush = new SolidBrush(Color.Gray);

    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private string _TextDefault = null;
    /// <summary>
    /// Inset in pixels that all drawing helpers add; Selected sets it to 1 and clears it to 0.
    /// </summary>
    private int OfsX = 0, OfsY = 0;
    public object Item;
    public int Value;
    private bool _Selected = false;
    private bool _mouseDown = false;
    private StringFormat _textAlignment;

    public VistaButton()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();
      // Setting TextDefault also repaints, as its setter calls Refresh.
      TextDefault = "VistaButton";
      this.GradientColors = gcInactive.GC;
      this.BorderColor = gcInactive.BorderColor;
      this.GradientColorsPressed = gcPressed.GC;
      this.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.RoundedRectangle;
      _textAlignment = new StringFormat();
      _textAlignment.Alignment = StringAlignment.Center;
      _textAlignment.LineAlignment = StringAlignment.Center;
    }

    public string TextDefault
    {
      get { return _TextDefault; }
      set
      {
        _TextDefault = value;
        this.Refresh();
      }
    }

    public bool Selected
    {
      get { return _Selected; }
      set
      {
        _Selected = value;
        // Selection draws the button one pixel further in with a white background and an outer
        // border; deselection restores the inactive colours on a yellow background.
        if (value == true)
        {
          this.OfsY = this.OfsX = 1;
          this.BorderColor = gcSelected.BorderColor;
          this.BackColor = Color.White;
          this.GradientColors = gcSelected.GC;
          this.GradientColorsPressed = gcPressed.GC;
          this.BorderStyle = BorderStyle.None;
        }
        else
        {
          this.OfsY = this.OfsX = 0;
          this.BorderColor = gcInactive.BorderColor;
          this.BackColor = Color.Yellow;
          this.GradientColors = gcInactive.GC;
          this.GradientColorsPressed = gcPressed.GC;
          this.BorderStyle = BorderStyle.None;
        }
        // Called with null arguments, so any EnabledChanged handler must not rely on e.
        this.OnEnabledChanged(null);
        this.Refresh();
      }
    }

    /// <summary>
    /// A null preset leaves that colour unchanged.
    /// </summary>
    public void SetStyle(GradientColor2 normal, GradientColor2 pressed)
    {
      if (normal != null) this.GradientColors = normal.GC;
      if (pressed != null) this.GradientColorsPressed = pressed.GC;
    }

    public void SetStyle(GradientColor2 normal, GradientColor2 pressed, BorderStyle borderStyle)
    {
      this.BorderStyle = borderStyle;
      this.SetStyle(normal, pressed);
    }

    public bool StretchImage { get; set; }
    public bool AutoTransparent { get; set; }    
    public bool Checked { get; set; }    
    public object ImageDefault { get; set; }    
    public bool BorderEnabled { get; set; }    
    public Resco.Controls.OutlookControls.ImageButton.ButtonType ButtonStyle { get; set; }    
    public Resco.Controls.OutlookControls.GradientColor GradientColors { get; set; }    
    public Resco.Controls.OutlookControls.GradientColor GradientColorsPressed { get; set; }    
    public Color BorderColor { get; set; }    
    public bool UseDefaultFont { get; set; }    
    /// <summary>
    /// Reports the current selection inset; values assigned to it are ignored.
    /// </summary>
    public Size VistaButtonInflate
    {
      get { return new Size(OfsX, OfsY); }
      set { }
    }

    #region Color
    public override Color BackColor
    {
      get { return base.BackColor; }
      set { base.BackColor = value; }
    }

    /// <summary>
    /// Returns the colour unchanged.
    /// </summary>
    public static Color SetNewColor(Color valColor)
    {
      return valColor;
    }

    public Color ForeColorEnabled = Color.Black;
    public Color ForeColorDisabled = SystemColors.Control;

    /// <summary>
    /// Hides the base property, so the colour swap only happens when Enabled is set through a
    /// VistaButton reference.
    /// </summary>
    public new bool Enabled
    {
      get { return base.Enabled; }
      set
      {
        base.Enabled = value;
        if (this.Enabled == true)
        {
          this.GradientColors = gcInactive.GC;
          this.ForeColor = this.ForeColorEnabled;
        }
        else
        {
          this.GradientColors = gcDisabled.GC;
          this.ForeColor = this.ForeColorDisabled;
        }
      }
    }
    #endregion

    /// <summary>
    /// Holds a border colour and a face colour. Both ends of the gradient get the same colour, so
    /// the face is solid, and DrawButton uses only its StartColor.
    /// </summary>
    public class GradientColor2
    {
      public Resco.Controls.OutlookControls.GradientColor GC;
      public Color BorderColor;
      public GradientColor2(Color colBorder, Color colButton)
      {
        this.BorderColor = colBorder;
        this.GC = new Resco.Controls.OutlookControls.GradientColor(VistaButton.SetNewColor(colButton), VistaButton.SetNewColor(colButton), Resco.Controls.OutlookControls.FillDirection.Horizontal);
      }
    }

    /// <summary>
    /// Lets code show the button as pressed or released without a real mouse event; the base
    /// handlers receive null arguments.
    /// </summary>
    public void OnMouseUp()
    {
      OnMouseUp(null);
    }

    public void OnMouseDown()
    {
      OnMouseDown(null);
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      _mouseDown = true;
      this.Refresh();
      base.OnMouseDown(e);
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      _mouseDown = false;
      this.Refresh();
      base.OnMouseUp(e);
    }

    #region k překreslování

    /// <summary>
    /// Reading always returns MiddleCenter; only BottomCenter can be assigned, and any other value
    /// throws.
    /// </summary>
    public Resco.Controls.OutlookControls.Alignment TextAlignment
    {
      get { return Resco.Controls.OutlookControls.Alignment.MiddleCenter; }
      set
      {
        switch (value)
        {
          case Resco.Controls.OutlookControls.Alignment.BottomCenter:
            _textAlignment.Alignment = StringAlignment.Center;
            _textAlignment.LineAlignment = StringAlignment.Far;
            break;
          default:
            throw new NotImplementedException("Not implemented");
        }
      }
    }

    private static Font _Font = new Font("Tahoma", 8.0F, FontStyle.Bold);

    /// <summary>
    /// Helpers for the left, top, right and bottom edges plus width and height, each moved in by
    /// the selection inset. For example, a 97-pixel-wide selected button (OfsX 1) gives r(3) = 97 -
    /// 1 - 3 = 93 and w(2) = 97 - (1 + 2) * 2 = 91.
    /// </summary>
    private int l(int ofs)
    {
      return OfsX + ofs;
    }
    private int o(int ofs)
    {
      return OfsY + ofs;
    }
    private int r(int ofs)
    {
      return this.Width - OfsX - ofs;
    }
    private int u(int ofs)
    {
      return this.Height - OfsY - ofs;
    }
    private int w(int ofs)
    {
      return this.Width - ((OfsX + ofs) * 2);
    }
    private int h(int ofs)
    {
      return this.Height - ((OfsY + ofs) * 2);
    }

    private void DrawButton(Graphics g, bool Pressed)
    {
      // While pressed every coordinate moves one pixel right and down, and the text rectangle
      // moves one more, so the face looks pushed in.
      int ofs = Pressed ? 1 : 0;
      SolidBrush COL2 = new SolidBrush((_mouseDown ? GradientColorsPressed : GradientColors).StartColor);
      g.FillRectangle(COL2, new Rectangle(ofs + l(2), ofs + o(2), w(2) - 1, h(2) - 1));
      g.DrawLine(BorderPen, ofs + l(2), ofs + o(1), ofs + r(4), ofs + o(1));
      g.DrawLine(BorderPen, ofs + r(3), ofs + o(2), ofs + r(3), ofs + u(4));
      g.DrawLine(BorderPen, ofs + l(2), ofs + u(3), ofs + r(4), ofs + u(3));
      g.DrawLine(BorderPen, ofs + l(1), ofs + o(2), ofs + l(1), ofs + u(4));
      RectangleF Rt;
      if (_mouseDown)
        Rt = new RectangleF(ofs + l(3), ofs + o(3), w(2), h(3));
      else
        Rt = new RectangleF(ofs + l(2), ofs + o(2), w(2), h(3));

      // The bold Tahoma font is used only when UseDefaultFont is set; disabled buttons write their
      // text in gray.
      g.DrawString(this.TextDefault, (UseDefaultFont) ? _Font : this.Font, Enabled == true ? BlackBrush : GrayBrush, Rt, _textAlignment);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      e.Graphics.FillRectangle(new SolidBrush(this.BackColor), new Rectangle(o(0), l(0), w(0), h(0)));

      // Only FixedSingle and None are drawn; any other BorderStyle throws while painting.
      switch (this.BorderStyle)
      {
        case BorderStyle.FixedSingle:
        case BorderStyle.None:
          if (this.BorderStyle == BorderStyle.FixedSingle) e.Graphics.DrawRectangle(new Pen(this.BorderColor), o(0), l(0), w(0), h(0));
          if (_Selected == true) e.Graphics.DrawRectangle(new Pen(this.BorderColor), 0, 0, this.Width - 1, this.Height - 1);
          this.DrawButton(e.Graphics, this._mouseDown);
          // Pressed draws the dark lines on the top and left edges, released draws them on the
          // bottom and right, so the shading flips between the two states.
          if (_mouseDown == true)
          {
            e.Graphics.DrawLine(BlackLine, l(2), o(1), r(4), o(1));
            e.Graphics.DrawLine(BlackLine, l(1), o(2), l(1), u(4));
            e.Graphics.DrawLine(BlackLine, l(1), o(2), l(2), o(2));
          }
          else
          {
            e.Graphics.DrawLine(BlackLine, l(3), u(2), r(3), u(2));
            e.Graphics.DrawLine(BlackLine, r(2), o(3), r(2), u(3));
            e.Graphics.DrawLine(BlackLine, r(3), u(3), r(2), u(3));
          }
          break;
        default:
          throw new NotImplementedException();
      }

    }

    /// <summary>
    /// Overridden without calling the base, so GotFocus handlers on this control are not raised.
    /// </summary>
    protected override void OnGotFocus(EventArgs e)
    {
    }

    public int XXX
    {
      get { throw new NotImplementedException(); }
      set { }
    }
    #endregion

    #region Component Designer generated code
    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // Frees the components container before the base class disposes the rest.
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
      this.SuspendLayout();
      // 
      // VistaButton
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
      this.Name = "VistaButton";
      this.Size = new System.Drawing.Size(97, 31);
      ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
      this.ResumeLayout(false);
    }
    #endregion

    #region ISupportInitialize Members

    /// <summary>
    /// Empty, so the BeginInit and EndInit pair in InitializeComponent does nothing.
    /// </summary>
    public void BeginInit()
    {
    }

    public void EndInit()
    {
    }

    #endregion

  }
}
