using System;
using System.IO;
using System.Linq;
using Lanrovel.Engineering;
using Lanrovel.Model.Packages;
using Xceed.FileSystem;

namespace Lanrovel.Implementations.Packages.Model
{
    /// <summary>
    /// An open package: its manifest and the zip archive that holds the module files.
    /// </summary>
    internal class Package : IPackage
    {
        public Package(PackageManifest manifest, AbstractFolder archive, FileInfo packageFile)
        {
            Manifest = manifest;
            Archive = archive;
            PackageFile = packageFile;
        }

        public IPackageManifest Manifest { get; }

        public IReadOnlyCollection<IPackageModule> Modules => Manifest.Modules;

        public AbstractFolder Archive { get; set; }

        /// <summary>
        /// Gets or sets the file the package was opened from or last saved to.
        /// </summary>
        public FileInfo PackageFile { get; set; }

        public bool ContainsModule(string name) => GetModule(name) != null;

        public IPackageModule GetModule(string name)
        {
            return Manifest.Modules.ToArray().FirstOrDefault(m => string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public void ClearModules()
        {
            ((PackageManifest)Manifest).ClearModules();
        }
    }
}
