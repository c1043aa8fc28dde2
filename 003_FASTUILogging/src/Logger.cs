/*
 * Wraps a log4net logger that is configured lazily, on the first write, from the config file that
 * the injected file-handling service supplies. Init prepares the log file by backing it up or
 * deleting it, hooks the process-wide unhandled-exception events, and then writes a header. Every
 * public logging method builds a caller prefix from the compiler-filled caller attributes and
 * sends the text to ProcessLog. ProcessLog makes sure the logger exists and maps LogType onto the
 * matching log4net level.
 */
using System;
using log4net;
using System.IO;
using FAST.UI.Logging.Contracts;
using System.Reflection;
using System.Threading.Tasks;
using FAST.UI.DataProcessing.Contracts;
using System.Runtime.CompilerServices;
using log4net.Config;

namespace FAST.UI.Logging
{
    public class Logger : ILogger
    {
        /// <summary>
        /// Stays null until EnsureLogger runs, and is reused after that.
        /// </summary>
        private ILog _log;
        private readonly IFileHandling _fileHandling;

        public Logger(IFileHandling fileHandling)
        {
            _fileHandling = fileHandling;
            // BackupLogFile joins these three parts with no separator, so FilePath must end with a
            // slash.
            FilePath = "/opt/lanrovel/var/log/";
            FileName = "FAST.UI.Service";
            FileExtension = ".log";
        }

        public string FilePath { get; set; }
        public string FileName { get; set; }

        public string FileExtension { get; set; }

        public void InitLogFile(bool createBackup = false) => Init(createBackup);

        public void Init() => EnsureLogger();

        /// <summary>
        /// The file is backed up or deleted before any write, because ProcessLog would create the
        /// logger and could open the file first.
        /// </summary>
        public void Init(bool CreateBackup)
        {
            // Backup logfile
            if (CreateBackup)
            {
                BackupLogFile(FilePath, FileName, FileExtension);
            }
            else
            {
                // delete existing log file
                _fileHandling.DeleteFile(FilePath, FileName + FileExtension);
            }

            // Setup unhandled exception catcher to Logger
            SetupUnhandledExceptionHandling();

            // LogIn fills the prefix with this method's own caller details, so the header starts
            // with a "Logger.cs:line (Init)" IN marker.
            LogIn();
            Log("Start Logging --- Info/Debug/Exception Log", LogType.Info);
            Log("Logfile : " + FilePath + "/" + FileName + FileExtension, LogType.Info);
            Log("-----------------------------------------------------------", LogType.Info);
        }

        public void Log(string message, LogType type = LogType.Debug, [CallerFilePath] string path = null,
            [CallerLineNumber] int line = 0, [CallerMemberName] string method = "")
        {
            // Prefix String for better readability during debugging.
            message = PrefixLog(path, line, method) + " " + message;
            ProcessLog(message,type);
        }

        public void Log(LogType type, string message, [CallerFilePath] string path = null,
            [CallerLineNumber] int line = 0, [CallerMemberName] string method = "")
        {
            // Prefix String for better readability during debugging.
            message = PrefixLog(path, line, method) + " " + message;
            ProcessLog(message, type);
        }

        /// <summary>
        /// Writes the IN marker before the optional message, and LogOut writes it after, so a
        /// method's messages sit between its IN and OUT lines.
        /// </summary>
        public void LogIn(string message = "", [CallerFilePath] string path = null,
            [CallerLineNumber] int line = 0, [CallerMemberName] string method = "")
        {
            var pathTag = PrefixLog(path, line, method);
            ProcessLog(pathTag + " >>>>>>>>>> IN >>>>>>>>>>", LogType.Debug);
            if (!string.IsNullOrWhiteSpace(message))
                ProcessLog(pathTag + " " + message, LogType.Debug);
        }

        public void ShutdownLogManager()
        {
            LogManager.Shutdown();
        }

        public void LogOut(string message = "", [CallerFilePath] string path = null, [CallerLineNumber] int line = 0, [CallerMemberName] string method = "")
        {
            var pathTag = PrefixLog(path, line, method);

            if (!string.IsNullOrWhiteSpace(message))
                ProcessLog(pathTag + " " + message, LogType.Debug);
            ProcessLog(pathTag + " <<<<<<<<<< OUT <<<<<<<<<<", LogType.Debug);
        }

