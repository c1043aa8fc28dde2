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
            Registry.CurrentUser.DeleteSubKeyTree(LicenseStoreKey, false);
        }

        public void Dispose()
        {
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

            model.InitSystemManager(Path.GetDirectoryName(typeof(EASYUISplashWindowModel).Assembly.Location));
            model.CheckLicense(out bool hasLicense, new LanguageService());

            Assert.False(hasLicense);
            Assert.Equal("EASY Package Manager", model.CheckPackageManager());
            Assert.False(model.StartIDE(string.Empty));
        }
    }
}
