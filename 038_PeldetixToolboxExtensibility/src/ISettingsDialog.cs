namespace Peldetix.Toolbox.Extensibility
{
	using System.Windows.Controls;

	/// <summary>
	/// Interface for application implementation in toolbox plugins
	/// </summary>
	public interface ISettingsDialog
	{
		/// <summary>
		/// Gets or sets the current module ID
		/// </summary>
		/// <value>The current module ID.</value>
		string CurrentModuleID { get; set; }

		/// <summary>
		/// Gets or sets the name of the app.
		/// </summary>
		/// <value>The name of the app.</value>
		string ApplicationName { get; set; }

		/// <summary>
		/// Gets or sets the title.
		/// </summary>
		/// <value>The title.</value>
		string Title { get; set; }

		/// <summary>
		/// Gets or sets the icon.
		/// </summary>
		/// <value>The icon.</value>
		Image Icon { get; set; }

		/// <summary>
		/// Gets or sets the dialog view.
		/// </summary>
		/// <value>The dialog view.</value>
		ContentControl DialogView { get; set; }
	}
}
