/*
 * Firmware version details for a board, shown as the long version string.
 */
using System;

namespace Peldetix.Firmware.WR50.Commands {
	public struct VersionInfo {
		public Boolean Valid;
		public String Board;
		public String Version;
		public DateTime ReleaseDate;
		public String VersionLong;
		public Single fltVersion;
    /// <summary>
    /// Returns null for a default instance, since VersionLong is never set.
    /// </summary>
    public override string ToString() {
      return VersionLong;
    }
	} // VERSIONINFO
}
