/*
 * Declares a FileChanged event and two setup methods that take a file name.
 */
using System;

namespace FAST.UI.Communication.FileSystemWatcher.Contracts
{
    public interface IFileWatcherService
    {
        event EventHandler<FileChangedEventArgs> FileChanged;
        /// <summary>
        /// Because of ref, an implementation can overwrite the caller's directory and path
        /// variables.
        /// </summary>
        bool InitFileSystem(string fileName, ref string fileDirectory, ref string filePath);
        void InitFileSystemWatcher(string fileName, string fileDirectory);
    }
}
