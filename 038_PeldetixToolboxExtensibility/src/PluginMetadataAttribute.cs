namespace Peldetix.Toolbox.Extensibility
{
	using System;
	using System.ComponentModel.Composition;

	/// <summary>
	/// Metadata attribute for plugins
	/// </summary>
	/// <seealso cref="System.ComponentModel.Composition.ExportAttribute" />
	/// <seealso cref="Peldetix.Toolbox.Extensibility.IPluginMetadata" />
	[MetadataAttribute]
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public class PluginMetadataAttribute : ExportAttribute, IPluginMetadata
	{
		#region "Constructor"

		/// <summary>
		/// Initializes a new instance of the <see cref="PluginMetadataAttribute" /> class.
		/// </summary>
		/// <param name="name">Name of the module.</param>
		/// <param name="version">The version.</param>
		/// <param name="isVisibleAtStart">if set to <c>true</c> [is visible at start].</param>
		/// <param name="isRibbonApplicationmenu">if set to <c>true</c> [is ribbon application menu item].</param>
		/// <param name="hasStatusBarItem">if set to <c>true</c> [has status bar item].</param>
		/// <param name="isBackground">if set to <c>true</c> [is background].</param>
		/// <param name="iconUrl">The icon URL.</param>
		/// <param name="key">The key.</param>
		public PluginMetadataAttribute(string name, string version, bool isVisibleAtStart, bool isRibbonApplicationmenu, bool hasStatusBarItem, bool isBackground, string iconUrl, string key) : base(typeof(IPlugin))
		{
			// Each argument is stored as given, with no checks; MEF reads these values as the
			// plugin's IPluginMetadata.
			Name = name;
			Version = version;
			IsVisibleAtStart = isVisibleAtStart;
			// The parameter is spelled isRibbonApplicationmenu but it sets
			// IsRibbonApplicationMenuItem.
			IsRibbonApplicationMenuItem = isRibbonApplicationmenu;
			HasStatusBarItem = hasStatusBarItem;
			IsBackground = isBackground;
			IconUrl = iconUrl;
			// The controller matches on Key for lookup and removal, and Compose throws when two
			// modules share one key, so each module's key must be unique.
			Key = key;
		}

		#endregion

		#region "Properties"

		/// <summary>
		/// Gets the name of the module.
		/// </summary>
		/// <value>
		/// The name of the module.
		/// </value>
		public string Name { get; private set; }

		/// <summary>
		/// Gets the version.
		/// </summary>
		/// <value>
		/// The version.
		/// </value>
		public string Version { get; private set; }

		/// <summary>
		/// Gets a value indicating whether this instance is visible at start.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is visible at start; otherwise, <c>false</c>.
		/// </value>
		public bool IsVisibleAtStart { get; private set; }

		/// <summary>
		/// Gets a value indicating whether this instance is ribbon application menu item.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is ribbon application menu item; otherwise, <c>false</c>.
		/// </value>
		public bool IsRibbonApplicationMenuItem { get; private set; }

		/// <summary>
		/// Gets a value indicating whether this instance has status bar item.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance has status bar item; otherwise, <c>false</c>.
		/// </value>
		public bool HasStatusBarItem { get; private set; }

		/// <summary>
		/// Gets a value indicating whether this instance is background.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is background; otherwise, <c>false</c>.
		/// </value>
		public bool IsBackground { get; private set; }

		/// <summary>
		/// Gets the icon URL.
		/// </summary>
		/// <value>
		/// The icon URL.
		/// </value>
		public string IconUrl { get; private set; }

		/// <summary>
		/// Gets the identifier.
		/// </summary>
		/// <value>
		/// The identifier.
		/// </value>
		public string Key { get; private set; }
		#endregion
	}
}
