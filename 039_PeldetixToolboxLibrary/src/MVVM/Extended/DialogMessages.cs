/*
 * Messages that ask the host for a message box, a custom dialog, an error report or a status-bar
 * progress entry. DialogMessage holds the text and an optional callback. The Error, Warning,
 * Information and Question subclasses only preset Button and Icon in their constructors; since
 * those setters are public, a sender can still change them before sending. The answer comes back
 * when the host calls ProcessCallback, which passes the result to the stored callback.
 * CustomContentDialog uses the same callback pattern with an object array as its result.
 * StatusProgressMessage has no callback and is only a set of values keyed by Id.
 */
using System;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;

namespace Peldetix.Toolbox.Library.MVVM.Extended
{
    /// <summary>
    /// A request to show a message box, shaped like MvvmLight's DialogMessage: Content is the text,
    /// Button the buttons, Callback gets the user's answer through ProcessCallback. The host shows
    /// it; each kind (error, warning, information, question) is its own message type.
    /// </summary>
    public class DialogMessage : MessageBase
    {
        /// <summary>
        /// Content and Callback can only be set here or in the sender overload. A null callback is
        /// allowed: ProcessCallback then does nothing, so the user's answer is simply dropped.
        /// </summary>
        public DialogMessage(string content, Action<MessageBoxResult> callback)
        {
            Content = content;
            Callback = callback;
        }

        /// <summary>
        /// Same as the first constructor, but it also hands the sender to MessageBase, so receivers
        /// can tell where the request came from.
        /// </summary>
        public DialogMessage(object sender, string content, Action<MessageBoxResult> callback)
            : base(sender)
        {
            Content = content;
            Callback = callback;
        }

        public string Content { get; private set; }

        /// <summary>
        /// Button, Caption, DefaultResult, Icon and Options keep their enum defaults unless a
        /// subclass or the sender sets them. For a plain DialogMessage that means
        /// MessageBoxButton.OK, MessageBoxImage.None and MessageBoxResult.None.
        /// </summary>
        public MessageBoxButton Button { get; set; }

        public string Caption { get; set; }

        public MessageBoxResult DefaultResult { get; set; }

        public MessageBoxImage Icon { get; set; }

        public MessageBoxOptions Options { get; set; }

        public Action<MessageBoxResult> Callback { get; private set; }

        /// <summary>
        /// Hands the user's answer to the callback, if there is one.
        /// </summary>
        public void ProcessCallback(MessageBoxResult result)
        {
            Callback?.Invoke(result);
        }
    }

    public class ErrorDialogMessage : DialogMessage
    {
        /// <summary>
        /// Chains to the two-argument constructor with a null callback, for errors that need no
        /// answer.
        /// </summary>
        public ErrorDialogMessage(string content)
            : this(content, null)
        {
        }

        public ErrorDialogMessage(string content, Action<MessageBoxResult> callback)
            : base(content, callback)
        {
            // The subclass sets these after the base constructor has stored Content and Callback.
            // They are presets rather than fixed values.
            Button = MessageBoxButton.OK;
            Icon = MessageBoxImage.Error;
        }

        public ErrorDialogMessage(object sender, string content, Action<MessageBoxResult> callback)
            : base(sender, content, callback)
        {
            Button = MessageBoxButton.OK;
            Icon = MessageBoxImage.Error;
        }
    }

    public class WarningDialogMessage : DialogMessage
    {
        public WarningDialogMessage(string content)
            : this(content, null)
        {
        }

        public WarningDialogMessage(string content, Action<MessageBoxResult> callback)
            : base(content, callback)
        {
            // Same preset as the error message, but with the warning icon.
            Button = MessageBoxButton.OK;
            Icon = MessageBoxImage.Warning;
        }

        public WarningDialogMessage(object sender, string content, Action<MessageBoxResult> callback)
            : base(sender, content, callback)
        {
            Button = MessageBoxButton.OK;
            Icon = MessageBoxImage.Warning;
        }
    }

    public class InformationDialogMessage : DialogMessage
    {
        public InformationDialogMessage(string content)
            : this(content, null)
        {
        }

        public InformationDialogMessage(string content, Action<MessageBoxResult> callback)
            : base(content, callback)
        {
            Button = MessageBoxButton.OK;
            Icon = MessageBoxImage.Information;
        }

        public InformationDialogMessage(object sender, string content, Action<MessageBoxResult> callback)
            : base(sender, content, callback)
        {
            Button = MessageBoxButton.OK;
            Icon = MessageBoxImage.Information;
        }
    }

