namespace Peldetix.Toolbox.Extensibility
{
	using System.Windows.Controls;
	/// <summary>
	/// Data model for the Settings Dialog view
	/// </summary>
	public class SettingsDialog : ISettingsDialog
	{
		/// <summary>
		/// Gets or sets the current module ID
		/// </summary>
		/// <value>The current module ID.</value>
		public string CurrentModuleID { get; set; }

		/// <summary>
		/// Gets or sets the name of the app.
		/// </summary>
		/// <value>The name of the app.</value>
		public string ApplicationName { get; set; }

		/// <summary>
		/// Gets or sets the title.
		/// </summary>
		/// <value>The title.</value>
		public string Title { get; set; }

		/// <summary>
		/// Gets or sets the icon.
		/// </summary>
		/// <value>The icon.</value>
		public Image Icon { get; set; }

		/// <summary>
		/// Gets or sets the dialog view.
		/// </summary>
		/// <value>The dialog view.</value>
		public ContentControl DialogView { get; set; }
	}
}
