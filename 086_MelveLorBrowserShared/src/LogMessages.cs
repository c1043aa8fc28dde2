using System;
using System.Collections.Generic;

namespace MelveLor.Browser.Shared
{
    /// <summary>
    /// The messages a browser collects while it reads its address space: kept for the messages
    /// dialog and written to the browser's log file.
    /// </summary>
    public static class LogMessages
    {
        public static List<string> Messages { get; } = new List<string>();

        public static void CreateMessageLogEntry(string message, string source)
        {
            Add(source + ": " + message);
        }

        public static void CreateErrorLogEntry(Exception exception, string source, string message)
        {
            Add(source + ": " + message + (exception == null ? "" : " (" + exception.GetType().Name + ": " + exception.Message + ")"));
        }

        private static void Add(string entry)
        {
            lock (Messages)
            {
                Messages.Add(entry);
            }
            try
            {
                LogFile.WriteDateAndCRLF(entry);
            }
            catch (System.IO.IOException)
            {
                // The log file is a copy; the message stays in Messages.
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
    }
}
