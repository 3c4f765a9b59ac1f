namespace Peldetix.Toolbox.Extensibility
{
	using System.Windows.Controls;

	/// <summary>
	/// Data model for the Status Bar Item view
	/// </summary>
	public class StatusBarItem : IStatusBarItem
	{
		/// <summary>
		/// Gets or sets the current module ID.
		/// </summary>
		/// <value>The current module ID.</value>
		public string CurrentModuleID
		{
			// A plain auto-property, so it raises no change notification and bound views do not
			// update when it is set.
			get; set;
		}

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		public string Name
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets the status bari item view.
		/// </summary>
		/// <value>The status bari item view.</value>
		public ContentControl StatusBariItemView
		{
			get; set;
		}
	}
}
