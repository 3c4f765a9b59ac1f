/*
 * Wraps a raw registry key handle, held as a uint, and reads subkey names, value names and values
 * from it, and opens subkeys. Each private static Reg* wrapper checks Win32.Platform and forwards
 * to the coredll import on WinCE or to the advapi32 import otherwise, so the public methods run
 * unchanged on both platforms. A RegKey owns its handle: OpenSubKey returns a new RegKey for the
 * child handle, and Dispose closes the handle through RegCloseKey and sets it to 0. Both
 * enumeration methods walk indices upward from 0 with a fixed 256-character name buffer.
 */
using System;
using System.IO.Ports;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Linq;

namespace SerialNET
{
    class RegKey : IDisposable
    {
        // access rights used with RegOpenKeyEx
        const int KEY_ALL_ACCESS = 0xF003F;
        /// <summary>
        /// OpenSubKey passes this mask when ReadOnly is true and KEY_ALL_ACCESS otherwise.
        /// </summary>
        const int KEY_READ = 0x20019;
        /// <summary>
        /// GetValue treats only this code from the size query as failure. Enumeration stops on
        /// ERROR_NO_MORE_ITEMS or any other non-zero result.
        /// </summary>
        const int ERROR_INVALID_PARAMETER = 87;
        const int ERROR_NO_MORE_ITEMS = 259;
        /// <summary>
        /// Set by Dispose(bool). Once it is true, a later Dispose does not close the handle again.
        /// </summary>
        bool m_disposed;
        /// <summary>
        /// A value of 0 means no handle is held, and Dispose then skips RegCloseKey.
        /// </summary>
        uint m_hkey;
        /// <summary>
        /// The instance takes ownership of hkey, and Dispose closes it.
        /// </summary>
        internal RegKey(uint hkey)
        {
            m_hkey = hkey;
        }

        #region PInvoke declarations


        /// <summary>
        /// Each native function is imported twice under the same entry point, from coredll for
        /// Windows CE and from advapi32 for desktop Windows. P/Invoke binds a DLL on the first
        /// call, so only the import the wrapper actually picks has to exist on the running system.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("coredll", EntryPoint = "RegCloseKey", SetLastError = true)]
        private static extern int RegCloseKeyCE(uint hKey);

        [System.Runtime.InteropServices.DllImport("advapi32", EntryPoint = "RegCloseKey", SetLastError = true)]
        private static extern int RegCloseKeyXP(uint hKey);




