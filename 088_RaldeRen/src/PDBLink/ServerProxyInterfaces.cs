using System;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.ProjectFileModel;
using RaldeRen.RemoteService;
using RaldeRen.Runtime;

namespace RaldeRen.PDBLink
{
    /// <summary>
    /// This class handles server specific data.
    /// </summary>
    internal interface IServerProxy
    {
        /// <summary>
        /// Lists the operations callers use on a server proxy, whether the server is local or
        /// remote.
        /// </summary>
        string Name { get; }

        IServerAdapter Server { get; }

        ServerProjectConfig Configuration { get; }

        bool EventsAreAttached { get; }

        void AttachToRuntimeEvents(IPDBLinkEventForwarder eventForwarder);
		/// <summary>
        /// Stops dispatching all server events to the client while retaining the connection and event subscription
        /// </summary>
        void DetachFromRuntimeEvents();

        /// <summary>
        /// Connects to alarm server if server project is configured to use external alarms.
        /// </summary>
        Task ConnectToAlarmServerAsync();

        /// <summary>
        /// Disable reload project mechanism and treat all further server disconnects as a shutdown event.
        /// </summary>
        void PrepareShutdown();

        Task<bool> CreateRuntimeConnectionAsync(LocalServerManagerProxy localServerManagerProxy, CancellationToken ct);

        bool IsConnected { get; }
    }

    /// <summary>
    /// Internal interface for remote server
    /// </summary>
    internal interface IRemoteServerProxy : IServerProxy
    {
        /// <summary>
        /// Event, wenn die Verbindung zum Server getrennt wird
        /// </summary>
        event System.EventHandler<DisconnectedEventArgs> Disconnected;

        /// <summary>
        /// Event, wenn die Verbindung zum Server wiederhergestellt wird
        /// </summary>
        event System.EventHandler<System.EventArgs> Reconnected;

        /// <summary>
        /// Name einer Verbindung
        /// </summary>
        string ServerMachine { get; }

        /// <summary>
        /// TCP Port einer Verbindung
        /// </summary>
        int ServerPort { get; }

        
        void HandleSystemStarted();
        
        Task<PDBProjectServerStatus> GetStatusAsync();
    }


    internal interface IPDBLinkEventForwarder
    {
        //System events
        void FireValueChange(PDBValueChangeEventArgs e);
        void FireStorageChanged(PDBStorageChangedEventArgs e);

        //Alarms
        void FireChangedAlarms(PDBChangeAlarmEventArgs e);

        //Users/Rights
        void FireRightsModified(PDBRightsModifiedEventArgs e);

        void FireGroupsModified(PDBGroupsModifiedEventArgs e);

        void FireUsersModified(PDBUsersModifiedEventArgs e);

        //Recipes
        void FireRecipeLockStateChanged(PDBRecipeLockStateChangedEventArgs e);
        void FireRecipeTriggered(PDBRecipeTriggeredEventArgs e);

        //Trending
        void FireTrendDataRecorded(PDBTrendDataRecordedEventArgs e);
        void FireArchiveFileChanged(PDBArchiveFileChangedEventArgs e);

        //Texts
        void FireTextFormatsChanged(PDBTextFormatsChangedEventArgs e);

        //Logging
        void FireLoggingCategoriesModified(PDBLoggingCategoriesModifiedEventArgs e);

        void FireLoggingEventsModified(PDBLoggingEventsModifiedEventArgs e);
    }
}
