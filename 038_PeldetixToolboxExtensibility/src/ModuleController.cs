namespace Peldetix.Toolbox.Extensibility
{
	/// <summary>
	/// Extensibility controller for plugins and modules
	/// </summary>
	/// <seealso cref="Peldetix.Toolbox.Extensibility.ModuleControllerBase" />
	public class ModuleController : ModuleControllerBase
	{
		#region "Constructor"

		/// <summary>
		/// Initializes a new instance of the <see cref="ModuleController" /> class
		/// </summary>
		/// <remarks>
		/// Singleton constructor
		/// </remarks>
		private ModuleController()
		{
		}

		#endregion

		#region "Properties"

		/// <summary>
		/// The singleton instance variable
		/// </summary>
		private static volatile ModuleController instance;

		/// <summary>
		/// Gets the instance of the <see cref="ModuleController"/>
		/// </summary>
		/// <value>
		/// The instance of the <see cref="ModuleController"/>.
		/// </value>
		/// <remarks>
		/// Singleton pattern
		/// </remarks>
		public static ModuleController Instance
		{
			get
			{
				// The first null check skips the lock once the instance exists; the volatile field
				// makes the write seen by other threads.
				if (instance is null)
				{
					lock (mLock)
					{
						// Checked again inside the lock so two threads that both saw null create
						// only one controller.
						if (instance is null)
						{
							// The lock object is static on the base class and shared with
							// PluginController, so the two singletons never build at the same
							// time.
							instance = new ModuleController();
						}
					}
				}

				return instance;
			}
		}
		#endregion
	}
}
