using System;
using System.Runtime.CompilerServices;

namespace FAST.UI.Logging.Contracts
{
    /// <summary>
    /// File logger of the FAST UI services and the EASY UI Designer. The caller's file, line and
    /// member are filled in by the compiler.
    /// </summary>
    public interface ILogger
    {
        string FilePath { get; set; }
        string FileName { get; set; }
        string FileExtension { get; set; }

        /// <summary>
        /// Starts the log file: keeps the previous one as .bak or deletes it, hooks unhandled
        /// exceptions and writes the header.
        /// </summary>
        void InitLogFile(bool createBackup = false);

        /// <summary>
        /// Configures the logging framework from its configuration file.
        /// </summary>
        void Init();

        void Log(string message, LogType type = LogType.Debug, [CallerFilePath] string path = null,
            [CallerLineNumber] int line = 0, [CallerMemberName] string method = "");

        void Log(LogType type, string message, [CallerFilePath] string path = null,
            [CallerLineNumber] int line = 0, [CallerMemberName] string method = "");

        void LogIn(string message = "", [CallerFilePath] string path = null,
            [CallerLineNumber] int line = 0, [CallerMemberName] string method = "");

        void LogOut(string message = "", [CallerFilePath] string path = null,
            [CallerLineNumber] int line = 0, [CallerMemberName] string method = "");

        void LogException(Exception exception, LogType type = LogType.Error, [CallerFilePath] string path = null,
            [CallerLineNumber] int line = 0, [CallerMemberName] string method = "");

        void ShutdownLogManager();
    }
}
