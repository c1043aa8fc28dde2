namespace EASY.UI.Designer.Models
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using Catel.Services;
    using EASY.UI.Designer.Interfaces;
    using Lanrovel.Engineering;
    using Lanrovel.Engineering.OEMManagement;
    using Lanrovel.Model.Licenses;
    using Lanrovel.Services.Licenses;
    using Lanrovel.Services.Packages;
    using Microsoft.Win32;

    /// <summary>
    /// The start-up work behind the splash window, on the Lanrovel system manager, licence manager
    /// and package manager.
    /// </summary>
    public class EASYUISplashWindowModel : IEASYUISplashWindowModel
    {
        private const string StudioRegistryKey = @"SOFTWARE\Lanrovel\EASYUIDesigner\1.2";
        private const string StudioProgram = @"Development\bin\SybeRen.exe";

        /// <summary>
        /// Gets or sets the designer's temp folder (by default ProgramData\Lanrovel\EASYUIDesigner\Temp).
        /// </summary>
        public DirectoryInfo ProgramDataTempFolder { get; set; } = new DirectoryInfo(Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Lanrovel", "EASYUIDesigner", "Temp"));

        public bool DeleteProgramDataTempFolder()
        {
            ProgramDataTempFolder.Refresh();
            if (ProgramDataTempFolder.Exists)
            {
                ProgramDataTempFolder.Delete(true);
                ProgramDataTempFolder.Refresh();
            }

            return !ProgramDataTempFolder.Exists;
        }

        /// <summary>
        /// Reads the brand settings and registers the components of the Lanrovel assemblies in the
        /// directory.
        /// </summary>
        public void InitSystemManager(string directory)
        {
            OEMSettings.Initialize();
            SystemManager.Initialize(Directory.GetFiles(directory, "Lanrovel.*.dll").Select(Assembly.LoadFrom).ToArray());
        }

        public string CheckPackageManager()
        {
            return SystemManager.GetService<IPackageManager>() == null ? null : OEMSettings.PackageManagerSettings.Title;
        }

        public string CheckLicense(out bool hasLicense, ILanguageService languageService)
        {
            var licenseManager = SystemManager.GetService<ILicenseManager>();
            hasLicense = licenseManager.HasLicense(LicenseLevel.Easy);
            return licenseManager.GetLicenseDescription(ProductState.Product);
        }

        /// <summary>
        /// Starts the studio's program from its installation folder with the project; false when the
        /// studio is not installed.
        /// </summary>
        public bool StartIDE(string projectFile = null)
        {
            string installationFolder;
            using (var key = Registry.LocalMachine.OpenSubKey(StudioRegistryKey))
            {
                installationFolder = key?.GetValue("Path") as string;
            }

            if (string.IsNullOrEmpty(installationFolder) || !File.Exists(Path.Combine(installationFolder, StudioProgram)))
            {
                return false;
            }

            Process.Start(Path.Combine(installationFolder, StudioProgram), string.IsNullOrEmpty(projectFile) ? string.Empty : "\"" + projectFile + "\"");
            return true;
        }
    }
}