        public void LogException(Exception exception, LogType type = LogType.Error, [CallerFilePath] string path = null,
            [CallerLineNumber] int line = 0, [CallerMemberName] string method = "")
        {
            var pathTag = PrefixLog(path, line, method);
            // Each inner exception gets its own line at the same level, from the outermost to the
            // innermost.
            ProcessLog(pathTag + " [EXCEPTION] - Message: " + exception.Message, type);
            while (exception.InnerException != null)
            {
                exception = exception.InnerException;
                ProcessLog(pathTag + " [INNER EXCEPTION] - Message: " + exception.Message, type);
            }
        }

        /// <summary>
        /// Every call adds one more pair of handlers, so calling Init twice logs each unhandled
        /// exception twice.
        /// </summary>
        public void SetupUnhandledExceptionHandling()
        {
            // Catch exceptions from all threads in the AppDomain.
            AppDomain.CurrentDomain.UnhandledException += (s, e) =>
                LogUnhandledException(
                    e.ExceptionObject as Exception, "AppDomain.CurrentDomain.UnhandledException");

            // Catch exceptions from each AppDomain that uses a task scheduler for async operations.
            TaskScheduler.UnobservedTaskException += (s, e) =>
            {
                LogUnhandledException(e.Exception, "TaskScheduler.UnobservedTaskException");
                // Marks the task exception as observed, so the runtime treats it as handled after
                // it has been logged.
                e.SetObserved();
            };
        }

        private void BackupLogFile(string filePath, string fileName, string fileExtension)
        {
            // try to save backup
            try
            {
                // A missing directory or file is not an error here; there is simply nothing to
                // back up.
                if (!Directory.Exists(filePath)) return;
                if (!File.Exists(filePath + fileName + fileExtension)) return;
                // The copy overwrites any earlier .bak, so only one backup generation is kept. For
                // example, FAST.UI.Service.log becomes FAST.UI.Service.bak.
                File.Copy(filePath + fileName + fileExtension, filePath + fileName + ".bak", true);
                File.Delete((filePath + fileName + fileExtension));
            }
            catch (Exception)
            {
                // ignored
            }
        }

        private void ProcessLog(string message, LogType type)
        {
            EnsureLogger();
            switch (type)
            {
                case LogType.Fatal:
                    _log.Fatal(message);
                    break;
                case LogType.Error:
                    _log.Error(message);
                    break;
                case LogType.Warning:
                    _log.Warn(message);
                    break;
                case LogType.Info:
                    _log.Info(message);
                    break;
                // Debug and any value not listed above fall through to the Debug level.
                default:
                    _log.Debug(message);
                    break;
            }
        }

        private string PrefixLog(string path, int line, string method)
        {
            var fi = new FileInfo(path);
            return $"{fi.Name}:{line} ({method})";
        }

        private void EnsureLogger()
        {
            // Configuration runs once; later calls return here at once.
            if (_log != null)
                return;

            var entryAssembly = Assembly.GetEntryAssembly();
            var repository = LogManager.GetRepository(Assembly.GetEntryAssembly());
            var configFile = _fileHandling.GetConfigFile();
            XmlConfigurator.Configure(repository, configFile);

            // The logger is named after the entry module. For example, "My.App.dll" becomes "My
            // App".
            _log = LogManager.GetLogger(entryAssembly, entryAssembly?.ManifestModule.Name.Replace(".dll", "").Replace(".", " "));
        }

        public void LogUnhandledException(Exception exception, string source)
        {
            // This text is kept only if reading the assembly name below throws.
            string message = "Unhandled exception (" + source + ")";
            try
            {
                var assemblyName = Assembly.GetExecutingAssembly().GetName();
                message = $"Unhandled exception in {assemblyName.Name} v{assemblyName.Version}";
            }
            catch (Exception ex)
            {
                // Writes straight to _log instead of going through ProcessLog, so this method
                // relies on an earlier call having created the logger.
                _log.Fatal($"Exception in LogUnhandledException : {ex}");
                _log.Fatal("UnhandledException caught : " + ex.Message);
                _log.Fatal("UnhandledException StackTrace : " + ex.StackTrace);
            }
            finally
            {
                // Runs whether or not the name lookup succeeded, and logs the full exception, then
                // its message, then its stack trace.
                _log.Fatal($"{exception} : {message} ");
                _log.Fatal(exception.Message + " --- " + message + " ");
                _log.Fatal(exception.StackTrace + " --- " + message + " ");
            }
        }
    }
}
