using System;

namespace Peldetix.Library.CE.ZipLib.Zip
{
	/// <summary>
	/// Represents exceptions specific to Zip handling code.
	/// </summary>
	
	public class ZipException : ZipBaseException {
		/// <summary>
		/// Uses the base exception's default message.
		/// </summary>
		public ZipException() : base() {}

		public ZipException(String msg) : base(msg) {}
	}
}
