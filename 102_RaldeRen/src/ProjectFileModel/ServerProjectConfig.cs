/*
 * Describes how a client connects to one server project and, in the derived type, also to a second
 * slave server for redundancy. Both types set constructor defaults for connection, retry and
 * timing values. A zero timeout reads back as infinite, and renaming reports the old name to the
 * hierarchy.
 */
using int32 = System.Int32;
using uint32 = System.UInt32;
using bool_t = System.Boolean;
using time_t = System.Int32;
using uint64 = System.UInt64;
using String = System.String;
using System;
using RaldeRen.Communication;
using RaldeRen.ProjectFileModel.Internals;
using RaldeRen.Xaml;

namespace RaldeRen.ProjectFileModel
{

#region Class PROJECTCONFIG

    public class ServerProjectConfig : ConfigurationBase<ClientConfig>
    {
        private string name;
        public string Name
        {
            get => name;
            set
            {
                // GetName is called before the assignment so that the change notice carries the
                // previous name.
                string oldName = GetName();
                name = value;
                HierarchicalItemExtension.NameHasChanged(this, oldName);
            }
        }
        private TimeSpan connectionTimeout;
        private TimeSpan timeout;

        public ServerProjectConfig()
        {
            name = string.Empty;
            ConnectionAttempts = 1;
            MaxReconnect = 3;
            // These values are assigned through the properties; the getters below alter only a
            // zero value.
            ConnectionTimeout = TimeSpan.FromSeconds(60); // Seconds
            Timeout = TimeSpan.FromSeconds(20); // Seconds
            ServerMachine = string.Empty;
            ServerPort = RaldeRen.Communication.Constants.DefaultTcpPort;
            ServerProjectVersion = "7.3";
            WaitRunningOnStartUp = true;
            Enabled = true;
            ReconnectDelay = TimeSpan.FromSeconds(2);
        }

        public String ServerMachine { get; set; }

        public String ServerProjectVersion { get; set; }

        public String ServerProjectName { get; set; }

        public bool_t WaitRunningOnStartUp { get; set; }

        public Int32 ServerPort { get; set; }

        public TimeSpan ConnectionTimeout 
        {
            // A stored zero reads back as Timeout.InfiniteTimeSpan, which is minus one
            // millisecond, so 0 means no limit. Any other value, such as the 60 s default, is
            // returned as stored.
            get => connectionTimeout == TimeSpan.Zero ? System.Threading.Timeout.InfiniteTimeSpan : connectionTimeout;
            set => connectionTimeout = value;
        }

        public TimeSpan Timeout
        {
            get => timeout == TimeSpan.Zero ? System.Threading.Timeout.InfiniteTimeSpan : timeout;
            set => timeout = value;
        }

        public TimeSpan ReconnectDelay { get; set; }

        public int32? MaxReconnect { get; set; }

        public int32 ConnectionAttempts { get; set; }

        public bool Enabled { get; set; }

        public String LocalizableName => "@ProjectSystem.ServerProjectConfig." + GetName();

        public override string GetName()
        {
            return name;
        }
    }
#endregion

#region Class RedundancyServerProjectConfig

    public class RedundancyServerProjectConfig : ServerProjectConfig
    {
        /// <summary>
        /// The slave uses the same default TCP port as the main server, waits 500 ms before
        /// connecting and 5 s before variable initialization; ConnectSlaveAtStartUp starts as
        /// false.
        /// </summary>
        public RedundancyServerProjectConfig()
        {
            SlaveServerMachine = string.Empty;
            SlaveServerPort = RaldeRen.Communication.Constants.DefaultTcpPort;
            SlaveConnectDelay = TimeSpan.FromMilliseconds(500);
            RedundancyVariableInitializationDelay = TimeSpan.FromMilliseconds(5000);
        }

        public String SlaveServerMachine { get; set; }

        public Int32 SlaveServerPort { get; set; }

        public TimeSpan SlaveConnectDelay { get; set; }

        public bool_t ConnectSlaveAtStartUp { get; set; }

        public TimeSpan RedundancyVariableInitializationDelay  { get; set; }
    }
#endregion
}
