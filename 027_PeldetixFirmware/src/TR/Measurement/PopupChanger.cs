/*
 * Shows a modal grid of buttons, one for each entry of a list, and records which entry the user
 * clicked. The constructor picks how many buttons go in a row, then CreatePopupChanger lays out
 * the rows with SetLine and sizes the form to fit them. Each button's Name holds its list index,
 * which the click handler parses back to set the chosen index before closing with OK. Callers read
 * CurrentObjectIndex or CurrentObject after the dialog returns.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Peldetix.Controls;
using Peldetix.Firmware.TR.Res;
using Peldetix.Library.CE.Forms;
using Peldetix.Firmware.WR50;
using MainRes = Peldetix.Firmware.TR.Res.MainRes;

namespace Peldetix.Firmware.TR.Measurement {
  public class PopupChanger : PopUpForm {
    /// <summary>
    /// The field initializer runs before this body, so the passed ButtonSize replaces the 60x45
    /// default before any button is built.
    /// </summary>
    public PopupChanger( object[] value , int CurrentIndex , int ObjProLinie , Size ButtonSize ) {
      _ButtonSize = ButtonSize;
      CreatePopupChanger(value, CurrentIndex, ObjProLinie);
    }
    private Size _ButtonSize = new Size(60,45);
    /// <summary>
    /// Uses the default 60x45 button size and picks a row width from the count: for example, 6
    /// entries give 3 per row (two rows), 8 give 4, and 10 or more give 5.
    /// </summary>
    public PopupChanger( IList<object> value , int CurrentIndex ) {
      int objectsALine = 0;
      switch (value.Count) {
        case 1: case 2 : case 4 :
          objectsALine = 2; break;
        case 7: case 8:
          objectsALine = 4; break;
        case 3 : case 6 :case 9 :
          objectsALine = 3; break;
        default : objectsALine = 5; break;                     
      }
			CreatePopupChanger(value,CurrentIndex,objectsALine);
    }

    public void CreatePopupChanger(IList<object> value , int currentIndex , int objectsALine) {
			InitializeComponent();
			Text = MainRes.MB_btnSelect;
			_CurrentObjects = value;
			_CurrentObjectIndex = currentIndex;
			 var top = 0;
			// Each pass builds one row starting at entry i; SetLine advances top by one button
			// height plus a 2-pixel gap.
			for (var i = 0 ; i < value.Count ; i += objectsALine ) {
				SetLine(i , objectsALine , ref top);
			}
			// Each button takes its width plus a 2-pixel gap, with a little margin: 3 per row at
			// 60 wide gives 62*3+4 = 190.
			Width =  (_ButtonSize.Width+2)*objectsALine + 4;
			// With 45-high buttons and two rows, top is 2*47 = 94, so Height becomes 119.
			Height = top+25;
			BackColor = Config.GetInstance.ColorPanel.Value;
      CenterForm();
 		}

    /// <summary>
    /// Runs after construction, so Title replaces the Text set in CreatePopupChanger.
    /// </summary>
    public DialogResult ShowDialog(bool AllowQuit,string Title) {
      ControlBox = AllowQuit;
      Text = Title;
      return ShowDialog();
    }

    private IList<object> _CurrentObjects;
    private int _CurrentObjectIndex;

    public int CurrentObjectIndex { get { return _CurrentObjectIndex; } }
    public object CurrentObject {
      // If the lookup throws, for example because the index is past the end of the list, the boxed
      // index itself is returned instead of a list entry.
      get { try { return _CurrentObjects[_CurrentObjectIndex]; } catch { return _CurrentObjectIndex; } }
    }

    private void SetLine(int First , int Count , ref int Top) {
      var x = 2;
      int i = First;
      for ( var j = 0 ; j < Count; j ++) {
        i = j + First;
        // The last row may be shorter than Count, so the loop stops at the end of the list.
        if (i >= _CurrentObjects.Count) break;
        VistaButton b = new VistaButton();
        b.Location = new Point(x, Top);
        b.TextDefault = _CurrentObjects[i].ToString();
        b.Click += new EventHandler(btnVoltage_Click);
        if (i == this._CurrentObjectIndex) b.Checked = true;
        b.Size = _ButtonSize;
        // The index stored here is what btnVoltage_Click parses to report the choice.
        b.Name = i.ToString();
        // Entries whose ToString is empty still take a slot in the grid but are hidden.
        b.Visible = (!String.IsNullOrEmpty(b.TextDefault));
        b.VistaButtonInflate = new Size(-2, -2);
        Controls.Add(b);
        x += b.Width + 2;
      }
      Top += (_ButtonSize.Height + 2);
    }

    private void btnVoltage_Click(object sender , EventArgs e) {
      var btn = (VistaButton)sender;
      // Int16 parsing limits usable indexes to 32767; larger ones throw.
      this._CurrentObjectIndex = Convert.ToInt16(btn.Name);
      this.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.Close();
    }

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Vom Windows Form-Designer generierter Code

    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.SuspendLayout();
      // 
      // PopupChanger
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF( 96F,96F );
      this.AutoScaleMode = AutoScaleMode.Dpi;
      this.MinimizeBox = false;
      this.MaximizeBox = false;
      this.ClientSize = new System.Drawing.Size( 244 , 10 );
      this.Name = "PopupChanger";
      this.Text = "Select";
      this.ResumeLayout( false );

    }

    #endregion

  }
}
