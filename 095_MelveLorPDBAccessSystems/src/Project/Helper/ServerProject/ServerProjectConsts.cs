/*
 * Gives the text keys for server project settings as string constants, each equal to its own name.
 * Nodes holds a root node key, and Columns holds connection column names such as server and slave
 * computer names, ports, timeouts and delays.
 */
namespace MelveLor.PDB.Access.Systems.Project.Helper.ServerProject
{
    class ServerProjectConsts
    {
        internal class Nodes
        {
            /// <summary>
            /// The text "ServerProjects" is also the section name ServerProjectsHelper uses for
            /// TcfgSystem.
            /// </summary>
            internal const string KeyRoot = "ServerProjects";
        }
        internal class Columns
        {
            internal const string Name = "Name";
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
