/*
 * Imitates handle-based registry calls on top of Microsoft.Win32. OpenKey and CreateKey store the
 * opened RegistryKey in a shared table under a fresh integer handle. The query, set and delete
 * methods look that handle up again, and CloseKey removes the key and closes it. Unknown or zero
 * handles make every accessor return its neutral result instead of throwing, and exceptions from
 * the framework are caught and turned into the same results. Callers should close each handle they
 * open, because the table holds the key object until then.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace Peldetix.Library.CE
{
    /// <summary>
    /// Registry-Zugriff mit Schlüssel-Handles (int) wie die CE-Registry-API: OpenKey liefert 0,
    /// wenn der Schlüssel fehlt; Abfragen auf 0 liefern null bzw. 0, Schreiben liefert false.
    /// Pfade dürfen mit "\" beginnen. Dahinter steht die Registry des Frameworks (Microsoft.Win32).
    /// </summary>
    public static class Registry
    {
        public enum RootKey
        {
            HKEY_CLASSES_ROOT = 0,
            HKEY_CURRENT_USER = 1,
            HKEY_LOCAL_MACHINE = 2,
            HKEY_USERS = 3,

            CLASSES_ROOT = HKEY_CLASSES_ROOT,
            CURRENT_USER = HKEY_CURRENT_USER,
            LOCAL_MACHINE = HKEY_LOCAL_MACHINE,
            USERS = HKEY_USERS,
            ClassesRoot = HKEY_CLASSES_ROOT,
            CurrentUser = HKEY_CURRENT_USER,
            LocalMachine = HKEY_LOCAL_MACHINE,
            Users = HKEY_USERS
        }

        public enum KeyDisposition
        {
            REG_CREATED_NEW_KEY = 1,
            REG_OPENED_EXISTING_KEY = 2
        }

        /// <summary>Wurzelschlüssel der Framework-Registry (für Microsoft.Win32-Zugriffe).</summary>
        public static RegistryKey LocalMachine { get { return Microsoft.Win32.Registry.LocalMachine; } }
        public static RegistryKey CurrentUser { get { return Microsoft.Win32.Registry.CurrentUser; } }
        public static RegistryKey ClassesRoot { get { return Microsoft.Win32.Registry.ClassesRoot; } }
        public static RegistryKey Users { get { return Microsoft.Win32.Registry.Users; } }

        /// <summary>
        /// Shared by all threads; every access to it goes through lock (_keys).
        /// </summary>
        private static readonly Dictionary<int, RegistryKey> _keys = new Dictionary<int, RegistryKey>();
        /// <summary>
        /// Starts at 1 so that 0 can signal failure; handles only count up and are not reused after
        /// CloseKey.
        /// </summary>
        private static int _nextHandle = 1;

        /// <summary>
        /// Any value other than classes root, current user or users maps to LOCAL_MACHINE,
        /// including casts of undefined numbers.
        /// </summary>
        private static RegistryKey Root(RootKey root)
        {
            switch (root)
            {
                case RootKey.HKEY_CLASSES_ROOT: return Microsoft.Win32.Registry.ClassesRoot;
                case RootKey.HKEY_CURRENT_USER: return Microsoft.Win32.Registry.CurrentUser;
                case RootKey.HKEY_USERS: return Microsoft.Win32.Registry.Users;
                default: return Microsoft.Win32.Registry.LocalMachine;
            }
        }

        private static string SubPath(string path)
        {
            // Leading and trailing backslashes are stripped, so "\Software\X\" and "Software\X"
            // open the same key; null becomes an empty path.
            return (path ?? string.Empty).Trim('\\');
        }

        private static int Add(RegistryKey key)
        {
            // A missing key from OpenSubKey arrives here as null and becomes handle 0 without
            // using a table slot.
            if (key == null)
                return 0;
            lock (_keys)
            {
                int h = _nextHandle++;
                _keys[h] = key;
                return h;
            }
        }

        private static RegistryKey Get(int hKey)
        {
            lock (_keys)
            {
                RegistryKey key;
                return _keys.TryGetValue(hKey, out key) ? key : null;
            }
        }

        /// <summary>
        /// Öffnet einen Schlüssel zum Lesen und Schreiben; 0, wenn er fehlt.
        /// </summary>
        public static int OpenKey(RootKey root, string path)
        {
            try
            {
                string sub = SubPath(path);
                // An empty path hands out the root key itself; otherwise the subkey is opened
                // writable.
                return Add(sub.Length == 0 ? Root(root) : Root(root).OpenSubKey(sub, true));
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Legt einen Schlüssel an oder öffnet ihn; Disposition sagt, was geschah.
        /// </summary>
        public static int CreateKey(RootKey root, string path, string keyClass, ref KeyDisposition Disposition)
        {
            try
            {
                string sub = SubPath(path);
                // Opening first decides between the two dispositions; the key is created only when
                // it is absent.
                RegistryKey existing = Root(root).OpenSubKey(sub, true);
                if (existing != null)
                {
                    Disposition = KeyDisposition.REG_OPENED_EXISTING_KEY;
                    return Add(existing);
                }
                Disposition = KeyDisposition.REG_CREATED_NEW_KEY;
                return Add(Root(root).CreateSubKey(sub));
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public static void CloseKey(ref int hKey)
        {
            RegistryKey key;
            lock (_keys)
            {
                if (_keys.TryGetValue(hKey, out key))
                    _keys.Remove(hKey);
            }
            // Closing happens outside the lock. A handle that is unknown or already closed is
            // skipped, and the caller's variable is reset to 0 either way.
            if (key != null)
            {
                try { key.Close(); }
                catch (Exception) { }
            }
            hKey = 0;
        }

        /// <summary>
        /// Der Wert als Text; null, wenn Schlüssel oder Wert fehlen.
        /// </summary>
        public static string QueryValueString(int hKey, string name)
        {
            RegistryKey key = Get(hKey);
            if (key == null)
                return null;
            try
            {
                object o = key.GetValue(name);
                return o == null ? null : o.ToString();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Der Wert als Zahl; 0, wenn Schlüssel oder Wert fehlen oder keine Zahl sind.
        /// </summary>
        public static int QueryValueInteger(int hKey, string name)
        {
            RegistryKey key = Get(hKey);
            if (key == null)
                return 0;
            try
            {
                object o = key.GetValue(name);
                if (o == null)
                    return 0;
                // Convert.ToInt32 accepts stored DWORDs and numeric strings such as "42"; other
                // text throws, which yields 0.
                return Convert.ToInt32(o);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public static bool SetValue(int hKey, string name, string value)
        {
            return Set(hKey, name, value, RegistryValueKind.String);
        }

        public static bool SetValue(int hKey, string name, int value)
        {
            return Set(hKey, name, value, RegistryValueKind.DWord);
        }

        private static bool Set(int hKey, string name, object value, RegistryValueKind kind)
        {
            RegistryKey key = Get(hKey);
            if (key == null)
                return false;
            try
            {
                // The explicit kind stores strings as REG_SZ and ints as REG_DWORD.
                key.SetValue(name, value, kind);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool DeleteValue(int hKey, string name)
        {
            RegistryKey key = Get(hKey);
            if (key == null)
                return false;
            try
            {
                // With throwOnMissingValue set to false, deleting a value that does not exist
                // still reports true.
                key.DeleteValue(name, false);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Schreibt die Änderungen eines Wurzelschlüssels dauerhaft.
        /// </summary>
        public static bool FlushKey(RootKey root)
        {
            try
            {
                // Flush writes the pending changes of the whole root key to storage.
                Root(root).Flush();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
