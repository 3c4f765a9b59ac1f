namespace Peldetix.Toolbox.Extensibility
{
	using System.Collections.Generic;
	using System.Collections.ObjectModel;

	/// <summary>
	/// Export or import interface for Toolbox plugins
	/// </summary>
	[System.ComponentModel.Composition.InheritedExport]
	public interface IPlugin
	{
		/// <summary>
		/// Gets or sets the unique instance identifier.
		/// </summary>
		/// <value>The unique instance identifier.</value>
		string UniqueInstanceId { get; }

		/// <summary>
		/// Gets or sets the ribbon tabs.
		/// </summary>
		/// <value>The ribbon tabs.</value>
		ObservableCollection<RibbonTabBase> TabCollection { get; }

		/// <summary>
		/// Gets the application view.
		/// </summary>
		/// <value>The application.</value>
		IApplication Application { get; }

		/// <summary>
		/// Gets the status bar item collection.
		/// </summary>
		/// <value>The status bar item collection.</value>
		IReadOnlyCollection<IStatusBarItem> StatusBarItemCollection { get; }

		/// <summary>
		/// Gets the settings dialog collection.
		/// </summary>
		/// <value>The settings dialog collection.</value>
		IReadOnlyCollection<ISettingsDialog> SettingsDialogCollection { get; }

		/// <summary>
		/// Initializes the specified parameter.
		/// </summary>
		/// <param name="parameter">The parameter.</param>
		void Initialize(params object[] parameter);

		/// <summary>
		/// Gets the values.
		/// </summary>
		/// <param name="args">The arguments.</param>
		/// <returns>System.Object[].</returns>
		object[] GetValues(params object[] args);

		/// <summary>
		/// Determines whether this instance can close application.
		/// </summary>
		/// <returns>
		///   <c>true</c> if this instance can close application; otherwise, <c>false</c>.
		/// </returns>
		bool CanCloseApplication();
	}
}
