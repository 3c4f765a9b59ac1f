/*
 * Holds the display strings for one phase's result panel. Refresh copies them from
 * CalculatedResult, which must be assigned first. Reset puts "---" placeholders back. Every setter
 * raises a change notification, and TestPassed also derives PassValue.
 */
using System;
using GalaSoft.MvvmLight;
using Peldetix.Toolbox.Library.Data;

namespace Peldetix.Toolbox.Module.Profile.ViewModel
{
	public class TrResultPanelViewModel : ObservableObject
	{
		public TrResultPanelViewModel(string phase)
		{
			// Upper-cased with the invariant culture; a null phase throws NullReferenceException
			// here.
			PhaseLabel = phase.ToUpperInvariant();
			Reset();
		}

		private string angle;
		public string Angle
		{
			get
			{
				return angle;
			}
			set
			{
				angle = value;
				this.RaisePropertyChanged();
			}
		}

		public TrResultCalculated CalculatedResult { get; set; }

		private string deviationValue;
		public string DeviationValue
		{
			get
			{
				return deviationValue;
			}
			set
			{
				deviationValue = value;
				this.RaisePropertyChanged();
			}
		}

		private string iTestValue;

		public string ITestValue
		{
			get
			{
				return iTestValue;
			}
			set
			{
                iTestValue = value;
				this.RaisePropertyChanged();
			}
		}

		private string measurementValue;
		public string MeasurementValue
		{
			get
			{
				return measurementValue;
			}
			set
			{
				measurementValue = value;
				this.RaisePropertyChanged();
			}
		}

		private string passValue;
		public string PassValue

		{
			get
			{
				return passValue;
			}
			private set
			{
				passValue = value;
				RaisePropertyChanged();
			}
		}

		public string PhaseLabel { get; private set; }

		private bool testPassed;
		public bool TestPassed
		{
			get
			{
				return testPassed;
			}
			set
			{
				testPassed = value;
				this.RaisePropertyChanged();
				// PassValue is null when DeviationValue is null or empty, otherwise "OK" or
				// "FAIL". Because Reset leaves "---" in DeviationValue, setting TestPassed to
				// false afterwards yields "FAIL".
				PassValue = string.IsNullOrEmpty(DeviationValue) ? null : (testPassed ? "OK" : "FAIL");

			}
		}

		public void Refresh()
		{
			// Refresh reads every value from CalculatedResult, so it refuses to run without one.
			if(CalculatedResult == null) throw new ArgumentException("Calculated result is null");

			MeasurementValue = CalculatedResult.RatioActual.Trim();
			ITestValue = CalculatedResult.Itest;
			// DeviationValue is set before TestPassed so the PassValue derivation sees the new
			// deviation.
			DeviationValue = CalculatedResult.TurnRatioDeviation;
			Angle = CalculatedResult.Angle;
			TestPassed = CalculatedResult.Pass;
		}

		public void Reset()
		{
			MeasurementValue = "---";
			// Writes through the property, so a change notification is raised for ITestValue on
			// reset.
			ITestValue = "---";
			DeviationValue = "---";
			// PassValue is written directly; TestPassed keeps its last value.
			PassValue = "---";
			Angle = "---";
		}
	}
}
