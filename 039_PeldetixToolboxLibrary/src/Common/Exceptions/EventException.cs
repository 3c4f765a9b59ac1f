using System;
using System.Runtime.Serialization;

namespace Peldetix.Toolbox.Library.Common.Exceptions {
	/// <summary>
	/// Raised by EventDispatcher when a subscriber throws; the subscriber's exception is the inner
	/// exception.
	/// </summary>
	[Serializable]
	public class EventException : Exception {
		public EventException(string message, Exception innerException)
			: base(message, innerException) {
		}

		protected EventException(SerializationInfo info, StreamingContext context)
			: base(info, context) {
		}
	}
}
