/*
 * Buffers log text in memory and appends it to a file about a second later: each append starts a
 * timer whose tick flushes, and the finalizer writes whatever is left.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Peldetix.Library.CE.Misc
{
	public class LogFile
	{
		#region Private Members

		Timer tmr = new Timer();
		StringBuilder sb;
		public string File;

		#endregion

		#region Construct Destruct

		public LogFile(string file)
		{
			File = file;
			sb = new StringBuilder();
			tmr.Enabled = false;
			tmr.Interval = 1000;
			tmr.Tick += (o, e) => { Flush(); };
		}

		~LogFile()
		{
			if (sb.Length > 0)
			{
				Flush();
			}
		}

		#endregion

		#region Methods

		public void Append(string s)
		{
			sb.Append(s);
			tmr.Enabled = true;
		}

		public void AppendNL(string s)
		{
			sb.AppendLine(s);
			tmr.Enabled = true;
		}

		public void Clear()
		{
			if (System.IO.File.Exists(File))
			{
				try
				{
					System.IO.File.Delete(File);
				}
				catch { }
			}
		}

		public void Flush()
		{
			try
			{
				// The buffer is swapped before writing, so a failed write drops that text while
				// later appends go to the new buffer.
				var s = sb; sb = new StringBuilder();
				tmr.Enabled = false;

				using (TextWriter w = new StreamWriter(File, true))
				{
					w.Write(s.ToString());
					w.Flush();
				}
			}
			catch (Exception)
			{ /* Don't run into error recursion! */ }
		}

		#endregion
	}
}
