namespace Peldetix.Toolbox.Extensibility
{
	using System.Windows.Controls;

	/// <summary>
	/// Interface for status bar items implementing toolbox plugins
	/// </summary>
	public interface IStatusBarItem
	{
		/// <summary>
		/// Gets or sets the current module ID.
		/// </summary>
		/// <value>The current module ID.</value>
		string CurrentModuleID { get; set; }

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		string Name { get; set; }

		/// <summary>
		/// Gets or sets the status bari item view.
		/// </summary>
		/// <value>The status bari item view.</value>
		ContentControl StatusBariItemView { get; set; }
	}
}
