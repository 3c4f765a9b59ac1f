namespace Peldetix.Toolbox.Extensibility
{
	using System.Windows;
	using System.Windows.Controls;

	/// <summary>
	/// The base class for all dialogs in toolbox implementations
	/// </summary>
	/// <seealso cref="System.Windows.Controls.UserControl" />
	public class DialogControlBase : UserControl
	{
		/// <summary>
		/// The dialog result property
		/// </summary>
		public static readonly DependencyProperty DialogResultProperty = DependencyProperty.RegisterAttached(nameof(DialogResult), typeof(object[]), typeof(DialogControlBase), new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets the dialog result.
		/// </summary>
		/// <value>The dialog result.</value>
		/// <remarks>Must be connected to MVVM implementation in current dialog</remarks>
		public object[] DialogResult
		{
			// The property is registered as attached and typed object[], so any value not null
			// must be an object array or this cast throws; null is the default.
			get => (object[])GetValue(DialogResultProperty);
			set => SetValue(DialogResultProperty, value);
		}

		/// <summary>
		/// Called when the escape key is pressed down.
		/// </summary>
		/// <remarks>Connect this method to MVVM method if you need an event when pressing down Escape key, if not, leave this method as is.</remarks>
		public virtual void OnEscapeKeyDown()
		{
		}
	}
}
