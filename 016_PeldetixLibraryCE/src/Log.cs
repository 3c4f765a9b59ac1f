using System;
using System.Text;
using Peldetix.Library.CE.Settings;
using System.IO;

namespace Peldetix.Library.CE
{
    public static class Log
    {
        private static string logFile
        {
            // An empty name means no log is configured, and every method then does nothing.
            get { return (Config._config == null) ? "" : Config._config.GetLogFileName; }
        }

      


        #region -> External Log Methods <-

        /// <summary>
        /// Writes to the log file named in the configuration
        /// if a log file is defined.
        /// </summary>
        /// <param name="ss">Values to write to the log file, one per line</param>
        public static void WriteLogFile(params object[] ss)
        {
            if (string.IsNullOrEmpty(logFile))
                return;
            // Append mode creates the file if it is absent. Each call opens and closes the file.
            using (StreamWriter tw = new StreamWriter(logFile, true))
            {
                foreach (object s in ss)
                    tw.WriteLine(s.ToString());
            }
        }

        public static void WriteLogFile(params string[] ss)
        {
            if (string.IsNullOrEmpty(logFile))
                return;
            using (StreamWriter tw = new StreamWriter(logFile, true))
            {
                foreach (string s in ss)
                    tw.WriteLine(s);
            }
        }

        /// <summary>
        /// Appends the date stamp to the log file
        /// </summary>
        public static void WriteLogFileTimeStamp()
        {
            StringBuilder TimeLogFile = new StringBuilder();
            TimeLogFile.AppendLine(); TimeLogFile.AppendLine();
            TimeLogFile.AppendLine("Stamp: " + DateTime.Now.ToShortDateString());

            // A single string binds to the string[] overload. The builder text already ends in a
            // newline and WriteLine adds another, so the stamp has two blank lines before it and
            // one after.
            WriteLogFile(TimeLogFile.ToString());
        }

        /// <summary>
        /// Get the log file as a string
        /// </summary>
        public static string GetLogFile
        {
            get
            {
                if (string.IsNullOrEmpty(logFile))
                    return "No Log File defined";

                // This text is also returned when the file is missing or cannot be read, because
                // the catch below swallows the error.
                string tmp = "LogFile is empty";
                try
                {
                    using (StreamReader sr = new StreamReader(logFile))
                    {
                        if (!sr.EndOfStream)
                            tmp = sr.ReadToEnd();
                    }
                }
                catch { }
                return tmp;
            }
        }

        /// <summary>
        /// Delete the log file if it exists
        /// </summary>
        public static void DeleteLogFile(bool DelMessage)
        {
            if (string.IsNullOrEmpty(logFile))
                return;

            try
            {
                FileSystem.FileDelete(logFile);
                if (DelMessage)
                {
                    string s = string.Format("{0} Syslog file deleted", DateTime.Now.ToString("yyyy.MM.dd HH:mm"));
                    // This is written after the delete, so it becomes the first line of a fresh
                    // log. If the delete throws, no message is written.
                    WriteLogFile(s);
                }
            }
            catch { }
        }

        #endregion

    }
}
