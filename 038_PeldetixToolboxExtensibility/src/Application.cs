namespace Peldetix.Toolbox.Extensibility
{
	using System.Windows.Controls;

	/// <summary>
	/// Data model for the Application view
	/// </summary>
	/// <remarks>Be sure to extend this class if you want to get the controller updates for the current module.</remarks>
	public class Application : IApplication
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
		/// Gets or sets the app view.
		/// </summary>
		/// <value>The app view.</value>
		public ContentControl ApplicationView { get; set; }
	}
}
