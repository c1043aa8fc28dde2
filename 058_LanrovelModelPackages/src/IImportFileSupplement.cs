/*
 * Per-file import record tying a package file name to the package read from it, with install and
 * ambiguity flags and any warnings; prepare-import results collect these.
 */
using System.Collections.Generic;

namespace Lanrovel.Model.Packages
{
    public interface IImportFileSupplement
    {
        string PackageFileName { get; }
        IPackage Package { get; }
        string Text { get; set; }
        bool IsInstallable { get; }
        bool IsAmbiguous { get; }
        IOnlineIdentificationAttributes OnlineIdentificationAttributes { get; }
        IEnumerable<string> Warnings { get; }
        bool HasWarnings { get; }
    }
}
