/*
 * Stores licence data as values of one registry key under HKEY_CURRENT_USER whose path contains
 * the OEM company key name: the current licence, the encrypted test licence string and a
 * conversion flag. Legacy licences are sub keys of its Legacy key, and the same private
 * ReadLicense reads them and the current one. Reading members open the key read-only and treat a
 * missing key as empty; WriteLicense, WriteTestLicenseValue and SetConversionTag create the key
 * when it is absent.
 */
namespace Lanrovel.Implementations.Licenses
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using Lanrovel.Engineering.OEMManagement;
    using Lanrovel.Model.Licenses;
    using Lanrovel.Services.Licenses;
    using Microsoft.Win32;
    using Model;

    /// <summary>
    /// The default licence store: values under HKEY_CURRENT_USER\Software\&lt;company&gt;\EASY Starter\License.
    /// Licences of the older storage format are the sub keys of its "Legacy" key.
    /// </summary>
    internal class RegistryLicenseStore : ILicenseStore
    {
        private const string LicenseNumberValue = "LicenseNumber";
        private const string UserNameValue = "UserName";
        private const string CompanyNameValue = "CompanyName";
        private const string InstallationDateValue = "InstallationDate";
        private const string TestLicenseValue = "TestLicense";
        private const string ConvertedValue = "Converted";
        private const string LegacyKeyName = "Legacy";

        private static string KeyPath
        {
            // Rebuilt on each use, so it follows the current OEMSettings.CompanyNameKey.
            get { return string.Format(CultureInfo.InvariantCulture, @"Software\{0}\EASY Starter\License", OEMSettings.CompanyNameKey); }
        }

        public bool HasLicenseRegistration
        {
            // Rereads the registry each time; a missing key, a missing value or an empty number
            // all give false.
            get { return !string.IsNullOrEmpty(this.ReadLicense().LicenseNumber); }
        }

        public ILicense ReadLicense()
        {
            using (var key = Registry.CurrentUser.OpenSubKey(KeyPath))
            {
                return ReadLicense(key);
            }
        }

        public ILicense ReadLegacyLicense()
        {
            // Keeps the earliest InstallationDate, and the first one listed on a tie; no legacy
            // licences gives null. A sub key with an unreadable date has DateTime.MinValue and so
            // wins.
            ILicense oldest = null;
            foreach (var license in this.ReadLegacyLicenses())
            {
                if (oldest == null || license.InstallationDate < oldest.InstallationDate)
                {
                    oldest = license;
                }
            }

            return oldest;
        }

        public IEnumerable<ILicense> ReadLegacyLicenses()
        {
            var licenses = new List<ILicense>();
            using (var key = Registry.CurrentUser.OpenSubKey(KeyPath + "\\" + LegacyKeyName))
            {
                // A missing Legacy key gives an empty list, not null.
                if (key != null)
                {
                    foreach (var name in key.GetSubKeyNames())
                    {
                        using (var subKey = key.OpenSubKey(name))
                        {
                            licenses.Add(ReadLicense(subKey));
                        }
                    }
                }
            }

            return licenses;
        }

        public void WriteLicense(ILicense license)
        {
            using (var key = Registry.CurrentUser.CreateSubKey(KeyPath))
            {
                // Nulls are stored as empty strings; the date uses round-trip format "o", which
                // ReadLicense parses with RoundtripKind so its Kind survives.
                key.SetValue(LicenseNumberValue, license.LicenseNumber ?? string.Empty);
                key.SetValue(UserNameValue, license.UserName ?? string.Empty);
                key.SetValue(CompanyNameValue, license.CompanyName ?? string.Empty);
                key.SetValue(InstallationDateValue, license.InstallationDate.ToString("o", CultureInfo.InvariantCulture));
            }
        }

        public void RemoveLicense()
        {
            using (var key = Registry.CurrentUser.OpenSubKey(KeyPath, true))
            {
                if (key != null)
                {
                    // Removes only the LicenseNumber value, which turns HasLicenseRegistration
                    // false while user, company and date stay; the false argument means a missing
                    // value does not throw.
                    key.DeleteValue(LicenseNumberValue, false);
                }
            }
        }

        public string ReadTestLicenseValue()
        {
            using (var key = Registry.CurrentUser.OpenSubKey(KeyPath))
            {
                // Gives null when the key or value is missing, or when the value is not a string.
                return key == null ? null : key.GetValue(TestLicenseValue) as string;
            }
        }

        public void WriteTestLicenseValue(string value)
        {
            using (var key = Registry.CurrentUser.CreateSubKey(KeyPath))
            {
                key.SetValue(TestLicenseValue, value ?? string.Empty);
            }
        }

        public bool LicenseTaggedAsConverted
        {
            get
            {
                using (var key = Registry.CurrentUser.OpenSubKey(KeyPath))
                {
                    // A missing value defaults to 0; any non-zero number counts as converted.
                    return key != null && Convert.ToInt32(key.GetValue(ConvertedValue, 0), CultureInfo.InvariantCulture) != 0;
                }
            }
        }

        public void SetConversionTag(bool value)
        {
            using (var key = Registry.CurrentUser.CreateSubKey(KeyPath))
            {
                // Written as a DWORD 1 or 0 for LicenseTaggedAsConverted to read back.
                key.SetValue(ConvertedValue, value ? 1 : 0, RegistryValueKind.DWord);
            }
        }

        private static License ReadLicense(RegistryKey key)
        {
            var license = new License();
            // A null key, as from a missing license key or a vanished sub key, gives a License
            // with null strings.
            if (key != null)
            {
                license.LicenseNumber = key.GetValue(LicenseNumberValue) as string;
                license.UserName = key.GetValue(UserNameValue) as string;
                license.CompanyName = key.GetValue(CompanyNameValue) as string;
                DateTime installationDate;
                // An absent or unparsable date leaves InstallationDate at DateTime.MinValue
                // instead of throwing.
                if (DateTime.TryParse(key.GetValue(InstallationDateValue) as string, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out installationDate))
                {
                    license.InstallationDate = installationDate;
                }
            }

            return license;
        }
    }
}
