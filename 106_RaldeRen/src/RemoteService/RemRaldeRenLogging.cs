using System;
using RaldeRen.NetCommands;

namespace RaldeRen.RemoteService
{
    /// <summary>
    /// Represents a logging category.
    /// </summary>
    public class RemLoggingCategory
    {
        /// <summary>
        /// Gets or sets the localizable name of the category.
        /// </summary>
        [Order(224)]
        public string LocalizableName { get; set; }

        /// <summary>
        /// Gets or sets the name of the category.
        /// </summary>
        [Order(227)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the names of the storage handlers of the category.
        /// </summary>
        [Order(230)]
        public string[] StorageHandlerNames { get; set; }

        /// <summary>
        /// Gets or sets the attached parameters of the category.
        /// </summary>
        [Order(233)]
        public RemParameter[] AttachedParameters { get; set; }

        /// <summary>
        /// Gets or sets the flag if the category is enabled.
        /// </summary>
        [Order(236)]
        public bool Enabled { get; set; }

        /// <summary>
        /// Gets or sets the sub categories of the category.
        /// </summary>
        [Order(239)]
        public RemLoggingCategory[] Categories { get; set; }
    }

    /// <summary>
    /// Represents a logging category definition.
    /// </summary>
    public class RemLoggingCategoryDefinition
    {
        /// <summary>
        /// Gets or sets the localizable name of the category.
        /// </summary>
        [Order(245)]
        public string LocalizableName { get; set; }

        /// <summary>
        /// Gets or sets the name of the category.
        /// </summary>
        [Order(248)]
        public string FullName { get; set; }

        /// <summary>
        /// Gets or sets the names of the storage handlers of the category.
        /// </summary>
        [Order(251)]
        public string[] StorageHandlerNames { get; set; }

        /// <summary>
        /// Gets or sets the attached parameters of the category.
        /// </summary>
        [Order(254)]
        public RemParameter[] AttachedParameters { get; set; }

        /// <summary>
        /// Gets or sets the flag if the category is enabled.
        /// </summary>
        [Order(257)]
        public bool Enabled { get; set; }
    }

    /// <summary>
    /// This class keeps the events which has the same category server side in one object to have only one roundtrip per category.
    /// </summary>
    public class RemEventCollection
    {
        /// <summary>
        /// Gets or sets the full name of the category.
        /// </summary>
        [Order(275)]
        public string CategoryFullName { get; set; }

        /// <summary>
        /// Gets or sets the log events.
        /// </summary>
        public RemLoggingEvent[] Events { get; set; }
    }

    /// <summary>
    /// Represents a log event.
    /// </summary>
    public class RemLoggingEvent
    {
        /// <summary>
        /// Gets or sets the name of the log event.
        /// </summary>
        [Order(283)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the localizable name.
        /// </summary>
        [Order(286)]
        public string LocalizableName { get; set; }

        /// <summary>
        /// Gets or sets the localizable text.
        /// </summary>
        [Order(289)]
        public string LocalizableText { get; set; }

        /// <summary>
        /// Gets or sets the enabled flag.
        /// </summary>
        [Order(292)]
        public bool Enabled { get; set; }

        /// <summary>
        /// Gets or sets the attached parameters.
        /// </summary>
        [Order(295)]
        public RemParameter[] AttachedParameters { get; set; }

        /// <summary>
        /// Gets or sets the storage handler names.
        /// </summary>
        [Order(298)]
        public string[] StorageHandlerNames { get; set; }
    }

    /// <summary>
    /// Represents the event arguments <see cref="RemNotifications.OnRemLoggingEventsModified"/> event.
    /// </summary>
    public class RemLoggingEventsModifiedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the name of the modifier.
        /// </summary>
        [Order(304)]
        public string ModifiedBy { get; set; }

        /// <summary>
        /// Gets or sets the cause for the modification.
        /// </summary>
        [Order(306)]
        public RemItemModifiedCause Cause { get; set; }

