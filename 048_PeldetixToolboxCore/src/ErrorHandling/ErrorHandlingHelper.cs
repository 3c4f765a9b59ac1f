namespace Peldetix.Toolbox.Core.ErrorHandling
{
    using System;
    using System.Globalization;
    using System.Windows;
    using log4net;
    using Peldetix.Toolbox.Library.MessageHandling;

    /// <summary>
    /// Reports an error of the application: it is logged and shown in an error box owned by the
    /// given window (the splash during start-up, else the main window). The owner may live on
    /// another thread (the splash has its own), so the box is shown on the owner's dispatcher.
    /// </summary>
    internal static class ErrorHandlingHelper
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ErrorHandlingHelper));

        public static void HandleError(Window owner, Type type, string method, Exception exception)
        {
            var typeName = type != null ? type.Name : string.Empty;
            log.Error(string.Format(CultureInfo.InvariantCulture, "Error in {0}.{1}", typeName, method), exception);

            var text = string.Format(CultureInfo.InvariantCulture, "{0}{1}{1}({2}.{3})", exception?.Message, Environment.NewLine, typeName, method);

            if (owner != null && !owner.Dispatcher.CheckAccess())
            {
                owner.Dispatcher.Invoke(() => MessageBoxFactory.ShowError(owner, text));
            }
            else
            {
                MessageBoxFactory.ShowError(owner, text);
            }
        }

        /// <summary>
        /// A faulted task carries its errors in an AggregateException: each inner error is
        /// reported on its own.
        /// </summary>
        public static void HandleTaskError(Window owner, Type type, string method, Exception exception)
        {
            if (exception is AggregateException aggregateException)
            {
                foreach (var inner in aggregateException.Flatten().InnerExceptions)
                {
                    HandleError(owner, type, method, inner);
                }
            }
            else
            {
                HandleError(owner, type, method, exception);
            }
        }
    }
}
