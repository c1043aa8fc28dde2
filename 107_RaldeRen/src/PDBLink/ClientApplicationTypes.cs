namespace RaldeRen.PDBLink
{
    /// <summary>
    /// Application types of a client process.
    /// </summary>
    public enum ClientApplicationTypes
    {
        /// <summary>
        /// Signals that the process will run as a single process.
        /// </summary>
        Single = 0,

        /// <summary>
        /// Signals that the process will run as a client in a client server architecture.
        /// </summary>
		Client = 1,

        /// <summary>
        /// Signals that the process will run as a web client.
        /// </summary>
		WebClient = 2,

        /// <summary>
        /// Signals that the process will run as a ClickOnce client.
        /// </summary>
        ClickOnceClient = 3,

        /// <summary>
        /// Signals that the process will run as an OPC UA client.
        /// </summary>
        OpcUaClient = 4,

        // Used by the runtime client link (088 PDBLinker.IsWebProject).
        WebApp,
    }
}
