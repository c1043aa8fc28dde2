/*
 * Appends trace text to one log file with a size cap, and keeps entries in an in-memory
 * StringBuilder while the file cannot be used. Init can rename an existing file to a "_bak"
 * backup, then writes a separator and moves any cached text into the file. Log shrinks the file
 * when an entry would reach the cap by dropping roughly the first third, and tries the write up to
 * five times. If every attempt fails, the file is marked unusable and later entries go to the
 * cache. EnterSafeState stops file access and returns a task that completes once a write in
 * progress has finished, using the isWriting flag and a TaskCompletionSource set in the finally
 * blocks.
 */
namespace RaldeRen.Diagnostics
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Text;
    using System.Threading.Tasks;

    /// <summary>
    /// Simple Logfile-Class used by RaldeRen.Diagnostics.DebugTrace-System.
    /// </summary>
    public class DebugTraceFile
    {
        private bool resetOnStart = true;
        /// <summary>
        /// Held in bytes but exposed by MaxFileSize in KB; Init overwrites it with 1024000.
        /// </summary>
        private int maxFileSize = 128 * 1024;
        /// <summary>
        /// Created on the first cached entry; Init sets it back to null once its contents have been
        /// written to the file.
        /// </summary>
        private StringBuilder cache;
        private object lockFile = new object();
        /// <summary>
        /// Set when Init or a write fails, which sends later Log calls to the cache instead of the
        /// file.
        /// </summary>
        private bool fileDisabled;
        /// <summary>
        /// Set by Disable or by a cache overflow; Log and ShrinkLog then return at once and nothing
        /// more is cached.
        /// </summary>
        private volatile bool disabled;
        /// <summary>
        /// Set only by EnterSafeState and never cleared here; once set, all file reads and writes
        /// stop.
        /// </summary>
        private volatile bool safeState;
        /// <summary>
        /// True while Init, Log or ShrinkLog work on the file; EnterSafeState uses it to decide
        /// whether to return a pending task.
        /// </summary>
        private volatile bool isWriting;
        private TaskCompletionSource<object> taskCompletionSource;

        /// <summary>
        /// Gets the filepath to the currently used logfile.
        /// </summary>  
        public string FilePath { get; private set; }


        /// <summary>
        /// Gets the Cache (e.g. the Logging Entries which could not be written into the Logfile).
        /// </summary>  
        public string Cache
        {
            get
            {
                // Empty until something has been cached.
                if (this.cache is null)
                {
                    return string.Empty;
                }
                lock (this.lockFile)
                {
                    return this.cache.ToString();
                }
            }
        }

        public static string AssemblyVersion
        {
            get
            {
                // Reads the file version attribute of the assembly that contains this code,
                // falling back to a fixed text.
                var assembly = Assembly.GetExecutingAssembly();
                if (assembly != null)
                {
                    var att = assembly.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false);
                    if (att != null && att.Length > 0)
                    {
                        if (att[0] is AssemblyFileVersionAttribute ainfovers)
                        {
                            return ainfovers.Version;
                        }
                    }
                }
                return "unknown version";
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the Old logfile should be moved to a backup file at start.
        /// </summary>
        /// <value>
        ///  set it to true to override Logfile at debugging-session-start.
        /// </value>
        public bool ResetOnStart
        {
            get
            {
                return this.resetOnStart;
            }

            set
            {
                this.resetOnStart = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum filesize of logfile (to Kb)
        /// </summary>
        /// <value>
        /// when the logfile would exceed this size, its oldest content is dropped
        /// </value>
        public int MaxFileSize
        {
            get
            {
                // Integer KB; after Init the stored 1024000 bytes read back as 1000.
                return this.maxFileSize / 1024;
            }

            set
            {
                try
                {
                    // Non-positive values fall back to 128 KB (131072 bytes); 50 becomes 51200
                    // bytes.
                    if (value <= 0)
                    {
                        this.maxFileSize = 128 * 1024;
                    }
                    else
                    {
                        this.maxFileSize = value * 1024;
                    }
                }
                catch
                {
                    this.maxFileSize = 128 * 1024;
                }

                // Applies the new limit to the existing file straight away.
                this.ShrinkLog();
            }
        }

        /// <summary>
        /// Gets or sets the Text used for the LogfileHeader
        /// </summary>
        public string LogHeader { get; set; }

        /// <summary>
        /// Gets a value indicating whether the logfile is still valid to be used
        /// </summary>
        public bool FileDisabled
        {
            get
            {
                // Also true before Init, when no path is set, so entries logged that early are
                // cached.
                return this.safeState || this.fileDisabled || string.IsNullOrEmpty(this.FilePath);
            }
        }

        /// <summary>
        /// initializes the object with the path of the logfile used for logging
        /// </summary>
        /// <param name="logFilePath">the full filepath (e.g. C:\Temp\Logfile.log)</param>
        /// <returns>true if the file could be opened and rights are sufficient</returns>
        public bool Init(string logFilePath)
        {
            try
            {
                // The cap is reset here, so a MaxFileSize set before Init does not survive.
                this.maxFileSize = 1024000;

                this.FilePath = logFilePath;
                // Set before any file access so EnterSafeState called during Init waits for the
                // finally block.
                this.isWriting = true;
                if (this.ResetOnStart)
                {
                    if (File.Exists(this.FilePath))
                    {
                        FileInfo fi = new FileInfo(this.FilePath);

                        // For "trace.log" the name has 9 characters and the extension 4, giving
                        // "trace_bak.log".
                        int lenname = fi.Name.Length - fi.Extension.Length;

                        string fileBackupName = Path.Combine(fi.DirectoryName, fi.Name.Substring(0, lenname) + "_bak" + fi.Extension);
                        // Safe state is checked between the file operations so Init stops before
                        // the next delete or move.
                        if (this.safeState)
                        {
                            return false;
                        }
                        File.Delete(fileBackupName);
                        if (this.safeState)
                        {
                            return false;
                        }

                        File.Move(this.FilePath, fileBackupName);
                    }
                }

                // This first Log call creates the file and writes LogHeader ahead of the
                // separator.
                this.Log("==============================================================================================\r\n");
                if (this.cache != null && this.cache.Length > 0)
                {
                    // The cache is dropped only when it actually reached the file.
                    if (this.Log(this.Cache))
                    {
                        this.cache = null;
                    }
                }
            }
            catch
            {
                // A failed rename disables the file, so later entries go to the cache.
                this.fileDisabled = true;
                return false;
            }
            finally
            {
                this.isWriting = false;
                if (this.safeState)
                {
                    // Completes the task from EnterSafeState that was waiting on this Init.
                    this.taskCompletionSource?.TrySetResult(null);
                }
            }

            return true;
        }

        /// <summary>
        /// checks if logfile would be >maximumFileSize if it would get new stuff with given size - used to shrink logfile before getting to big...
        /// </summary>
        /// <param name="size">size of new content (approx. -> a littlebit bigger than string contents because of some formating characters!)</param>
        /// <returns>true if shrink nescessary</returns>
        public bool MustShrink(int size)
        {
            try
            {
                FileInfo fi = new FileInfo(this.FilePath);
                // Compares the file length in bytes plus the new text length in characters with
                // the cap; with a cap of 1024000, a file of 1023990 bytes and a 20-character entry
                // give 1024010, so a shrink is needed.
                return fi.Exists && fi.Length + size >= this.maxFileSize;
            }
            catch
            {
                // When the file cannot be inspected, it tries to delete it and reports no shrink
                // needed.
                try
                {
                    File.Delete(this.FilePath);
                }
                catch
                {
                }
            }

            return false;
        }

        /// <summary>
        /// disables this object (no further entries are logged)
        /// </summary>
        public void Disable()
        {
            this.disabled = true;
        }

        /// <summary>
        /// shrinks logfile in size
        /// (function used in  function log)
        /// </summary>
        public void ShrinkLog()
        {
            this.ShrinkLog(0);
        }

        /// <summary>
        /// Shrinks the log.
        /// </summary>      
        private void ShrinkLog(int charCount)
        {
            if (this.disabled)
            {
                return;
            }
            // Log has already set isWriting before calling here; restoring the previous value
            // keeps that flag, and the safe-state signal is sent only when no outer write will
            // send it.
            bool wasWriting = this.isWriting;
            try
            {
                this.isWriting = true;
                if (!this.MustShrink(charCount))
                {
                    return;
                }
                lock (this.lockFile)
                {
                    // A different backup name from Init's: "trace.log" becomes "trace.bak".
                    string fileBackupName = Path.ChangeExtension(this.FilePath, "bak");

                    File.Delete(fileBackupName);
                    File.Move(this.FilePath, fileBackupName);

                    using (StreamReader reader = new StreamReader(fileBackupName, Encoding.UTF8))
                    {
                        // Skips whole lines until about a third of the cap in characters is
                        // passed, line breaks not counted; a 1024000 cap skips at least 341333
                        // characters.
                        int skipSize = this.maxFileSize / 3;
                        int skipped = 0;
                        while (skipped < skipSize)
                        {
                            string line = reader.ReadLine();
                            skipped += line.Length;
                        }

                        using (StreamWriter writer = new StreamWriter(this.FilePath, false, Encoding.UTF8))
                        {
                            // The shortened file starts with a fresh header followed by the
                            // remaining lines.
                            writer.WriteLine(this.LogHeader);

                            string line;
                            while ((line = reader.ReadLine()) != null)
                            {
                                writer.WriteLine(line);
                            }
                        }
                    }

                    File.Delete(fileBackupName);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Restores the flag even when the shrink failed; errors during the shrink are
                // swallowed.
                this.isWriting = wasWriting;
                if (this.safeState && !wasWriting)
                {
                    this.taskCompletionSource?.TrySetResult(null);
                }
            }
        }

        private void AppendToCache(string entry)
        {
            // Created lazily outside the lock; appends are serialized by lockFile.
            if (this.cache is null)
            {
                this.cache = new StringBuilder();
            }

            lock (this.lockFile)
            {
                // Appends while the cache is shorter than the cap; the entry that finds it full is
                // still added with a " ..." marker and disables all further logging.
                if (this.cache.Length < this.maxFileSize)
                {
                    this.cache.Append(entry + "\r\n");
                }
                else
                {
                    this.disabled = true;
                    this.cache.Append(entry + "\r\n" + " ...");
                }
            }
        }

        /// <summary>
        /// Writes log-Entry (given as parameter as String) to logfile
        /// </summary>
        /// <param name="entry">logging text</param>
        public bool Log(string entry)
        {
            // Returns true only when the entry reached the file; false covers caching, dropping
            // and failure.
            if (this.disabled)
            {
                return false;
            }
            try
            {
                // While the file is unusable the entry is kept in memory.
                if (this.FileDisabled)
                {
                    this.AppendToCache(entry);
                    return false;
                }

                // In safe state the entry is dropped without being cached.
                if (this.safeState)
                {
                    return false;
                }

                this.isWriting = true;

                bool newFile = false;
                // A new file gets LogHeader before its first entry; an existing file is first
                // checked for a shrink.
                if (!File.Exists(this.FilePath))
                {
                    newFile = true;
                }
                else
                {
                    int size = entry.Length;
                    this.ShrinkLog(size);
                }

                // Up to five attempts; a failure on the fifth is rethrown to the outer catch,
                // which disables the file.
                for (int count = 0; count < 5; ++count)
                {
                    try
                    {
                        lock (this.lockFile)
                        {
                            using (StreamWriter w = new StreamWriter(this.FilePath, true, Encoding.UTF8))
                            {
                                if (newFile)
                                {
                                    w.WriteLine(this.LogHeader);
                                }

                                // Checked after the file is opened, so an entry started before
                                // EnterSafeState is not written.
                                if (this.safeState)
                                {
                                    return false;
                                }

                                // Written without a line break; callers add their own line
                                // endings.
                                w.Write(entry);
                            }
                        }

                        return true;
                    }
                    catch
                    {
                        if (count == 4)
                        {
                            throw;
                        }
                    }
                }

                return false;
            }
            catch
            {
                this.fileDisabled = true;
                return false;
            }
            finally
            {
                this.isWriting = false;
                if (this.safeState)
                {
                    // Completes the task from EnterSafeState that was waiting on this write.
                    this.taskCompletionSource?.TrySetResult(null);
                }
            }
        }

        /// <summary>
        /// Gets the log text.
        /// </summary>
        /// <returns></returns>
        public string GetLogText()
        {
            // Returns the file contents, or the cache when the file is unusable.
            string val = string.Empty;

            try
            {
                if (this.FileDisabled)
                {
                    val = this.Cache;
                }
                else
                {
                    if (!File.Exists(this.FilePath))
                    {
                        // A missing file yields an error line followed by the cached text.
                        val = "Error logfile '" + this.FilePath + "' does not exist!\n Chache:\n";
                        val += this.Cache;
                        return val;
                    }
                    lock (this.lockFile)
                    {
                        using (StreamReader sr = new StreamReader(this.FilePath))
                        {
                            if (this.safeState)
                            {
                                // In safe state the file is not read and the result is empty.
                                return string.Empty;
                            }

                            val = sr.ReadToEnd();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // On any failure the cache is returned with the exception message and stack trace
                // appended.
                val = this.Cache;
                val += $"\nSYSTEMERROR! Exception occured in LogDisplay: {ex.Message} \n{ex.StackTrace}";
            }

            return val;
        }

        /// <summary>
        /// Sets the flag before reading isWriting, so any write that starts afterward sees safe
        /// state and stops.
        /// </summary>
        public Task EnterSafeState()
        {
            this.safeState = true;

            if (this.isWriting)
            {
                // A new source on each call replaces the earlier one; only the latest returned
                // task is completed.
                this.taskCompletionSource = new TaskCompletionSource<object>();
                return this.taskCompletionSource?.Task;
            }

            return Task.FromResult<object>(null);
        }
    }

}
