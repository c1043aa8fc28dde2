using Microsoft.Win32;

namespace EASY.UI.Wizard.ProjectService.Helper
{
    /// <summary>
    /// Reads values of a key below HKEY_LOCAL_MACHINE. <see cref="SubKey"/> starts at "SOFTWARE";
    /// callers extend it to the key they read. A missing key or value gives null.
    /// </summary>
    public class RegistryHelper
    {
        public string SubKey { get; set; } = "SOFTWARE";

        public RegistryKey BaseRegistryKey { get; set; } = Registry.LocalMachine;

        public string Read(string keyName)
        {
            try
            {
                using (RegistryKey key = BaseRegistryKey.OpenSubKey(SubKey))
                {
                    return key?.GetValue(keyName)?.ToString();
                }
            }
            catch (System.Exception)
            {
                return null;
            }
        }
    }
}
