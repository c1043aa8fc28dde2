namespace FAST.UI.Auth.OPCUA
{
    /// <summary>
    /// The current client state.
    /// </summary>
    public enum ClientState
    {
        /// <summary>
        /// The client is not connected to a server.
        /// </summary>
        Disconnected,

        /// <summary>
        /// Discovery state for a connected socket.
        /// </summary>
        StartDiscovery,
        /// <summary>
        /// Values keep declaration order starting at 0, so inserting or reordering members changes
        /// the numbers of every later state.
        /// </summary>
        GetEndpointsDone,
        FindServersDone,

        /// <summary>
        /// Discovery state for a reverse socket.
        /// </summary>
        StartReverseDiscovery,
        ReverseFindServersDone,
        ReverseGetEndpointsDone,

        /// <summary>
        /// The client is connected to a Server endpoint.
        /// </summary>
        Connected,
        /// <summary>
        /// These states follow Connected; they record the last operation that completed on a
        /// connected client.
        /// </summary>
        BrowseDone,
        HistoryReadDone,
        HistoryReadEventsDone,
        AcknowledgeAlarms,

        /// <summary>
        /// Shutting down.
        /// </summary>
        Shutdown
    }
}
