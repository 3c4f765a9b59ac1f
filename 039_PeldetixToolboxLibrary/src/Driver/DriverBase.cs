using System;
using System.Collections.Generic;
using System.Globalization;

using System.Windows.Forms;
using System.Text.RegularExpressions;

using Peldetix.Toolbox.Library.Driver;
using Peldetix.Toolbox.Library.Communication;
using Peldetix.Toolbox.Library.Driver.ExceptionHandling;

namespace Peldetix.Toolbox.Library.Driver
{
	/// <summary>
	/// Abstract base class for all drivers.
	/// </summary>
	public abstract class DriverBase : IDriver
	{
		#region The IDriver interface

		#region Simulation state
		public bool Simulation {
			get {
				return this._bSimulation;
			}
			set {
				this._bSimulation = value;
			}
		}
		#endregion

		#region Port property
		/// <summary>
		/// Gets or sets the port name
		/// </summary>
		/// <remarks>
		/// <para>
		/// For devices connected on the serial port you can use
		/// lower case names like <c>com1</c>.
		/// </para>
		/// <para>
		/// For devices connected by USB/TCPIP use the device
		/// name preceeded by <c>usb://</c>. E.g. <c>usb://ML4000{01}/</c>
		/// </para>
		/// </remarks>
		public string PortName {
			get {
				return this._strPortName;
			}
			set {
				// Lower-casing here lets Connect match the "com" and "usb" prefixes
				// case-insensitively; a null value throws NullReferenceException.
				this._strPortName = value.ToLower();
			}
		}
		/// <summary>
		/// When the <see cref="PortName"/> contains a <c>COM[x]</c> attribute,
		/// the number is returned.
		/// </summary>
		/// <remarks>
		/// Returns '0' if nothing was found.
		/// </remarks>
		/// <exception cref="InvalidCastException">
		/// Portname does not contain a number.
		/// </exception>
		public byte SerialPortNumber {
			get {
				// Strips "com" and converts the rest, so "COM3" gives 3; an empty remainder or a
				// value above 255 throws rather than returning 0.
				return Convert.ToByte(this._strPortName.ToLower().Replace("com", string.Empty));
			}
		}
		#endregion

		#region Last exception
		public Exception LastException {
			get {
				return this._lastException;
			}
		}
		#endregion


		#region Has errors
		public bool HasErrors {
			get {
				return this._lastException != null;
			}
		}
		#endregion

		#region Connect
		public virtual bool Connect() {
			_lastException = null;
			// If simulation is enabled, then we're connected
			if (this._bIsConnected || this.Simulation) {
				this.SimConnected = true;
				return true;
			};

			// Checked only after the simulation shortcut, so simulated drivers need no port name.
			if (string.IsNullOrEmpty(this.PortName))
				throw new ArgumentException(DriverBase_Resources.MissingPropertyPortName);

			string strModeAndIPAddress;
			int intTcpIp;
			int intTimeout;

			// check whether serial port
			if (this.PortName.StartsWith("com")) {
				this._comType = CommunicationTypes.Serial;
				try {
					// The port is configured by the derived class before Open, because settings
					// applied after opening may not take effect.
					this.SerialPort.PortName = this.PortName;
					this.ConfigureSerialPort(this.SerialPort);
					this.SerialPort.Open();
					if (this.CheckConnectivity()) {
						this._bIsConnected = true;
						return true;
					}
					// An open port that fails CheckConnectivity is closed again so a later Connect
					// can reopen it.
					this._lastException = new Exception(DriverBase_Resources.NoComDeviceCommunication);
					this.SerialPort.Close();

				} catch (Exception exc) {
					this._bIsConnected = false;
					this._lastException = exc;
				}

				// USB port
			} else if (this.PortName.StartsWith("usb")) {
				this._comType = CommunicationTypes.Usb;

				// The derived class supplies the address, TCP port and timeout; the USB path has
				// no try/catch, so exceptions from here propagate to the caller.
				this.ConfigureUsbPort(out strModeAndIPAddress, out intTcpIp, out intTimeout);

				UsbConnectStatus status = this.UsbPort.Connect(strModeAndIPAddress, intTcpIp, intTimeout);
				if (status == UsbConnectStatus.OK) {
					this._bIsConnected = true;
					return true;
				} else {
					this._bIsConnected = false;
					string errorMessage;
					switch (status) {
						case UsbConnectStatus.AlreadyConnected:
							errorMessage = DriverBase_Resources.DeviceAlreadyConnected;
							break;
						case UsbConnectStatus.ConnectFailed:
							errorMessage = DriverBase_Resources.ActiveSyncConnectionFailed;
							break;
						case UsbConnectStatus.DeviceNotPresent:
							errorMessage = DriverBase_Resources.CheckUSBConnection;
							break;
						case UsbConnectStatus.InternalError:
							errorMessage = DriverBase_Resources.InternalConnectionError;
							break;
						case UsbConnectStatus.NetworkError:
							errorMessage = DriverBase_Resources.TCPIPSocketFailed;
							break;
						default:
							errorMessage = DriverBase_Resources.UnknownError;
							break;
					}
					this._lastException = new Exception(errorMessage);
					return false;
				}
				// If it gets till here then we have no idea what to do
			}
			// Reached by a port name with neither prefix, or by a failed serial attempt;
			// LastException stays null in the first case.
			return false;
		}
		#endregion

