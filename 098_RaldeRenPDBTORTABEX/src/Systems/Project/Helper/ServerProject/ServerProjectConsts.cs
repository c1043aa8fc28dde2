/*
 * Names shared by the server project editor tables. Nodes holds the root key string for server
 * projects. Columns holds one string constant for each editable field, covering the name,
 * reconnect and timeout settings, the server and slave computer names and ports, and the startup
 * delays. Any code that reads or writes a row by these names depends on them being identical.
 */
namespace RaldeRen.PDB.TORTABEX.Systems.Project.Helper.ServerProject
{
    class ServerProjectConsts
    {
        internal class Nodes
        {
            /// <summary>
            /// Root key string for server projects, kept apart from the column names.
            /// </summary>
            internal const string KeyRoot = "ServerProjects";
        }

        /// <summary>
        /// Columnnames in the Editortables.
        /// </summary>
        internal class Columns
        {
            internal const string Name = "Name";
            internal const string ReconnectOnError = "ReconnectOnError";
            internal const string MaxReconnect = "MaxReconnect";
            internal const string RPCTimeOut = "RPCTimeOut";
            internal const string ConnectionAttempts = "ConnectionAttempts";
            internal const string ConnectionTimeout = "ConnectionTimeout";
            internal const string ServerProject = "ServerProject";
            internal const string ServerComputerName = "ServerComputerName";
            internal const string ServerPort = "ServerPort";
            internal const string SlaveComputerName = "SlaveComputerName";
            internal const string SlaveServerPort = "SlaveServerPort";
            internal const string SlaveConnectDelay = "SlaveConnectDelay";
            internal const string VariableInitializationDelay = "VariableInitializationDelay";
            internal const string ConnectSlaveAtStartUp = "ConnectSlaveAtStartUp";
        }
    }
}
