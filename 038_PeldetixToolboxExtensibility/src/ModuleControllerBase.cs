namespace Peldetix.Toolbox.Extensibility
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.ComponentModel.Composition;
	using System.ComponentModel.Composition.Hosting;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using System.Linq;
	using Peldetix.Toolbox.Library.Common;
	using Peldetix.Toolbox.Library.MVVM;

	/// <summary>
	/// Base class for plugin and module-controllers
	/// </summary>
	public abstract class ModuleControllerBase : IModuleController
	{
		#region "Constructor"

		/// <summary>
		/// Base constructor for any controller that implemnets this base class
		/// </summary>
		protected ModuleControllerBase() => IsComposed = false;
		#endregion

		#region "Properties"

		/// <summary>
		/// Lock variable
		/// </summary>
		protected static object mLock = new object();

		/// <summary>
		/// Gets the collection.
		/// </summary>
		/// <value>The collection.</value>
		public ObservableCollection<Lazy<IPlugin, IPluginMetadata>> Collection => collection;

		/// <summary>
		/// Gets or sets a value indicating whether this instance is composed.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is composed; otherwise, <c>false</c>.
		/// </value>
		public bool IsComposed { get; private set; }
		/// <summary>
		/// Occurs when this instance has composed the plugins.
		/// </summary>
		public event EventHandler Composed;

		/// <summary>
		/// Gets or sets the catalog.
		/// </summary>
		/// <value>The catalog.</value>
		public DirectoryCatalog Catalog { get; private set; }

		/// <summary>
		/// Gets the container.
		/// </summary>
		/// <value>The container.</value>
		public CompositionContainer Container { get; private set; }

		/// <summary>
		/// Gets the collection.
		/// </summary>
		[ImportMany(typeof(IPlugin))]
		private ObservableCollection<Lazy<IPlugin, IPluginMetadata>> collection;

		#endregion

		#region "Public methods"

		/// <summary>
		/// Gets the module by id.
		/// </summary>
		/// <param name="uniqueId">The unique id.</param>
		/// <returns>The requested module</returns>
		public Lazy<IPlugin, IPluginMetadata> GetModuleById(string uniqueId)
		{
			// SingleOrDefault throws when two modules report the same UniqueInstanceId, and
			// reading Value creates every plugin instance that has not been created yet.
			return Collection.SingleOrDefault(m => m.Value.UniqueInstanceId == uniqueId);
		}

		/// <summary>
		/// Gets the module by name.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <returns>The requested module</returns>
		public IEnumerable<Lazy<IPlugin, IPluginMetadata>> GetModuleByName(string name)
		{
			// Returns an empty sequence before composition, while the collection is still null.
			return Collection?.Where(m => m.Metadata.Name == name) ?? [];
		}

		/// <summary>
		/// Removes the specified module.
		/// </summary>
		/// <param name="key">The module identifier.</param>
		public void Remove(string key)
		{
			// Matches on metadata Key, not UniqueInstanceId, so no plugin is created;
			// SingleOrDefault throws if the key is duplicated.
			var item = Collection.SingleOrDefault(p => p.Metadata.Key == key);

			if (item is not null)
			{
				// Removal only drops the entry from this collection; the container and catalog are
				// left as they are.
				_ = Collection.Remove(item);
			}
		}

		/// <summary>
		/// Gets the loaded items.
		/// </summary>
		/// <returns>An <see cref="IEnumerable{T}"/> of type <see cref="Lazy{T, TMeta}"/> with <see cref="IPlugin"/> and <see cref="IPluginMetadata"/>.</returns>
		public IEnumerable<Lazy<IPlugin, IPluginMetadata>> GetLoadedItems()
		{
			// IsValueCreated lists only the plugins already created, without creating the rest.
			return Collection?.Where(m => m.IsValueCreated) ?? [];
		}

		/// <summary>
		/// Composes this specified path.
		/// </summary>
		/// <param name="path">The path.</param>
		public void Compose(string path)
		{
			try
			{
				// The catalog scans the folder when it is built; a path that does not exist makes
				// it throw, and the finally block still runs.
				Catalog = new DirectoryCatalog(path);
				Container = new CompositionContainer(Catalog);
				AttributedModelServices.ComposeParts(Container, this);
			}
			finally
			{
				// Duplicate keys are checked even when composition failed; an exception thrown
				// here replaces any composition exception.
				if (Collection is not null)
				{
					foreach (var item in Collection)
					{
						// Each key is counted across the whole collection, so a key shared by two
						// modules throws on the first of them.
						if (Collection.Count(p => p.Metadata.Key == item.Metadata.Key) > 1)
						{
							throw new ToolboxException(string.Format(CultureInfo.InvariantCulture, "Multiple modules with key '{0}' found", item.Metadata.Key));
						}
					}
				}

				// Composed is raised on the UI thread, and IsComposed is set there too, so it
				// stays false until the dispatcher runs the callback; with nothing subscribed
				// it is set at once.
				if (Composed is not null)
				{
					_ = ExtendedDispatcher.CheckBeginInvokeOnUI(() =>
					{
						IsComposed = true;
						this.Composed.Invoke(this, EventArgs.Empty);
					});
				}
				else
				{
					IsComposed = true;
				}
			}
		}

		/// <summary>
		/// Gets the module.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <returns>The module with the key which is being requested.</returns>
		public Lazy<IPlugin, IPluginMetadata> GetModule(string key)
		{
			Lazy<IPlugin, IPluginMetadata> result = null;
			if (Collection is not null)
			{
				result = Collection.FirstOrDefault(p => p.Metadata.Key == key);
			}

			return result;
		}

		/// <summary>
		/// Merges the collections.
		/// </summary>
		/// <param name="collections">The collections.</param>
		/// <returns><see cref="ObservableCollection{T}"/> of type <see cref="Lazy{T}"/> with <see cref="IPlugin"/> and <see cref="IPluginMetadata"/></returns>
		public static ObservableCollection<Lazy<IPlugin, IPluginMetadata>> MergeCollections(params ObservableCollection<Lazy<IPlugin, IPluginMetadata>>[] collections)
		{
			// Null or no arguments give null, not an empty collection.
			if (collections is null || collections.Count() < 1)
			{
				return null;
			}

			var result = new ObservableCollection<Lazy<IPlugin, IPluginMetadata>>();
			foreach (var item in collections)
			{
				// Entries are added in argument order with no duplicate check, and a null inner
				// collection throws.
				foreach (var observableCollection in item)
				{
					result.Add(observableCollection);
				}
			}

			return result;
		}
		#endregion
	}
}