        /// <summary>
        /// Gets or sets the logging events.
        /// </summary>
        [Order(308)]
        public RemEventCollection LoggingEvents { get; set; }
    }

    /// <summary>
    /// Represents the event arguments <see cref="RemNotifications.OnRemLoggingCategoryModified"/> event.
    /// </summary>
    public class RemLoggingCategoryModifiedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the name of the modifier.
        /// </summary>
        [Order(314)]
        public string ModifiedBy { get; set; }

        /// <summary>
        /// Gets or sets the cause for the modification.
        /// </summary>
        [Order(316)]
        public RemItemModifiedCause Cause { get; set; }

        /// <summary>
        /// Gets or sets the logging category.
        /// </summary>
        [Order(318)]
        public RemLoggingCategoryDefinition LoggingCategory { get; set; }
    }

    /// <summary>
    /// Provides the progress report of an ongoing <see cref="RemRaldeRenLogging.GetHistoricalLogData"/> method call.
    /// </summary>
    public class RemGetHistoricalLogDataProgress
    {
        /// <summary>
        /// Gets or sets the name of the storage handler.
        /// </summary>
        [Order(324)]
        public string StorageHandlerName { get; set; }
        /// <summary>
        /// Gets or sets the log file name.
        /// </summary>
        [Order(327)]
        public string FileName { get; set; }
        /// <summary>
        /// Gets or sets the max. file count.
        /// </summary>
        [Order(330)]
        public int MaxFiles { get; set; }
        /// <summary>
        /// Gets or sets the log file index.
        /// </summary>
        [Order(333)]
        public int Index { get; set; }
    }

    /// <summary>
    /// Returns the result of a log write result.
    /// </summary>
    public class RemLogResult
    {
        /// <summary>
        /// Gets or sets the logging category.
        /// </summary>
        [Order(342)]
        public string CategoryFullName { get; set; }
        /// <summary>
        /// Gets or sets the logging event name.
        /// </summary>
        [Order(348)]
        public string EventName { get; set; }
        /// <summary>
        /// Gets or sets the result type.
        /// </summary>
        [Order(354)]
        public RemLogSuccess Success { get; set; }
    }

    /// <summary>
    /// Represents the entry of a <see cref="RemLoggingEvent"/> in the Server.
    /// </summary>
    /// <remarks>All properties except CategoryFullName and EventName can be optionally set.</remarks>
    public class RemLoggingEntry
    {
        /// <summary>
        /// Gets or sets the full name of the category.
        /// </summary>
        [Order(102)]
        public string CategoryFullName { get; set; }

        /// <summary>
        /// Gets or sets the name of the event.
        /// </summary>
        [Order(103)]
        public string EventName { get; set; }

        /// <summary>
        /// Gets or sets the time stamp to log. Specify <c>null</c> to set the current time of the
        /// server to the log entry.
        /// </summary>
        /// <value>If <c>null</c>, uses the time when the <see cref="RemRaldeRenLogging.Log(RemLoggingEntry)"/> method is being called.</value>
        [Order(104)]
        public DateTimeOffset? Timestamp { get; set; }

        /// <summary>
        /// Gets or sets an enumeration of storage handlers to log the events for. Specify <b>null</b> to
        /// define the storages to log by the project.
        /// </summary>
        /// <value>If <b>null</b>, uses the storages which are configured for the event in the project.</value>
        [Order(105)]
        public string[] StorageHandlerNames { get; set; }

        /// <summary>
        /// Gets or sets the description to append to the log entry. This description is stored
        /// together with the historical log entry if history storages are configured.
        /// </summary>
        /// <value>If <b>null</b>, uses the default description for the configured event.</value>
        [Order(106)]
        public string NoteText { get; set; }

        /// <summary>
        /// Gets or sets the attached parameter values.
        /// </summary>
        [Order(107)]
        public RemParameterValue[] ParameterValues { get; set; }
    }
}
