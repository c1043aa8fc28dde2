using System.IO;

namespace RaldeRen.Runtime.PowerFail
{
    /// <summary>
    /// A <see cref="StreamWriter"/> that writes to a temp file to not corrupt the original file if an error occur during writing.
    /// </summary>
    public class SafeStreamWriter : StreamWriter
    {
        public const string TempExtension = ".temp";
        public const string BackupExtension = ".bak";

        /// <summary>
        /// A leftover backup is moved back when the original is missing; otherwise the original is
        /// kept and the backup deleted. Temp files are not touched.
        /// </summary>
        public static void RestoreBackup(string filePath)
        {
            var backupFile = filePath + BackupExtension;

            if (File.Exists(backupFile))
            {
                if (!File.Exists(filePath))
                    File.Move(backupFile, filePath);
                else
                    File.Delete(backupFile);
            }
        }

        /// <summary>
        /// Creates the specified file.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <returns>
        /// The <see cref="SafeStreamWriter"/> to write the content into.
        /// </returns>
        public static SafeStreamWriter Create(string filePath)
        {
            var fileInfo = new FileInfo(filePath);
            if (fileInfo.Directory != null && !fileInfo.Directory.Exists)
            {
                // Directory is null for a root path. Otherwise any missing folders are created so
                // the temp file can be opened.
                fileInfo.Directory.Create();
            }

            return new SafeStreamWriter(fileInfo);
        }

        private readonly string backupFilePath;
        private readonly string originalFilePath;
        private readonly string tempFilePath;

        /// <summary>
        /// Initializes a new instance of the <see cref="SafeStreamWriter" /> class.
        /// </summary>
        /// <param name="file">The file.</param>
        private SafeStreamWriter(FileInfo file)
            : base(file.FullName + TempExtension)
        {
            // The base constructor has already opened the temp file, overwriting any leftover one.
            // The paths are captured before MoveTo, which repoints file to the backup path.
            this.backupFilePath = file.FullName + BackupExtension;
            this.originalFilePath = file.FullName;
            this.tempFilePath = file.FullName + TempExtension;
            if (file.Exists)
            {
                // FileInfo.MoveTo throws if the backup already exists, so a leftover backup has to
                // be cleared first, for example by RestoreBackup. From here on the original exists
                // only as the backup.
                file.MoveTo(this.backupFilePath);
            }
        }


        private volatile bool shouldCleanupBackup;

        /// <summary>
        /// Must be called before the file is being closed to indicate a successfull write operation.
        /// </summary>
        public void End()
        {
            // Without this call, Dispose leaves the temp and backup files in place and the
            // original path empty. RestoreBackup later moves the backup back.
            this.shouldCleanupBackup = true;
        }

        protected override void Dispose(bool disposing)
        {
            // Closing the base stream first releases the temp file so it can be moved.
            base.Dispose(disposing);

            if (this.shouldCleanupBackup)
            {
                if (File.Exists(this.tempFilePath))
                {
                    // File.Move fails if a file exists at the original path again by now, and the
                    // backup is then kept.
                    File.Move(this.tempFilePath, this.originalFilePath);
                }

                if (File.Exists(this.backupFilePath))
                {
                    File.Delete(this.backupFilePath);
                }
            }
        }
    }
}
