namespace Peldetix.Toolbox.Extensibility
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.ComponentModel.Composition.Hosting;

	/// <summary>
	/// Interface for module controllers
	/// </summary>
	public interface IModuleController
	{
		/// <summary>
		/// Gets the collection.
		/// </summary>
		/// <value>The collection.</value>
		ObservableCollection<Lazy<IPlugin, IPluginMetadata>> Collection { get; }

		/// <summary>
		/// Gets the catalog.
		/// </summary>
		/// <value>The catalog.</value>
		DirectoryCatalog Catalog { get; }

		/// <summary>
		/// Gets the container.
		/// </summary>
		/// <value>The container.</value>
		CompositionContainer Container { get; }

		/// <summary>
		/// Gets a value indicating whether this instance is composed.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is composed; otherwise, <c>false</c>.
		/// </value>
		bool IsComposed { get; }

		/// <summary>
		/// Gets the module by id.
		/// </summary>
		/// <param name="uniqueId">The unique id.</param>
		/// <returns>The requested module</returns>
		Lazy<IPlugin, IPluginMetadata> GetModuleById(string uniqueId);

		/// <summary>
		/// Gets the module by name.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <returns>The requested module</returns>
		IEnumerable<Lazy<IPlugin, IPluginMetadata>> GetModuleByName(string name);

		/// <summary>
		/// Removes the specified module.
		/// </summary>
		/// <param name="uniqueId">The unique identifier.</param>
		void Remove(string uniqueId);

		/// <summary>
		/// Gets the loaded items.
		/// </summary>
		/// <returns>An <see cref="IEnumerable{T}"/> of type <see cref="Lazy{T, TMeta}"/> with <see cref="IPlugin"/> and <see cref="IPluginMetadata"/>.</returns>
		IEnumerable<Lazy<IPlugin, IPluginMetadata>> GetLoadedItems();

		/// <summary>
		/// Composes this specified path.
		/// </summary>
		/// <param name="path">The path.</param>
		void Compose(string path);

		/// <summary>
		/// Gets the module.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <returns>The module with the key which is being requested.</returns>
		Lazy<IPlugin, IPluginMetadata> GetModule(string key);

		/// <summary>
		/// Occurs when this instance has composed the plugins.
		/// </summary>
		event EventHandler Composed;
	}
}
