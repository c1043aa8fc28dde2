using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GarbeMex;

namespace EASY.UI.PreCompatibilityCheck.Licensing
{
    /// <summary>
    /// The licence files of a project folder and the one selected among them.
    /// </summary>
    public class LicenseManager
    {
        public LicenseManager(string licenseDirectory)
        {
            LicenseDirectory = licenseDirectory;
        }

        public string LicenseDirectory { get; set; }

        public List<LicenseInfo> AvailableLicenses { get; } = new List<LicenseInfo>();

        public LicenseInfo SelectedLicense { get; private set; }

        /// <summary>
        /// Reads every licence file of the folder (not its subfolders) and selects the first; false
        /// when the folder holds none that can be read.
        /// </summary>
        public bool LoadLicenses(string licensePath, string searchPattern = "*.lic")
        {
            AvailableLicenses.Clear();
            SelectedLicense = null;
            if (string.IsNullOrEmpty(licensePath) || !Directory.Exists(licensePath))
                return false;

            var parser = new LicenseParser(null);
            foreach (string file in Directory.GetFiles(licensePath, searchPattern).OrderBy(f => f, StringComparer.OrdinalIgnoreCase))
            {
                try
                {
                    AvailableLicenses.Add(new LicenseInfo
                    {
                        FileName = Path.GetFileName(file),
                        FilePath = file,
                        License = parser.ReadLicense(file)
                    });
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"License Error: {file} cannot be read: {ex.Message}");
                }
            }

            SelectedLicense = AvailableLicenses.FirstOrDefault();
            return SelectedLicense != null;
        }

        public bool SelectLicenseByIndex(int index)
        {
            if (index < 0 || index >= AvailableLicenses.Count)
                return false;
            SelectedLicense = AvailableLicenses[index];
            return true;
        }

        /// <summary>
        /// Takes a file name, a display name or a path ending in the file name.
        /// </summary>
        public bool SelectLicenseByFileName(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
                return false;
            string name = Path.GetFileName(fileName);
            LicenseInfo found = AvailableLicenses.FirstOrDefault(l =>
                string.Equals(l.FileName, name, StringComparison.OrdinalIgnoreCase) ||
                string.Equals(l.DisplayName, fileName, StringComparison.OrdinalIgnoreCase));
            if (found == null)
                return false;
            SelectedLicense = found;
            return true;
        }

        public bool SelectLicenseByFilePath(string filePath)
        {
            LicenseInfo found = AvailableLicenses.FirstOrDefault(l => string.Equals(l.FilePath, filePath, StringComparison.OrdinalIgnoreCase));
            if (found == null)
                return false;
            SelectedLicense = found;
            return true;
        }

        /// <summary>
        /// The loaded licences made for the project configuration's type of device.
        /// </summary>
        public List<LicenseInfo> GetLicensesForProjectConfiguration(string typeOfDevice)
        {
            return AvailableLicenses
                .Where(l => string.Equals(l.License?.Oem?.DeviceType, typeOfDevice, StringComparison.OrdinalIgnoreCase))
                .ToList();
        }
    }
}
