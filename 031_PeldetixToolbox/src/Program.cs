using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using Peldetix.Toolbox.Library;

namespace Peldetix.Toolbox
{
    internal static class Program
    {
        /// <summary>
        /// Shows the main window in the stored language (1033 English, else German). A language
        /// switch closes the window with ReloadForm set; it is then created again in the new language.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            MainForm form;
            do
            {
                int productLanguage = Config.GetInstance().GetValueAsInteger("Toolbox", "ProductLanguage");
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(productLanguage == (int)Language.English ? "en-US" : "de-DE");
                form = new MainForm();
                Application.Run(form);
            } while (form.ReloadForm);
        }
    }
}
