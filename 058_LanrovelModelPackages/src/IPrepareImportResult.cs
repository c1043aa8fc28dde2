/*
 * Outcome of preparing an import: success, cancel state and message, the supplements for
 * installable and processed files, counts of processed and skipped files keyed by string, the
 * installable total, and the package dictionary view file.
 */
using System.Collections.Generic;
using System.IO;
using Lanrovel.Engineering;

namespace Lanrovel.Model.Packages
{
    public interface IPrepareImportResult
    {
        bool Success { get; }
        string Message { get; }
        bool Canceled { get; }
        ReadOnlyCollection<IImportFileSupplement> InstallablePackages { get; }
        ReadOnlyCollection<IImportFileSupplement> ProcessedFiles { get; }
        ReadOnlyCollection<KeyValuePair<string, int>> NumberOfProcessedFiles { get; }
        int NumberOfInstallablePackages { get; }
        ReadOnlyCollection<KeyValuePair<string, int>> NumberOfSkippedFiles { get; }
        FileInfo PackageDictionaryViewFile { get; }
    }
}
