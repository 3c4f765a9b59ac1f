using System;
using System.Collections.Generic;
using Peldetix.Library.CE.Forms;

namespace FirmwareCapo.Tests
{
    /// <summary>
    /// Takes the firmware's message boxes (MessageBox1/MessageBox2) as the remote mode does: while it is in use no box
    /// is shown and each message is kept (title and text).
    /// </summary>
    sealed class Redirect : IDisposable
    {
        public readonly List<string> Messages = new List<string>();

        public Redirect()
        {
            MessageBox1.RedirectMessage += Take;
            MessageBox2.RedirectMessage += Take;
        }

        void Take(string title, string message)
        {
            lock (Messages) Messages.Add(title + "|" + message);
        }

        public string All
        {
            get { lock (Messages) return string.Join("\n", Messages); }
        }

        public void Dispose()
        {
            MessageBox1.RedirectMessage -= Take;
            MessageBox2.RedirectMessage -= Take;
        }
    }
}
