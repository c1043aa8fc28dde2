/*
 * Merges two configurations section by section, controlled by the SaveConfigSetting flags of the
 * settings. CopyByConfiguration copies a section from source to target when that section's Deny
 * flag is set, or, when invertModification is true, when the flag is clear. CopyFromDefault uses
 * the first mode to force denied sections back to their defaults after loading. CopyToSave uses
 * the second mode so that denied sections are not taken from the live configuration when saving. A
 * null target returns the source unchanged.
 */
using RaldeRen.Runtime.Shared;

namespace RaldeRen.RuntimeManagement
{
    public static class ServerManagerConfigurationExtensions
    {
        /// <summary>
        /// RegisteredProjects is copied from the source regardless of the flags, and it is the only
        /// member copied unconditionally.
        /// </summary>
        public static ServerManagerConfiguration CopyFromDefault(this ServerManagerConfiguration target, ServerManagerConfiguration source, ServerManagerSettings settings)
        {
            if (target == null)
                return source;

            target.RegisteredProjects = source.RegisteredProjects;
            return CopyByConfiguration(target, source, settings, false);
        }

        public static ServerManagerConfiguration CopyToSave(this ServerManagerConfiguration target, ServerManagerConfiguration source, ServerManagerSettings settings)
        {
            return (target != null) ? CopyByConfiguration(target, source, settings, true) : source;
        }

        /// <summary>
        /// Each block tests one flag, and the XOR with invertModification reverses the test. With
        /// only DenyProjectTypes set and invertModification false, only ProjectTypeConfigurations
        /// is copied. With invertModification true, every other section is copied and the project
        /// types keep the target's value. Collections are assigned by reference, so afterwards
        /// target and source share them.
        /// </summary>
        public static ServerManagerConfiguration CopyByConfiguration(this ServerManagerConfiguration target, ServerManagerConfiguration source, ServerManagerSettings settings, bool invertModification)
        {
            if (target == null)
                return source;

            if (settings.SaveConfigSetting.HasFlag(ConfigurationModifications.DenyProjectsSearchDirectories) ^ invertModification)
            {
                target.ProjectsSearchDirectories = source.ProjectsSearchDirectories;
            }

            if (settings.SaveConfigSetting.HasFlag(ConfigurationModifications.DenyProjectTypes) ^ invertModification)
            {
                target.ProjectTypeConfigurations = source.ProjectTypeConfigurations;
            }

            if (settings.SaveConfigSetting.HasFlag(ConfigurationModifications.DenyProjectAutoStartOptions) ^ invertModification)
            {
                target.ProjectAutostartEnabled = source.ProjectAutostartEnabled;
                target.ProjectAutostartDelayTime = source.ProjectAutostartDelayTime;
                target.RunInActiveUserSession = source.RunInActiveUserSession;
            }

            // This section covers the menu, tray, registration cleanup, OPC UA, shutdown timeout,
            // device discovery and web service options. IsDongleEnabled, IsLicenseFileEnabled and
            // StartProjectServerTimeout belong to no section and are never copied here.
            if (settings.SaveConfigSetting.HasFlag(ConfigurationModifications.DenyApplicationConfiguration) ^ invertModification)
            {
                target.MenueConfig = source.MenueConfig;
                target.SystemTrayEnabled = source.SystemTrayEnabled;
                target.RemoveInvalidProjectRegistrations = source.RemoveInvalidProjectRegistrations;
                target.IsOpcUaServerEnabled = source.IsOpcUaServerEnabled;
                target.ShutdownProjectServerTimeout = source.ShutdownProjectServerTimeout;
                target.IsDeviceDiscoveryEnabled = source.IsDeviceDiscoveryEnabled;
                target.IsWebServiceEnabled = source.IsWebServiceEnabled;
            }

            if (settings.SaveConfigSetting.HasFlag(ConfigurationModifications.DenyWebGatewayConfiguration) ^ invertModification)
            {
                target.IsWebGatewayEnabled = source.IsWebGatewayEnabled;
                target.WebGatewayWebSocketPort = source.WebGatewayWebSocketPort;
                target.WebGatewayCommunicationTimeout = source.WebGatewayCommunicationTimeout;
            }

            // IsWebServerCacheEnabled is grouped with the web host configurations and follows the
            // same flag.
            if (settings.SaveConfigSetting.HasFlag(ConfigurationModifications.DenyWebHostConfigurations) ^ invertModification)
            {
                target.WebHostConfigs = source.WebHostConfigs;
                target.IsWebServerCacheEnabled = source.IsWebServerCacheEnabled;
            }

            return target;
        }
    }
}
