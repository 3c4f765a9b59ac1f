/*
 * Event argument types that each carry one value that cannot change, an int or a bool, plus an
 * optional exception that only the two-argument constructor sets.
 */
using System;

namespace Peldetix.Toolbox.Library.Common.Eventhandling {
	/// <summary>
	/// Carries an integer value and an optional exception.
	/// </summary>
	public class IntEventArgs : EventArgs {
		/// <summary>
		/// Without an exception, Exception stays null, so handlers must check it before using it.
		/// </summary>
		public IntEventArgs(int args) {
			this.args = args;
		}
		public IntEventArgs(int args, Exception innerException) {
			this.args = args;
			this.innerException = innerException;
		}

		public int Args {
			get { return this.args; }
		}
		public Exception Exception {
			get { return this.innerException; }
		}

		private readonly int args;
		private readonly Exception innerException;
	}

	/// <summary>
	/// Carries a boolean value and an optional exception.
	/// </summary>
	public class BooleanEventArgs : EventArgs {
		/// <summary>
		/// As with IntEventArgs, this constructor leaves Exception null.
		/// </summary>
		public BooleanEventArgs(bool args) {
			this.args = args;
		}
		public BooleanEventArgs(bool args, Exception innerException) {
			this.args = args;
			this.innerException = innerException;
		}

		public bool Args {
			get { return this.args; }
		}
		public Exception Exception {
			get { return this.innerException; }
		}

		private readonly bool args;
		private readonly Exception innerException;
	}
}
