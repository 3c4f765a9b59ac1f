/*
 * Turns the drawn button into an arrow button: setting ArrowDirection replaces the button text
 * with one character for that direction, or empty text for leer, clears the image and repaints. It
 * adds a ClickRaise event that a subclass can raise through OnClickRaise.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Peldetix.Library.CE;

namespace Peldetix.Controls
{
  public class ArrowButton : VistaButton
  {
    private System.ComponentModel.IContainer components;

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
    #endregion

    public enum Directions { Left, Right, Down, Up, leer }

    public ArrowButton()
    {
    }

    private Directions _ArrowDirection;

    public Directions ArrowDirection
    {
      get { return _ArrowDirection; }
      set
      {
        _ArrowDirection = value;
        // The image flags are reset on every assignment, so the arrow appears as text on the plain
        // button face.
        this.StretchImage = false;
        this.AutoTransparent = false;
        switch (_ArrowDirection)
        {
          case Directions.Down:
            this.TextDefault = "v";
            break;
          case Directions.Left:
            this.TextDefault = "<";
            break;
          case Directions.Right:
            this.TextDefault = ">";
            break;
          case Directions.Up:
            this.TextDefault = "^";
            break;
          case Directions.leer:
            this.TextDefault = "";
            break;
        }
        // The image is cleared so that only the arrow character is shown.
        this.ImageDefault = null;
        this.Refresh();
      }
    }

    public event EventHandler ClickRaise;

    /// <summary>
    /// Raises ClickRaise with null event arguments, so handlers must not use e.
    /// </summary>
    protected void OnClickRaise()
    {
      if (this.ClickRaise != null)
        ClickRaise.Invoke(this, null);
    }
  }
}
