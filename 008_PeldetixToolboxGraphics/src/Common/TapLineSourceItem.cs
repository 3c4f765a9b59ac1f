namespace Peldetix.Toolbox.Graphics.Common
{
	/// <summary>
	/// The tap line source item.
	/// </summary>
	internal sealed class TapLineSourceItem : LineSourceItemBase<double, string>
	{
		#region Constructors and Destructors

		/// <summary>
		/// X is numeric here, unlike the time based items.
		/// </summary>
		public TapLineSourceItem(double x, double y)
			: base(x, y)
		{
		}

		#endregion Constructors and Destructors
	}
}
