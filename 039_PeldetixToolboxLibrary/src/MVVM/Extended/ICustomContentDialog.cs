/*
 * Describes a dialog with a caption, size, default result and async flag, where ProcessCallback
 * passes result values on.
 */
using System;
using System.Windows;

namespace Peldetix.Toolbox.Library.MVVM.Extended
{
    public interface ICustomContentDialog
    {
        Action<object[]> Callback { get; }
        string Caption { get; set; }

        object[] DefaultResult { get; set; }
        Size DialogSize { get; set; }
        bool IsAsync { get; set; }

        void ProcessCallback(params object[] result);
    }
}