        [System.Runtime.InteropServices.DllImport("coredll", EntryPoint = "RegCreateKeyEx", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private static extern int RegCreateKeyExCE(uint hKey, string lpSubKey, int lpReserved, string lpClass, int dwOptions, int samDesired, IntPtr lpSecurityAttributes, ref uint phkResult, ref uint lpdwDisposition);

        [System.Runtime.InteropServices.DllImport("advapi32", EntryPoint = "RegCreateKeyEx", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern int RegCreateKeyExXP(uint hKey, string lpSubKey, int lpReserved, string lpClass, int dwOptions, int samDesired, IntPtr lpSecurityAttributes, ref uint phkResult, ref uint lpdwDisposition);




        [System.Runtime.InteropServices.DllImport("coredll", EntryPoint = "RegDeleteKey", SetLastError = true)]
        private static extern int RegDeleteKeyCE(uint hKey, string keyName);

        [System.Runtime.InteropServices.DllImport("advapi32", EntryPoint = "RegDeleteKey", SetLastError = true)]
        private static extern int RegDeleteKeyXP(uint hKey, string keyName);



        [System.Runtime.InteropServices.DllImport("coredll", EntryPoint = "RegDeleteValue", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private static extern int RegDeleteValueCE(uint hKey, string valueName);

        [System.Runtime.InteropServices.DllImport("advapi32", EntryPoint = "RegDeleteValue", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern int RegDeleteValueXP(uint hKey, string valueName);




        /// <summary>
        /// The CE import fills a char[] in the device's Unicode form. The desktop import takes a
        /// byte[] with the default ANSI marshalling, so the name comes back as single bytes, and
        /// RegEnumKeyEx converts them.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("coredll", EntryPoint = "RegEnumKeyEx", SetLastError = true)]
        private static extern int RegEnumKeyExCE(uint hKey, int iIndex, char[] sKeyName, ref int iKeyNameLen, int iReservedZero, byte[] sClassName, int iClassNameLenZero, int iFiletimeZero);

        [System.Runtime.InteropServices.DllImport("advapi32", EntryPoint = "RegEnumKeyEx", SetLastError = true)]
        private static extern int RegEnumKeyExXP(uint hKey, int iIndex, byte[] sKeyName, ref int iKeyNameLen, int iReservedZero, byte[] sClassName, int iClassNameLenZero, int iFiletimeZero);




        [System.Runtime.InteropServices.DllImport("coredll", EntryPoint = "RegEnumValue", SetLastError = true)]
        private static extern int RegEnumValueCE(uint hKey, int iIndex, char[] sValueName, ref int iValueNameLen, int iReservedZero, int iTypeZero, byte[] byData, int iDataLenZero);

        [System.Runtime.InteropServices.DllImport("advapi32", EntryPoint = "RegEnumValue", SetLastError = true)]
        private static extern int RegEnumValueXP(uint hKey, int iIndex, byte[] sValueName, ref int iValueNameLen, int iReservedZero, int iTypeZero, byte[] byData, int iDataLenZero);




        [System.Runtime.InteropServices.DllImport("coredll", EntryPoint = "RegFlushKey", SetLastError = true)]
        private static extern int RegFlushKeyCE(uint hKey);

        [System.Runtime.InteropServices.DllImport("advapi32", EntryPoint = "RegFlushKey", SetLastError = true)]
        private static extern int RegFlushKeyXP(uint hKey);




        [System.Runtime.InteropServices.DllImport("coredll", EntryPoint = "RegOpenKeyEx", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private static extern int RegOpenKeyExCE(uint hKey, string lpSubKey, int ulOptions, int samDesired, ref uint phkResult);

        [System.Runtime.InteropServices.DllImport("advapi32", EntryPoint = "RegOpenKeyEx", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern int RegOpenKeyExXP(uint hKey, string lpSubKey, int ulOptions, int samDesired, ref uint phkResult);




        [System.Runtime.InteropServices.DllImport("coredll", EntryPoint = "RegQueryInfoKey", SetLastError = true)]
        private static extern int RegQueryInfoKeyCE(uint hKey, char[] lpClass, ref int lpcbClass, int reservedZero, out int cSubkey, out int iMaxSubkeyLen, out int lpcbMaxSubkeyClassLen, out int cValueNames, out int iMaxValueNameLen, out int iMaxValueLen, int securityDescriptorZero, int lastWriteTimeZero);

        [System.Runtime.InteropServices.DllImport("advapi32", EntryPoint = "RegQueryInfoKey", SetLastError = true)]
        private static extern int RegQueryInfoKeyXP(uint hKey, char[] lpClass, ref int lpcbClass, int reservedZero, out int cSubkey, out int iMaxSubkeyLen, out int lpcbMaxSubkeyClassLen, out int cValueNames, out int iMaxValueNameLen, out int iMaxValueLen, int securityDescriptorZero, int lastWriteTimeZero);




        /// <summary>
        /// lpType is passed by ref so the native call can write the registry type code into it.
        /// Passing null for lpData asks only for the type and the byte count.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("coredll", EntryPoint = "RegQueryValueEx", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private static extern int RegQueryValueExCE(uint hKey, string lpValueName, int lpReserved, ref KeyType lpType, byte[] lpData, ref int lpcbData);

        [System.Runtime.InteropServices.DllImport("advapi32", EntryPoint = "RegQueryValueEx", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern int RegQueryValueExXP(uint hKey, string lpValueName, int lpReserved, ref KeyType lpType, byte[] lpData, ref int lpcbData);




        [System.Runtime.InteropServices.DllImport("coredll", EntryPoint = "RegSetValueEx", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private static extern int RegSetValueExCE(uint hKey, string lpValueName, int lpReserved, KeyType lpType, byte[] lpData, int lpcbData);

        [System.Runtime.InteropServices.DllImport("advapi32", EntryPoint = "RegSetValueEx", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern int RegSetValueExXP(uint hKey, string lpValueName, int lpReserved, KeyType lpType, byte[] lpData, int lpcbData);

        #endregion






        /// <summary>
        /// Each wrapper returns the native status code unchanged, with 0 meaning success.
        /// </summary>
        static int RegCloseKey(uint hKey)
        {
            if (Win32.Platform == Platform.WinCE)
                return RegCloseKeyCE(hKey);
            else
                return RegCloseKeyXP(hKey);
        }






        static int RegCreateKeyEx(uint hKey, string lpSubKey, int lpReserved, string lpClass, int dwOptions, int samDesired, IntPtr lpSecurityAttributes, ref uint phkResult, ref uint lpdwDisposition)
        {
            if (Win32.Platform == Platform.WinCE)
                return RegCreateKeyExCE(hKey, lpSubKey, lpReserved, lpClass, dwOptions, samDesired, lpSecurityAttributes, ref phkResult, ref lpdwDisposition);
            else
                return RegCreateKeyExXP(hKey, lpSubKey, lpReserved, lpClass, dwOptions, samDesired, lpSecurityAttributes, ref phkResult, ref lpdwDisposition);
        }






        static int RegDeleteKey(uint hKey, string keyName)
        {
            if (Win32.Platform == Platform.WinCE)
                return RegDeleteKeyCE(hKey, keyName);
            else
                return RegDeleteKeyXP(hKey, keyName);
        }






        static int RegDeleteValue(uint hKey, string valueName)
        {
            if (Win32.Platform == Platform.WinCE)
                return RegDeleteValueCE(hKey, valueName);
            else
                return RegDeleteValueXP(hKey, valueName);
        }






        /// <summary>
        /// Gives both platforms the same char[] result. On desktop the ANSI import writes into a
        /// scratch byte buffer of the same length, and each returned byte is widened to a char, so
        /// a byte above 127 becomes the char with that same number instead of being decoded with
        /// the ANSI code page.
        /// </summary>
        static int RegEnumKeyEx(uint hKey, int iIndex, char[] sKeyName, ref int iKeyNameLen, int iReservedZero, byte[] sClassName, int iClassNameLenZero, int iFiletimeZero)
        {
            if (Win32.Platform == Platform.WinCE)
                return RegEnumKeyExCE(hKey, iIndex, sKeyName, ref iKeyNameLen, iReservedZero, sClassName, iClassNameLenZero, iFiletimeZero);
            else
            {
                int ret;
                byte[] b = new byte[sKeyName.Length];
                ret = RegEnumKeyExXP(hKey, iIndex, b, ref iKeyNameLen, iReservedZero, sClassName, iClassNameLenZero, iFiletimeZero);
                // iKeyNameLen now holds the count the call wrote back, without the terminator. For
                // example, "COM1" gives 4 and fills sKeyName[0..3].
                for (int i = 0; i < iKeyNameLen; i++)
                {
                    sKeyName[i] = (char)b[i];
                }
                return ret;
            }
        }






        /// <summary>
        /// Performs the same byte-to-char widening as RegEnumKeyEx, here for value names.
        /// </summary>
        static int RegEnumValue(uint hKey, int iIndex, char[] sValueName, ref int iValueNameLen, int iReservedZero, int iTypeZero, byte[] byData, int iDataLenZero)
        {
            if (Win32.Platform == Platform.WinCE)
                return RegEnumValueCE(hKey, iIndex, sValueName, ref iValueNameLen, iReservedZero, iTypeZero, byData, iDataLenZero);
            else
            {
                int ret;
                byte[] b = new byte[sValueName.Length];
                ret = RegEnumValueXP(hKey, iIndex, b, ref iValueNameLen, iReservedZero, iTypeZero, byData, iDataLenZero);
                for (int i = 0; i < iValueNameLen; i++)
                {
                    sValueName[i] = (char)b[i];
                }
                return ret;
            }
        }






        static int RegFlushKey(uint hKey)
        {
            if (Win32.Platform == Platform.WinCE)
                return RegFlushKeyCE(hKey);
            else
                return RegFlushKeyXP(hKey);
        }






        /// <summary>
        /// phkResult holds a usable handle only when the return value is 0. OpenSubKey checks for
        /// that before wrapping it.
        /// </summary>
        static int RegOpenKeyEx(uint hKey, string lpSubKey, int ulOptions, int samDesired, ref uint phkResult)
        {
            if (Win32.Platform == Platform.WinCE)
                return RegOpenKeyExCE(hKey, lpSubKey, ulOptions, samDesired, ref phkResult);
            else
                return RegOpenKeyExXP(hKey, lpSubKey, ulOptions, samDesired, ref phkResult);
        }






        static int RegQueryInfoKey(uint hKey, char[] lpClass, ref int lpcbClass, int reservedZero, out int cSubkey, out int iMaxSubkeyLen, out int lpcbMaxSubkeyClassLen, out int cValueNames, out int iMaxValueNameLen, out int iMaxValueLen, int securityDescriptorZero, int lastWriteTimeZero)
        {
            if (Win32.Platform == Platform.WinCE)
                return RegQueryInfoKeyCE(hKey, lpClass, ref lpcbClass, reservedZero, out cSubkey, out iMaxSubkeyLen, out lpcbMaxSubkeyClassLen, out cValueNames, out iMaxValueNameLen, out iMaxValueLen, securityDescriptorZero, lastWriteTimeZero);
            else
                return RegQueryInfoKeyXP(hKey, lpClass, ref lpcbClass, reservedZero, out cSubkey, out iMaxSubkeyLen, out lpcbMaxSubkeyClassLen, out cValueNames, out iMaxValueNameLen, out iMaxValueLen, securityDescriptorZero, lastWriteTimeZero);
        }






        static int RegQueryValueEx(uint hKey, string lpValueName, int lpReserved, ref KeyType lpType, byte[] lpData, ref int lpcbData)
        {
            if (Win32.Platform == Platform.WinCE)
                return RegQueryValueExCE(hKey, lpValueName, lpReserved, ref lpType, lpData, ref lpcbData);
            else
                return RegQueryValueExXP(hKey, lpValueName, lpReserved, ref lpType, lpData, ref lpcbData);
        }






        static int RegSetValueEx(uint hKey, string lpValueName, int lpReserved, KeyType lpType, byte[] lpData, int lpcbData)
        {
            if (Win32.Platform == Platform.WinCE)
                return RegSetValueExCE(hKey, lpValueName, lpReserved, lpType, lpData, lpcbData);
            else
                return RegSetValueExXP(hKey, lpValueName, lpReserved, lpType, lpData, lpcbData);
        }




        public void Dispose()
        {
            // Dispose of this object by calling our protected Dispose method
            Dispose(true);

            // Because we've fully disposed of this object, it no longer needs to
            // be finalized.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The handle is closed whether disposing is true or false. Zeroing it afterwards makes a
        /// repeated call skip the close.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Free the handle resource.
            if (!m_disposed && (m_hkey != 0))
            {
                RegKey.RegCloseKey(m_hkey);
                m_hkey = 0;
            }

            // Note that the object has been disposed
            m_disposed = true;
        }





        /// <summary>
        /// Enumerates by increasing index until the native call reports no more items or an error.
        /// Returns an empty array when the key has no subkeys.
        /// </summary>
        public string[] GetSubKeyNames()
        {
            int ret = 0;
            System.Collections.ArrayList arr = new System.Collections.ArrayList();
            int counter = 0;
            // nameSize goes into the native call as the buffer capacity and comes back as the
            // length of the name written.
            char[] name = new char[256];
            int nameSize = name.Length;
            // The null class buffer and the zero arguments ask only for the subkey name.
            ret = RegKey.RegEnumKeyEx(m_hkey, counter, name, ref nameSize, 0, null, 0, 0);
            while (ret == 0)
            {
                arr.Add(new string(name, 0, nameSize));
                counter++;
                // The reset is needed because the previous call overwrote nameSize with the last
                // name's length. For example, after "COM1" it is 4, and without the reset a longer
                // next name would not fit, the call would return non-zero and the loop would end
                // early.
                nameSize = name.Length;
                ret = RegKey.RegEnumKeyEx(m_hkey, counter, name, ref nameSize, 0, null, 0, 0);
            }

            // ToArray(typeof(string)) builds a real string[], so the cast holds.
            return (string[])arr.ToArray(typeof(string));
        }


        /// <summary>
        /// The values equal the native registry type codes, so the number RegQueryValueEx writes
        /// into lpType is read directly as a KeyType, even when it matches no member.
        /// </summary>
        enum KeyType
        {
            String = 1,             // REG_SZ
            ExpandString = 2,       // REG_EXPAND_SZ
            Binary = 3,             // REG_BINARY
            DWord = 4,              // REG_DWORD  REG_DWORD_LITTLE_ENDIAN
            MultiString = 7         // REG_MULTI_SZ            
        }


        /// <summary>
        /// Uses the two-call pattern: the first query gets the size, then a buffer of that size is
        /// filled. The result is a string for String and ExpandString, a byte[] for Binary, a boxed
        /// uint for DWord, and null for any other type code, MultiString included.
        /// </summary>
        internal object GetValue(string name)
        {
            KeyType type = 0;
            int dataLen = 0;
            // With lpData null, the native call reports the needed byte count in dataLen and the
            // type code in type.
            int ret = RegKey.RegQueryValueEx(m_hkey, name, 0, ref type, null, ref dataLen); //get dataLen
            if (ret != ERROR_INVALID_PARAMETER)
            {
                // The buffer is sized exactly to dataLen, so the second query can fill it in one
                // call.
                byte[] data = new byte[dataLen];
                ret = RegKey.RegQueryValueEx(m_hkey, name, 0, ref type, data, ref dataLen); //get data            
                switch (type)
                {
                    case KeyType.String:
                    case KeyType.ExpandString:
                        // Win32Windows is the Windows 9x family, where stored strings are decoded
                        // as ASCII; NT and CE strings are decoded as UTF-16. For example, "COM1"
                        // stored as 10 UTF-16 bytes with its terminator decodes to "COM1\0", and
                        // the trim leaves "COM1".
                        if (System.Environment.OSVersion.Platform == PlatformID.Win32Windows)
                            return System.Text.Encoding.ASCII.GetString(data, 0, dataLen).TrimEnd(new char[] { '\0' });
                        else
                            return System.Text.Encoding.Unicode.GetString(data, 0, dataLen).TrimEnd(new char[] { '\0' });
                    case KeyType.Binary:
                        return data;
                    case KeyType.DWord:
                        // Reads the first four bytes as a uint in machine byte order.
                        return BitConverter.ToUInt32(data, 0);
                }
            }
            return null;
        }



        /// <summary>
        /// Follows the same loop as GetSubKeyNames. The null data buffer and zero lengths make each
        /// call return only the value's name.
        /// </summary>
        internal string[] GetValueNames()
        {
            int ret = 0;
            System.Collections.ArrayList arr = new System.Collections.ArrayList();
            int counter = 0;
            char[] name = new char[256];
            int nameSize = name.Length;
            ret = RegKey.RegEnumValue(m_hkey, counter, name, ref nameSize, 0, 0, null, 0);
            while (ret == 0)
            {
                arr.Add(new string(name, 0, nameSize));
                counter++;
                // As in GetSubKeyNames, the capacity has to be restored because the previous call
                // shrank nameSize to the last name's length.
                nameSize = name.Length;
                ret = RegKey.RegEnumValue(m_hkey, counter, name, ref nameSize, 0, 0, null, 0);
            }

            return (string[])arr.ToArray(typeof(string));
        }


        /// <summary>
        /// Throws ObjectDisposedException once Dispose has run.
        /// </summary>
        private void m_check_disposed()
        {
            if (m_disposed)
                throw new System.ObjectDisposedException("RegKey");
        }

        /// <summary>
        /// Returns null when the open fails. On success the caller owns the returned RegKey and
        /// must Dispose it to close the child handle, and this key stays open.
        /// </summary>
        internal RegKey OpenSubKey(string Name, bool ReadOnly)
        {
            uint subKeyHandle = 0; int ret;
            ret = RegKey.RegOpenKeyEx(m_hkey, Name, 0, (ReadOnly ? KEY_READ : KEY_ALL_ACCESS), ref subKeyHandle);
            RegKey sub = null;
            if (ret == 0)
                sub = new RegKey(subKeyHandle);
            return sub;
        }
    }
}
