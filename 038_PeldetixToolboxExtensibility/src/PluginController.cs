namespace Peldetix.Toolbox.Extensibility
{
	/// <summary>
	/// Extensibility controller for plugins and modules
	/// </summary>
	/// <seealso cref="Peldetix.Toolbox.Extensibility.ModuleControllerBase" />
	public class PluginController : ModuleControllerBase
	{
		#region "Constructor"

		/// <summary>
		/// Initializes a new instance of the <see cref="PluginController" /> class
		/// </summary>
		/// <remarks>
		/// Singleton constructor
		/// </remarks>
		private PluginController()
		{
		}
		#endregion

		#region "Properties"

		/// <summary>
		/// The singleton instance variable
		/// </summary>
		private static volatile PluginController instance;

		/// <summary>
		/// Gets the instance of the <see cref="PluginController"/>
		/// </summary>
		/// <value>
		/// The instance of the <see cref="PluginController"/>.
		/// </value>
		/// <remarks>
		/// Singleton pattern
		/// </remarks>
		public static PluginController Instance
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
							// The lock object is shared with ModuleController through the base
							// class, so the two singletons are never built at the same time.
							instance = new PluginController();
						}
					}
				}

				return instance;
			}
		}
		#endregion
	}
}
