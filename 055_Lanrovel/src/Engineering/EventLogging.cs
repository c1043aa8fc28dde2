using System;
using System.Diagnostics;
using System.Globalization;

namespace Lanrovel.Engineering
{
    /// <summary>
    /// Class for Event logging
    /// </summary>
    public static class EventLogging
    {
        /// <summary>
        /// Name of the Event Log
        /// </summary>
        internal const string EventLogName = "Lanrovel Engineering";

        /// <summary>
        /// An instance of the event log
        /// </summary>
        private static EventLog eventLog;

        /// <summary>
        /// Gets or sets the current event source.
        /// </summary>
        public static EventSource CurrentEventSource { get; set; }


        /// <summary>
        /// Create the event sources
        /// </summary>
        public static void CreateEventSources()
        {
            // Each name of the EventSource enum becomes an event source registered under the
            // "Lanrovel Engineering" log.
            foreach (var eventSource in Enum.GetNames(typeof(EventSource)))
            {
                // Checking or creating a source can fail without administrative rights; each name
                // is tried on its own, so one failure does not stop the others.
                try
                {
                    if (!EventLog.SourceExists(eventSource))
                    {
                        EventLog.CreateEventSource(eventSource, EventLogName);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Writes a log entry for the current event source
        /// </summary>
        /// <param name="entryType">The entry type.</param>
        /// <param name="format">The message to log in String.Format syntax</param>
        /// <param name="args">The args.</param>
        public static void WriteLog(EventLogEntryType entryType, string format, params object[] args)
        {
            WriteLog(CurrentEventSource, entryType, format, args);
        }

        /// <summary>
        /// Writes to the event log.
        /// </summary>
        /// <param name="eventSource">The event source.</param>
        /// <param name="entryType">Type of the entry.</param>
        /// <param name="format">The message to log in String.Format syntax.</param>
        /// <param name="args">The arguments.</param>
        /// <exception cref="System.ArgumentNullException"></exception>
        public static void WriteLog(EventSource eventSource, EventLogEntryType entryType, string format, params object[] args)
        {
            // A blank format throws even for EventSource.None, because this check runs before the
            // None check.
            if (String.IsNullOrWhiteSpace(format))
                throw new ArgumentNullException("format");

            // EventSource.None turns logging off for the caller.
            if (eventSource == EventSource.None)
            {
                return;
            }

            // Write failures, including a FormatException from a bad format string, are swallowed
            // so that logging never breaks the caller.
            try
            {
                if (eventLog == null)
                {
                    eventLog = new EventLog();
                }

                eventLog.Source = eventSource.ToString();
                
                // The invariant culture keeps messages the same on every machine, e.g. "{0}" with
                // 1.5 gives "1.5" rather than "1,5".
                eventLog.WriteEntry(String.Format(CultureInfo.InvariantCulture, format, args), entryType);
            }
            catch
            {
            }
        }
    }
}
