namespace Peldetix.Toolbox.Extensibility
{
	using Fluent;

	/// <summary>
	/// This class serves as a base class for all ribbon tab items (<see cref="RibbonTabItem"/>) that roughly correspond to one grou of view, that is, to the content that appears when clicking a ribbon tab head
	/// </summary>
	/// <seealso cref="RibbonTabItem" />
	public class RibbonTabBase : RibbonTabItem
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RibbonTabBase"/> class
		/// </summary>
		public RibbonTabBase()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RibbonTabBase"/> class.
		/// </summary>
		/// <param name="containingPluginName">Name of the containing plugin.</param>
		public RibbonTabBase(string containingPluginName)
		{
			// Stored once in a get-only property, so a later change needs a new tab; the
			// parameterless constructor leaves it null.
			ContainingPluginName = containingPluginName;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RibbonTabBase" /> class.
		/// </summary>
		/// <param name="containingPluginName">Name of the containing plugin.</param>
		/// <param name="id">The identifier of this ribbon tab. If null, the default is in effect.</param>
		public RibbonTabBase(string containingPluginName, string id) : this(containingPluginName) => Id = id;

		/// <summary>
		/// Gets the name of the containing plugin.
		/// </summary>
		/// <value>The name of the containing plugin.</value>
		/// <remarks><para>For example, in a toolbox application consisting of a number of plugins extending the main application, this parameter identifies the plugin to which this ribbon tab item belongs.</para>
		/// <para>Despite that this property could in principle be changed at run-time, in this case the outwardwardly visible effet might not be automatically updated since it is only taken into account when a ribbon is generated.</para>
		/// <para>This (optional) property is not saved when the MAML method SaveAs() is applied (no setter).</para>
		/// </remarks>
		public string ContainingPluginName { get; }

		/// <summary>
		/// Gets the identifier of this ribbon tab.
		/// </summary>
		/// <value>The unique identifier.</value>
		/// <remarks>
		/// This (optional) property is not saved when the MAML method SaveAs() is applied (no setter).
		/// </remarks>
		public string Id { get; }
	}
}
