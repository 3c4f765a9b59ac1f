/*
 * Gathers basic machine facts: an Adobe registry check, a short text summary of OS, CPU count and
 * application version, a writer that saves that summary, and the domain's DataDirectory.
 */
namespace Peldetix.Toolbox.Library.Helpers
{
    using System;
    using System.IO;
    using System.Reflection;
    using Microsoft.Win32;
    using System.Text;
    using System.Management;

    public static class SystemInfo
    {
        public static bool CheckAcrobatReader()
        {
            // True whenever HKLM\Software\Adobe exists, whatever Adobe product created it.
            return Registry.LocalMachine.OpenSubKey("Software").OpenSubKey("Adobe") != null;
        }

        public static string SystemSummary
        {
            get
            {
                var sb = new StringBuilder();
                sb.AppendLine("System summary");
                sb.Append("OS: " + Environment.OSVersion);
                sb.Append(Environment.Is64BitOperatingSystem ? " x64; " : " x86; ");
                sb.AppendLine();
                sb.AppendLine("CPU count: " + Environment.ProcessorCount);
                // Tbase.exe is a relative path resolved from the current working directory; if the
                // file is absent there, GetAssemblyName throws FileNotFoundException.
                sb.AppendFormat("T-Base ver.: {0}", AssemblyName.GetAssemblyName("Tbase.exe").Version);
                return sb.ToString();
            }
        }

        public static FileInfo CreateSystemInfoTextFile()
        {
            return CreateSystemInfoTextFile(null);
        }

        public static FileInfo CreateSystemInfoTextFile(string path)
        {
            string filePath = path;

            if (string.IsNullOrEmpty(path))
            {
                // With no path the same temp file is reused, and File.CreateText overwrites any
                // earlier content.
                filePath = Path.Combine(Path.GetTempPath(), "sysinfo.txt");
            }

            using (StreamWriter writer = File.CreateText(filePath))
            {
                writer.Write(SystemSummary);
                writer.Flush();
            }

            return new FileInfo(filePath);
        }

        public static DirectoryInfo GetCurrentDataDirectory(this AppDomain domain)
        {
            // If DataDirectory was never set, GetData returns null and the DirectoryInfo
            // constructor throws ArgumentNullException.
            return new DirectoryInfo((string)domain.GetData("DataDirectory")); 
        }
    }
}
