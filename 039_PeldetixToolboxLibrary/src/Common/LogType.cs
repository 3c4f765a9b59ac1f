namespace Peldetix.Toolbox.Library.Common {
	/// <summary>
	/// Kind of a message shown by InfoBox and written to the log.
	/// </summary>
	public enum LogType {
		Information,
		Warning,
		Error
	}
}