		#region Disconnect
		public virtual void Disconnect() {
			// Calling this twice or before Connect does nothing.
			if (!this._bIsConnected) return;
			switch (this._comType) {
				case CommunicationTypes.Serial:
					this.SerialPort.Close();
					break;
				case CommunicationTypes.Usb:
					this.UsbPort.Disconnect();
					break;
			}
			this.SimConnected = false;
			this._bIsConnected = false;
		}
		#endregion

		#region Check connectivity
		/// <summary>
		/// Serial connections treat any opened port as reachable unless a derived driver overrides
		/// this with a real device query.
		/// </summary>
		public virtual bool CheckConnectivity() {
			return true;
		}
		#endregion

		#endregion
		/// <summary>
		/// Abstract mathod that configures the serial port instance
		/// before it is opened.
		/// </summary>
		/// <param name="port"></param>
		protected abstract void ConfigureSerialPort(Communication.Serial port);
		/// <summary>
		/// Abstract mathod that configures the USB Port instance
		/// before it is opened.
		/// </summary>
		/// <param name="firmwareAssembly"></param>
		/// <param name="tcpPort"></param>
		/// <param name="timeoutSecons"></param>
		protected abstract void ConfigureUsbPort(out string firmwareAssembly, out int tcpPort, out int timeoutSecons);
		/// <summary>
		/// Returns a reference to the <see cref="Serial"/> port instance
		/// used by this driver.
		/// </summary>
		protected Serial SerialPort {
			get {
				return this._serialPort;
			}
		}
		/// <summary>
		/// Returns a reference to the <see cref="Usb"/> port instance
		/// used by this driver.
		/// </summary>
		protected Usb UsbPort {
			get {
				return this._usbPort;
			}
		}

		/// <summary>
		/// Sends a commmand without reading a command back.
		/// </summary>
		/// <param name="command"></param>
		/// <exception cref="Exception">The communication type is not supported.</exception>
		protected void Send(string command) {
			ICommunication com;
			switch (this._comType) {
				case CommunicationTypes.Serial:
					com = this.SerialPort;
					break;
				case CommunicationTypes.Usb:
					com = this.UsbPort;
					break;
				default:
					throw new Exception(string.Format("Communication type '{0}' not supported.", this._comType.ToString()));
			}
			com.Send(command);
		}

		/// <summary>
		/// Reads a string right after sending a command.
		/// </summary>
		/// <returns></returns>
		/// <exception cref="Exception">The communication type is not supported.</exception>
		protected string Receive() {
			ICommunication com;
			switch (this._comType) {
				case CommunicationTypes.Serial:
					com = this.SerialPort;
					break;
				case CommunicationTypes.Usb:
					com = this.UsbPort;
					break;
				default:
					throw new Exception(string.Format("Communication type '{0}' not supported.", this._comType.ToString()));
			}
			return com.Receive();
		}

		/// <summary>
		/// Sends a command and return the parsed status code and signal code.
		/// </summary>
		/// <param name="command"></param>
		/// <param name="args"></param>
		/// <returns></returns>
		protected ExecutionData Execute(string command, params object[] args) {
			// The command is a composite format string, so literal braces in it must be doubled.
			return Execute(string.Format(command, args));
		}

		/// <summary>
		/// Sends a command and return the parsed status code and signal code.
		/// </summary>
		/// <param name="command"></param>
		/// <param name="args"></param>
		/// <returns></returns>
		protected ExecutionData Execute(string command) {
			return Execute(command, true);
		}

