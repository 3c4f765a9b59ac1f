/*
 * Produces a trimmed copy of a measurement's typed data set, matching the item's MeasurementDate
 * against TrafoCheckId. Clean copies the whole set first, so the source data set is not modified.
 * It then removes turn ratio and winding resistance results before their headers, and finally
 * removes the transformer check rows of other measurements.
 */
#region Usings

using System.Data;
using System.Linq;
using Peldetix.DataAdapter;

#endregion

namespace Peldetix.Toolbox.Lite.Core.Data
{
	/// <summary>
	/// Copies the data set of a measurement and removes the turn ratio, winding resistance
	/// and transformer check data that does not belong to the given measurement.
	/// </summary>
	internal static class TranformerDataSetCleaner
	{
		public static TrafoProfilStructure Clean(MeasurementItem source)
		{
			var ds = source.DataSet;
			var targetDataSet = (TrafoProfilStructure)ds.Copy();

			RemoveTrResults(source, targetDataSet);
			RemoveWrResults(source, targetDataSet);
			RemoveTrafoChecks(source, targetDataSet);

			return targetDataSet;
		}

		private static void RemoveTrResults(MeasurementItem source, TrafoProfilStructure ds)
		{
			// This query is lazy: the foreach and the later ToList each evaluate it again over the
			// header table, which the result removals leave unchanged.
			var headers = ds.TRHeader.AsEnumerable().Cast<TrafoProfilStructure.TRHeaderRow>()
				.Where(h => h.TrafoCheckId != source.MeasurementDate);

			// Results are removed before their headers, so no remaining result row has a HeaderId
			// without a matching header.
			foreach (var h in headers)
			{
				ds.TRResults
					.AsEnumerable()
					.Cast<TrafoProfilStructure.TRResultsRow>()
					.Where(r => r.HeaderId == h.HeaderId)
					.ToList()
					.ForEach(ds.TRResults.RemoveTRResultsRow);
			}
			// ToList takes a snapshot of the matching headers before any are removed, because
			// removing rows while the lazy query reads the same table would change what it
			// enumerates.
			headers.ToList().ForEach(ds.TRHeader.RemoveTRHeaderRow);
		}

		private static void RemoveWrResults(MeasurementItem source, TrafoProfilStructure ds)
		{
			var headers = ds.WRHeader.AsEnumerable().Cast<TrafoProfilStructure.WRHeaderRow>()
				.Where(h => h.TrafoCheckId != source.MeasurementDate);

			foreach (var h in headers)
			{
				ds.WRResults
					.AsEnumerable()
					.Cast<TrafoProfilStructure.WRResultsRow>()
					.Where(r => r.HeaderId == h.HeaderId)
					.ToList()
					.ForEach(ds.WRResults.RemoveWRResultsRow);
			}
			headers.ToList().ForEach(ds.WRHeader.RemoveWRHeaderRow);
		}

		private static void RemoveTrafoChecks(MeasurementItem source, TrafoProfilStructure ds)
		{
			var checks = ds.TrafoCheck.AsEnumerable().Cast<TrafoProfilStructure.TrafoCheckRow>()
				.Where(c => c.TrafoCheckId != source.MeasurementDate);
			checks.ToList().ForEach(ds.TrafoCheck.RemoveTrafoCheckRow);
		}
	}
}
