namespace MelveLor.DeviceManager
{
    using System;
    using System.IO;

    /// <summary>
    /// A file on the target device (or a record of the deployment manifest): name, size, times
    /// and attributes, as the device reports them.
    /// </summary>
    public class FileInfo
    {
        public FileInfo(string fullName)
        {
            FullName = fullName;
        }

        public string FullName { get; set; }

        public long Size { get; set; }

        public DateTime CreationTime { get; set; }

        public DateTime LastWriteTime { get; set; }

        public DateTime LastAccessTime { get; set; }

        public FileAttributes Attributes { get; set; }
    }
}
