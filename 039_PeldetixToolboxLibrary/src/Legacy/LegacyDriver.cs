using System;

using Peldetix.Toolbox.Library.Driver;

namespace Peldetix.Toolbox.Library.Legacy {
	/// <summary>
	/// Provides a base interface to the MIN4 drivers.
	/// </summary>
	public class LegacyDriver : DriverBase {
		/// <summary>
		/// Returns the internal <see cref="object"/> reference used by
		/// the <see cref="LegacyDriver"/> to access the instrument.
		/// </summary>
		public object ComObject {
			get {
				return this._AddInInterface.ComObject;
			}
		}

		#region Connect
		/// <summary>
		/// Connects the device and returns <c>true</c> on success.
		/// </summary>
		/// <returns></returns>
		public override bool Connect() {
			// Product language 1033 gets a communication window of 11000, every other language
			// 10000.
			Config cfg = Config.GetInstance();
			int ProductLanguage = cfg.GetValueAsInteger("Toolbox", "ProductLanguage");
			int CommWindow;
			switch (ProductLanguage) {
				case 1033:
					CommWindow = 11000;
					break;
				default:
					CommWindow = 10000;
					break;
			}
			string strErrorMessage;
			// Connection is delegated entirely to the COM add-in; the base serial/USB logic and
			// its IsConnected state are not used.
			if (!this._AddInInterface.LoadDriver(
				DriverClassName,		// _bstr_t bsDriver,
				this.Simulation,		// VARIANT_BOOL bSimulation,
				false,					// VARIANT_BOOL bIncludeWizardAPI,
				SerialPortNumber,		// LONG iComm,
				BaudRate,				// LONG iBaudRate,
				Parity,					// BYTE iParity,
				DataBits,				// BYTE iDataBits,
				StopBits,				// FLOAT fStopBits,
				Protocol,				// BYTE iProtocol,
				Termination,			// LONG iTermination,
				5000,					// LONG iWaitPortMilliSecondTimeout,
				CommWindow,				// LONG iCommWindow,
				out strErrorMessage		// BSTR* pbsErrorMessage
				)) {
				// Failure text comes back from the COM driver via the out parameter.
				this._lastException = new Exception(strErrorMessage);
				return false;
			}
			return true;
		}
		#endregion

		#region Disconnect
		/// <summary>
		/// Disconnects a connected device.
		/// </summary>
		public override void Disconnect() {
			// Runs unconditionally, even when LoadDriver was never called or failed.
			this._AddInInterface.UnloadDriver();
		}
		#endregion
		#region ConfigureSerialPort
		protected override void ConfigureSerialPort(Communication.Serial port) {
		}
		#endregion
		#region ConfigureUsbPort
		protected override void ConfigureUsbPort(out string firmwareAssembly, out int tcpPort, out int timeoutSecons) {
			firmwareAssembly = string.Empty;
			tcpPort = 0;
			timeoutSecons = 0;
		}
		#endregion
		#region Legacy driver settings
		/// <summary>
		/// Derived drivers override these to pass their device settings to LoadDriver; the defaults
		/// are all empty or zero.
		/// </summary>
		protected virtual string DriverClassName {
			get {
				return string.Empty;
			}
		}

		protected virtual int BaudRate {
			get {
				return 0;
			}
		}

		protected virtual byte Parity {
			get {
				return 0;
			}
		}

		protected virtual byte DataBits {
			get {
				return 0;
			}
		}

		protected virtual float StopBits {
			get {
				return 0;
			}
		}

		protected virtual byte Protocol {
			get {
				return 0;
			}
		}

		protected virtual int Termination {
			get {
				return 0;
			}
		}

		protected virtual int ReadTimeout {
			get {
				return 0;
			}
		}
		#endregion

		private ComAddInInterface _AddInInterface = new ComAddInInterface();

	}
}
