/*
 * Turns taps on a keyboard picture into Windows CE key presses, as a base form that subclasses
 * fill with key positions. Each tap is mapped to the nearest registered key, so no hit rectangles
 * are needed. The key-down is sent on mouse down and the key-up on mouse up, and `_CurrentKeyDef`
 * carries the chosen key between the two handlers. Commands such as copy, cut, paste, clear,
 * arrows and close run on mouse up as synthesized key chords. A shift-style dead key stays held
 * across one tap and is released after the next regular key.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Peldetix.Library.CE.SIP.WR
{
	public class SIPBaseForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Actions a key can trigger instead of a virtual key code; only entries with a non-zero
		/// key code of 0 and a value other than None count as commands.
		/// </summary>
		protected enum Commands : byte
		{
			None = 0,
			Copy = 1,
			Cut = 2,
			Paste = 3,
			Clear = 4,
			Action_Left = 5,
			Action_Right = 6,
			Action_Up = 7,
			Action_Down = 8,
			Action_CloseKeyboard = 9,
			UserDefined = 98,
			Close = 99
		}
		/// <summary>
		/// Immutable key entry whose Left/Top is an anchor point for nearest-match lookup, not a
		/// rectangle; the default value (key code 0, command None) acts as "no key" and sends
		/// nothing.
		/// </summary>
		protected struct KeyDefinition
		{
			private int _nLeft, _nTop;
			private byte _nKeyCode;
			private Commands _Command;
			private bool _bDeadKey;
			private string _strUserDefinedCommand;

			public KeyDefinition( int left, int top, Keys key )
			{
				_nLeft = left; _nTop = top;
				// Keys values above 255 lose their high bits here, so modifier-combined Keys
				// values cannot be stored.
				_nKeyCode = (byte)key;
				_Command = Commands.None;
				_bDeadKey = false;
				_strUserDefinedCommand = string.Empty;
			}
			public KeyDefinition( int left, int top, Keys key, bool deadKey )
			{
				_nLeft = left; _nTop = top;
				_nKeyCode = (byte)key;
				_Command = Commands.None;
				_bDeadKey = deadKey;
				_strUserDefinedCommand = string.Empty;
			}
			public KeyDefinition( int left, int top, byte keyCode )
			{
				_nLeft = left; _nTop = top;
				_nKeyCode = keyCode;
				_Command = Commands.None;
				_bDeadKey = false;
				_strUserDefinedCommand = string.Empty;
			}
			public KeyDefinition( int left, int top, Commands cmd )
			{
				_nLeft = left; _nTop = top;
				_nKeyCode = 0;
				_Command = cmd;
				_bDeadKey = false;
				_strUserDefinedCommand = string.Empty;
			}
			public KeyDefinition( int left, int top, string UserDefinedCommand )
			{
				_nLeft = left; _nTop = top;
				_nKeyCode = 0;
				_Command = Commands.UserDefined;
				_bDeadKey = false;
				_strUserDefinedCommand = UserDefinedCommand;
			}
			public int Left { get { return _nLeft; } }
			public int Top { get { return _nTop; } }
			public byte KeyCode { get { return _nKeyCode; } }
			/// <summary>
			/// A key built with a non-zero code is never a command, even if a command is set,
			/// because the code takes priority.
			/// </summary>
			public bool IsCommand { get { return _nKeyCode == 0 && _Command != Commands.None; } }
			public Commands Command { get { return _Command; } }
			public bool IsDeadKey { get { return _bDeadKey; } }
			public string UserDefinedCommand { get { return _strUserDefinedCommand; } }
		}

		// Misc. constants
		private const int HEADER_HEIGHT = 10;

		#region Win32

		[ DllImport( "coredll.dll" ) ]
		private static extern void keybd_event( byte bVk, byte bScan, uint dwFlags, uint dwExtraInfo );

		#endregion

		private PictureBox _picKeyboard;

		private ArrayList _Keys = new ArrayList();
		/// <summary>
		/// Point inside the header where a drag began; the drag offset in MouseMove is measured
		/// from it.
		/// </summary>
		private Point _CapturePoint;
		/// <summary>
		/// Written on mouse down and read on mouse up, so the key-up always goes to the key chosen
		/// at press time, even if the pointer moved.
		/// </summary>
		private KeyDefinition _CurrentKeyDef;
		/// <summary>
		/// Dead-key state: whether a dead key is held, whether it is Shift, and whether the mouse
		/// up of the dead-key tap itself must be skipped so the key stays down.
		/// </summary>
		private bool _DeadKeyActive, _ShiftPressed, _IgnoreNextMouseUp;
		private byte _DeadKeyCode;

		/// <summary>
		/// Stored delegate instances so the same handlers can be detached from a replaced picture
		/// box.
		/// </summary>
		private MouseEventHandler _MouseDown, _MouseMove, _MouseUp;

		private System.ComponentModel.IContainer components = null;

		public SIPBaseForm()
		{
			InitializeComponent();

			_MouseDown	= new MouseEventHandler( SIPBaseForm_MouseDown );
			_MouseUp	= new MouseEventHandler( SIPBaseForm_MouseUp );
			_MouseMove	= new MouseEventHandler( SIPBaseForm_MouseMove );
		}

		/// <summary>
		/// Swapping the picture box moves the mouse handlers from the old one to the new one; null
		/// detaches them without attaching anything new.
		/// </summary>
		protected PictureBox Keyboard
		{
			get { return _picKeyboard; }
			set
			{
				if (_picKeyboard != null)
				{
					_picKeyboard.MouseDown -= _MouseDown;
					_picKeyboard.MouseUp -= _MouseUp;
					_picKeyboard.MouseMove -= _MouseMove;
				}

				_picKeyboard = value;
				if (_picKeyboard != null)
				{
					_picKeyboard.MouseDown += _MouseDown;
					_picKeyboard.MouseUp += _MouseUp;
					_picKeyboard.MouseMove += _MouseMove;
				}
			}
		}

		protected void AddKey( KeyDefinition keydef )
		{
			_Keys.Add( keydef );
		}

		protected void ClearAllKeys()
		{
			_Keys.Clear();
		}

		/// <summary>
		/// Sends text by putting it on the clipboard and pressing Ctrl+V, so it replaces the user's
		/// clipboard content and is inserted at the caret without selecting anything first.
		/// </summary>
		protected void SendText( string Text )
		{
			Clipboard.SetDataObject( Text );
			RaiseKeyboardEvent( Keys.ControlKey, true );
			RaiseKeyboardEvent( Keys.V, true );
			RaiseKeyboardEvent( Keys.V, false );
			RaiseKeyboardEvent( Keys.ControlKey, false );
		}

		protected virtual void UserDefinedCommand( string Command, ref bool Handled ) { }
        /// <summary>
        /// True only after Show, so Hide can tell a modeless display from a modal one.
        /// </summary>
        bool boolShowUsed = false;

        public new DialogResult ShowDialog()
        {
            // A location outside X 0..300 or Y 0..220 is reset; for example (350, 10) becomes (0,
            // 52), which is the header height plus 42.
            if (this.Location.X < 0 || this.Location.X > 300 || this.Location.Y < 0 || this.Location.Y > 220)
                this.Location= new Point(0,HEADER_HEIGHT+42);

            boolShowUsed = false;
            return base.ShowDialog();
        }

        public new void Show()
        {
            boolShowUsed = true;
            base.Show();
        }

        /// <summary>
        /// Under ShowDialog the base Hide is skipped and the dialog ends through DialogResult;
        /// OnHideEvent is raised in both cases.
        /// </summary>
        public new void Hide()
        {
            if(boolShowUsed)
                base.Hide();

            if (OnHideEvent != null)
                OnHideEvent(this, EventArgs.Empty);
        }

		protected override void OnKeyDown( System.Windows.Forms.KeyEventArgs e )
		{
			// KeyPreview is on, so Escape reaches the form before the focused control and cancels
			// a modal display.
			if( e.KeyData == Keys.Escape )
				this.DialogResult = System.Windows.Forms.DialogResult.Cancel;

			base.OnKeyDown( e );
		}

		private void SIPBaseForm_MouseDown( object sender, MouseEventArgs e )
		{
			// Presses in the top HEADER_HEIGHT pixels start a drag and reset the current key to
			// the empty default, so the matching mouse up sends nothing.
			if( e.Button == MouseButtons.Left && e.Y <= HEADER_HEIGHT )
			{
				// We're on the title bar
				_CapturePoint = new Point( e.X, e.Y );
				_CurrentKeyDef = new KeyDefinition();
			}
			else
			{
				// We're on a key; find out which one
				_CurrentKeyDef = FindKeyDefinition( new Point( e.X, e.Y ) );

				// Do we have a dead key or a regular key?
				if( !_CurrentKeyDef.IsCommand )
				{
					// A dead key is only armed if none is active; a second dead-key tap while one
					// is held is treated as a normal key down.
					if( _CurrentKeyDef.IsDeadKey && !_DeadKeyActive )
					{
						// For now, only shift as a dead key supported
						_ShiftPressed = ( _CurrentKeyDef.KeyCode == (byte)Keys.ShiftKey );
						_DeadKeyCode = _CurrentKeyDef.KeyCode;

						// Start out dead
						_DeadKeyActive = true;
						_IgnoreNextMouseUp = true;          // because we input both keydowns and keyups to activate/deactivate a dead key
					}

					// The key-down is also sent for the dead key itself, which is what holds Shift
					// down until the next regular key finishes.
					RaiseKeyboardEvent( _CurrentKeyDef, true );
				}
			}
		}

		private void SIPBaseForm_MouseMove( object sender, MouseEventArgs e )
		{
			// If we're being dragged around
			if( e.Button == MouseButtons.Left && e.Y <= HEADER_HEIGHT )
			{
                // Moves the form by the pointer's offset from the capture point; for example, a
                // capture at X=20 and a move to X=25 increases Left by 5.
                this.Left -= _CapturePoint.X - e.X;
                this.Top -= _CapturePoint.Y - e.Y;
			}
		}

		private void SIPBaseForm_MouseUp( object sender, MouseEventArgs e )
		{
			// Skips the mouse up that belongs to the dead-key tap, so its key-down is not undone
			// straight away.
			if( _IgnoreNextMouseUp )
			{
				_IgnoreNextMouseUp = false;
				return;
			}

			// Do we have a command or a regular key?
			if( _CurrentKeyDef.IsCommand )
			{
				// Supported commands
				switch( _CurrentKeyDef.Command )
                {
                    case Commands.Copy:
                        {
                            // Copy, Cut, Paste and Clear all first select the current line's text
                            // with SelectAll, so they act on the whole content rather than on the
                            // user's selection.
                            SelectAll();
                            RaiseKeyboardEvent(Keys.ControlKey, true);
                            RaiseKeyboardEvent(Keys.C, true);
                            RaiseKeyboardEvent(Keys.C, false);
                            RaiseKeyboardEvent(Keys.ControlKey, false);
                        }
                        break;

                    case Commands.Cut:
                        {
                            SelectAll();
                            // Shift+Delete is used as the cut chord rather than Ctrl+X.
                            RaiseKeyboardEvent(Keys.ShiftKey, true);
                            RaiseKeyboardEvent(Keys.Delete, true);
                            RaiseKeyboardEvent(Keys.Delete, false);
                            RaiseKeyboardEvent(Keys.ShiftKey, false);
                        }
                        break;

                    case Commands.Paste:
                        {
                            SelectAll();
                            RaiseKeyboardEvent(Keys.ControlKey, true);
                            RaiseKeyboardEvent(Keys.V, true);
                            RaiseKeyboardEvent(Keys.V, false);
                            RaiseKeyboardEvent(Keys.ControlKey, false);
                        }
                        break;

                    case Commands.Clear:
                        {
                            SelectAll();
                            RaiseKeyboardEvent(Keys.Delete, true);
                            RaiseKeyboardEvent(Keys.Delete, false);
                        }
                        break;

                    case Commands.UserDefined:
                        {
                            bool Handled = false;
                            // A subclass may consume the command by setting Handled; otherwise the
                            // command string itself is typed through SendText.
                            UserDefinedCommand(_CurrentKeyDef.UserDefinedCommand, ref Handled);
                            if (!Handled)
                                SendText(_CurrentKeyDef.UserDefinedCommand);
                        }
                        break;

                    case Commands.Close:
                    case Commands.Action_CloseKeyboard:
                        {
                            // Hide raises OnHideEvent, and setting DialogResult ends a modal
                            // ShowDialog.
                            this.Hide();
                            this.DialogResult = DialogResult.OK;
                        }
                        break;

                    case Commands.Action_Left:
                    case Commands.Action_Right:
                    case Commands.Action_Up:
                    case Commands.Action_Down:
                        {
                            // Die Pfeiltasten bewegen die Einfügemarke.
                            Keys arrow = _CurrentKeyDef.Command == Commands.Action_Left ? Keys.Left :
                                         _CurrentKeyDef.Command == Commands.Action_Right ? Keys.Right :
                                         _CurrentKeyDef.Command == Commands.Action_Up ? Keys.Up : Keys.Down;
                            RaiseKeyboardEvent(arrow, true);
                            RaiseKeyboardEvent(arrow, false);
                        }
                        break;
                }
            }
            else
            {
                // Regular key - send keyup
				RaiseKeyboardEvent( _CurrentKeyDef, false );

				// Do we need to finish off a dead key?
				if( _DeadKeyActive )
				{
					// Shift or any other dead key is released here
					if( _ShiftPressed )
					{
						RaiseKeyboardEvent( Keys.ShiftKey, false );
						_ShiftPressed = false;
					}
					else if( _DeadKeyCode != 0 )
					{
						// Any non-Shift dead key is released by its own code; _DeadKeyCode is left
						// as is and overwritten when the next dead key is armed.
						RaiseKeyboardEvent( _DeadKeyCode, false );
					}
					_DeadKeyActive = false;
				}
			}
		}

		/// <summary>
		/// Picks the key with the smallest squared distance from the tap to its anchor, with ties
		/// going to the earlier key; for example, a tap at (10,20) scores 500 against (0,0) and 8
		/// against (12,18), so (12,18) wins. An empty list returns the default "no key".
		/// </summary>
		private KeyDefinition FindKeyDefinition( Point pos )
		{
			int nNearestKeyDef = int.MaxValue;
			KeyDefinition id = new KeyDefinition();

			foreach( KeyDefinition keydef in _Keys )
			{
				int n = ( pos.X - keydef.Left ) * ( pos.X - keydef.Left ) + ( pos.Y - keydef.Top ) * ( pos.Y - keydef.Top );
				if( n < nNearestKeyDef )
				{
					nNearestKeyDef = n;
					id = keydef;
				}
			}
			return id;
		}

		private void RaiseKeyboardEvent( KeyDefinition keydef, bool bPressed )
		{
			// Keys with code 0, which means commands and the empty default, produce no keyboard
			// event.
			if( keydef.KeyCode != 0 )
				RaiseKeyboardEvent( keydef.KeyCode, bPressed );
		}

		private void RaiseKeyboardEvent( Keys key, bool bPressed )
		{
			RaiseKeyboardEvent( (byte)key, bPressed );
		}

		private void RaiseKeyboardEvent( byte byVirtualKey, bool bPressed )
		{
			// Down and up differ only in the 0x2 bit, which is keybd_event's key-up flag; the 0x4
			// bit is set in both.
			keybd_event( byVirtualKey, 0, (uint)( bPressed ? 0x4 : 0x6 ), 0 );
		}

		private void SelectAll()
		{
			// Home, then Shift+End, selects from the start to the end of the caret's line.
			RaiseKeyboardEvent( Keys.Home, true );
			RaiseKeyboardEvent( Keys.Home, false );
			RaiseKeyboardEvent( Keys.ShiftKey, true );
			RaiseKeyboardEvent( Keys.End, true );
			RaiseKeyboardEvent( Keys.End, false );
			RaiseKeyboardEvent( Keys.ShiftKey, false );
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
            this.SuspendLayout();
            // 
            // SIPBaseForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(189, 92);
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SIPBaseForm";
            this.Text = "Software Keyboard";
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.SIPBaseForm_MouseUp);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.SIPBaseForm_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.SIPBaseForm_MouseMove);
            this.ResumeLayout(false);
        }
        #endregion
        /// <summary>
        /// Raised on every Hide call, whether or not the form was shown modelessly.
        /// </summary>
        public EventHandler OnHideEvent;
    }
}
