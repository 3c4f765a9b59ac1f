/*
 * STA entry point that runs the application controller, then exits with code 0.
 */
using System;
using System.Windows;

namespace Peldetix.Toolbox.Lite.Core
{
    internal class StartUp
    {
        [STAThread]
        public static void Main()
        {
            AppController.Instance().Run();
            Environment.Exit(0);
        }
    }
}
