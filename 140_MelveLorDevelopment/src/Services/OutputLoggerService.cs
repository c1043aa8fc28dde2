using System;
using SybeRen.PlugInManager.Shared;

namespace MelveLor.Development.Services
{
    /// <summary>
    /// Writes entries to the studio's output window. The window itself belongs to the studio, which
    /// is not part of this tree; here the entries go to the process's standard output, one per line.
    /// </summary>
    public class OutputLoggerService
    {
        public static OutputLoggerService Instance { get; } = new OutputLoggerService();

        public void LogEntryToOutput(string message)
        {
            Console.Out.WriteLine(message);
        }

        /// <summary>
        /// With appendSeverity the severity is put in front of the message, e.g. "Error: ...".
        /// </summary>
        public void LogEntryToOutput(string message, LoggingSeverity severity, bool appendSeverity)
        {
            LogEntryToOutput(appendSeverity ? severity + ": " + message : message);
        }

        public void LogDebugEntryToOutput(string message)
        {
            LogEntryToOutput(message);
        }
    }
}
