using System;
using Peldetix.Toolbox.Library.Data;

namespace Peldetix.Toolbox.Graphics.Common
{
	/// <summary>
	/// The time line source item.
	/// </summary>
	internal sealed class TimeLineSourceItem : LineSourceItemBase<TimeSpan, WrResultCalculated>
	{
		/// <summary>
		/// The X value is a time span and Y is numeric.
		/// </summary>
		public TimeLineSourceItem(TimeSpan timeSpan, double value)
			: base(timeSpan, value)
		{
		}
	}
}
