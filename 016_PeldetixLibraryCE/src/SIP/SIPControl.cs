/*
 * Static entry point that shows at most one custom keyboard form at a time next to a given
 * control, or places and shows the system input panel. ShowSIP creates the form for the requested
 * mode, shows it and puts it above or below the control. HideSIP hides and disposes that form, and
 * _SIPVisible guards both calls so repeated ones do nothing. The static constructor hides the
 * system panel the first time the class is used.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Peldetix.Library.CE.Forms;
namespace Peldetix.Library.CE.SIP
{
	/// <summary>
	/// SIP - Soft Input Panel
	/// </summary>
	/// <remarks>The API calls are based on the Windows Mobile 2003 MSDN Library</remarks>
	public class SIPControl
	{
		#region DLLImports
		[DllImport("coredll.dll")]
		static extern int SipShowIM(SIPStatus status);
		[DllImport("coredll.dll")]
		static extern bool SipGetInfo(ref SIPINFO pSipInfo);
		[DllImport("coredll.dll")]
		static extern bool SipSetInfo(ref SIPINFO pSipInfo);
		/// <summary>
		/// http://msdn.microsoft.com/library/default.asp?url=/library/en-us/wceui/ui/drag_drops.asp
		/// </summary>
		[DllImport("CoreDll.dll")]
        static extern IntPtr GetCapture();
		#endregion
		#region Nested structs
		private struct RECT
		{
			public RECT(int left, int top, int right, int bottom)
			{
				this.left = left;
				this.top = top;
				this.right = right;
				this.bottom = bottom;
			}
			public int left;
			public int top;
			public int right;
			public int bottom;
		}
		private struct SIPINFO
		{
			public uint cbSize;
			public uint fdwFlags;
			public RECT rcVisibleDesktop;
			public RECT rcSipRect;
			public uint dwImDataSize;
			public IntPtr pvImData;
		}
		#endregion
		#region Enumerations
		private enum SIPStatus {SIPF_OFF = 0x00, SIPF_ON = 0x01}
		/// <summary>
		/// InputFloat is another name for Numeric, so both open SIPNumeric.
		/// </summary>
		public enum SIPMode {Alphanumeric, Numeric, NumericWithUnits, InputFloat = Numeric}
		#endregion
		#region Class Members
		private static SIPBaseForm _SIP;
		private static bool _SIPVisible;
		#endregion

		static SIPControl()
		{
			HideSystemSIP();
		}
		public static bool SIPIsVisible
		{
			get
			{
				return _SIPVisible;
			}
		}
		public static void ShowSystemSIP(Control control)
		{
			SIPINFO si = new SIPINFO();
			// Size of the structure
			si.cbSize = (uint)48;
			si.fdwFlags = (uint)0;
			si.rcVisibleDesktop = new RECT(0,0,0,0);
			si.rcSipRect = CalculateSystemSIPPosition(control);
			si.dwImDataSize = 0;
			SipSetInfo(ref si);
			SipShowIM(SIPStatus.SIPF_ON);
		}
		public static void ShowSIP(Control control)
		{
			ShowSIP(control,SIPMode.Alphanumeric);
		}
		public static void ShowSIP(Control control, SIPMode mode)
		{
			// A second call while a keyboard is visible is ignored, even with another mode or
			// control; HideSIP must run first.
			if(_SIPVisible)
				return;
			switch(mode)
			{
				case SIPMode.Alphanumeric:
					_SIP = new SIPAlphanumeric();
					break;
				case SIPMode.Numeric:
					_SIP = new SIPNumeric();
					break;
				case SIPMode.NumericWithUnits:
					_SIP = new SIPNumericUnits();
					break;
			}
			if(_SIP!=null)
			{
				_SIP.Show();
				_SIP.Location = CalculateSIPPosition(control,_SIP.Width,_SIP.Height);
				_SIPVisible = true;
			}
		}

		public static void HideSystemSIP()
		{
			SipShowIM(SIPStatus.SIPF_OFF);
		}
		
		public static void HideSIP()
		{
			if(!_SIPVisible)
				return;
			_SIP.Hide();
			_SIP.Dispose();
			_SIP = null;
			_SIPVisible = false;
		}

		private static RECT CalculateSystemSIPPosition(Control control)
		{
			Point screenPos = GetScreenPosition(control);
			// Example: a control at screen Y 50 with height 20 leaves 240 - 50 - 20 = 170, more
			// than 100, so the panel top goes to 70, just below the control. At Y 150 it leaves
			// 70, so the top goes to 50. Only the top of the rectangle is set.
			int nSpaceLeft = 240 - screenPos.Y - control.Height;
			if(nSpaceLeft>100)
			{
				return new RECT(0,screenPos.Y+control.Height,0,0);
			}
			else
			{
				return new RECT(0,screenPos.Y-100,0,0);
			}
		}
		// Calculate the SIP's position based on the control
		private static Point CalculateSIPPosition(Control control, int SIPWidth, int SIPHeight)
		{
			// Example with SIPNumeric's 145x110 size: a control at screen Y 150 gives yPos 40
			// (above), while one at Y 60 with height 20 gives yPos 80 (below). xPos is the
			// control's own Left when that plus the width fits within WinCE.ScreenWidth, otherwise
			// 0.
			int xPos = 0;
			int yPos = 0;
			// First, find the position of the control on screen
			Point screenPos = GetScreenPosition(control);
			// Is there space above the control? Then the SIP goes above it, otherwise below it
			if(screenPos.Y>=SIPHeight)
			{
				yPos = screenPos.Y-SIPHeight;
			}
			else
			{
				yPos = screenPos.Y + control.Height;
			}
			// Does the SIP fit horizontally? Then left pos. = left pos. of control, otherwise left edge of screen
			if((control.Left + SIPWidth)<=WinCE.ScreenWidth)
			{
				xPos = control.Left;
			}
			return new Point(xPos,yPos);
		}

		private static Point GetScreenPosition(Control control)
		{
			// Adds up Locations through the parent chain until the parent is a Form, so the
			// control needs a Form ancestor; a null Parent on the way throws
			// NullReferenceException. The form's own position, border and caption are added only
			// for an ExtendedForm that is not FullScreen.
			Point pos = control.Location;
			while(!(control.Parent is Form))
			{
				control = control.Parent;
				pos.X += control.Location.X;
				pos.Y += control.Location.Y;
			}
			
			if(control.Parent is ExtendedForm && !((ExtendedForm)control.Parent).FullScreen)
			{
				ExtendedForm form = (ExtendedForm)control.Parent;
				pos.X += form.Location.X + form.BorderWidth;
				pos.Y += form.Location.Y + form.CaptionHeight;
			}
			return pos;
		}
	}
}
