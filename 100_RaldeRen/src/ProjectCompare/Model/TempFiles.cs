/*
 * Creates empty, uniquely named files in a named folder under the system temp path, and deletes
 * them. A named mutex is held during both operations, which serializes them across threads and
 * across processes that open the same mutex name.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace RaldeRen.ProjectCompare.Model
{

    internal static class TempFiles
    {
        internal const string MutexName = "SybeRen.ProjectCompare.TempFiles.Mutex";

        internal static readonly Mutex tempFileMutex = new Mutex(initiallyOwned: false,name: MutexName);
        /// <summary>
        /// Seeded with the process id; it is called only while the mutex is held.
        /// </summary>
        private static readonly Random randGen = new Random(Process.GetCurrentProcess().Id);
        private const int ROUNDS = 65536;

        public static string GetTempFile(string folder, string extension = "tmp")
        {
            // The folder is validated before the try, so an invalid argument throws without
            // releasing a mutex that was never acquired.
            var path = GetTempFolderPath(folder);
            try
            {
                tempFileMutex.WaitOne();

                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                for (int i = 0; i < ROUNDS; i++)
                {
                    // Names are "temp" plus a random hex number below 65536; for example, 255
                    // gives tempFF.tmp. Draws may repeat, so 65536 attempts that all hit existing
                    // files end in the IOException below.
                    string name = "temp" + randGen.Next(ROUNDS).ToString("X");
                    if (string.IsNullOrWhiteSpace(extension) == false)
                    {
                        name += "." + extension;
                    }
                    var filePath = Path.Combine(path, name);

                    if (File.Exists(filePath) == false)
                    {
                        // The file is created and its handle closed at once, which reserves the
                        // name before the mutex is released.
                        using (File.Create(filePath)) { }
                        return filePath;
                    }
                }
            }
            finally
            {
                tempFileMutex.ReleaseMutex();
            }
            throw new IOException($"There are to many temporary files. Clean the folder \"{path}\" up");
        }

        private static string GetTempFolderPath(string folder)
        {
            if (string.IsNullOrWhiteSpace(folder))
            {
                throw new ArgumentException("The argument folder can't be null or WhiteSpace", nameof(folder));
            }
            return Path.Combine(Path.GetTempPath(), folder);
        }

        public static void DeleteTempFile(string filePath)
        {
            try
            {
                tempFileMutex.WaitOne();

                var fileInfo = new FileInfo(filePath);
                // The read-only flag is cleared first because File.Delete fails on read-only
                // files.
                fileInfo.IsReadOnly = false;
                File.Delete(filePath);
            }
            finally
            {
                tempFileMutex.ReleaseMutex();
            }
        }
    }
}
