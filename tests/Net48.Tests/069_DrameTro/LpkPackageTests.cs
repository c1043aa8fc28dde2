/*
 * Builds LPK packages from small text files written to a per-test temporary folder, saves them,
 * and reopens them to check what the manifest and the module list keep. The cases cover a round
 * trip with module export, the version and content hash after a second save, modules whose file
 * names overlap, and refusal of a package with two manifests. Dispose deletes the folder and all
 * its contents.
 */
namespace Net48.Tests.DrameTro
{
    using System;
    using System.IO;
    using System.Linq;
    using global::DrameTro;
    using Xceed.FileSystem;
    using Xunit;

    public class LpkPackageTests : IDisposable
    {
        /// <summary>
        /// Created in the field initializer, so each test instance has its own folder before any
        /// test code runs.
        /// </summary>
        private readonly DirectoryInfo folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "Lpk_" + Guid.NewGuid().ToString("N")));

        public void Dispose()
        {
            this.folder.Delete(true);
        }

        [Fact]
        public void SavedPackageOpensWithItsModules()
        {
            var package = LPK.Create();
            package.PackageManifest.PackageName.Text = "Drive tools";
            package.PackageManifest.Content = "Tools";
            package.AddModule(this.Write("tool.dll", "tool"), "Tool", new Version(1, 2));
            package.AddModule(this.Write("help.pdf", "help"), "Help", new Version(3, 0));
            var packageFile = new FileInfo(Path.Combine(this.folder.FullName, "Tools.lpk"));
            package.Save(packageFile);

            // Opened for reading only: the package keeps version 1.0, the same Id and name, and
            // both modules with their versions, and it exports a module's content unchanged but
            // refuses to Save.
            var opened = LPK.Open(packageFile, FileAccess.Read);

            Assert.Equal(new Version(1, 0), opened.PackageManifest.Version);
            Assert.Equal(package.PackageManifest.Id, opened.PackageManifest.Id);
            Assert.Equal("Drive tools", opened.PackageManifest.PackageName.Text);
            // Sorted first, so the check does not depend on the order in which Modules lists them.
            Assert.Equal(new[] { "Help", "Tool" }, opened.Modules.Select(m => m.Name).OrderBy(n => n));
            Assert.Equal(new Version(1, 2), opened.GetModule("Tool").Version);
            var exportFolder = this.folder.CreateSubdirectory("Export");
            FileInfo exported = opened.ExportModuleFile(opened.GetModule("Tool"), exportFolder);
            Assert.Equal("tool", File.ReadAllText(exported.FullName));
            Assert.Throws<InvalidOperationException>(() => opened.Save(packageFile));
        }

        [Fact]
        public void SavingAgainRaisesTheMinorVersionButNotTheContentHash()
        {
            var package = LPK.Create();
            package.AddModule(this.Write("tool.dll", "tool"), "Tool", new Version(1, 2));
            var packageFile = new FileInfo(Path.Combine(this.folder.FullName, "Tools.lpk"));
            package.Save(packageFile);
            // The hash is taken after the first save; saving the reopened package raises the
            // version from 1.0 to 1.1 yet leaves the hash alone, so the hash follows content, not
            // version.
            string hash = package.CalculateContentHash();

            var reopened = LPK.Open(packageFile, FileAccess.ReadWrite);
            reopened.Save(packageFile);

            Assert.Equal(new Version(1, 1), reopened.PackageManifest.Version);
            Assert.Equal(hash, reopened.CalculateContentHash());
            // Adding the Tool module again from a file with different content, under the same name
            // and version, changes the hash.
            reopened.AddModule(this.Write("tool.dll", "changed"), "Tool", new Version(1, 2));
            Assert.NotEqual(hash, reopened.CalculateContentHash());
        }

        [Fact]
        public void ModuleWhoseFileNameEndsAnotherIsAddedAsItsOwn()
        {
            var package = LPK.Create();
            package.AddModule(this.Write("Data.dll", "data"), "Data", new Version(1, 0));
            package.AddModule(this.Write("a.dll", "a"), "A", new Version(2, 0));

            // "a.dll" ends "Data.dll", yet adding it makes a separate module A: Data keeps version
            // 1.0 and the file-name lookup of a.dll returns A.
            Assert.Equal(new Version(1, 0), package.GetModule("Data").Version);
            Assert.Equal("A", package.GetModuleByFileName("a.dll").Name);
        }

        [Fact]
        public void PackageWithTwoManifestsIsRefused()
        {
            var package = LPK.Create();
            package.AddModule(this.Write("tool.dll", "tool"), "Tool", new Version(1, 2));
            var packageFile = new FileInfo(Path.Combine(this.folder.FullName, "Tools.lpk"));
            package.Save(packageFile);
            var zip = new Xceed.Zip.ZipArchive(new DiskFile(packageFile.FullName));
            // Copies the package's single .manifest entry to Second.manifest inside the zip, so
            // the file now holds two manifests and Open throws PackageReadException.
            zip.GetFiles(false, "*.manifest").Single().CopyTo(zip.GetFile("Second.manifest"), true);

            Assert.Throws<PackageReadException>(() => LPK.Open(packageFile, FileAccess.Read));
        }

        private FileInfo Write(string name, string content)
        {
            // Every file goes into Source; CreateSubdirectory returns the existing folder on
            // repeat calls, and a second write under the same name overwrites the earlier content.
            var file = new FileInfo(Path.Combine(this.folder.CreateSubdirectory("Source").FullName, name));
            File.WriteAllText(file.FullName, content);
            return file;
        }
    }
}
