using System;
using System.Linq;
using System.Timers;

namespace RaldeRen.PDBLink
{
    /// <summary>
    /// Helper for client settings and dialog codes.
    /// </summary>
    public partial class PDBLinker
    {
        /// <summary>
        /// Creates settings for the given project.
        /// </summary>
        /// <param name="projectName">Name of the project.</param>
        /// <param name="projectVersion">Version of the project.</param>
        /// <returns>Project settings</returns>
        public static ClientSettings GetSettingsFromRegistry(string projectName, string projectVersion)
        {
            // Only the name and version are set; all other values come from the ClientSettings
            // constructor.
            return new ClientSettings
            {
                ProjectName = projectName,
                ProjectVersion = projectVersion
            };
        }

#if PDBLINKER_DIALOGS_107
        // Built from 088's PDBLinker.RemoveFunctionsAndDialogs.cs, which holds the same codes; this copy stays out.
        /// <summary>
        /// Dialog codes: positive values are trace or progress notices, negative values are errors.
        /// </summary>
        public enum Dialogs
        {
            /// <summary>
            /// The trace start server
            /// </summary>
            TraceStartServer = 1,
            /// <summary>
            /// The trace license ok
            /// </summary>
            TraceLicenseOK = 2,
            /// <summary>
            /// The trace server started
            /// </summary>
            TraceServerStarted = 3,
            /// <summary>
            /// The trace all server started
            /// </summary>
            TraceAllServerStarted = 4,
            /// <summary>
            /// The trace server reconnected
            /// </summary>
            TraceServerReconnected = 5,
            /// <summary>
            /// The trace connect to remote server
            /// </summary>
            TraceConnectToRemoteServer = 6,
            /// <summary>
            /// The trace connect to local server
            /// </summary>
            TraceConnectToLocalServer = 7,
            /// <summary>
            /// The trace sys vars ok
            /// </summary>
            TraceSysVarsOK = 8,
            /// <summary>
            /// The trace master changed
            /// </summary>
            TraceMasterChanged = 9,
            /// <summary>
            /// The trace client started without server
            /// </summary>
            TraceClientStartedWithoutServer = 10,
            /// <summary>
            /// The error register remoting
            /// </summary>
            ErrorRegisterRemoting = -1,
            /// <summary>
            /// The error start ralderen server
            /// </summary>
            ErrorStartRaldeRenServer = -2,
            /// <summary>
            /// The error kernel connection
            /// </summary>
            ErrorKernelConnection = -3,
            /// <summary>
            /// The error load communicator
            /// </summary>
            ErrorLoadCommunicator = -4,
            /// <summary>
            /// The error dongle VWN not allowed
            /// </summary>
            ErrorDongleVWNNotAllowed = -5,
            /// <summary>
            /// The error dongle to many viewers
            /// </summary>
            ErrorDongleToManyViewers = -6,
            /// <summary>
            /// The error dongle remote not allowed
            /// </summary>
            ErrorDongleRemoteNotAllowed = -7,
            /// <summary>
            /// The error dongle to many client
            /// </summary>
            ErrorDongleToManyClient = -8,
            /// <summary>
            /// The error dongle unknown
            /// </summary>
            ErrorDongleUnknown = -9,
            /// <summary>
            /// The error dongle demo
            /// </summary>
            ErrorDongleDemo = -10,
            /// <summary>
            /// The error dongle4 hours
            /// </summary>
            ErrorDongle4Hours = -11,
            /// <summary>
            /// The error cant start server project
            /// </summary>
            ErrorCantStartServerProject = -12,
            /// <summary>
            /// The error test time exeeded
            /// </summary>
            ErrorTestTimeExeeded = -13,
            /// <summary>
            /// The error internal function call
            /// </summary>
            ErrorInternalFunctionCall = -14,
            /// <summary>
            /// The error server not in list
            /// </summary>
            ErrorServerNotInList = -15,
            /// <summary>
            /// The error server reconnected
            /// </summary>
            ErrorServerReconnected = -16,
            /// <summary>
            /// The error viewer
            /// </summary>
            ErrorViewer = -17,
            /// <summary>
            /// The error server connection lost
            /// </summary>
            ErrorServerConnectionLost = -18,
            /// <summary>
            /// The error server restarting
            /// </summary>
            ErrorServerRestarting = -19,
            /// <summary>
            /// The error server connection fault
            /// </summary>
            ErrorServerConnectionFault = -20,
            /// <summary>
            /// The error TCPIP connection fault
            /// </summary>
            ErrorTCPIPConnectionFault = -21,
            /// <summary>
            /// The error TCPIP comm fault
            /// </summary>
            ErrorTCPIPCommFault = -22,
            /// <summary>
            /// The error project start timeout
            /// </summary>
            ErrorProjectStartTimeout = -23,
            /// <summary>
            /// The error all connections failed
            /// </summary>
            ErrorAllConnectionsFailed = -24,
            /// <summary>
            /// The error get sys var handle
            /// </summary>
            ErrorGetSysVarHandle = -25,
            /// <summary>
            /// The error connect to sys var
            /// </summary>
            ErrorConnectToSysVar = -26,
            /// <summary>
            /// The error sync interface
            /// </summary>
            ErrorSyncInterface = -27,
            /// <summary>
            /// The error change server
            /// </summary>
            ErrorChangeServer = -28,
            /// <summary>
            /// The error timeout
            /// </summary>
            ErrorTimeout = -29,
            /// <summary>
            /// The error load server project
            /// </summary>
            ErrorLoadServerProject = -30
        }
#endif
    }

