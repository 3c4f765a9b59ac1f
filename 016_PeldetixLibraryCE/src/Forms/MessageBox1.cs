/*
 * Stands in for MessageBox.Show with an optional redirect. When any handler is attached to
 * RedirectMessage, the caption and text go to that handler instead of a dialog, and a result is
 * made up without user input. Without a handler each overload forwards to
 * System.Windows.Forms.MessageBox.Show. Adding and removing handlers is synchronized, while Show
 * reads the delegate field directly.
 */
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace Peldetix.Library.CE.Forms
{
    public class MessageBox1
    {
        private static delRedirectedMessage m_RedirectMessage;

        /// <summary>
        /// Handlers receive the caption first and the text second, the reverse of Show's parameter
        /// order.
        /// </summary>
        public delegate void delRedirectedMessage(string Title, string Message);

        /// <summary>
        /// MethodImplOptions.Synchronized locks these static accessors on the type, so concurrent
        /// subscribers do not lose each other's handlers.
        /// </summary>
        public static event delRedirectedMessage RedirectMessage
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_RedirectMessage += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_RedirectMessage -= value; }
        }
        public static System.Windows.Forms.DialogResult Show(string text)
        {
            // The one-argument form sends an empty caption to the handler.
            if (m_RedirectMessage != null)
            {
                m_RedirectMessage("", text);
                return System.Windows.Forms.DialogResult.OK;
            }
            else
                return System.Windows.Forms.MessageBox.Show(text);
        }
        public static System.Windows.Forms.DialogResult Show(string text, string caption)
        {
            if (m_RedirectMessage != null)
            {
                m_RedirectMessage(caption, text);
                return System.Windows.Forms.DialogResult.OK;
            }
            else
                return System.Windows.Forms.MessageBox.Show(text, caption);
        }
        /// <summary>
        /// Wie die Variante mit defaultButton; der erste Knopf ist vorgewählt.
        /// </summary>
        public static System.Windows.Forms.DialogResult Show(string text, string caption, System.Windows.Forms.MessageBoxButtons buttons, System.Windows.Forms.MessageBoxIcon icon)
        {
            return Show(text, caption, buttons, icon, System.Windows.Forms.MessageBoxDefaultButton.Button1);
        }

        public static System.Windows.Forms.DialogResult Show(string text, string caption, System.Windows.Forms.MessageBoxButtons buttons, System.Windows.Forms.MessageBoxIcon icon, System.Windows.Forms.MessageBoxDefaultButton defaultButton)
        {
            // The redirected result is the answer of the default button: YesNoCancel with Button2
            // gives No, and RetryCancel with Button1 gives Retry. The icon is not passed to the
            // handler.
            if (m_RedirectMessage != null)
            {
                m_RedirectMessage(caption, text);
                // OK buttons give OK whatever default button was asked for.
                if (buttons == System.Windows.Forms.MessageBoxButtons.OK)
                    return DialogResult.OK;
                if (buttons == System.Windows.Forms.MessageBoxButtons.YesNo)
                {
                    if (defaultButton == MessageBoxDefaultButton.Button1)
                        return DialogResult.Yes;
                    else if (defaultButton == MessageBoxDefaultButton.Button2)
                        return DialogResult.No;
                }
                else if (buttons == System.Windows.Forms.MessageBoxButtons.OKCancel)
                {
                    if (defaultButton == MessageBoxDefaultButton.Button1)
                        return DialogResult.OK;
                    else if (defaultButton == MessageBoxDefaultButton.Button2)
                        return DialogResult.Cancel;
                }
                else if (buttons == System.Windows.Forms.MessageBoxButtons.AbortRetryIgnore)
                {
                    if (defaultButton == MessageBoxDefaultButton.Button1)
                        return DialogResult.Abort;
                    else if (defaultButton == MessageBoxDefaultButton.Button2)
                        return DialogResult.Retry;
                    else if (defaultButton == MessageBoxDefaultButton.Button3)
                        return DialogResult.Ignore;
                }
                else if (buttons == System.Windows.Forms.MessageBoxButtons.YesNoCancel)
                {
                    if (defaultButton == MessageBoxDefaultButton.Button1)
                        return DialogResult.Yes;
                    else if (defaultButton == MessageBoxDefaultButton.Button2)
                        return DialogResult.No;
                    else if (defaultButton == MessageBoxDefaultButton.Button3)
                        return DialogResult.Cancel;
                }
                else if (buttons == System.Windows.Forms.MessageBoxButtons.RetryCancel)
                {
                    if (defaultButton == MessageBoxDefaultButton.Button1)
                        return DialogResult.Retry;
                    else if (defaultButton == MessageBoxDefaultButton.Button2)
                        return DialogResult.Cancel;
                }
                // Combinations not matched above, such as YesNo with Button3 or unlisted button
                // sets, fall back to OK even when OK is not among the offered buttons.
                return System.Windows.Forms.DialogResult.OK;
            }
            else
                return System.Windows.Forms.MessageBox.Show(text, caption, buttons, icon, defaultButton);
        }
    }
}
