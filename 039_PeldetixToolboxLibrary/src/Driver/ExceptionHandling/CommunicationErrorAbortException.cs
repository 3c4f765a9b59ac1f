using System;
using Peldetix.Toolbox.Library.Communication;

namespace Peldetix.Toolbox.Library.Driver.ExceptionHandling
{
	/// <summary>
	/// Thrown when the user cancels the communication error dialog; carries the answer of the
	/// failed command.
	/// </summary>
	[Serializable]
	public class CommunicationErrorAbortException : Exception
	{
		public CommunicationErrorAbortException(ExecutionData executionData)
			: base(executionData.StatusMessage)
		{
			this.ExecutionData = executionData;
		}

		public ExecutionData ExecutionData { get; }
	}
}
