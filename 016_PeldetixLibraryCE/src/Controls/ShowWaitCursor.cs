/*
 * Switches the application's cursor to the wait cursor and back to the default by setting
 * Cursor.Current.
 */
using System.Windows.Forms;

namespace Peldetix.Library.CE.Controls
{
    public class ShowWaitCursor
    {
        public static void Show()
        {
            Cursor.Current = Cursors.WaitCursor;
        }
        public static void Hide()
        {
            Cursor.Current = Cursors.Default;
        }
    }

}
