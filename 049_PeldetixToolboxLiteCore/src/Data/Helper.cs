/*
 * Builds file-system-safe folder names for exported measurements from the device name, the
 * measurement timestamp and an optional profile name.
 */
#region Usings

using System;
using System.IO;

#endregion

namespace Peldetix.Toolbox.Lite.Core.Data
{
	internal static class Helper
	{
		public static string FormatZipFileFolderName(string deviceName, DateTime measurementDate, string profileName)
		{
			var dateString = measurementDate.ToString("dd_MM_yyyy_HH_mm_ss");
			var folderName = deviceName + "_" + dateString;

			if (!string.IsNullOrWhiteSpace(profileName))
			{
				folderName += "_" + CleanFileName(profileName);
			}

			// The profile name has already had invalid file name characters replaced, and this
			// step also replaces dots, colons and spaces. For example, "TR 1.0" with profile "A/B"
			// gives "TR_1_0_<dd_MM_yyyy_HH_mm_ss>_A_B".
			folderName = folderName.Replace('.', '_').Replace(':', '_').Replace(' ', '_');

			return folderName;
		}

		public static string CleanFileName(string fileName)
		{
			foreach (var c in Path.GetInvalidFileNameChars())
			{
				fileName = fileName.Replace(c, '_');
			}

			return fileName;
		}
	}
}
