/*
 * Holds the bounds, step, scale factor and label settings of a Y axis; as a struct it is copied on
 * every assignment.
 */
namespace Peldetix.Toolbox.Graphics.Common
{
	/// <summary>
	/// Definition of limits for Y axis.
	/// </summary>
	internal struct YLimitsGraph
	{
		#region Public Properties

		public double Factor { get; set; }
		public string Format { get; set; }
		public double Max { get; set; }
		public double Min { get; set; }
		public int Precision { get; set; }
		public double Step { get; set; }
		public string Unit { get; set; }

		#endregion Public Properties
	}
}
