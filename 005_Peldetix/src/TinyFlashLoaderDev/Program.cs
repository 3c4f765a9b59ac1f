/*
 * Program entry point: runs the Windows Forms message loop with a new StartForm on an MTA thread.
 */
using System;
using System.Windows.Forms;

namespace TinyFlashLoaderDev
{
    static class Program
    {
        /// <summary>
        /// main.
        /// </summary>
        [MTAThread]
        static void Main()
        {
            Application.Run(new StartForm());
        }
    }
}
