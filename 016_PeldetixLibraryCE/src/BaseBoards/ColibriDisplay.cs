using System;
using System.Windows.Forms;

namespace Peldetix.Library.CE.BaseBoards
{
    /// <summary>
    /// Anzeige des Colibri-Moduls: nach dem Startbild des Images wird die Oberfläche der
    /// Anwendung wieder nach vorne geholt und neu gezeichnet.
    /// </summary>
    public static class ColibriDisplay
    {
        public static void ShowDisplayColibri()
        {
            Form form = Form.ActiveForm;
            if (form == null && Application.OpenForms.Count > 0)
                form = Application.OpenForms[0];
            if (form == null)
                return;
            form.BeginInvoke(new MethodInvoker(delegate
            {
                form.BringToFront();
                form.Refresh();
            }));
        }
    }
}
