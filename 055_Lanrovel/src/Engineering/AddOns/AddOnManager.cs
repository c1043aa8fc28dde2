namespace Lanrovel.Engineering.AddOns
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    using Microsoft.Win32;
    
    using Lanrovel.Engineering.OEMManagement;

    /// <summary>
    /// Provides properties and methods for getting information about installed EASY Engineering add-ons.
    /// </summary>
    public static class AddOnManager
    {
        /// <summary>
        /// Setting the dictionary of installed addons.
        /// </summary>
        private static readonly Dictionary<Guid, AddOn> InstalledAddOns = new Dictionary<Guid, AddOn>();

        /// <summary>
        /// Reads the installed add-ons from the registry.
        /// </summary>
        internal static void Initialize()
        {
            InstalledAddOns.Clear();

            // The key comes from the tool registration; when it is absent nothing is read and
            // every IsInstalled call returns false.
            var addOnsKey = OEMSettings.GetRegistryKeyFromToolRegistration("Customers");
            if (addOnsKey == null)
            {
                return;
            }

            foreach (var addOnName in addOnsKey.GetSubKeyNames())
            {
                Guid id;
                // Only subkeys whose names parse as a GUID count as add-ons; any other subkey is
                // skipped.
                if (!Guid.TryParse(addOnName, out id))
                {
                    continue;
                }

                // Key for installed add-on found in registry
                var addOnKey = addOnsKey.OpenSubKey(addOnName);
                if (addOnKey == null)
                {
                    continue;
                }
                
                // Version
                Version addOnVersion = null;
                // The registry value may be a string or another type, so it is converted with the
                // invariant culture before parsing.
                string addOnVersionString = Convert.ToString(addOnKey.GetValue("Version"), CultureInfo.InvariantCulture);
                if (!string.IsNullOrEmpty(addOnVersionString))
                {
                    // A version that is present but unparsable is treated the same as a missing
                    // one.
                    if (!Version.TryParse(addOnVersionString, out addOnVersion))
                    {
                        addOnVersion = null;
                    }
                }

                // Installation date 
                DateTime addOnInstallationDate = DateTime.MinValue;
                string addOnInstallationDateString = Convert.ToString(addOnKey.GetValue("InstallDate"), CultureInfo.InvariantCulture);
                if (!string.IsNullOrEmpty(addOnInstallationDateString))
                {
                    // The date is optional: when absent or unparsable it stays DateTime.MinValue
                    // and the add-on is still listed.
                    if (!DateTime.TryParse(addOnInstallationDateString, CultureInfo.InvariantCulture, DateTimeStyles.None, out addOnInstallationDate))
                    {
                        addOnInstallationDate = DateTime.MinValue;
                    }
                }

                // Add add-on info if version is valid
                if (addOnVersion != null)
                    {
                    // Only entries with a valid version are stored.
                    InstalledAddOns.Add(id, new AddOn(id, addOnVersion, addOnInstallationDate));
                }
            }
        }

        /// <summary>
        /// Check if an add-on is installed.
        /// </summary>
        /// <param name="id">GUID of add-on to check.</param>
        /// <returns><see langword="true"/> if the add-on is installed, <c>false</c> otherwise.</returns>
        public static bool IsInstalled(Guid id)
        {
            // Answers from what Initialize (run by OEMSettings.Initialize) stored.
            return InstalledAddOns.ContainsKey(id);
        }
    }
}
