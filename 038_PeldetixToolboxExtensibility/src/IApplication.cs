namespace Peldetix.Toolbox.Extensibility
{
	using System.Windows.Controls;

	/// <summary>
	/// Interface for application implementation in toolbox plugins
	/// </summary>
	public interface IApplication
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
		/// Gets or sets the app view.
		/// </summary>
		/// <value>The app view.</value>
		ContentControl ApplicationView { get; set; }
	}
}
