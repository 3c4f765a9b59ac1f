/*
 * Groups parsed measurement values by winding: a series holds one row per winding, and each row
 * holds that winding's values of every result mode. Text lines enter through the series'
 * Add(string, char), which parses a value and appends it to the row of its winding, creating that
 * row on first sight. Rows answer lookups by result mode and derive kneepoint and optimal
 * turns-ratio results when no stored one exists, appending the derived value to the row. The Add
 * overloads declared here skip null arguments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Peldetix.Library.CT1.MeasurementWinding;

namespace Peldetix.Library.CT1.MeasurementData
{

	public class MeasurementResultValuesRowsSeries : List<MeasurementResultValuesRow>
	{
		public MeasurementResultValuesRowsSeries ()
		{
		}
		/// <summary>
		/// Routes through this class's Add, so a null row leaves the series empty.
		/// </summary>
		public MeasurementResultValuesRowsSeries (MeasurementResultValuesRow arg)
		{
			this.Add (arg);
		}
		public MeasurementResultValuesRowsSeries (List<MeasurementResultValuesRow> arg)
		{
			foreach (MeasurementResultValuesRow item in arg) {
				this.Add (item);
			}
		}
		public int Count { get { return base.Count; } }
		public bool IsEmpty ()
		{
			return (Count == 0);
		}
		/// <summary>
		/// FindIndex yields -1 both for an empty series and when no row's winding equals the
		/// argument.
		/// </summary>
		public int GetRowIndex (Winding wndng)
		{
			if (Count == 0)
				return -1;
			return base.FindIndex (delegate(MeasurementResultValuesRow x) {
				return (x._Winding.Equals (wndng));
			});
		}
		public MeasurementResultValuesRow GetRow (Winding wndng)
		{
			if (Count == 0)
				return null;
			return base.Find (delegate(MeasurementResultValuesRow x) {
				return (x._Winding.Equals (wndng));
			});
		}
		/// <summary>
		/// Returns null only for an empty series; with rows but no match it returns an empty
		/// series.
		/// </summary>
		public MeasurementResultValuesRowsSeries GetRowAll (Winding wndng)
		{
			if (Count == 0)
				return null;
			return new MeasurementResultValuesRowsSeries (this.FindAll (delegate(MeasurementResultValuesRow x) {
				return (x._Winding.Equals (wndng));
			}));
		}
		public void Add (MeasurementResultValuesRow arg)
		{
			if (arg != null) {
				base.Add (arg);
			}
		}
		/// <summary>
		/// Values for the same winding share one row, and rows keep the order in which each winding
		/// first appeared, so lines for windings A, B, A give two rows, A with two values.
		/// </summary>
		public void Add (string dataline, char delimiter)
		{
			MeasurementResultValues V = new MeasurementResultValues (dataline, delimiter);
			MeasurementResultValuesRow row = GetRow(V._Winding);
			if(row==null) {
				row = new MeasurementResultValuesRow(V._Winding);
				this.Add(row);
			}
			row.Add(V);
		}
		/// <summary>
		/// Distinct windings in row order; duplicates are detected with the winding's Equals
		/// through Contains.
		/// </summary>
		public List<Winding> GetWindingList ()
		{
			List<Winding> list = new List<Winding>();
			foreach (var item in this) {
				if (!list.Contains (item._Winding)) {
					list.Add (item._Winding);
				}
			}
			return list;
		}
	}

	public class MeasurementResultValuesRow : List<MeasurementResultValues>
	{
		public MeasurementResultValuesRow (Winding wndng)
		{
			this._Winding = wndng;
		}
		public MeasurementResultValuesRow (Winding wndng, List<MeasurementResultValues> arg)
		{
			this._Winding = wndng;
			foreach (MeasurementResultValues item in arg) {
				this.Add (item);
			}
		}
		public Winding _Winding { get; private set; }
		public void Add (MeasurementResultValues arg)
		{
			if (arg != null) {
				base.Add (arg);
			}
		}
		public bool IsEmpty ()
		{
			return (Count == 0);
		}

		/// <summary>
		/// Returns the first value whose result mode equals the argument, or null when the row is
		/// empty, nothing matches, or the search throws a NullReferenceException.
		/// </summary>
		public MeasurementResultValues GetValue (Peldetix.Library.CT1.MeasurementData.MeasurementState ResultType)
		{
			MeasurementResultValues _resultvalue;
			if (Count == 0)
				return null;
			try {
				_resultvalue = base.Find (x => x.MeasurementResultMode.Equals(ResultType));
			}
			catch (NullReferenceException) {
				return null;
			}
			return _resultvalue;
		}
		public int Count { get { return base.Count; } }
		/// <summary>
		/// Never null: an unmatched mode gives an empty row that keeps this row's winding.
		/// </summary>
		public MeasurementResultValuesRow GetValuesAll (Peldetix.Library.CT1.MeasurementData.MeasurementState ResultType)
		{
			return new MeasurementResultValuesRow (_Winding, base.FindAll (
				delegate(MeasurementResultValues x) {
					return (x.MeasurementResultMode.Equals (ResultType));
				}));
		}
		/// <summary>
		/// Values in Excitation mode that are not MeasurementResultValuesAsExcitation instances are
		/// left out of the result.
		/// </summary>
		public IList<MeasurementResultValuesAsExcitation> GetAllValuesExcitation ()
		{
			List<MeasurementResultValues> list =
				this.Where (
					x => x.MeasurementResultMode == Peldetix.Library.CT1.MeasurementData.MeasurementState.Excitation).ToList ();
			List<MeasurementResultValuesAsExcitation> reslist = new List<MeasurementResultValuesAsExcitation>();
			MeasurementResultValuesAsExcitation resvalue;
			foreach (var item in list) {
				resvalue = item as MeasurementResultValuesAsExcitation;
				if (resvalue != null)
					reslist.Add(resvalue);
			}
			return reslist;
			}

		public bool ExcitationResultPresent {
			get {
				return this.Exists (x => x.MeasurementResultMode.Equals (Peldetix.Library.CT1.MeasurementData.MeasurementState.Excitation));
				}
			}
		/// <summary>
		/// Only the three standard kneepoint modes and ACT pass this switch; every other mode
		/// returns null at once.
		/// </summary>
		public MeasurementResultValuesAsExcitation GetKneepoint (Peldetix.Library.CT1.MeasurementData.MeasurementState ResultType)
		{
			switch (ResultType) {
				case MeasurementState.ResultASA1050:
				case MeasurementState.ResultIEEE30:
				case MeasurementState.ResultIEEE45:
				case MeasurementState.ACT:
					break;
				default:
					return null;
			}

			// A stored result for the mode is wrapped in a new excitation object on each call;
			// without one, the kneepoint is computed from all excitation values of this row.
			MeasurementResultValues _resultvalue = this.GetValue (ResultType);
			MeasurementResultValuesAsExcitation kneepoint = null;
			if (_resultvalue == null) {
				Calculate.CalcKnP.CalcKP _calcOption;
				switch (ResultType) {
					case Peldetix.Library.CT1.MeasurementData.MeasurementState.ResultASA1050:
						_calcOption = Calculate.CalcKnP.ASA1050;
						break;
					case Peldetix.Library.CT1.MeasurementData.MeasurementState.ResultIEEE30:
						_calcOption = Calculate.CalcKnP.IEEE30;
						break;
					case Peldetix.Library.CT1.MeasurementData.MeasurementState.ResultIEEE45:
						_calcOption = _calcOption = Calculate.CalcKnP.IEEE45;
						break;
					// ACT reaches this branch only when no ACT value is stored, and then yields
					// null because no calculation option exists for it.
					default:
						return null;
				}
				IList<MeasurementResultValuesAsExcitation> values = this.GetAllValuesExcitation ();
				var calc = Calculate.CalculateHelper.CalcKP (Calculate.CalcKnP.KPData.ConvertData (values), _calcOption);
				kneepoint = calc.MeasResAsExci;
				// The computed kneepoint is appended to this row.
				this.Add(kneepoint);
				}
			else {
				kneepoint = new MeasurementResultValuesAsExcitation(_resultvalue);
				}
				return kneepoint;
			}
		/// <summary>
		/// Uses a stored ResultTR value when present; otherwise picks the Turnsratio value with the
		/// smallest absolute turns ratio, stores it as ResultTR and returns it, so the next call
		/// finds the stored copy.
		/// </summary>
		public MeasurementResultValuesAsTurnsratio GetTurnsratioOptimal ()
		{
			// existing result value?
			MeasurementResultValues _resultvalue = this.GetValue (Peldetix.Library.CT1.MeasurementData.MeasurementState.ResultTR);
			if (_resultvalue == null) {
				// Calculate optimal
				MeasurementResultValuesRow _values = this.GetValuesAll (Peldetix.Library.CT1.MeasurementData.MeasurementState.Turnsratio);
				if (_values.Count == 0)
					return null;
				// The nominal ratio comes from the first value only, and falls back to 0 when that
				// value is not the turns-ratio subtype.
				var NominalTurnsRatio = _values [0] is MeasurementResultValuesAsTurnsratio ? ((MeasurementResultValuesAsTurnsratio)_values [0]).TRnom : 0;
				MeasurementResultValuesAsTurnsratio lowestTRerr = null;
				MeasurementResultValuesAsTurnsratio TRerr;
				foreach (var item in _values) {
					TRerr = new MeasurementResultValuesAsTurnsratio (item);
					// Strict less-than keeps the earliest of equal candidates; for ratios 0.3,
					// -0.1, 0.2 the value -0.1 wins because its absolute value 0.1 is the
					// smallest.
					if (lowestTRerr == null || System.Math.Abs(TRerr.Turnsratio) < System.Math.Abs(lowestTRerr.Turnsratio)) {
						lowestTRerr = TRerr;
					}
				}
				lowestTRerr.TRnom = NominalTurnsRatio;
				lowestTRerr.MeasurementResultMode = Peldetix.Library.CT1.MeasurementData.MeasurementState.ResultTR;
				this.Add (lowestTRerr);
				return lowestTRerr;
			}
			if (_resultvalue is MeasurementResultValuesAsTurnsratio)
				return _resultvalue as MeasurementResultValuesAsTurnsratio;
			return new MeasurementResultValuesAsTurnsratio (_resultvalue);
		}
		public bool TurnsratioIsValid {
			get {
				return true;			
			}
		}
		/// <summary>
		/// True when a value with the ACT result mode is stored in this row; GetKneepoint does not
		/// compute one.
		/// </summary>
		public bool ACTAvailable {
			get {
				return (GetValue (Peldetix.Library.CT1.MeasurementData.MeasurementState.ACT) != null);
			}
		}

		/// <summary>
		/// Produces the winding text followed by the value count, such as "(3 Values)".
		/// </summary>
		public string ToString()
		{
			return _Winding.ToString () + " (" + Count + " Values)";
		}
	}
}
