using Lanrovel;
using Microsoft.Win32;

namespace Lanrovel.Engineering
{
    /// <summary>
    /// Every lookup tries the 32-bit registry view first and the 64-bit view only when the key is
    /// missing there. Failures are traced and turned into null, so null means either "not found" or
    /// "could not read".
    /// </summary>
    public static class RegistryReader
    {
        /// <summary>
        /// Returns the value of a classes root key.
        /// </summary>
        /// <param name="keyPath">The key path.</param>
        public static RegistryKey GetKeyFromClassesRoot(string keyPath)
        {
            return ReadRegistryKeyfor32And64(keyPath, RegistryHive.ClassesRoot);
        }

        /// <summary>
        /// Gets the value from classes root.
        /// </summary>
        /// <param name="keyPath">The key path.</param>
        /// <param name="item">The item.</param>
        public static object GetValueFromClassesRoot(string keyPath, string item)
        {
            try
            {
                var key = GetKeyFromClassesRoot(keyPath);
                // A missing key and a missing value both give null.
                return (key != null) ? key.GetValue(item) : null;
            }
            catch (System.Exception e)
            {
                SystemManager.GetTracing(typeof (RegistryReader)).Exception("RegistryReader: " + e.Message, e);
                return null;
            }
        }

        /// <summary>
        /// Gets the key from current user.
        /// </summary>
        /// <param name="keyPath">The key path.</param>
        public static RegistryKey GetKeyFromCurrentUser(string keyPath)
        {
            return ReadRegistryKeyfor32And64(keyPath, RegistryHive.CurrentUser);
        }

         /// <summary>
        /// Gets the key from current user.
        /// </summary>
        /// <param name="keyPath">The key path.</param>
        public static RegistryKey GetKeyFromCurrentUser(string keyPath, bool writable)
        {
            // Both overloads go through the same 32-then-64-bit lookup; only the access mode
            // differs.
            return writable ? ReadRegistryKeyfor32And64(keyPath, RegistryHive.CurrentUser, true) : ReadRegistryKeyfor32And64(keyPath, RegistryHive.CurrentUser);
        }

        /// <summary>
        /// Gets the value from current user.
        /// </summary>
        /// <param name="keyPath">The key path.</param>
        /// <param name="item">The item.</param>
        public static object GetValueFromCurrentUser(string keyPath, string item)
        {
            try
            {
                var key = GetKeyFromCurrentUser(keyPath);
                return (key != null) ? key.GetValue(item) : null;
            }
            catch (System.Exception e)
            {
                SystemManager.GetTracing(typeof (RegistryReader)).Exception("RegistryReader: " + e.Message, e);
                return null;
            }
        }

        /// <summary>
        /// Gets the key from local machine.
        /// </summary>
        /// <param name="keyPath">The key path.</param>
        public static RegistryKey GetKeyFromLocalMachine(string keyPath)
        {
            return GetKeyFromLocalMachine(keyPath, false);
        }

        /// <summary>
        /// Gets the key from local machine.
        /// </summary>
        /// <param name="keyPath">The key path.</param>
        /// <param name="writable">true to writable</param>
        public static RegistryKey GetKeyFromLocalMachine(string keyPath, bool writable)
        {
            // Normalised first so that the "CLASSES" test below also sees paths like "/Classes/X".
            keyPath = PrepareKeyString(keyPath);

            // HKLM has no top-level Classes key, so "Classes\X" is read as "Software\Classes\X".
            if (keyPath.StartsWith("CLASSES", System.StringComparison.OrdinalIgnoreCase))
                keyPath = @"Software\" + keyPath;

            return ReadRegistryKeyfor32And64(keyPath, RegistryHive.LocalMachine, writable);
        }

        /// <summary>
        /// Gets the value from local machine.
        /// </summary>
        /// <param name="keyPath">The key path.</param>
        /// <param name="item">The item.</param>
        public static object GetValueFromLocalMachine(string keyPath, string item)
        {
            try
            {
                var key = GetKeyFromLocalMachine(keyPath);
                return (key != null) ? key.GetValue(item) : null;
            }
            catch (System.Exception e)
            {
                SystemManager.GetTracing(typeof (RegistryReader)).Exception("RegistryReader: " + e.Message, e);
                return null;
            }
        }

        /// <summary>
        /// Prepares a string in way to read it from the windows registry.
        /// </summary>
        /// <param name="keyPath">The key path.</param>
        /// <returns>String to read</returns>
        private static string PrepareKeyString(string keyPath)
        {
            try
            {
                // Null or empty paths give an empty string, which the callers treat as "no key"
                // and answer with null.
                if (string.IsNullOrEmpty(keyPath))
                    return string.Empty;

                // Replace all slashes with backslashes
                var str = keyPath.Replace("/", @"\");

                // Remove leading backslashes
                while (str.StartsWith(@"\", System.StringComparison.OrdinalIgnoreCase) ||
                       str.StartsWith("/", System.StringComparison.OrdinalIgnoreCase))
                {
                    // Example: "//Software/Vendor" becomes "Software\Vendor".
                    str = str.Substring(1, str.Length - 1);
                }

                return str;
            }
            catch (System.Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Reads a registry key for 32bit and 64bit
        /// </summary>
        /// <param name="keyPath">The key path.</param>
        /// <param name="registryHive">The registry hive.</param>
        private static RegistryKey ReadRegistryKeyfor32And64(string keyPath, RegistryHive registryHive)
        {
            if (string.IsNullOrEmpty(keyPath))
                return null;

            try
            {
                keyPath = PrepareKeyString(keyPath);

                // Only the base hive handles are disposed here; the returned subkey is a separate
                // handle that the caller owns and must close.
                using (var hive32 = RegistryKey.OpenBaseKey(registryHive, RegistryView.Registry32))
                {
                    var ret = hive32.OpenSubKey(keyPath);
                    if (ret == null)
                    {
                        using (var hive64 = RegistryKey.OpenBaseKey(registryHive, RegistryView.Registry64))
                        {
                            ret = hive64.OpenSubKey(keyPath);
                        }
                    }

                    return ret;
                }
            }
            catch (System.Exception e)
            {
                SystemManager.GetTracing(typeof (RegistryReader)).Exception("RegistryReader: " + e.Message, e);
                return null;
            }
        }

        /// <summary>
        /// Same lookup as the overload above, but opens the subkey writable when asked, which needs
        /// write access in the view where the key is found.
        /// </summary>
        private static RegistryKey ReadRegistryKeyfor32And64(string keyPath, RegistryHive registryHive, bool writable)
        {
            if (string.IsNullOrEmpty(keyPath))
                return null;

            try
            {
                keyPath = PrepareKeyString(keyPath);

                using (var hive32 = RegistryKey.OpenBaseKey(registryHive, RegistryView.Registry32))
                {
                    var ret = hive32.OpenSubKey(keyPath, writable);
                    if (ret == null)
                    {
                        using (var hive64 = RegistryKey.OpenBaseKey(registryHive, RegistryView.Registry64))
                        {
                            ret = hive64.OpenSubKey(keyPath, writable);
                        }
                    }

                    return ret;
                }
            }
            catch (System.Exception e)
            {
                SystemManager.GetTracing(typeof(RegistryReader)).Exception("RegistryReader: " + e.Message, e);
                return null;
            }
        }
    }
}
