/*
 * Base form for on-screen keyboards that type into whichever window keeps the focus. Subclasses
 * register tap points with AddKey and hand over a picture through Keyboard. Each tap is matched to
 * the nearest point and turned into synthetic key presses via keybd_event: the press happens on
 * mouse down, and the release or command on mouse up. Show makes the window topmost and
 * non-activating, so the target control keeps the focus. A tap in the top HEADER_HEIGHT pixels
 * drags the form instead, and a dead key stays held until the next key is released.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Peldetix.Library.CE.SIP
{
	public class SIPBaseForm : System.Windows.Forms.Form
	{
		#region DLLImports
		[DllImport("coredll.dll")]
		static extern bool ShowWindow(IntPtr hwnd, int nCmdShow);
		[DllImport("coredll.dll")]
		static extern bool SetWindowPos(IntPtr hWnd, int hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags);
		[DllImport("coredll.dll")]
		static extern int SetWindowLong(IntPtr window, int index, int value);
		[DllImport("coredll.dll")]
		static extern int GetWindowLong(IntPtr window, int index);
		[DllImport("coredll.dll")]
		static extern void keybd_event(System.Byte bVk, System.Byte bScan, uint dwFlags, uint dwExtraInfo);
		#endregion
		#region Constants
		/// <summary>
		/// Height in pixels of the top strip that works as a drag handle; a tap with Y at or below
		/// it moves the form and never presses a key.
		/// </summary>
		const int HEADER_HEIGHT = 10;
		const int SW_HIDE = 0;
		const int SW_SHOW = 1;
		const int SW_SHOWNOACTIVATE = 4;
		const int SWP_NOACTIVATE = 0x0010;
		const int SWP_NOMOVE = 0x0002;
		const int SWP_NOSIZE = 0x0001;
		const int HWND_TOPMOST = -1;
		const int GWL_EXSTYLE = -20;
		const int WS_EX_NOACTIVATE = 0x08000000;
		#endregion
		#region KeyDefinition Structure
		/// <summary>
		/// One tap target: a reference point plus either a virtual key, a built-in command or a
		/// user-defined text. The default value has KeyCode 0 and Command None, so it is neither a
		/// key nor a command and produces no events.
		/// </summary>
		protected struct KeyDefinition
		{
			public KeyDefinition(int left, int top, System.Windows.Forms.Keys key)
			{
				_nLeft = left;
				_nTop = top;
				// Only the low byte of the Keys value is kept, so modifier flags above it vanish;
				// for example Keys.Shift (0x10000) becomes KeyCode 0.
				_nKeyCode = (byte)key;
				_Command = Commands.None;
				_bDeadKey = false;
				_strUserDefinedCommand = string.Empty;
			}
			public KeyDefinition(int left, int top, System.Windows.Forms.Keys key, bool deadKey)
			{
				_nLeft = left;
				_nTop = top;
				_nKeyCode = (byte)key;
				_Command = Commands.None;
				_bDeadKey = deadKey;
				_strUserDefinedCommand = string.Empty;
			}
			public KeyDefinition(int left, int top, System.Byte keyCode)
			{
				_nLeft = left;
				_nTop = top;
				_nKeyCode = keyCode;
				_Command = Commands.None;
				_bDeadKey = false;
				_strUserDefinedCommand = string.Empty;
			}
			public KeyDefinition(int left, int top,SIPBaseForm.Commands cmd)
			{
				_nLeft = left;
				_nTop = top;
				_nKeyCode = 0;
				_Command = cmd;
				_bDeadKey = false;
				_strUserDefinedCommand = string.Empty;
			}
			public KeyDefinition(int left, int top, string UserDefinedCommand)
			{
				_nLeft = left;
				_nTop = top;
				_nKeyCode = 0;
				_Command = SIPBaseForm.Commands.UserDefined;
				_bDeadKey = false;
				_strUserDefinedCommand = UserDefinedCommand;
			}
			#region Properties
		
			public int Left
			{
				get
				{
					return _nLeft;
				}
			}

			public int Top
			{
				get
				{
					return _nTop;
				}
			}

			public byte KeyCode
			{
				get
				{
					return _nKeyCode;
				}
			}
		
			public bool IsCommand
			{
				get
				{
					return (_nKeyCode == 0 && _Command != Commands.None);
				}
			}

			public Commands Command
			{
				get
				{
					return _Command;
				}
			}

			public bool IsDeadKey
			{
				get
				{
					return _bDeadKey;
				}
			}

			public string UserDefinedCommand
			{
				get
				{
					return _strUserDefinedCommand;
				}
			}
			#endregion
	
			private int			_nLeft;
			private int			_nTop;
			private System.Byte _nKeyCode;
			private Commands	_Command;
			private bool		_bDeadKey;
			private string		_strUserDefinedCommand;
		}

		#endregion
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.PictureBox _picKeyboard;
		/// <summary>
		/// Pointer position recorded at mouse down in the header strip; MouseMove shifts the form
		/// by the offset from it.
		/// </summary>
		private Point _CapturePoint;
		private KeyDefinition _CurrentKeyDef;
		/// <summary>
		/// These three fields remember a dead key that is held down until the next ordinary key is
		/// released on mouse up.
		/// </summary>
		private bool _DeadKeyActive = false;
		private bool _ShiftPressed = false;
		private byte _DeadKeyCode = 0;
		/// <summary>
		/// Set when a dead key is pressed, so that its own mouse up is swallowed and the key stays
		/// down.
		/// </summary>
		private bool _IgnoreNextMouseUp = false;
		private MouseEventHandler _MouseDown;
		private MouseEventHandler _MouseMove;
		private MouseEventHandler _MouseUp;
		/// <summary>
		/// Registered KeyDefinition values, boxed. FindKeyDefinition scans them in insertion order,
		/// so on equal distance the earlier entry wins.
		/// </summary>
		private ArrayList _Keys = new ArrayList();
		public SIPBaseForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Needed so that we can remove the event handlers when changing
			// the keyboard image.
			_MouseDown = new MouseEventHandler(SIPBaseForm_MouseDown);
			_MouseUp = new MouseEventHandler(SIPBaseForm_MouseUp);
			_MouseMove = new MouseEventHandler(SIPBaseForm_MouseMove);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(189, 92);
			this.ControlBox = false;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SIPBaseForm";
			this.Text = "Software Keyboard";
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.SIPBaseForm_MouseUp);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.SIPBaseForm_MouseMove);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.SIPBaseForm_MouseDown);
			this.ResumeLayout(false);
		}
		#endregion

		protected PictureBox Keyboard
		{
			get
			{
				return _picKeyboard;
			}
			// The same handlers are also attached to the form itself, so taps on the picture box
			// and on uncovered parts of the form both reach them.
			set
			{
				// Remove the event handlers from the current image
				if(_picKeyboard!=null)
				{
					_picKeyboard.MouseDown -= _MouseDown;
					_picKeyboard.MouseUp -= _MouseUp;
					_picKeyboard.MouseMove -= _MouseMove;
				}
				_picKeyboard = value;
				// Add the event handlers for the new image
				if(_picKeyboard!=null)
				{
					_picKeyboard.MouseDown += _MouseDown;
					_picKeyboard.MouseUp += _MouseUp;
					_picKeyboard.MouseMove += _MouseMove;
				}
			}
		}

		protected void AddKey(KeyDefinition keydef)
		{
			_Keys.Add(keydef);
		}

		protected void ClearAllKeys()
		{
			_Keys.Clear();
		}

		protected void SendText(string Text)
		{
			// Replaces the clipboard contents, then pastes them into the focused window with
			// Ctrl+V, with the Ctrl press wrapping the V press and release.
			Clipboard.SetDataObject(Text);
			RaiseKeyboardEvent(Keys.ControlKey, true);
			RaiseKeyboardEvent(Keys.V, true);
			RaiseKeyboardEvent(Keys.V, false);
			RaiseKeyboardEvent(Keys.ControlKey, false);
		}

		/// <summary>
		/// Hook for Commands.UserDefined keys. An override sets Handled to true to stop the base
		/// form from pasting the command text through SendText; the base version leaves Handled
		/// false.
		/// </summary>
		protected virtual void UserDefinedCommand(string Command,ref bool Handled)
		{
			return;
		}

		#region Win32 window management API's
		[Obsolete("Do not use")]
		public DialogResult ShowDialog()
		{
			throw new NotImplementedException("Use this.Show() to show the SIP.");
		}
		/// <summary>
		/// Declared with new rather than override, so a call through a Form-typed reference runs
		/// Form.Show and skips the topmost and no-activate setup.
		/// </summary>
		public new void Show()
		{
			ShowWindow(this.Handle,SW_SHOWNOACTIVATE);
			SetWindowPos(this.Handle,HWND_TOPMOST,0,0,0,0,SWP_NOACTIVATE | SWP_NOMOVE | SWP_NOSIZE);
			// Forcible set the SIP so that it will never receive focus.
			int ExStyle = GetWindowLong(this.Handle,GWL_EXSTYLE);
			SetWindowLong(this.Handle,GWL_EXSTYLE,ExStyle | WS_EX_NOACTIVATE);
		}
		public new void Hide()
		{
			ShowWindow(this.Handle,SW_HIDE);
		}
		#endregion
		#region Mouse Processing

		private void SIPBaseForm_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// A tap in the header strip only records the capture point and resets the current key,
			// so the following mouse up sends no key of its own.
			if(e.Button==MouseButtons.Left && e.Y<=HEADER_HEIGHT)
			{
				_CapturePoint = new Point(e.X,e.Y);
				_CurrentKeyDef = new KeyDefinition();
			}
			else
			{
				_CurrentKeyDef = FindKeyDefinition(new Point(e.X,e.Y));
				// Commands do nothing on mouse down. Ordinary keys and dead keys are pressed here,
				// and a dead key only stays down while no other dead key is already active.
				if(!_CurrentKeyDef.IsCommand)
				{
					if(_CurrentKeyDef.IsDeadKey && !_DeadKeyActive)
					{
						_ShiftPressed = (_CurrentKeyDef.KeyCode == (byte)System.Windows.Forms.Keys.ShiftKey);
						_DeadKeyCode = _CurrentKeyDef.KeyCode;
						_DeadKeyActive = true;
						// We dont want to raise any other events.
						_IgnoreNextMouseUp = true;
					}
					RaiseKeyboardEvent(_CurrentKeyDef,true);
				}
			}
		}

		private void SIPBaseForm_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Example: captured at (50,5) with the pointer now at (60,5) gives Left = Left - (50 -
			// 60), moving the form 10 pixels right.
			if(e.Button==MouseButtons.Left && e.Y<=HEADER_HEIGHT)
			{
				this.Left = this.Left- (_CapturePoint.X - e.X);
				this.Top = this.Top - (_CapturePoint.Y-e.Y);
			}
		}

		private void SIPBaseForm_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Consumes the mouse up of a freshly pressed dead key, so the key is not released and
			// no command runs.
			if(_IgnoreNextMouseUp)
			{
				_IgnoreNextMouseUp = false;
				return;
			}
			if(_CurrentKeyDef.IsCommand)
			{
				switch(_CurrentKeyDef.Command)
				{
					case Commands.Copy:
						// Each clipboard or delete command first selects from Home to End in the
						// focused control, so it acts on that whole range.
						this.SelectAll();
						this.RaiseKeyboardEvent(Keys.ControlKey,true);
						this.RaiseKeyboardEvent(Keys.C,true);
						this.RaiseKeyboardEvent(Keys.C,false);
						this.RaiseKeyboardEvent(Keys.ControlKey,false);
						break;
					case Commands.Cut:
						this.SelectAll();
						this.RaiseKeyboardEvent(Keys.ShiftKey,true);
						this.RaiseKeyboardEvent(Keys.Delete,true);
						this.RaiseKeyboardEvent(Keys.Delete,false);
						this.RaiseKeyboardEvent(Keys.ShiftKey,false);
						break;
					case Commands.Paste:
						this.SelectAll();
						this.RaiseKeyboardEvent(Keys.ControlKey,true);
						this.RaiseKeyboardEvent(Keys.V,true);
						this.RaiseKeyboardEvent(Keys.V,false);
						this.RaiseKeyboardEvent(Keys.ControlKey,false);
						break;
					case Commands.Clear:
						this.SelectAll();
						this.RaiseKeyboardEvent(Keys.Delete,true);
						this.RaiseKeyboardEvent(Keys.Delete,false);
						break;
					case Commands.UserDefined:
						// Fire a "user-defined" event, and let the user handle it
						// and return false if it should be handled by this class
						bool Handled = false;
						UserDefinedCommand(_CurrentKeyDef.UserDefinedCommand,ref Handled);
						if(!Handled)
						{
							// Send the user defined command to the keyboard 
							this.SendText(_CurrentKeyDef.UserDefinedCommand);
						}
						break;
					case Commands.Close:
						this.Hide();
						break;
					case Commands.ESC:
						this.RaiseKeyboardEvent(Keys.Escape,true);
						this.RaiseKeyboardEvent(Keys.Escape,false);
						break;
					// Example: Fn3 has value 8, so F1 + (8 - 6) gives F3. This relies on Fn1..Fn4
					// and F1..F4 both being consecutive.
					case Commands.Fn1:
					case Commands.Fn2:
					case Commands.Fn3:
					case Commands.Fn4:
						// Fn1..Fn4 senden die Funktionstasten F1..F4.
						Keys fkey = Keys.F1 + (_CurrentKeyDef.Command - Commands.Fn1);
						this.RaiseKeyboardEvent(fkey,true);
						this.RaiseKeyboardEvent(fkey,false);
						break;
				}
			}
			else
			{
				// Releases the key, then any Shift held by a dead key. A non-Shift dead key is
				// released here as well.
				RaiseKeyboardEvent(_CurrentKeyDef,false);
				// The dead key is let go only after the following key has been released; for
				// example Shift down, A down, A up, Shift up sends Shift+A.
				if(_DeadKeyActive)
				{
					if(_ShiftPressed)
					{
						this.RaiseKeyboardEvent(Keys.ShiftKey,false);
						_ShiftPressed = false;
					}
					else if(_DeadKeyCode != byte.MinValue)
					{
						this.RaiseKeyboardEvent(_DeadKeyCode,false);
					}
					_DeadKeyActive = false;
				}
			}
		}
		#endregion
		#region Keyboard-event management
		/// <summary>
		/// Finds the key definition that contains the passed point
		/// </summary>
		/// <param name="pos">Point to test</param>
		/// <returns>Key definition that contains the point, if any.</returns>
		private KeyDefinition FindKeyDefinition(Point pos)
		{
			// Finds the nearest point by squared distance, so no square root is needed. Example in
			// SIPNumeric: a tap at (20,40) is 10 from the D7 point (19,37) but 530 from the Clear
			// point (19,17), so D7 wins. With no keys registered, the default KeyDefinition is
			// returned and produces no events.
			int nMinDistance = int.MaxValue;
			KeyDefinition kd = new KeyDefinition();
			foreach(object o in _Keys)
			{
				KeyDefinition kdTest = (KeyDefinition)o;
				int nTestSquare = (pos.X - kdTest.Left)*(pos.X - kdTest.Left) + (pos.Y - kdTest.Top)*(pos.Y - kdTest.Top);
				if(nTestSquare < nMinDistance)
				{
					nMinDistance = nTestSquare;
					kd = kdTest;
				}
			}
			return kd;
		}

		void RaiseKeyboardEvent(KeyDefinition keydef,bool bPressed)
		{
			if(keydef.KeyCode != byte.MinValue)
			{
				RaiseKeyboardEvent(keydef.KeyCode,bPressed);
			}
		}

		void RaiseKeyboardEvent(Keys key,bool bPressed)
		{
			RaiseKeyboardEvent((byte)key,bPressed);
		}

		protected enum Commands : byte
		{
			None = 0,
			Copy = 1,
			Cut = 2,
			Paste = 3,
			Clear = 4,
			ESC = 5,
			Fn1 = 6,
			Fn2 = 7,
			Fn3 = 8,
			Fn4 = 9,
			CmdToUnits = 10,
			CmdToUnits2 = 11,
			UserDefined = 98,
			Close = 99
		}
		void RaiseKeyboardEvent(byte byVirtualKey,bool bPressed)
		{
			// The release passes the press flags plus 0x0002, the key-up flag of keybd_event; the
			// scan code and extra info are always 0.
			keybd_event(byVirtualKey,0,(uint)(bPressed ? 0x0004 : 0x0006),0);
		}

		private void SelectAll()
		{
			RaiseKeyboardEvent(Keys.Home,true);
			RaiseKeyboardEvent(Keys.Home,false);
			RaiseKeyboardEvent(Keys.ShiftKey,true);
			RaiseKeyboardEvent(Keys.End,true);
			RaiseKeyboardEvent(Keys.End,false);
			RaiseKeyboardEvent(Keys.ShiftKey,false);
		}
		#endregion
	}
}
