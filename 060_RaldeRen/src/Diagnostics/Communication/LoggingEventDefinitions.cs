using System;
using System.Collections.ObjectModel;
using RaldeRen.Communication.NetCommand;
using RaldeRen.NetCommands;

namespace RaldeRen.Diagnostics.Communication
{
    /// <summary>
    /// Describes one log entry.
    /// </summary>
    public class LogEntry : LogEvent
    {
        #region Overrides of LogEvent

        /// <summary>
        /// Runs only after the base Equals has checked the runtime types are equal, so the cast
        /// below cannot fail.
        /// </summary>
        protected override bool OnEquals(LogEvent other)
        {
            if (!base.OnEquals(other))
                return false;

            // Args are not part of equality or the hash, so entries differing only in Args compare
            // equal.
            var entry = (LogEntry) other;
            return Timestamp == entry.Timestamp &&
                   this.Severity == entry.Severity;
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            var typedObj = obj as LogEntry;
            // The as-cast rejects non-LogEntry objects; the base check then also requires the
            // exact same runtime type.
            return typedObj != null     && 
                   // base implementation includes null and type check
                   base.Equals(obj)     && 
                   this.Timestamp == typedObj.Timestamp &&
                   this.Severity == typedObj.Severity;
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            unchecked
            {
                // Combines the base hash with Timestamp and Severity, matching the fields compared
                // in equality; unchecked lets the multiplications wrap.
                int hashCode = -1748803053;
                hashCode = hashCode * -1521134295 + base.GetHashCode();
                hashCode = hashCode * -1521134295 + this.Timestamp.GetHashCode();
                hashCode = hashCode * -1521134295 + this.Severity.GetHashCode();
                return hashCode;
            }
        }

        #endregion

        /// <summary>Additional arguments of the log entry.</summary>
        public Object[] Args { get; set; }

        /// <summary>Timestamp the entry occurred.</summary>
        public DateTime Timestamp { get; set; }

        /// <summary>Severity of the log entry.</summary>
        public SystemLoggingSeverity Severity { get; set; }
    }

    /// <summary>
    /// Event argument for new log entries
    /// </summary>
    public class NewLogEntryEventArgs : EventArgs
    {
        /// <summary>Log entry that occurred and that the event refers to.</summary>
        public LogEntry Entry { get; set; }
    }

    /// <summary>
    /// A multi-language text
    /// </summary>
    public class LoggingText
    {
        /// <summary>Language that the text shall be used in.</summary>
        public string Lang { get; set; }       
        /// <summary>Text to be used</summary>
        public string Text { get; set; }        
    }

    /// <summary>
    /// Allows to describe logging events and the real behavior of the textual version.
    /// </summary>
    public class LogEventDefinition : LogEvent
    {
        /// <summary>Severity the event is based categorized.</summary>
        public SystemLoggingSeverity Severity { get; set; }

        /// <summary>Collection of multiple-language texts describing the literal text version of the event.</summary>
        public LoggingText[] Texts { get; set; }

        /// <summary>Flag indicating whether logging events to debug trace can be skipped for this event.</summary>
        public bool SkipDebugTrace { get; set; }
    }

    /// <summary>
    /// Collection of logging event definitions
    /// </summary>
    public class LoggingEventDefinitions : KeyedCollection<LogEvent, LogEventDefinition>
    {
        /// <inheritdoc />
        protected override LogEvent GetKeyForItem(LogEventDefinition item)
        {
            // Each definition is its own key, so lookup uses LogEvent equality: application id,
            // category and event name within the same runtime type.
            return item;
        }
    }
}
