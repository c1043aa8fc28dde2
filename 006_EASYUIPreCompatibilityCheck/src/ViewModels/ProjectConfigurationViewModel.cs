/*
 * Loads a project configuration XML through ProjectConfigurationParser and exposes it for data
 * binding, flattening its project group into plain strings and two observable collections of
 * server and client summaries. LoadConfiguration checks that the file exists, validates its
 * structure, reads it, and then assigns ProjectConfiguration. That setter raises change
 * notifications and rebuilds every derived value through UpdateDerivedProperties. Load failures
 * are caught inside LoadConfiguration and reported through StatusMessage. RefreshConfiguration
 * reruns the load on the stored path.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using EASY.UI.PreCompatibilityCheck.Configuration;
using EASY.UI.PreCompatibilityCheck.ProjectConfiguration;

namespace EASY.UI.PreCompatibilityCheck.ViewModels
{
    public class ProjectConfigurationViewModel : INotifyPropertyChanged
    {
        private readonly ProjectConfigurationParser parser;
        private ProjectConfigurationModel projectConfiguration;
        /// <summary>
        /// Holds the path RefreshConfiguration reloads from: the constructor's value or default, a
        /// value set by the caller, or the last successfully read file.
        /// </summary>
        private string configurationFilePath;
        private bool isConfigurationLoaded;
        private string statusMessage = string.Empty;

        public ProjectConfigurationModel ProjectConfiguration
        {
            get => projectConfiguration;
            // IsConfigurationLoaded is computed from this property and has no setter of its own,
            // so its change is announced here. Assigning null also clears every derived value,
            // through UpdateDerivedProperties.
            private set
            {
                projectConfiguration = value;
                OnPropertyChanged(nameof(ProjectConfiguration));
                OnPropertyChanged(nameof(IsConfigurationLoaded));
                UpdateDerivedProperties();
            }
        }

        public string ConfigurationFilePath
        {
            get => configurationFilePath;
            set
            {
                configurationFilePath = value;
                OnPropertyChanged(nameof(ConfigurationFilePath));
            }
        }

        public bool IsConfigurationLoaded => ProjectConfiguration != null;

        public string StatusMessage
        {
            get => statusMessage;
            private set
            {
                statusMessage = value;
                OnPropertyChanged(nameof(StatusMessage));
            }
        }

        // Device information
        public DeviceInfo DeviceInfo { get; private set; }
        /// <summary>
        /// These derived properties have silent private setters; UpdateDerivedProperties and
        /// ClearDerivedProperties raise PropertyChanged for them after assigning.
        /// </summary>
        public string TypeOfDevice { get; private set; } = string.Empty;

        // Project group information
        public string ProjectGroupName { get; private set; } = string.Empty;
        public string ProjectLanguage { get; private set; } = string.Empty;
        public string RuntimeVersion { get; private set; } = string.Empty;
        public string ProjectDate { get; private set; } = string.Empty;

        // Collections
        public ObservableCollection<ServerInfo> Servers { get; } = new ObservableCollection<ServerInfo>();
        /// <summary>
        /// Both collections are created once and only cleared and refilled in place, so bound views
        /// keep the same instance and are updated through its collection change events.
        /// </summary>
        public ObservableCollection<ClientInfo> Clients { get; } = new ObservableCollection<ClientInfo>();

        /// <summary>
        /// A null path stores the default file name without loading it. An empty string is kept as
        /// is, because ?? replaces only null, and RefreshConfiguration then does nothing.
        /// </summary>
        public ProjectConfigurationViewModel(string configFilePath = null)
        {
            parser = new ProjectConfigurationParser();

            // Set default path if not provided
            configurationFilePath = configFilePath ?? "Project_CySec.Project.Configuration.xml";

            // Load configuration if file exists
            if (!string.IsNullOrEmpty(configFilePath) && File.Exists(configFilePath))
            {
                // This runs before any handler can subscribe, so notifications raised during
                // construction reach no one; bindings read the values afterwards.
                LoadConfiguration(configFilePath);
            }
        }

        public void LoadConfiguration(string filePath)
        {
            try
            {
                StatusMessage = "Loading configuration...";

                if (!File.Exists(filePath))
                {
                    StatusMessage = $"Configuration file not found: {filePath}";
                    // An early return here, or after a failed validation, leaves any previously
                    // loaded configuration and path unchanged.
                    return;
                }

                // Validate structure first
                if (!parser.ValidateStructure(filePath, out string errorMessage))
                {
                    StatusMessage = $"Invalid configuration structure: {errorMessage}";
                    return;
                }

                // Read configuration
                var config = parser.ReadConfig(filePath);
                ProjectConfiguration = config;
                // The path is recorded only after a successful read, so a failed load still leaves
                // refresh pointing at the last good file.
                ConfigurationFilePath = filePath;

                StatusMessage = $"Configuration loaded successfully from: {Path.GetFileName(filePath)}";
            }
            catch (Exception ex)
            {
                StatusMessage = $"Error loading configuration: {ex.Message}";
                // Unlike the not-found and invalid-structure cases, an exception discards the
                // current configuration, which empties every derived value and collection through
                // the setter.
                ProjectConfiguration = null;
            }
        }

        public string GetTypeOfDeviceQuickly(string filePath)
        {
            try
            {
                // Reads only the device type and changes no state. A null result becomes
                // "Unknown", and any exception becomes "Error reading file".
                return parser.GetTypeOfDevice(filePath) ?? "Unknown";
            }
            catch
            {
                return "Error reading file";
            }
        }

        public void RefreshConfiguration()
        {
            if (!string.IsNullOrEmpty(ConfigurationFilePath))
            {
                LoadConfiguration(ConfigurationFilePath);
            }
        }

        private void UpdateDerivedProperties()
        {
            // Covers both a null configuration and a configuration without a project group.
            if (ProjectConfiguration?.ProjectGroup == null)
            {
                ClearDerivedProperties();
                return;
            }

            var projectGroup = ProjectConfiguration.ProjectGroup;

            // Update project group info
            ProjectGroupName = projectGroup.NameOfProjectGroup ?? string.Empty;
            ProjectLanguage = projectGroup.ProjectLanguage ?? string.Empty;
            RuntimeVersion = projectGroup.VersionOfRuntime ?? string.Empty;
            ProjectDate = projectGroup.DateOfProject ?? string.Empty;

            // Update servers
            Servers.Clear();
            if (projectGroup.Servers?.ServerList != null)
            {
                foreach (var server in projectGroup.Servers.ServerList)
                {
                    Servers.Add(new ServerInfo
                    {
                        Name = server.NameOfServer ?? string.Empty,
                        ProjectTemplate = server.ProjectTemplate ?? string.Empty,
                        ProjectType = server.ProjectType ?? string.Empty,
                        TypeOfDevice = server.Device?.TypeOfDevice ?? "Unknown"
                    });
                }
            }

            // Update clients
            Clients.Clear();
            if (projectGroup.Clients?.ClientList != null)
            {
                foreach (var client in projectGroup.Clients.ClientList)
                {
                    Clients.Add(new ClientInfo
                    {
                        Name = client.NameOfClient ?? string.Empty,
                        ServerName = client.NameOfServer ?? string.Empty,
                        DisplayType = client.DisplayType ?? string.Empty,
                        UIType = client.UIType ?? string.Empty,
                        DeviceWidth = client.Settings?.DeviceWidth ?? 0,
                        DeviceHeight = client.Settings?.DeviceHeight ?? 0
                    });
                }
            }

            // Update device info from first server (primary device)
            var firstServer = projectGroup.Servers?.ServerList?.FirstOrDefault();
            if (firstServer?.Device != null)
            {
                TypeOfDevice = firstServer.Device.TypeOfDevice ?? "Unknown";
                DeviceInfo = new DeviceInfo
                {
                    TypeOfDevice = firstServer.Device.TypeOfDevice ?? "Unknown",
                    DescriptionFileName = firstServer.Device.DescriptionFileName ?? string.Empty,
                    RestrictionFileName = firstServer.Device.RestrictionFileName ?? string.Empty,
                    IsVisible = firstServer.Device.IsVisible
                };
            }
            else
            {
                TypeOfDevice = "Unknown";
                DeviceInfo = null;
            }

            // Notify property changes
            OnPropertyChanged(nameof(TypeOfDevice));
            OnPropertyChanged(nameof(ProjectGroupName));
            OnPropertyChanged(nameof(ProjectLanguage));
            OnPropertyChanged(nameof(RuntimeVersion));
            OnPropertyChanged(nameof(ProjectDate));
            OnPropertyChanged(nameof(DeviceInfo));
        }

        /// <summary>
        /// Resets the same values UpdateDerivedProperties sets and raises the same notifications,
        /// so bound views never show data from an earlier configuration.
        /// </summary>
        private void ClearDerivedProperties()
        {
            TypeOfDevice = string.Empty;
            ProjectGroupName = string.Empty;
            ProjectLanguage = string.Empty;
            RuntimeVersion = string.Empty;
            ProjectDate = string.Empty;
            DeviceInfo = null;
            Servers.Clear();
            Clients.Clear();

            OnPropertyChanged(nameof(TypeOfDevice));
            OnPropertyChanged(nameof(ProjectGroupName));
            OnPropertyChanged(nameof(ProjectLanguage));
            OnPropertyChanged(nameof(RuntimeVersion));
            OnPropertyChanged(nameof(ProjectDate));
            OnPropertyChanged(nameof(DeviceInfo));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Every call in this class passes the property name explicitly, because the callers are
        /// setters and helper methods whose own names are not always the property being announced.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
