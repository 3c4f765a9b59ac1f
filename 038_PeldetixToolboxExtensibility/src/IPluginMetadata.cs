namespace Peldetix.Toolbox.Extensibility
{
	/// <summary>
	/// Interface for the extensibility metadata
	/// </summary>
	public interface IPluginMetadata
	{
		/// <summary>
		/// Gets the name of the module.
		/// </summary>
		/// <value>
		/// The name of the module.
		/// </value>
		string Name { get; }

		/// <summary>
		/// Gets the version.
		/// </summary>
		/// <value>
		/// The version.
		/// </value>
		string Version { get; }

		/// <summary>
		/// Gets the identifier.
		/// </summary>
		/// <value>
		/// The identifier.
		/// </value>
		string Key { get; }

		/// <summary>
		/// Gets a value indicating whether this instance is visible at start.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is visible at start; otherwise, <c>false</c>.
		/// </value>
		bool IsVisibleAtStart { get; }

		/// <summary>
		/// Gets a value indicating whether this instance is ribbon application menu item.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is ribbon application menu item; otherwise, <c>false</c>.
		/// </value>
		bool IsRibbonApplicationMenuItem { get; }

		/// <summary>
		/// Gets a value indicating whether this instance has status bar item.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance has status bar item; otherwise, <c>false</c>.
		/// </value>
		bool HasStatusBarItem { get; }

		/// <summary>
		/// Gets a value indicating whether this instance is background.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is background; otherwise, <c>false</c>.
		/// </value>
		bool IsBackground { get; }

		/// <summary>
		/// Gets the icon URL.
		/// </summary>
		/// <value>
		/// The icon URL.
		/// </value>
		string IconUrl { get; }
	}
}
