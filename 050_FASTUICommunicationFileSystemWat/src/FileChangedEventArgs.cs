/*
 * Event data for a file-change notification, holding one settable path string.
 */
using System;


namespace FAST.UI.Communication.FileSystemWatcher.Contracts
{
    public class FileChangedEventArgs : EventArgs
    {
        public string Path { get; set; }
    }
}
