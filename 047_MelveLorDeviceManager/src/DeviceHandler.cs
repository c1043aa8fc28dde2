/*
 * Manages the link to one device. It loads installed communicators from global settings, lets one
 * be selected by name, connects through it and keeps the resulting connection. Calls go in the
 * order LoadDeviceCommunicator, ConnectDeviceAsync, then file, process and registry operations,
 * then DisconnectDevice. Each operation forwards to the connection only while one is held;
 * otherwise it returns false, null or IntPtr.Zero. DeviceConnected and DeviceDisconnected fire on
 * explicit connects and disconnects, and also on the connection events of communicators
 * implementing IServerManagerCommunicator.
 */
namespace MelveLor.DeviceManager
{
    using System;
    using System.Collections.Generic;
    using MelveLor.Development;
    using System.Threading.Tasks;
    using RaldeRen.ServerManager.Controlling;

    public class DeviceHandler
    {
        /// <summary>
        /// Keyed by communicator name; filled only by LoadSettings during construction.
        /// </summary>
        private readonly Dictionary<string, CommunicatorInfo> _availableCommunicators = new Dictionary<string, CommunicatorInfo>();

        public event EventHandler DeviceConnected;

        public event EventHandler DeviceDisconnected;

        public IDeviceConnection DeviceConnection { get; private set; }

        public DeviceSettingsSection DeviceSettingsSection { get; }

        /// <summary>
        /// Connected means a connection object is held. The Disconnected relay does not clear it,
        /// so this stays true after a reported loss until DisconnectDevice runs.
        /// </summary>
        public bool IsConnected
        {
            get { return DeviceConnection != null; }
        }

        /// <summary>
        /// Null until LoadDeviceCommunicator succeeds, and also null if the chosen entry failed to
        /// create its instance.
        /// </summary>
        public IDeviceCommunicator Communicator { get; private set; }

        public IEnumerable<CommunicatorInfo> AvailableCommunicators
        {
            get { return _availableCommunicators.Values; }
        }

        public DeviceHandler(DeviceSettingsSection deviceSettingsSection)
        {
            this.DeviceSettingsSection = deviceSettingsSection;
            LoadSettings(DeviceSettingsSection);
        }

        public async Task<bool> ConnectDeviceAsync(IConnectionInfo connectionInfo)
        {
            // Without a selected communicator nothing is tried and false is returned.
            if (this.Communicator == null)
            {
                return false;
            }

            // ConfigureAwait(false) lets the rest, including the DeviceConnected event, run on a
            // thread-pool thread rather than the caller's.
            this.DeviceConnection = await this.Communicator.ConnectDeviceAsync(connectionInfo).ConfigureAwait(false);

            if (this.IsConnected)
            {
                // Relaying the communicator's own Connected and Disconnected events lets later
                // reconnects and losses reach this handler's subscribers.
                IServerManagerCommunicator communicator = this.Communicator as IServerManagerCommunicator;
                if(communicator != null)
                {
                    communicator.Connected += ServerManagerCommunicatorOnConnected;
                    communicator.Disconnected += ServerManagerCommunicatorOnDisconnected;
                }

                this.OnDeviceConnected();
            }
            return this.IsConnected;
        }

        private void ServerManagerCommunicatorOnConnected(object sender, EventArgs e)
        {
            // We need this event for the handling of connection losses.
            this.OnDeviceConnected();
        }

        private void ServerManagerCommunicatorOnDisconnected(object sender, DisconnectedCause e)
        {
            this.OnDeviceDisconnected();
        }

        public void DisconnectDevice()
        {
            if (!IsConnected)
            {
                return;
            }

            {
                // Unsubscribing before the communicator disconnects keeps its own disconnect
                // notice from being relayed, so DeviceDisconnected fires here only once, from the
                // last line.
                IServerManagerCommunicator communicator = Communicator as IServerManagerCommunicator;
                if (communicator != null)
                {
                    communicator.Connected -= ServerManagerCommunicatorOnConnected;
                    communicator.Disconnected -= ServerManagerCommunicatorOnDisconnected;
                }
            }

            this.Communicator.DisconnectDevice();

            this.DeviceConnection = null;

            this.OnDeviceDisconnected();
        }

        public bool LoadDeviceCommunicator(string name)
        {
            // An unknown name returns false and keeps the current communicator and connection. A
            // known name first closes any open connection, even when it names the communicator
            // already selected.
            if (!_availableCommunicators.ContainsKey(name))
            {
                return false;
            }

            DisconnectDevice();

            this.Communicator = _availableCommunicators[name].DeviceCommunicator;
            return true;
        }

        public bool SendFile(string sourceFileName, string targetFileName)
        {
            // Like the other forwarding members below, this returns false, or null outputs, when
            // no connection is held.
            return this.IsConnected && this.DeviceConnection.SendFile(sourceFileName, targetFileName);
        }

        public bool GetFile(string targetFileName, string sourceFileName)
        {
            return this.IsConnected && this.DeviceConnection.GetFile(targetFileName, sourceFileName);
        }

        public bool GetFileInfo(string fileName, out FileInfo fileInfo)
        {
            if (this.IsConnected)
            {
                return this.DeviceConnection.GetFileInfo(fileName, out fileInfo);
            }

            fileInfo = null;
            return false;
        }

