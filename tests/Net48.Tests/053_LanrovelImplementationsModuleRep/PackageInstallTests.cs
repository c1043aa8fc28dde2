/*
 * Builds package files with the package manager and checks how the private module repository and
 * the install strategies lay them out on disk. The constructor gives each test instance a unique
 * temporary folder and points SystemManager's temporary directory into it. It then initializes
 * SystemManager with the package and repository assemblies and resolves the services from it;
 * because SystemManager is static, this is redone for every test. MakePackage wraps one module
 * file in a saved .lpk. The tests open or add that file, install into a Repository subfolder and
 * assert paths and removals, and Dispose deletes the whole folder.
 */
namespace Net48.Tests.LanrovelPackages
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Xml;
    using Lanrovel.Engineering;
    using Lanrovel.Implementations.ModuleRepository;
    using Lanrovel.Implementations.Packages;
    using Lanrovel.Model.Packages;
    using Lanrovel.PackageStrategy.StrategyLibrary;
    using Lanrovel.Services.Packages;
    using Xunit;

    /// <summary>
    /// Packages made by the package manager, taken into the private module repository and installed
    /// by the strategies, each in a folder of its own under the temporary folder.
    /// </summary>
    public class PackageInstallTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own folder with a GUID
        /// in its name.
        /// </summary>
        private readonly DirectoryInfo folder = new DirectoryInfo(Path.Combine(Path.GetTempPath(), "LanrovelPackages_" + Guid.NewGuid().ToString("N")));
        private readonly IPackageManager packageManager;

        public PackageInstallTests()
        {
            folder.Create();
            // The temporary directory sits under the test folder, so anything placed there is
            // removed with it by Dispose.
            SystemManager.TemporaryDirectory = folder.CreateSubdirectory("Temp");
            SystemManager.Initialize(typeof(PackageManager).Assembly, typeof(PrivateModuleRepository).Assembly);
            packageManager = SystemManager.GetService<IPackageManager>();
        }

        public void Dispose()
        {
            // The recursive delete removes the package files, the module folders and every
            // Repository subfolder the tests made.
            folder.Delete(true);
        }

        [Fact]
        public void PrivateRepositoryExtractsTheModulesOfAPackageFile()
        {
            FileInfo packageFile = MakePackage("Drive firmware", "Firmware", "FirmwareStrategy", "drive.bin", "firmware image");
            var repository = SystemManager.GetService<IPrivateModuleRepository>();

            IPackageManifest manifest = repository.AddPackage(packageFile);
            // Single asserts that the package yields exactly one module file, the one MakePackage
            // added.
            FileInfo moduleFile = repository.GetPackageModuleFiles(manifest).Single();

            Assert.True(manifest.IsPrivate);
            Assert.Equal("drive.bin", moduleFile.Name);
            Assert.Equal("firmware image", File.ReadAllText(moduleFile.FullName));

            // Removing the package is expected to delete its extracted module file and drop the
            // manifest from the repository.
            repository.RemovePackage(manifest);
            Assert.False(moduleFile.Exists);
            Assert.False(repository.Contains(manifest));
        }

        [Fact]
        public void StandardAndFirmwareStrategiesInstallIntoTheRepositoryFolder()
        {
            var root = folder.CreateSubdirectory("Repository");
            // The name "Drive firmware 1/2" is expected back as the folder Drive_firmware_1_2,
            // with the space and the slash each turned into an underscore.
            IPackage firmware = packageManager.OpenPackage(MakePackage("Drive firmware 1/2", "Firmware", "FirmwareStrategy", "drive.bin", "image"));
            IPackage library = packageManager.OpenPackage(MakePackage("Function blocks", "Libraries", "StandardStrategy", "blocks.lib", "blocks"));
            var firmwareStrategy = new FirmwareInstallStrategy();
            var standardStrategy = new StandardInstallStrategy();

            FileInfo firmwareFile = firmwareStrategy.InstallModule(firmware, firmware.Modules[0], root);
            FileInfo libraryFile = standardStrategy.InstallModule(library, library.Modules[0], root);

            // Firmware goes under FirmwareLoader in a folder named after the package, while the
            // standard strategy uses the Content value, here Libraries, as the subfolder.
            Assert.Equal(Path.Combine(root.FullName, "FirmwareLoader", "Drive_firmware_1_2", "drive.bin"), firmwareFile.FullName);
            Assert.Equal(Path.Combine(root.FullName, "Libraries", "blocks.lib"), libraryFile.FullName);
            Assert.Equal("blocks", File.ReadAllText(standardStrategy.GetModuleFile(library.Manifest, library.Modules[0], root).FullName));
            // The module file exists on disk, yet the package is expected to report not installed.
            Assert.False(standardStrategy.GetInstallationState(library).IsInstalled);

            firmwareStrategy.RemoveModule(firmware.Manifest, firmware.Modules[0], root);
            // Removing firmware deletes the package's own folder, not only the file.
            Assert.False(Directory.Exists(Path.GetDirectoryName(firmwareFile.FullName)));
        }

        [Fact]
        public void RemovingAnApplicationWithoutItsFolderKeepsTheOtherApplications()
        {
            var root = folder.CreateSubdirectory("Repository");
            IPackage installed = packageManager.OpenPackage(MakePackage("Axis", "Applications", "Application9400Strategy", "axis.lpk", "axis"));
            IPackage other = packageManager.OpenPackage(MakePackage("Press", "Applications", "Application9400Strategy", "press.lpk", "press"));
            var strategy = new Application9400InstallStrategy();
            // Only Axis is installed; Press shares the strategy but never gets a folder under
            // root.
            FileInfo kept = strategy.InstallModule(installed, installed.Modules[0], root);

            // The other package has no folder of its own here (never unpacked, or removed already).
            strategy.RemoveModule(other.Manifest, other.Modules[0], root);

            // Removing a package whose folder is missing must leave the other application's
            // installed file in place.
            Assert.True(File.Exists(kept.FullName));
        }

        [Fact]
        public void RemovingHelpWithoutLanguageKeepsTheHelpOfALanguage()
        {
            var root = folder.CreateSubdirectory("Repository");
            IPackage general = packageManager.OpenPackage(MakePackage("Help", "Help", "OnlineHelpStrategy", "general.chm", "general"));
            IPackage german = packageManager.OpenPackage(MakePackage("Hilfe", "Help", "OnlineHelpStrategy", "hilfe.chm", "hilfe"));
            // Only the German help gets a Language; the general help has none, so removing it must
            // not touch the language-specific file.
            german.Manifest.Properties["Language"] = "de";
            var strategy = new OnlineHelpInstallStrategy();
            strategy.InstallModule(general, general.Modules[0], root);
            FileInfo kept = strategy.InstallModule(german, german.Modules[0], root);

            strategy.RemoveModule(general.Manifest, general.Modules[0], root);

            Assert.True(File.Exists(kept.FullName));
        }

        [Fact]
        public void ParameterHintsAreShownByTheirPackageNameAndHelpVersion()
        {
            IPackage hints = packageManager.OpenPackage(MakePackage("Inverter hints", "Hints", "ParameterHintsStrategy", "hints.xml", "hints"));
            hints.Manifest.Properties["HelpVersion"] = "2.1";

            // The display name is the package name followed by HelpVersion in parentheses, so
            // "Inverter hints" and "2.1" give "Inverter hints (2.1)".
            Assert.Equal("Inverter hints (2.1)", new ParameterHintsInstallStrategy().GetDisplayName(hints.Manifest));
        }

        [Fact]
        public void ParameterHintsWithoutProductFamilyInstallIntoTheParameterHintsFolder()
        {
            var root = folder.CreateSubdirectory("Repository");
            IPackage hints = packageManager.OpenPackage(MakePackage("Inverter hints", "Hints", "ParameterHintsStrategy", "hints.xml", "hints"));
            var strategy = new ParameterHintsInstallStrategy();

            FileInfo file = strategy.InstallModule(hints, hints.Modules[0], root);

            // With no ProductFamily property set, the file lands in the Content folder plus
            // ParameterHints, here Hints/ParameterHints, and GetModuleFile resolves the same path.
            Assert.Equal(Path.Combine(root.FullName, "Hints", "ParameterHints", "hints.xml"), file.FullName);
            Assert.Equal(file.FullName, strategy.GetModuleFile(hints.Manifest, hints.Modules[0], root).FullName);
            strategy.RemoveModule(hints.Manifest, hints.Modules[0], root);
            // Removing the only module also deletes the ParameterHints folder.
            Assert.False(Directory.Exists(Path.Combine(root.FullName, "Hints", "ParameterHints")));
        }

        [Fact]
        public void StandardStrategyRefusesModulesOutsideTheRepository()
        {
            var root = folder.CreateSubdirectory("Repository");
            // The Content "../Outside" would place the module in folder/Outside, one level above
            // root; the strategy must throw instead and write nothing there.
            IPackage package = packageManager.OpenPackage(MakePackage("Escape", "../Outside", "StandardStrategy", "a.txt", "a"));

            Assert.Throws<ArgumentException>(() => new StandardInstallStrategy().InstallModule(package, package.Modules[0], root));
            Assert.False(File.Exists(Path.Combine(folder.FullName, "Outside", "a.txt")));
        }

        [Fact]
        public void MotorStrategyFindsTheSameMotorInstalledInTheModuleRepository()
        {
            // Cast to the concrete ModuleRepository so that its global installation folder can be
            // set.
            var repository = (ModuleRepository)SystemManager.GetService<IModuleRepository>();
            repository.GlobalInstallationFolder = folder.CreateSubdirectory("Repository");
            IPackage motor = packageManager.OpenPackage(MakePackage("Motor", "Motors", "MotorWithUserPackageIdInstallStrategy", "motor.xml", "motor"));
            motor.Manifest.Properties["UserPackageId"] = "M-1";
            var manifest = new XmlDocument();
            using (var stream = new MemoryStream())
            {
                motor.Manifest.Write(stream);
                // Writing advances the stream's position, so it is rewound before Load reads from
                // the start.
                stream.Position = 0;
                manifest.Load(stream);
            }

            var dictionary = new XmlDocument();
            // ImportNode copies the manifest element into the new document, since XmlDocument
            // refuses nodes owned by another document; the result is a PackageDictionary root
            // holding one manifest, saved in the global installation folder.
            dictionary.AppendChild(dictionary.CreateElement("PackageDictionary")).AppendChild(dictionary.ImportNode(manifest.DocumentElement, true));
            dictionary.Save(Path.Combine(repository.GlobalInstallationFolder.FullName, "PackageDictionary.xml"));

            // The strategy is expected to find the same motor through that dictionary by its
            // UserPackageId M-1 and to report it as installed.
            InstallationState state = new MotorWithUserPackageIdInstallStrategy().GetInstallationState(motor);

            Assert.True(state.IsInstalled);
            Assert.Contains("user package ID 'M-1'", state.Message);
            Assert.Equal(motor.Manifest.Id, state.InstalledPackage.Id);
            Assert.Equal(Path.Combine(repository.GlobalInstallationFolder.FullName, "Motors", "motor.xml"), repository.GetModuleFile(state.InstalledPackage, "motor.xml").FullName);
        }

        private FileInfo MakePackage(string name, string content, string strategy, string moduleName, string moduleText)
        {
            // Each module gets its own GUID-named subfolder, so packages that use the same module
            // name do not overwrite each other's source file.
            var moduleFile = new FileInfo(Path.Combine(folder.CreateSubdirectory("Modules_" + Guid.NewGuid().ToString("N")).FullName, moduleName));
            File.WriteAllText(moduleFile.FullName, moduleText);

            // The package gets a new GUID and version 1.0; the module added below carries its own
            // version, 1.2.
            IPackage package = packageManager.CreatePackage(Guid.NewGuid(), new Version(1, 0));
            package.Manifest.Name = name;
            package.Manifest.Content = content;
            package.Manifest.InstallStrategyName = strategy;
            packageManager.AddModule(package, moduleFile, new Version(1, 2));
            // The .lpk is saved in the test folder root under a GUID name, and the tests open or
            // add the returned file.
            return packageManager.SavePackage(package, folder, Guid.NewGuid().ToString("N") + ".lpk");
        }
    }
}
