/*
 * Carries one measurement result to event handlers: phase letter, vector group, ratios, voltage,
 * test current, angle, components and flags for the measurement's place in a run.
 */
using System;


namespace Peldetix.Library.TR
{
	public class GotResultEventArgs : EventArgs
	{
		public char Phase;
		public DataAdapter.ProfilTypes.VectorGroups Kennzahl = DataAdapter.ProfilTypes.VectorGroups.Ukn;

		public float VoltRatio;
		public float TurnRatio;
		public float TurnRatioIm;
		public float Voltage;
		public float Itest;
		public float Angle;

		public float Ux_Re;
		public float Ux_Im;

		public float TRReso;

		public eGains GainX;

		public bool FirstMeasurement;
		public bool LastMeasurement;
		public bool ShowMeasurement;

		public GotResultEventArgs()
		{ }
		public GotResultEventArgs(char Phase, DataAdapter.ProfilTypes.VectorGroups Kennzahl, float VoltRatio, float TurnRatio, float Voltage, float Itest, float Angle,bool _lastMeas,bool _ShowMeasurement) 
		{
			this.Phase = Phase;
			this.Kennzahl = Kennzahl;
			this.VoltRatio = VoltRatio;
			this.TurnRatio = TurnRatio;
			this.Voltage = Voltage;
			this.Itest = Itest;
			this.Angle = Angle;
			this.LastMeasurement = _lastMeas;
			this.ShowMeasurement = _ShowMeasurement;
			this.Ux_Re = 0;
			this.Ux_Im = 0;
			// This constructor starts TurnRatioIm at 1E9 and leaves GainX and TRReso at their
			// defaults. The parameterless one leaves every field at its default except Kennzahl.
			this.TurnRatioIm = 1E9f;
			this.FirstMeasurement = false;
		}
	}
}