		/// <summary>
		/// Sends a command and return the parsed status code and signal code.
		/// </summary>
		/// <param name="command"></param>
		/// <param name="args"></param>
		/// <returns></returns>
		protected ExecutionData Execute(string command, bool suppressErrorDialog) {
			ICommunication com;
			// Loops only when the error dialog returns something other than Ignore or Cancel (for
			// example Retry), resending the same command.
			do {
				switch (this._comType) {
					case CommunicationTypes.Serial:
						com = this.SerialPort;
						break;
					case CommunicationTypes.Usb:
						com = this.UsbPort;
						break;
					default:
						throw new Exception(string.Format("Communication type '{0}' not supported.", this._comType.ToString()));
				}
				string returnValue = com.SendAndReceive(command);
				ExecutionData execData = ExecutionData.Empty;

				bool error = com.HasErrors;
				string errorMessage = string.Empty;

				if (com.HasErrors) {
					// _lastException from com
					this._lastException = com.LastException;
					errorMessage = this._lastException.Message;
				} else if (this.STATUS_RETVAL_CHECK.IsMatch(returnValue)) {
					int code = Convert.ToInt32(this.STATUS_RETVAL_CODE_EXTRACT.Matches(returnValue)[0].Value);
					string message = this.STATUS_RETVAL_MSG_EXTRACT.Matches(returnValue)[0].Value;
					execData = new ExecutionData(code, message, command);
					if (code != 1) {
						error = true;
						errorMessage = message;
						this._lastException = new Exception(message);
					}
				} else {
					// no error message found
					execData = new ExecutionData(1, command, returnValue);
				}
				if (error) {
					if (!suppressErrorDialog) {
						// We only want to do this, if the application is interactive
						CommunicationErrorDialog dlg = new CommunicationErrorDialog();
						DialogResult result = dlg.Show(command, returnValue, errorMessage);
						switch (result) {
							case DialogResult.Ignore:
								return execData;
							case DialogResult.Cancel:
								throw new CommunicationErrorAbortException(execData);
						}
					} else {
						// With the dialog suppressed, failures return Int32.MaxValue as the code
						// instead of throwing, and LastException keeps the cause.
						return new ExecutionData(Int32.MaxValue, command);
					}
				} else {
					// Success clears any error kept from an earlier command or retry.
					this._lastException = null;
					return execData;
				}
			} while (true);
		}
		/// <summary>
		/// Converts a comma or dot floating point in a string with trailing (locale dependent)
		/// unit, i.e. " mv". Only the first part is taken into account.
		/// </summary>
		/// <param name="text"></param>
		/// <returns></returns>
		protected float ToFloat(string text) {
			try {
				// use the . as float separator, always
				NumberFormatInfo numberFormatInfo = new NumberFormatInfo();
				numberFormatInfo.NumberDecimalSeparator = ".";

				// Only the text before the first space is parsed, so "1.25 mV" gives 1.25;
				// unparsable input returns 0, which cannot be told apart from a real zero.
				string[] items = text.Split(' ');
				string s = items.Length == 0 ? text : items[0];
				return Convert.ToSingle(s, numberFormatInfo);
			} catch {
				return 0f;
			}
		}

		#region Convert to splits
		/// <summary>
		/// Converts a comma separated list to it's splits.
		/// </summary>
		/// <param name="text"></param>
		/// <returns></returns>
		protected string[] ConvertToSplits(string text) {
			return this.ConvertToSplits(text, ',');
		}
		/// <summary>
		/// Converts a character separated list to it's splits.
		/// </summary>
		/// <param name="text"></param>
		/// <param name="separator"></param>
		/// <returns></returns>
		protected string[] ConvertToSplits(string text, char separator) {
			List<string> list = new List<string>();
			// Null or empty input gives an empty array; otherwise every field is trimmed, so "a,
			// b,,c" gives "a", "b", "", "c".
			if (!string.IsNullOrEmpty(text)) {
				string[] splits = text.Split(separator);
				if (splits != null && splits.Length > 0) {
					foreach (string split in splits) {
						list.Add(split.Trim());
					}
				}
			}
			return list.ToArray();
		}
		#endregion

		private string _strPortName = string.Empty;
		private Serial _serialPort = new Serial();
		private Usb _usbPort = new Usb();

		// used to detect if a command went bad. if any of these tokens are found the comm_error dialog is shown
		readonly Regex STATUS_RETVAL_CHECK = new Regex("^[*]\\d+ .*", RegexOptions.Compiled);
		readonly Regex STATUS_RETVAL_CODE_EXTRACT = new Regex("(?<=[*])\\d+", RegexOptions.Compiled);
		readonly Regex STATUS_RETVAL_MSG_EXTRACT = new Regex("(?<=[*]\\d+ ).+", RegexOptions.Compiled);

		/// <summary>
		/// The Last encountered exception
		/// </summary>
		protected Exception _lastException;
		private bool _bSimulation;
		private bool SimConnected;

		private CommunicationTypes _comType;
		private bool _bIsConnected;
		protected DriverBase() {
		}
	}
}
