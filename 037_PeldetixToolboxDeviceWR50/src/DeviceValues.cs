/*
 * Holds an immutable snapshot of a device status, one current, three resistances and three
 * temperatures, all set through the constructor. ToString renders them as one line of text.
 */
using Peldetix.Toolbox.Library;

namespace Peldetix.Toolbox.Device.WR50 {
	public struct DeviceValues {
		private DeviceStatus _deviceStatus;
		private float _fCurrent;
		private float _fR1;
		private float _fR2;
		private float _fR3;
		private float _fTemp1;
		private float _fTemp2;
		private float _fTemp3;

		public DeviceValues(DeviceStatus status, float current, float r1, float r2, float r3, float temp1, float temp2, float temp3) {
			_deviceStatus = status;
			_fCurrent = current;
			_fR1 = r1;
			_fR2 = r2;
			_fR3 = r3;
			_fTemp1 = temp1;
			_fTemp2 = temp2;
			_fTemp3 = temp3;
		}

		public DeviceStatus Status {
			get { return _deviceStatus; }
		}

		public float Current {
			get { return _fCurrent; }
		}
		public float R1 {
			get { return _fR1; }
		}
		public float R2 {
			get { return _fR2; }
		}

		public float R3 {
			get { return _fR3; }
		}

		public float Temp1 {
			get { return _fTemp1; }
		}
		public float Temp2 {
			get { return _fTemp2; }
		}
		public float Temp3 {
			get { return _fTemp3; }
		}
	
		/// <summary>
		/// An Unknown status yields only "Status: unknown". Otherwise a resistance of exactly 0 is
		/// left out, and a temperature of exactly -100 prints as n/c. For example, R2 = 0 and Temp3
		/// = -100 give no R2 entry and "T3: n/c".
		/// </summary>
		public override string ToString() {
			if (Status != DeviceStatus.Unknown) {
				string result = string.Format("Status: {0}, Current: {1:f7} A, ", Status, Current);
				result += (R1 != 0f) ? string.Format("R1: {0:f7} Ohm, ", R1) : string.Empty;
				result += (R2 != 0f) ? string.Format("R2: {0:f7} Ohm, ", R2) : string.Empty;
				result += (R3 != 0f) ? string.Format("R3: {0:f7} Ohm, ", R3) : string.Empty;
				result += (Temp1 != -100) ? string.Format("T1: {0:0.00} °C, ", Temp1) : "T1: n/c, ";
				result += (Temp2 != -100) ? string.Format("T2: {0:0.00} °C, ", Temp2) : "T2: n/c, ";
				result += (Temp3 != -100) ? string.Format("T3: {0:0.00} °C", Temp3) : "T3: n/c";
				return result;
			}
			else {
				return "Status: unknown";
			}
		}
	}
}
