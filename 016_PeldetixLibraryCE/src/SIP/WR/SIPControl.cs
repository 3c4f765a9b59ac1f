/*
 * Shows and hides either the system input panel, through coredll calls, or one of three
 * SIPBaseForm keyboards placed beside a control. Static state holds the open form, a visibility
 * flag and a one-shot hide callback. While the flag is set, ShowSIP does nothing. The flag is
 * cleared by HideSIP or by the form's hide event, which also runs the callback once. Screen
 * positions come from walking up the control's parents to its form.
 */
using System; 
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Peldetix.Library.CE.SIP.WR
{
    /// <summary>
    /// Summary for SIPControl
    /// </summary>
    public class SIPControl
    {
        /// <summary>
        /// Sip sichtbarkeit
        /// </summary>
        public static bool SIPIsVisible { get { return _SIPVisible; } }

        /// <summary>
        /// Passes a SIPINFO whose rcSipRect carries only a top coordinate, taken from
        /// CalculateSystemSIPPosition, and then switches the panel on.
        /// </summary>
        public static void ShowSystemSIP(Control control)
        {
            SIPINFO sipInfo = new SIPINFO();
            // The native call expects cbSize to hold the marshalled size of the struct.
            sipInfo.cbSize = (uint)Marshal.SizeOf(sipInfo);
            sipInfo.fdwFlags = 0;
            sipInfo.rcVisibleDesktop = new RECT(0, 0, 0, 0);
            sipInfo.rcSipRect = CalculateSystemSIPPosition(control);
            sipInfo.dwImDataSize = 0;

            SipSetInfo(ref sipInfo);
            SipShowIM(SIPStatus.SIPF_ON);
        }

        /// <summary>
        /// Zeigt das SIP
        /// </summary>
        /// <param name="control">Control auf dem das SIP angezeigt wird</param>
        [Obsolete("TextBox2T verwenden")]
        public static void ShowSIP(Control control)
        {
            ShowSIP(control, SIPMode.Alphanumeric);
        }

        /// <summary>
        /// Zeigt das SIP auf dem angegebenen Steuerelement, aber nur im angegebenen Modus
        /// </summary>
        /// <param name="control">Control auf dem das SIP angezeigt wird</param>
        /// <param name="mode">Modus in dem das SIP angezeigt werden soll</param>
        [Obsolete("TextBox2T verwenden")]
        public static void ShowSIP(Control control, SIPMode mode, delOnHideEvent SIPHideCallBack)
        {
            // The callback is stored before ShowSIP checks visibility. If a form is already
            // visible and ShowSIP returns early, the new callback still replaces the old one and
            // fires on that form's next hide event.
            _SIPHideCallBack = SIPHideCallBack;
            ShowSIP(control, mode);
        }

        [Obsolete("TextBox2T verwenden")]
        public static void ShowSIP(Control control, SIPMode mode)
        {
            // A second ShowSIP while a form is visible neither replaces nor repositions it.
            if (_SIPVisible) return;

            // A mode outside the three cases creates no form and leaves _SIP as it was; only a
            // non-null _SIP is shown.
            switch (mode)
            {
                case SIPMode.Alphanumeric: _SIP = new SIPAlphanumeric(); break;
                case SIPMode.Numeric: _SIP = new SIPNumeric(); break;
                case SIPMode.NumericWithUnits: _SIP = new SIPNumericUnits(); break;
            }

            if (_SIP != null)
            {
                _SIP.OnHideEvent += new EventHandler(this_OnHideEvent);
                _SIP.Show();
                // The location is set after Show, using the form's Width and Height.
                _SIP.Location = CalculateSIPPosition(control, _SIP.Width, _SIP.Height);
                _SIPVisible = true;
            }
        }

        /// <summary>
        /// Runs when the form raises OnHideEvent. The callback is cleared after one call, so each
        /// stored callback is notified at most once.
        /// </summary>
        private static void this_OnHideEvent(object sender, EventArgs e)
        {
            // TextBox2 CallBack for hint to recalc Text, ValueChanged and ValidityChanged
            if (_SIPHideCallBack != null)
            {
                _SIPHideCallBack();
                _SIPHideCallBack=null;
            }
            _SIPVisible = false;
        }

        public static void HideSystemSIP()
        {
            SipShowIM(SIPStatus.SIPF_OFF);
        }

        /// <summary>
        /// Versteckt das SIP
        /// </summary>
        public static void HideSIP()
        {
            // HideSIP is a no-op when nothing is visible. Otherwise the form is hidden, disposed
            // and dropped, so the next ShowSIP creates a new form.
            if (!_SIPVisible) return;
            _SIP.Hide();
            _SIP.Dispose();
            _SIP = null;
            _SIPVisible = false;
        }


        /// <summary>
        /// Four ints in Win32 RECT order, so the struct can be marshalled inside SIPINFO.
        /// </summary>
        private struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
            public RECT(int left, int top, int right, int bottom)
            {
                this.left = left;
                this.top = top;
                this.right = right;
                this.bottom = bottom;
            }
        }


        /// <summary>
        /// Field order and types must match the native struct passed by reference to SipGetInfo and
        /// SipSetInfo.
        /// </summary>
        private struct SIPINFO
        {
            public uint cbSize;
            public uint fdwFlags;
            public RECT rcVisibleDesktop;
            public RECT rcSipRect;
            public uint dwImDataSize;
            public IntPtr pvImData;
        }


        /// <summary>
        /// Native entry points in coredll.dll, called via P/Invoke.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint = "SipShowIM")]
        private static extern Int32 SipShowIM(SIPStatus status);

        [DllImport("coredll.dll", EntryPoint = "SipGetInfo")]
        private static extern bool SipGetInfo(ref SIPINFO pSipInfo);

        [DllImport("coredll.dll", EntryPoint = "SipSetInfo")]
        private static extern bool SipSetInfo(ref SIPINFO pSipInfo);

        [DllImport("CoreDll.dll", EntryPoint = "GetCapture")]
        private static extern IntPtr GetCapture();

        

        /// <summary>
        /// Mode auf dem das SIP angezeigt wird
        /// </summary>
        public enum SIPMode
        {
            /// <summary>
            /// Alphanumeric SIP
            /// </summary>
            Alphanumeric = 0,
            /// <summary>
            /// Numeric SIP
            /// </summary>
            Numeric = 1,
            /// <summary>
            /// Numeric SIP with Units
            /// </summary>
            NumericWithUnits = 2
        }

        /// <summary>
        /// These values are passed unchanged to SipShowIM.
        /// </summary>
        private enum SIPStatus
        {
            SIPF_OFF = 0,
            SIPF_ON = 1
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        static SIPControl()
        {
            // The first use of SIPControl switches the system panel off, so it starts hidden.
            _SIP = null;
            _SIPVisible = false;
            HideSystemSIP();
        }

        private static SIPBaseForm _SIP;
        private static Boolean _SIPVisible;

        public delegate void delOnHideEvent();
        private static delOnHideEvent _SIPHideCallBack;

        /// <summary>
        /// Traced with a control height of 20 and screen Y of 50: 240 - 50 - 20 = 170, which
        /// exceeds 100, so the top is 70, just below the control. At Y 150 the result is 70, so the
        /// top is 150 - 100 = 50.
        /// </summary>
        private static RECT CalculateSystemSIPPosition(Control control)
        {
            Point screenPosition = GetScreenPosition(control);
            int spaceAbove = 240 - screenPosition.Y - control.Height;
            if (spaceAbove >100)
                return new RECT(0, screenPosition.Y + control.Height, 0, 0);
            else
                return new RECT(0, screenPosition.Y - 100, 0, 0);
        }

        /// <summary>
        /// y is above the control when the form's height fits above it, otherwise just below. For
        /// example, screen Y 200 with SIP height 120 gives 80; screen Y 60 with control height 20
        /// gives 80. x is control.Left when the form fits within WinCE.ScreenWidth, otherwise 0.
        /// </summary>
        private static Point CalculateSIPPosition(Control control, Int32 SIPWidth, Int32 SIPHeight)
        {
            Int32 x = 0;
            Int32 y = 0;

            Point screenPosition = GetScreenPosition(control);

            if (screenPosition.Y >= SIPHeight)
                y = screenPosition.Y - SIPHeight;
            else
                y = screenPosition.Y + control.Height;

            if (control.Left + SIPWidth <= WinCE.ScreenWidth)
                x = control.Left;

            return new Point(x, y);
        }

        

        /// <summary>
        /// The control must sit inside a Form, because the loop follows Parent until it reaches
        /// one. For a non-fullscreen ExtendedForm, the form's location, border width and caption
        /// height are added as well.
        /// </summary>
        private static Point GetScreenPosition(Control control)
        {
            Point position = control.Location;
            // Each step adds the location of the next parent. The child that sits directly on the
            // form is included, so the sum is relative to the form.
            while (!(control.Parent is Form))
            {
                control = control.Parent;
                position.X = position.X + control.Location.X;
                position.Y = position.Y + control.Location.Y;
            }

            if ((control.Parent is Library.CE.Forms.ExtendedForm)
                && !(control.Parent as Library.CE.Forms.ExtendedForm).FullScreen
            )
            {

                Control parent = control.Parent;
                position.X = position.X + parent.Location.X + (parent as Library.CE.Forms.ExtendedForm).BorderWidth;
                position.Y = position.Y + parent.Location.Y + (parent as Library.CE.Forms.ExtendedForm).CaptionHeight;
            }

            return position;
        }
    }
}
