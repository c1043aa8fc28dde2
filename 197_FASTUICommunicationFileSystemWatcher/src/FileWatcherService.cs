/*
 * Makes sure a folder exists for a named file, then watches that one file and passes on each
 * create, write or rename notification as FileChanged, carrying the full path. Call InitFileSystem
 * before InitFileSystemWatcher: a FileSystemWatcher built on a directory that does not exist
 * throws ArgumentException.
 */
using System;
using System.IO;
using FAST.UI.Communication.FileSystemWatcher.Contracts;

namespace FAST.UI.Communication.FileSystemWatcher
{
    /// <summary>
    /// Watches one file (the LEM historical logbook export of 030 LEMServiceProvider) and raises
    /// FileChanged with its full path whenever it is created or written.
    /// </summary>
    public class FileWatcherService : IFileWatcherService
    {
        private System.IO.FileSystemWatcher _watcher;

        public event EventHandler<FileChangedEventArgs> FileChanged;

        /// <summary>
        /// Returns false instead of throwing when the folder can't be created, for example on an
        /// invalid path or missing access; filePath then keeps the value it came in with.
        /// fileDirectory is passed by ref but is never reassigned.
        /// </summary>
        public bool InitFileSystem(string fileName, ref string fileDirectory, ref string filePath)
        {
            try
            {
                Directory.CreateDirectory(fileDirectory);
                filePath = Path.Combine(fileDirectory, fileName);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void InitFileSystemWatcher(string fileName, string fileDirectory)
        {
            // A second call disposes the previous watcher, so its events stop and only the newest
            // file is watched.
            _watcher?.Dispose();
            _watcher = new System.IO.FileSystemWatcher(fileDirectory, fileName)
            {
                NotifyFilter = NotifyFilters.LastWrite | NotifyFilters.Size | NotifyFilters.FileName | NotifyFilters.CreationTime
            };
            _watcher.Changed += OnFileSystemChanged;
            _watcher.Created += OnFileSystemChanged;
            _watcher.Renamed += OnFileSystemChanged;
            _watcher.EnableRaisingEvents = true;
        }

        private void OnFileSystemChanged(object sender, FileSystemEventArgs e)
        {
            // The watcher raises this on a thread-pool thread, not the UI thread. A single save
            // can produce several Changed events, and for a rename FullPath is the new name.
            FileChanged?.Invoke(this, new FileChangedEventArgs { Path = e.FullPath });
        }
    }
}
