using System;
using System.IO;
using System.Reflection;

namespace Peldetix.Library.CE.Resources
{
    /// <summary>
    /// Schreibt eingebettete Dateien (Treiber, Hintergrundbilder) auf das Dateisystem. Eine
    /// Ressource wird über das Ende ihres Namens gefunden (z. B. "usbprn.dll"), zuerst in der
    /// angegebenen Assembly, sonst in der Anwendung und in dieser Bibliothek.
    /// </summary>
    public static class ResourceManager
    {
        private static Stream Find(Assembly asm, string name)
        {
            if (asm == null)
                return null;
            foreach (string res in asm.GetManifestResourceNames())
            {
                if (res.Equals(name, StringComparison.OrdinalIgnoreCase) ||
                    res.EndsWith("." + name, StringComparison.OrdinalIgnoreCase))
                    return asm.GetManifestResourceStream(res);
            }
            return null;
        }

        private static Stream Find(string name)
        {
            return Find(Assembly.GetEntryAssembly(), name) ?? Find(typeof(ResourceManager).Assembly, name);
        }

        /// <summary>
        /// True, wenn die Ressource vorhanden ist.
        /// </summary>
        public static bool ResourceFileExists(string name)
        {
            using (Stream s = Find(name))
                return s != null;
        }

        public static bool SaveResourceAsFile(string name, string fileName)
        {
            return Save(Find(name), fileName);
        }

        public static bool SaveResourceAsFile(Assembly asm, string name, string fileName)
        {
            return Save(Find(asm, name) ?? Find(name), fileName);
        }

        private static bool Save(Stream s, string fileName)
        {
            if (s == null)
                return false;
            try
            {
                using (s)
                {
                    string dir = Path.GetDirectoryName(fileName);
                    if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                        Directory.CreateDirectory(dir);
                    using (FileStream f = File.Create(fileName))
                        s.CopyTo(f);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