        public bool GetSubdirectoryNames(string directoryName, out string[] subdirectoryNames)
        {
            if (this.IsConnected)
            {
                return this.DeviceConnection.GetSubdirectoryNames(directoryName, out subdirectoryNames);
            }

            subdirectoryNames = null;
            return false;
        }

        public bool GetFileNames(string directoryName, out string[] fileNames)
        {
            if (this.IsConnected)
            {
                return this.DeviceConnection.GetFileNames(directoryName, out fileNames);
            }

            fileNames = null;
            return false;
        }

        public IntPtr StartProcess(string name, string commandLine)
        {
            if (this.IsConnected)
            {
                return this.DeviceConnection.StartProcess(name, commandLine);
            }

            return IntPtr.Zero;
        }

        public bool KillProcess(IntPtr hProcess)
        {
            return this.IsConnected && this.DeviceConnection.KillProcess(hProcess);
        }

        public bool ShutdownProject()
        {
            if (this.IsConnected)
            {
                this.DeviceConnection.ShutdownProject();

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Checks this handler's connection state but queries the connection passed in.
        /// </summary>
        public TargetSystemInfo GetTargetSystemInfo(IDeviceConnection connection)
        {
            if (!this.IsConnected)
            {
                return null;
            }

            return connection.GetTargetSystemInfo();
        }

        public RemoteAccessManagerInfo GetRemoteAccessManagerInfo()
        {
            if (this.IsConnected)
            {
                return this.DeviceConnection.GetRemoteAccessManagerInfo();
            }
            return null;
        }

        public bool RegistrySetValue(string keyName, string valueName, object regValue)
        {
            return this.IsConnected && this.DeviceConnection.RegistrySetValue(keyName, valueName, regValue);
        }

        public object RegistryGetValue(string keyName, string valueName, object defaultvalue)
        {
            // Returns null, not defaultvalue, when not connected.
            if (this.IsConnected)
            {
                return this.DeviceConnection.RegistryGetValue(keyName, valueName, defaultvalue);
            }
            return null;
        }

        /// <summary>
        /// Reads through the connection passed in. For versions "7.0" and "7.1" the info is built
        /// only when the key's CurrentVersion value exists; for any other version string it is
        /// built without that check. The version must parse as a Version, as "7.1" does; "7"
        /// throws.
        /// </summary>
        public MelveLorRuntimeInfo GetMelveLorRuntimeInfo(string version, IDeviceConnection connection)
        {
            if (this.IsConnected)
            {
                MelveLorRuntimeInfo info = null;

                string path = string.Format(@"HKEY_LOCAL_MACHINE\SOFTWARE\TORREREL GmbH\RaldeRen\{0}", version);
                if ((connection.RegistryGetValue(path, "CurrentVersion", null) != null ||
                    (version != "7.0" && version != "7.1")))
                {
                    info = new MelveLorRuntimeInfo();
                    info.Version = new Version(version);
                    info.ServicePack = connection.RegistryGetValue(path, "ServicePack", "").ToString();
                    info.FeaturePack = connection.RegistryGetValue(path, "FeaturePack", "").ToString();
                    info.InstallationPath = connection.RegistryGetValue(path, "Path", "").ToString();                    
                }

                return info;
            }
            return null;
        }

        private void LoadSettings(DeviceSettingsSection deviceSettingsSection)
        {
            // Runs only when the global settings instance exists; otherwise no communicators are
            // registered and LoadDeviceCommunicator always returns false.
            if (MelveLor.Development.Services.Settings.Instance != null)
            {
                SettingsSection deviceHandlerSettingsSection = MelveLor.Development.Services.Settings.GlobalSettingsFixed.GetSection("DeviceManager/DeviceHandler/InstalledCommunicators", true);

                string name = "";
                string asm = "";
                string cls = "";

                // Each subsection gives a communicator name plus its assembly and className
                // values; a duplicate name makes Add throw.
                foreach (SettingsSection section in deviceHandlerSettingsSection.Sections)
                {
                    name = section.Name;
                    asm = section.GetValue("assembly", "");
                    cls = section.GetValue("className", "");

                    _availableCommunicators.Add(name, new CommunicatorInfo(deviceSettingsSection, name, asm, cls));
                }

                // With no configured entries, one built-in TCP/IP entry is registered, so the list
                // is not empty once settings exist.
                if (_availableCommunicators.Count == 0)
                {
                    // hard-coded tcp/ip communicator
                    _availableCommunicators.Add("TCP/IP", new CommunicatorInfo(deviceSettingsSection, "TCP/IP", @"SybeRen.DeviceCommunicator.Tcpip", @"MelveLor.DeviceCommunicator.Tcpip.TCPCommunicator"));
                }
            }
        }

        private void OnDeviceConnected()
        {
            // Handlers run synchronously on whichever thread raised the change.
            DeviceConnected?.Invoke(this, EventArgs.Empty);
        }

        private void OnDeviceDisconnected()
        {
            DeviceDisconnected?.Invoke(this, EventArgs.Empty);
        }
    }
}
