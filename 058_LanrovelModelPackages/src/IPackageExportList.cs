/*
 * Collects manifests to export, each paired with a target file and an overwrite flag, together
 * with the export format, export file, dictionary view and a temporary directory.
 */
using System.Collections.Generic;
using System.IO;

namespace Lanrovel.Model.Packages
{
    public interface IPackageExportList
    {
        int Count { get; }
        /// <summary>
        /// The manifest given here is what GetPackageFileInfo and the overwrite accessors take to
        /// address this entry.
        /// </summary>
        void Add(IPackageManifest package, FileInfo file);
        IEnumerable<IPackageManifest> Packages { get; }
        FileInfo GetPackageFileInfo(IPackageManifest package);
        void SetOverwrite(IPackageManifest package, bool value);
        bool GetOverwrite(IPackageManifest package);
        ExportFormat ExportFormat { get; set; }
        FileInfo ExportFile { get; set; }
        IPackageDictionaryView PackageDictionaryView { get; }
        DirectoryInfo TemporaryExportDictionary { get; }
    }
}