    /// <summary>
    /// A question; without a button argument it offers Yes and No.
    /// </summary>
    public class QuestionDialogMessage : DialogMessage
    {
        /// <summary>
        /// Without a button argument the question offers Yes and No. Use the overload with a button
        /// argument for another set, for example YesNoCancel.
        /// </summary>
        public QuestionDialogMessage(string content, Action<MessageBoxResult> callback)
            : this(content, callback, MessageBoxButton.YesNo)
        {
        }

        public QuestionDialogMessage(string content, Action<MessageBoxResult> callback, MessageBoxButton button)
            : base(content, callback)
        {
            Button = button;
            Icon = MessageBoxImage.Question;
        }

        public QuestionDialogMessage(object sender, string content, Action<MessageBoxResult> callback)
            : this(sender, content, callback, MessageBoxButton.YesNo)
        {
        }

        public QuestionDialogMessage(object sender, string content, Action<MessageBoxResult> callback, MessageBoxButton button)
            : base(sender, content, callback)
        {
            Button = button;
            Icon = MessageBoxImage.Question;
        }
    }

    /// <summary>
    /// An exception to report to the user, with the type and method it came from.
    /// </summary>
    public class ExtendedErrorDialogMessage : MessageBase
    {
        /// <summary>
        /// There is no sender overload here. All three values are stored as given, without null
        /// checks, so the receiver must cope with a null exception or method name.
        /// </summary>
        public ExtendedErrorDialogMessage(Type objectType, string methodName, Exception exceptionObject)
        {
            ObjectType = objectType;
            MethodName = methodName;
            ExceptionObject = exceptionObject;
        }

        public Type ObjectType { get; private set; }

        public string MethodName { get; private set; }

        public Exception ExceptionObject { get; private set; }
    }

    /// <summary>
    /// A request to show a dialog with the given content (a view) and caption; the host passes the
    /// dialog's result values to ProcessCallback.
    /// </summary>
    public class CustomContentDialog : MessageBase, ICustomContentDialog
    {
        /// <summary>
        /// Leaves the callback null, so a later ProcessCallback call has no effect.
        /// </summary>
        public CustomContentDialog(string caption, Size dialogSize, object dialogControl)
            : this(caption, dialogSize, dialogControl, null)
        {
        }

        /// <summary>
        /// Size is the WPF System.Windows.Size, in device-independent units. DialogControl is the
        /// content object the host places in the dialog.
        /// </summary>
        public CustomContentDialog(string caption, Size dialogSize, object dialogControl, Action<object[]> callback)
        {
            Caption = caption;
            DialogSize = dialogSize;
            DialogControl = dialogControl;
            Callback = callback;
        }

        public CustomContentDialog(object sender, string caption, Size dialogSize, object dialogControl, Action<object[]> callback)
            : base(sender)
        {
            Caption = caption;
            DialogSize = dialogSize;
            DialogControl = dialogControl;
            Callback = callback;
        }

        public Action<object[]> Callback { get; private set; }

        public string Caption { get; set; }

        public object[] DefaultResult { get; set; }

        public Size DialogSize { get; set; }

        public object DialogControl { get; private set; }

        public bool IsAsync { get; set; }

        /// <summary>
        /// Because of params, ProcessCallback() hands the callback an empty array, and
        /// ProcessCallback(null) hands it a null array. A callback that indexes into the result
        /// must allow for both cases.
        /// </summary>
        public void ProcessCallback(params object[] result)
        {
            Callback?.Invoke(result);
        }
    }

    /// <summary>
    /// Shows, updates or hides a progress entry in the status bar; Id tells the entries apart.
    /// </summary>
    public class StatusProgressMessage : MessageBase
    {
        /// <summary>
        /// Only Id is set here. Text, Action, Min, Max, Current and IsContinuos are meant to be set
        /// afterwards, for example in an object initializer, before the message is sent.
        /// </summary>
        public StatusProgressMessage(string id)
        {
            Id = id;
        }

        /// <summary>
        /// Id has a private setter, so it is fixed for the lifetime of the message, while the other
        /// values stay settable.
        /// </summary>
        public string Id { get; private set; }

        public string Text { get; set; }

        public bool IsContinuos { get; set; }

        public CommonMessages.ShowProgressAction Action { get; set; }

        public int Min { get; set; }

        public int Max { get; set; }

        public int Current { get; set; }
    }
}
