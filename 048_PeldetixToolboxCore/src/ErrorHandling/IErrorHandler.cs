/*
 * Receives errors and warnings tagged with their originating type and method name, writes log
 * text, and closes its dialog.
 */
namespace Peldetix.Toolbox.Core.ErrorHandling
{
    using System;
    using System.Windows;

    public interface IErrorHandler
    {
        void HandleError(Window owner, Type obj, string method, Exception exception);

        void HandleWarning(Type obj, string method, string message);

        void WriteLog(string message);

        void CloseDialog();
    }
}
