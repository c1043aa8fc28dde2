namespace FAST.UI.DataProcessing
{
    using System;
    using System.Collections.Generic;
    using System.Dynamic;
    using System.IO;
    using System.Linq;
    using FAST.UI.DataProcessing.Contracts;

    /// <summary>
    /// Class FileHandling.
    /// Implements the <see cref="FAST.UI.DataProcessing.Contracts.IFileHandling" />
    /// </summary>
    /// <seealso cref="FAST.UI.DataProcessing.Contracts.IFileHandling" />
    public class FileHandling : IFileHandling
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FileHandling"/> class.
        /// </summary>
        public FileHandling()
        {
            // Defaults only; DeleteFile and ReadBytes take their paths as arguments and do not
            // read these properties.
            this.FilePath = "/opt/lanrovel/var/log/";
            this.FileName = "FAST.UI.Service";
            this.FileExtension = ".log";
        }

        /// <summary>
        /// Gets or sets the file path.
        /// </summary>
        /// <value>The file path.</value>
        public string FilePath { get; set; }

        /// <summary>
        /// Gets or sets the name of the file.
        /// </summary>
        /// <value>The name of the file.</value>
        public string FileName { get; set; }

        /// <summary>
        /// Gets or sets the file extension.
        /// </summary>
        /// <value>The file extension.</value>
        public string FileExtension { get; set; }

        /// <summary>
        /// Gets the configuration file.
        /// </summary>
        /// <returns>FileInfo.</returns>
        /// <exception cref="NullReferenceException">Log4net config file not found.</exception>
        public FileInfo GetConfigFile()
        {
            FileInfo configFileInfo = null;

            // Names are relative, so they resolve against the process working directory, not the
            // assembly folder.
            var configFiles = new[] { "log4net.config" };

            foreach (var configFile in configFiles)
            {
                // The last candidate checked is kept even when missing, so the Exists test below
                // is still needed.
                configFileInfo = new FileInfo(configFile);
                if (configFileInfo.Exists)
                {
                    break;
                }
            }

            // A missing file is reported as NullReferenceException, so callers must catch that
            // type to handle it.
            if (configFileInfo == null || !configFileInfo.Exists)
                throw new NullReferenceException("Log4net config file not found.");

            return configFileInfo;
        }

        /// <summary>
        /// Deletes the file.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="searchPattern">The search pattern.</param>
        /// <param name="searchOption">The search option.</param>
        /// <returns><c>true</c> if deleted, <c>false</c> otherwise.</returns>
        public bool DeleteFile(string filePath, string searchPattern, SearchOption searchOption)
        {
            // Returns true whenever the directory exists, even if no file matched the pattern.
            if (!Directory.Exists(filePath)) return false;
            {
                var files = Directory.GetFiles(filePath, searchPattern, searchOption);
                foreach (var file in files)
                {
                    // A file can vanish between listing and deleting, for example when another
                    // process removes it.
                    if (!File.Exists(file))
                    {
                        continue;
                    }

                    File.Delete(file);
                }

                return true;
            }
        }

        /// <summary>
        /// Deletes the file.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <returns><c>true</c> if file is deleted; otherwise, <c>false</c>.</returns>
        public bool DeleteFile(string filePath, string fileName)
        {
            try
            {
                // filePath and fileName are joined without a separator, so filePath must end with
                // "/" as the default path does.
                if (!File.Exists(filePath + fileName)) return false;
                File.Delete(filePath + fileName);
                // Re-checks existence so that a delete that left the file in place reports false;
                // any exception also yields false.
                return !File.Exists(filePath + fileName);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Reads the bytes.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="buffer">The buffer.</param>
        /// <returns>System.Byte[].</returns>
        public byte[] ReadBytes(string fileName, int buffer)
        {
            var chunks = new List<byte[]>();
            int pos;
            int len;
            using (var reader = new BinaryReader(File.Open(fileName, FileMode.Open, FileAccess.Read)))
            {
                pos = 0;
                // The cast limits files to int.MaxValue bytes; a larger length overflows.
                len = (int)reader.BaseStream.Length;
                // A buffer of 0 means read the whole file in one chunk.
                if (buffer == 0) buffer = len;

                // pos advances by the requested size, not by bytes actually read; the last chunk
                // may be shorter, e.g. len 10 and buffer 4 gives chunks of 4, 4 and 2. A negative
                // buffer makes ReadBytes throw.
                while (pos < len)
                {
                    chunks.Add(reader.ReadBytes(buffer));
                    pos += buffer;
                }
            }

            // rejoin
            var bytes = chunks.SelectMany(x => x).ToArray();
            return bytes;
        }
    }
}
