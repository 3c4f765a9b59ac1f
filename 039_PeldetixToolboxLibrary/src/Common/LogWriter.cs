using System;
using log4net;

namespace Peldetix.Toolbox.Library.Common
{
    /// <summary>
    /// Log of the device drivers (TR Mark II, µOhm-Junior): errors and warnings with the class, the
    /// method and the stack trace where they occurred.
    /// </summary>
    public interface ILogWriter
    {
        void writeError(Type source, string method, string message, string stackTrace);

        void writeWarning(Type source, string method, string message, string stackTrace);
    }

    /// <summary>
    /// The one log writer of the program; writes through log4net to the logger of the source class.
    /// </summary>
    public class LogWriter : ILogWriter
    {
        private static readonly LogWriter instance = new LogWriter();

        private LogWriter()
        {
        }

        public static ILogWriter getInstance()
        {
            return instance;
        }

        public void writeError(Type source, string method, string message, string stackTrace)
        {
            LogManager.GetLogger(source).Error(string.Format("{0}: {1}{2}{3}", method, message, Environment.NewLine, stackTrace));
        }

        public void writeWarning(Type source, string method, string message, string stackTrace)
        {
            LogManager.GetLogger(source).Warn(string.Format("{0}: {1}{2}{3}", method, message, Environment.NewLine, stackTrace));
        }
    }
}