    /// <summary>
    /// Connection state of a server, with an error code.
    /// </summary>
    public class PDBSystemConnectionEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the server.
        /// </summary>
        /// <value>
        /// The server.
        /// </value>
        public string Server { get; set; }
        /// <summary>
        /// Gets or sets the connected.
        /// </summary>
        /// <value>
        /// The connected.
        /// </value>
        public ConnectionState Connected { get; set; }
        /// <summary>
        /// Gets or sets the error.
        /// </summary>
        /// <value>
        /// The error.
        /// </value>
        public int Error { get; set; }
    }

    /// <summary>
    /// Key event data with two integer values.
    /// </summary>
    public class PDBKeyPressedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the down.
        /// </summary>
        /// <value>
        /// The down.
        /// </value>
        public int Down { get; set; }

        /// <summary>
        /// Gets or sets the code.
        /// </summary>
        /// <value>
        /// The code.
        /// </value>
        public int Code { get; set; }
    }

    /// <summary>
    /// Carries a batch of variable value changes from a server, with a success flag.
    /// </summary>
    public class PDBValueChangeEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the server.
        /// </summary>
        /// <value>
        /// The server.
        /// </value>
        public string Server { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="PDBValueChangeEventArgs"/> is success.
        /// </summary>
        /// <value>
        ///   <c>true</c> if success; otherwise, <c>false</c>.
        /// </value>
        public bool Success { get; set; }
        /// <summary>
        /// Gets or sets the changed values.
        /// </summary>
        /// <value>
        /// The changed values.
        /// </value>
        public RemoteService.RemVariableValueChange[] ChangedValues { get; set; }

    }

    /// <summary>
    /// Result of an asynchronous read; Ticket pairs it with the request that started it.
    /// </summary>
    public class PDBAsyncReadEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the server.
        /// </summary>
        /// <value>
        /// The server.
        /// </value>
        public string Server { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="PDBAsyncReadEventArgs"/> is success.
        /// </summary>
        /// <value>
        ///   <c>true</c> if success; otherwise, <c>false</c>.
        /// </value>
        public bool Success { get; set; }
        /// <summary>
        /// Gets or sets the variable values.
        /// </summary>
        /// <value>
        /// The variable values.
        /// </value>
        public RemoteService.RemVariableValue[] VariableValues { get; set; }
        /// <summary>
        /// Gets or sets the ticket.
        /// </summary>
        /// <value>
        /// The ticket.
        /// </value>
        public int Ticket { get; set; }
    }

    /// <summary>
    /// Success flag for a system running notification.
    /// </summary>
    public class PDBSystemRunningEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="PDBSystemRunningEventArgs"/> is success.
        /// </summary>
        /// <value>
        ///   <c>true</c> if success; otherwise, <c>false</c>.
        /// </value>
        public bool Success { get; set; }
    }

    /// <summary>
    /// Result of an asynchronous write; Ticket pairs it with its request, with per-variable error
    /// codes.
    /// </summary>
    public class PDBAsyncWriteEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the server.
        /// </summary>
        /// <value>
        /// The server.
        /// </value>
        public string Server { get; set; }
        /// <summary>
        /// Gets or sets the ticket.
        /// </summary>
        /// <value>
        /// The ticket.
        /// </value>
        public int Ticket { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="PDBAsyncWriteEventArgs"/> is success.
        /// </summary>
        /// <value>
        ///   <c>true</c> if success; otherwise, <c>false</c>.
        /// </value>
        public bool Success { get; set; }
        /// <summary>
        /// Gets or sets the error handles.
        /// </summary>
        /// <value>
        /// The error handles.
        /// </value>
        public RemoteService.RemVariableErrorCode[] ErrorHandles { get; set; }
    }

    /// <summary>
    /// Event arguments for a ping.
    /// </summary>
    /// <seealso cref="System.EventArgs" />
    public class PDBPingEventArgs : EventArgs
    {
        /// <summary>
        /// Represents a PDBPingEventArgs with no event data.
        /// </summary>
        public static readonly PDBPingEventArgs Empty = new PDBPingEventArgs();
    }

    /// <summary>
    /// Has no data, so the shared Empty instance can be reused.
    /// </summary>
    public class PDBSystemShutdownEventArgs : EventArgs
    {
        /// <summary>
        /// Represents a PDBSystemShutdownEventArgs with no event data.
        /// </summary>
        public static readonly PDBSystemShutdownEventArgs Empty = new PDBSystemShutdownEventArgs();
    }

    /// <summary>
    /// Carries a user idle time in seconds.
    /// </summary>
    public class PDBUserIdleEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the seconds.
        /// </summary>
        /// <value>
        /// The seconds.
        /// </value>
        public int Seconds { get; set; }
    }

    /// <summary>
    /// Rights changed on a server, with the cause of the change.
    /// </summary>
    public class PDBRightsModifiedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the server.
        /// </summary>
        /// <value>
        /// The server.
        /// </value>
        public string Server { get; set; }
        /// <summary>
        /// Gets or sets the cause.
        /// </summary>
        /// <value>
        /// The cause.
        /// </value>
        public RemoteService.RemItemModifiedCause Cause { get; set; }
        /// <summary>
        /// Gets or sets the rights.
        /// </summary>
        /// <value>
        /// The rights.
        /// </value>
        public RemoteService.RemRight[] Rights { get; set; }
    }

    /// <summary>
    /// User groups changed on a server, with the cause of the change.
    /// </summary>
    public class PDBGroupsModifiedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the server.
        /// </summary>
        /// <value>
        /// The server.
        /// </value>
        public string Server { get; set; }
        /// <summary>
        /// Gets or sets the cause.
        /// </summary>
        /// <value>
        /// The cause.
        /// </value>
        public RemoteService.RemItemModifiedCause Cause { get; set; }
        /// <summary>
        /// Gets or sets the groups.
        /// </summary>
        /// <value>
        /// The groups.
        /// </value>
        public RemoteService.RemUserGroup[] Groups { get; set; }
    }

    /// <summary>
    /// Users changed on a server, with the cause of the change.
    /// </summary>
    public class PDBUsersModifiedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the server.
        /// </summary>
        /// <value>
        /// The server.
        /// </value>
        public string Server { get; set; }
        /// <summary>
        /// Gets or sets the cause.
        /// </summary>
        /// <value>
        /// The cause.
        /// </value>
        public RemoteService.RemItemModifiedCause Cause { get; set; }
        /// <summary>
        /// Gets or sets the users.
        /// </summary>
        /// <value>
        /// The users.
        /// </value>
        public RemoteService.RemUserInfo[] Users { get; set; }
    }

    /// <summary>
    /// Alarm state changes from a server.
    /// </summary>
    public class PDBChangeAlarmEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the server.
        /// </summary>
        /// <value>
        /// The server.
        /// </value>
        public string Server { get; set; }
        /// <summary>
        /// Gets or sets the alarms.
        /// </summary>
        /// <value>
        /// The alarms.
        /// </value>
        public RemoteService.RemAlarmStateInfo[] Alarms { get; set; }
    }

    /// <summary>
    /// Stored alarms answering a historical request, matched by Ticket.
    /// </summary>
    public class PDBHistoricalAlarmEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the server.
        /// </summary>
        /// <value>
        /// The server.
        /// </value>
        public string Server { get; set; }
        /// <summary>
        /// Gets or sets the ticket.
        /// </summary>
        /// <value>
        /// The ticket.
        /// </value>
        public int Ticket { get; set; }
        /// <summary>
        /// Gets or sets the alarms.
        /// </summary>
        /// <value>
        /// The alarms.
        /// </value>
        public RemoteService.RemStoredAlarm[] Alarms { get; set; }
    }

    /// <summary>
    /// Alarm ticker notice with an event code and two parameters.
    /// </summary>
    public class PDBAlarmTickerEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the server.
        /// </summary>
        /// <value>
        /// The server.
        /// </value>
        public string Server { get; set; }
        /// <summary>
        /// Gets or sets the event.
        /// </summary>
        /// <value>
        /// The event.
        /// </value>
        public int Event { get; set; }
        /// <summary>
        /// Gets or sets the param1.
        /// </summary>
        /// <value>
        /// The param1.
        /// </value>
        public string Param1 { get; set; }
        /// <summary>
        /// Gets or sets the param2.
        /// </summary>
        /// <value>
        /// The param2.
        /// </value>
        public int Param2 { get; set; }
    }

    /// <summary>
    /// Historical logging entries answering a request, matched by Ticket.
    /// </summary>
    public class PDBHistoricalLoggingEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the server.
        /// </summary>
        /// <value>
        /// The server.
        /// </value>
        public string Server { get; set; }
        /// <summary>
        /// Gets or sets the ticket.
        /// </summary>
        /// <value>
        /// The ticket.
        /// </value>
        public int Ticket { get; set; }
        /// <summary>
        /// Gets or sets the log data.
        /// </summary>
        /// <value>
        /// The log data.
        /// </value>
        public RemoteService.RemHistoricalLoggingEntry[] LogData { get; set; }
    }

    /// <summary>
    /// Logging ticker notice with an event code and two parameters.
    /// </summary>
    public class PDBLoggingTickerEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the server.
        /// </summary>
        /// <value>
        /// The server.
        /// </value>
        public string Server { get; set; }
        /// <summary>
        /// Gets or sets the event.
        /// </summary>
        /// <value>
        /// The event.
        /// </value>
        public int Event { get; set; }
        /// <summary>
        /// Gets or sets the param1.
        /// </summary>
        /// <value>
        /// The param1.
        /// </value>
        public string Param1 { get; set; }
        /// <summary>
        /// Gets or sets the param2.
        /// </summary>
        /// <value>
        /// The param2.
        /// </value>
        public int Param2 { get; set; }
    }

    /// <summary>
    /// Enabled state for a set of events in a logging category.
    /// </summary>
    public class PDBLogStatesChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the server.
        /// </summary>
        /// <value>
        /// The server.
        /// </value>
        public string Server { get; set; }
        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        /// <value>
        /// The category.
        /// </value>
        public string Category { get; set; }
        /// <summary>
        /// Gets or sets the events.
        /// </summary>
        /// <value>
        /// The events.
        /// </value>
        public string[] Events { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="PDBLogStatesChangedEventArgs"/> is enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if enabled; otherwise, <c>false</c>.
        /// </value>
        public bool Enabled { get; set; }
    }

    /// <summary>
    /// Logging events changed, with who changed them and the cause.
    /// </summary>
    public class PDBLoggingEventsModifiedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the server.
        /// </summary>
        /// <value>
        /// The server.
        /// </value>
        public string Server { get; set; }
        /// <summary>
        /// Gets or sets the modified by.
        /// </summary>
        /// <value>
        /// The modified by.
        /// </value>
        public string ModifiedBy { get; set; }
        /// <summary>
        /// Gets or sets the cause.
        /// </summary>
        /// <value>
        /// The cause.
        /// </value>
        public RemoteService.RemItemModifiedCause Cause { get; set; }
        /// <summary>
        /// Gets or sets the logging events.
        /// </summary>
        /// <value>
        /// The logging events.
        /// </value>
        public RemoteService.RemEventCollection LoggingEvents { get; set; }
    }

    /// <summary>
    /// A logging category definition changed, with who changed it and the cause.
    /// </summary>
    public class PDBLoggingCategoriesModifiedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the server.
        /// </summary>
        /// <value>
        /// The server.
        /// </value>
        public string Server { get; set; }
        /// <summary>
        /// Gets or sets the modified by.
        /// </summary>
        /// <value>
        /// The modified by.
        /// </value>
        public string ModifiedBy { get; set; }
        /// <summary>
        /// Gets or sets the cause.
        /// </summary>
        /// <value>
        /// The cause.
        /// </value>
        public RemoteService.RemItemModifiedCause Cause { get; set; }
        /// <summary>
        /// Gets or sets the logging category.
        /// </summary>
        /// <value>
        /// The logging category.
        /// </value>
        public RemoteService.RemLoggingCategoryDefinition LoggingCategory { get; set; }
    }

    /// <summary>
    /// Recipe action result, with its source and action.
    /// </summary>
    public class PDBRecipeTriggeredEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the server.
        /// </summary>
        /// <value>
        /// The server.
        /// </value>
        public string Server { get; set; }
        /// <summary>
        /// Gets or sets the source.
        /// </summary>
        /// <value>
        /// The source.
        /// </value>
        public RemoteService.RemRecipeChangedSource Source { get; set; }
        /// <summary>
        /// Gets or sets the action.
        /// </summary>
        /// <value>
        /// The action.
        /// </value>
        public RemoteService.RemRecipeChangedAction Action { get; set; }
        /// <summary>
        /// Gets or sets the result.
        /// </summary>
        /// <value>
        /// The result.
        /// </value>
        public RemoteService.RemRecipeResultData Result { get; set; }
    }

    /// <summary>
    /// Lock state change for a recipe class.
    /// </summary>
    public class PDBRecipeLockStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the server.
        /// </summary>
        /// <value>
        /// The server.
        /// </value>
        public string Server { get; set; }
        /// <summary>
        /// Gets or sets the class.
        /// </summary>
        /// <value>
        /// The class.
        /// </value>
        public string Class { get; set; }
        /// <summary>
        /// Gets or sets the state of the lock.
        /// </summary>
        /// <value>
        /// The state of the lock.
        /// </value>
        public RemoteService.RemRecipeLockState LockState { get; set; }
    }

    /// <summary>
    /// Newly recorded trend data for an archive.
    /// </summary>
    public class PDBTrendDataRecordedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the server.
        /// </summary>
        /// <value>
        /// The server.
        /// </value>
        public string Server { get; set; }
        /// <summary>
        /// Gets or sets the archive.
        /// </summary>
        /// <value>
        /// The archive.
        /// </value>
        public string Archive { get; set; }
        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        /// <value>
        /// The data.
        /// </value>
        public RemoteService.RemTrendData[] Data { get; set; }
    }

    /// <summary>
    /// Historical trend data answering a request, matched by Ticket; From and To are untyped range
    /// bounds.
    /// </summary>
    public class PDBHistoricalTrendDataEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the server.
        /// </summary>
        /// <value>
        /// The server.
        /// </value>
        public string Server { get; set; }
        /// <summary>
        /// Gets or sets the archive.
        /// </summary>
        /// <value>
        /// The archive.
        /// </value>
        public string Archive { get; set; }
        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        /// <value>
        /// The data.
        /// </value>
        public RemoteService.RemTrendData[] Data { get; set; }
        /// <summary>
        /// Gets or sets the ticket.
        /// </summary>
        /// <value>
        /// The ticket.
        /// </value>
        public int Ticket { get; set; }
        /// <summary>
        /// Gets or sets the file.
        /// </summary>
        /// <value>
        /// The file.
        /// </value>
        public string File { get; set; }
        /// <summary>
        /// Gets or sets from.
        /// </summary>
        /// <value>
        /// From.
        /// </value>
        public object From { get; set; }
        /// <summary>
        /// Gets or sets to.
        /// </summary>
        /// <value>
        /// To.
        /// </value>
        public object To { get; set; }
    }

    /// <summary>
    /// Archive file change, with its cause.
    /// </summary>
    public class PDBArchiveFileChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the server.
        /// </summary>
        /// <value>
        /// The server.
        /// </value>
        public string Server { get; set; }
        /// <summary>
        /// Gets or sets the name of the archive.
        /// </summary>
        /// <value>
        /// The name of the archive.
        /// </value>
        public string ArchiveName { get; set; }
        /// <summary>
        /// Gets or sets the cause.
        /// </summary>
        /// <value>
        /// The cause.
        /// </value>
        public RemoteService.RemArchiveFileChangeCause Cause { get; set; }
    }

    /// <summary>
    /// Storage change, with current and previous context and the user and machine that caused it.
    /// </summary>
    public class PDBStorageChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the server.
        /// </summary>
        /// <value>
        /// The server.
        /// </value>
        public string Server { get; set; }
        /// <summary>
        /// Gets or sets the action.
        /// </summary>
        /// <value>
        /// The action.
        /// </value>
        public RemoteService.RemChangeStorageAction Action { get; set; }
        /// <summary>
        /// Gets or sets the name of the server.
        /// </summary>
        /// <value>
        /// The name of the server.
        /// </value>
        public string ServerName { get; set; }
        /// <summary>
        /// Gets or sets the name of the storage handler.
        /// </summary>
        /// <value>
        /// The name of the storage handler.
        /// </value>
        public string StorageHandlerName { get; set; }
        /// <summary>
        /// Gets or sets the current.
        /// </summary>
        /// <value>
        /// The current.
        /// </value>
        public RemoteService.RemContextInfo Current { get; set; }
        /// <summary>
        /// Gets or sets the previous.
        /// </summary>
        /// <value>
        /// The previous.
        /// </value>
        public RemoteService.RemContextInfo Previous { get; set; }
        /// <summary>
        /// Gets or sets the name of the user.
        /// </summary>
        /// <value>
        /// The name of the user.
        /// </value>
        public string UserName { get; set; }
        /// <summary>
        /// Gets or sets the name of the machine.
        /// </summary>
        /// <value>
        /// The name of the machine.
        /// </value>
        public string MachineName { get; set; }
    }

    /// <summary>
    /// Text formats changed for the listed LCIDs.
    /// </summary>
    public class PDBTextFormatsChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the server.
        /// </summary>
        /// <value>
        /// The server.
        /// </value>
        public string Server { get; set; }
        /// <summary>
        /// Gets or sets the LCIDs.
        /// </summary>
        /// <value>
        /// The LCIDs.
        /// </value>
        public int[] LCIDs { get; set; }
    }
}
