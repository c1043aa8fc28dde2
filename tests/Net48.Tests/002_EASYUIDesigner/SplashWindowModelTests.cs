/*
 * Deletes the current user's licence registry subtree before each test. Then it runs the designer
 * splash model's start-up steps: clearing a temp folder, initialising the system manager from the
 * program's build folder, checking the licence and the package manager, and starting the IDE. The
 * shipped Settings.Default flags decide which steps run. Dispose removes the test folder if it was
 * created.
 */
namespace Net48.Tests.EASYUIDesigner
{
    using System;
    using System.IO;
    using Catel.Services;
    using EASY.UI.Designer.Models;
    using Microsoft.Win32;
    using Xunit;

    /// <summary>
    /// The designer's start-up work on the Lanrovel parts, with the user's licence store emptied.
    /// </summary>
    public class SplashWindowModelTests : IDisposable
    {
        private const string LicenseStoreKey = @"Software\Lanrovel\EASY Starter\License";

        private readonly DirectoryInfo folder = new DirectoryInfo(Path.Combine(Path.GetTempPath(), "EASYUIDesigner_" + Guid.NewGuid().ToString("N")));

        public SplashWindowModelTests()
        {
            // Passing false means no exception is thrown when the key does not exist.
            Registry.CurrentUser.DeleteSubKeyTree(LicenseStoreKey, false);
        }

        public void Dispose()
        {
            // The DirectoryInfo was built before the folder existed and caches its state. Refresh
            // makes Exists reflect the Temp subfolder created by the test.
            folder.Refresh();
            if (folder.Exists)
            {
                folder.Delete(true);
            }
        }

        [Fact]
        public void StartUpRemovesTheTempFolderRefusesTheMissingLicenceAndFindsThePackageManager()
        {
            var temp = folder.CreateSubdirectory("Temp");
            File.WriteAllText(Path.Combine(temp.FullName, "left.tmp"), "left over");
            var model = new EASYUISplashWindowModel { ProgramDataTempFolder = temp };

            Assert.True(model.DeleteProgramDataTempFolder());
            Assert.False(Directory.Exists(temp.FullName));

            var root = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // Climbs from the test output folder to the folder holding Embedded.sln to locate the
            // designer's build output.
            while (!File.Exists(Path.Combine(root.FullName, "Embedded.sln")))
                root = root.Parent;
            // The splash window's steps as the settings the program ships switch them on.
            var settings = EASY.UI.Designer.Properties.Settings.Default;
            if (settings.InitSystemManager)
                model.InitSystemManager(Path.Combine(root.FullName, "002_EASYUIDesigner", "bin", "Debug", "net48"));   // the program's own folder
            // Starts true, so the assertion below holds only if CheckLicense ran and reported no
            // licence.
            bool hasLicense = true;
            if (settings.CheckLicense)
                model.CheckLicense(out hasLicense, new LanguageService());

            Assert.False(hasLicense);
            // The expected name is produced only when both UsePackageManager and InitSystemManager
            // are set. Otherwise the value compared is null.
            Assert.Equal("EASY Package Manager", settings.UsePackageManager && settings.InitSystemManager ? model.CheckPackageManager() : null);
            // Asked to start with an empty path, StartIDE returns false.
            Assert.False(model.StartIDE(string.Empty));
        }
    }
}
