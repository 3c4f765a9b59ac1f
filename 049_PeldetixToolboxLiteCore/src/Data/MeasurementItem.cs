/*
 * Wraps one measurement's data set for a selection list. It carries the measurement date, profile
 * details and per-test measurement and result counts, plus Import and Delete flags that notify
 * bindings when changed. The other properties are plain and raise no change notification.
 */
#region Usings

using System;
using GalaSoft.MvvmLight;
using Peldetix.DataAdapter;

#endregion

namespace Peldetix.Toolbox.Lite.Core.Data
{
	internal class MeasurementItem : ObservableObject
	{
		private bool import;

		private bool delete;

		public MeasurementItem(TrafoProfilStructure dataset)
		{
			DataSet = dataset;
		}

		public TrafoProfilStructure DataSet { get; }

		/// <summary>
		/// TranformerDataSetCleaner matches this value against TrafoCheckId to decide which rows
		/// belong to this measurement.
		/// </summary>
		public DateTime MeasurementDate { get; set; }

		public string ProfileName { get; set; }

		public string ProfileType { get; set; }

		public DateTime? LastMeasurementTime { get; set; }

		public int TRMeasurementCount { get; set; }

		public int TRResultCount { get; set; }

		public int WRMeasurementCount { get; set; }

		public int WRResultCount { get; set; }

		public int CTMeasurementCount { get; set; }

		public int CTResultCount { get; set; }

		public int CAPOMeasurementCount { get; set; }

		public int CAPOResultCount { get; set; }

		public bool Import
		{
			get => import;
			set
			{
				import = value;
				RaisePropertyChanged("Import");
			}
		}
		public bool Delete
		{
			get => delete;
			set
			{
				delete = value;
				RaisePropertyChanged("Delete");
			}
		}
	}
}
