namespace Peldetix.Toolbox.Library.Common {
	/// <summary>
	/// Names of the Windows versions told apart by SystemInspector.
	/// </summary>
	public static class OSVersion {
		public const string WindowsXP = "Windows XP";
		public const string WindowsVista = "Windows Vista";
		public const string Windows_7 = "Windows 7";
	}
}
