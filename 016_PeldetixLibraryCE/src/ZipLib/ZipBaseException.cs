#region Using directives

using System;

#endregion

namespace Peldetix.Library.CE.ZipLib
{
	/// <summary>
	/// Base exception type 
	/// </summary>
	public class ZipBaseException : ApplicationException
	{
		/// <summary>
		/// Initialise a new instance of <see cref="ZipBaseException"></see>
		/// </summary>
		public ZipBaseException()
		{
		}
		
		/// <summary>
		/// Initialise a new instance of <see cref="ZipBaseException"></see>
		/// </summary>
        public ZipBaseException(string msg) : base(msg)
        {
        }

		/// <summary>
		/// Initialise a new instance of <see cref="ZipBaseException"></see>
		/// </summary>
        public ZipBaseException(string message, Exception innerException) : base(message, innerException)
        {
        }
	}
}
