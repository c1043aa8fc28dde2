/*
 * Declares file operations: a location held as path, name and extension, lookup of a config file,
 * deletion by search pattern or by name, and reading bytes.
 */
using System.IO;

namespace FAST.UI.DataProcessing.Contracts
{
    public interface IFileHandling
    {
        string FilePath { get; set; }
        string FileName { get; set; }
        string FileExtension { get; set; }

        /// <summary>
        /// The log4net.config of the working directory.
        /// </summary>
        FileInfo GetConfigFile();

        bool DeleteFile(string filePath, string searchPattern, SearchOption searchOption);

        bool DeleteFile(string filePath, string fileName);

        byte[] ReadBytes(string fileName, int buffer);
    }
}
