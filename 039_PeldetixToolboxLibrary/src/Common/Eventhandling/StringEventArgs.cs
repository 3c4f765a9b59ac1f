/*
 * Event data that holds an optional string and an optional exception. Both are fixed by the chosen
 * constructor, exposed through read-only properties, and stay null when not passed.
 */
using System;

namespace  Peldetix.Toolbox.Library.Common.Eventhandling {
	public class StringEventArgs : System.EventArgs {
		#region Constructors
		public StringEventArgs() {
		}
		public StringEventArgs(string args) {
			this.args = args;
		}
		/// <summary>
		/// The exception is only stored, never thrown here; handlers read it through the Exception
		/// property.
		/// </summary>
		public StringEventArgs(string args, System.Exception innerException) {
			this.args = args;
			this.innerException = innerException;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gibt die in dem Event gespeicherte Zeichenkette zurück.
		/// </summary>
		public string Args {
			get { return this.args; }
		}
		public System.Exception Exception {
			get { return this.innerException; }
		}
		#endregion
		private string args = null;
		private System.Exception innerException = null;
	}
}
