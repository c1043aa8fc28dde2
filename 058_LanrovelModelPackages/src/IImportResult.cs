using System.IO;

namespace Lanrovel.Model.Packages
{
    /// <summary>
    /// Outcome of importing one file; NoImport is the value an unset field takes.
    /// </summary>
    public enum ImportResult
    {
        /// <summary> Default value.
        NoImport = 0,
        Done = 1,
        Failed = 2
    }

    /// <summary>
    /// Describes the import of a single source file and the package it produced, if any.
    /// </summary>
    public interface IImportResult
    {
        FileInfo ImportSource { get; }
        IPackage Package { get; }
        string ErrorMessage { get; }
        ImportResult Result { get; }

        /// <summary> Full file name of the source package file.
        string PackageFileName { get; }
    }
}
