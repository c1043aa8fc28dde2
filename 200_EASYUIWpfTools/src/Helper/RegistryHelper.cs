using System;
using Microsoft.Win32;

namespace EASY.UI.WpfTools.Helper
{
    /// <summary>
    /// What the EASY UI Designer's setup writes to the registry: its version and UI language, and
    /// the install folder of the RaldeRen studio beside it. Missing values give null.
    /// </summary>
    public static class RegistryHelper
    {
        public const string EASYUIDesignerKey = @"SOFTWARE\Lanrovel\EASYUIDesigner";
        public const string TorrerelKey = @"SOFTWARE\TORREREL GmbH\RaldeRen 7";

        public static string CheckEASYUIDesignerVersion()
        {
            return ReadValue(EASYUIDesignerKey, "Version") as string;
        }

        public static int? GetEASYUIDesignerLcid()
        {
            object value = ReadValue(EASYUIDesignerKey, "LCID");
            if (value is int lcid)
                return lcid;
            return int.TryParse(value as string, out int parsed) ? parsed : (int?)null;
        }

        public static string GetTorrerelInstallationPath()
        {
            return ReadValue(TorrerelKey, "InstallationPath") as string;
        }

        private static object ReadValue(string keyName, string valueName)
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(keyName))
                {
                    return key?.GetValue(valueName);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
