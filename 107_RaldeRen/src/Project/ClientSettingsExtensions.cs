using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using RaldeRen.PDBLink;
using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime.Shared;

namespace RaldeRen.Project
{
    /// <summary>
    /// Class containing extension methods for the <see cref="ClientSettings"/> class.
    /// </summary>
    public static class ClientSettingsExtensions
    {
        /// <summary>
        /// Creates an instance of <see cref="ClientSettings"/> with values from the Windows Registry.
        /// </summary>
        /// <param name="projectName">Name of the project.</param>
        /// <returns>A <see cref="ClientSettings"/> instance with values from the registry.</returns>
        public static ClientSettings GetSettingsFromRegistry(this string projectName)
        {
            // Registry keys are looked up under the runtime version, so a version change reads a
            // different key set.
            var keys = new TorrerelRegistryKeys(VVersionInfo.RuntimeVersion);
            // Null when the project is not registered; every use below is null-guarded and falls
            // back to defaults.
            var projectFileInfo = keys.GetProjectFileInfo(projectName);

            // An unregistered project still yields settings, with IsRegistered false and an empty
            // project directory.
            return new ClientSettings
            {
                ProjectName = projectName,
                ProjectVersion = VVersionInfo.RuntimeVersion,
                RaldeRenMainDirectory = TorrerelRegistryKeys.GetSybeRenMainDirectory(),
                ProductType = ProductTypes.Professional,
                ApplicationType = Enum.TryParse(projectFileInfo?.ProjectType, out ClientApplicationTypes type)
                    ? type
                    : default(ClientApplicationTypes),
                IsRegistered = projectFileInfo != null,
                ProjectDirectory = projectFileInfo?.Directory ?? string.Empty,
                ProjectFileType = projectFileInfo?.Type ?? default(ProjectFileType),
                RunSingleAsClientServer = projectFileInfo?.RunSingleAsClientServer == true,
                TraceList = keys.GetProjectValue<string>(projectName, "TraceList", string.Empty)
            };
        }

        /// <summary>
        /// Gets an instance of <see cref="ClientSettings"/> with values from a given dictionary.
        /// </summary>
        /// <param name="parameter">The dictionary containing parameter values.</param>
        /// <param name="projectName">Name of the project.</param>
        /// <returns>A <see cref="ClientSettings"/> instance with values from the dictionary.</returns>
        public static ClientSettings GetSettingsFromParameter(
            this IDictionary<string, object> parameter,
            string projectName)
        {
            // The project name passed in wins unless the dictionary also holds a ProjectName
            // entry, which is applied afterwards.
            var settings = new ClientSettings { ProjectName = projectName };

            // Every public instance property is a candidate; read-only ones such as
            // ProductDirectory are skipped.
            foreach (var property in typeof(ClientSettings).GetProperties(
                BindingFlags.Instance | BindingFlags.Public))
            {
                if (property.CanWrite && parameter.TryGetValue(property.Name, out var propertyValue))
                {
                    // Enum properties are parsed from their text; Convert.ChangeType throws for
                    // a null value on a value-type property, and for text that does not parse.
                    property.SetValue(settings, property.PropertyType.IsEnum
                        ? Enum.Parse(property.PropertyType, Convert.ToString(propertyValue))
                        : Convert.ChangeType(propertyValue, property.PropertyType));
                }
            }

            return settings;
        }

        /// <summary>
        /// Creates a <see cref="ClientConfig"/> instance populated with values from the given settings collection.
        /// </summary>
        /// <param name="projectParams">The dictionary containing the project settings.</param>
        /// <returns>A <see cref="ClientConfig"/> instance populated with values from the settings collection.</returns>
        public static ClientConfig GetConfigFromParameter(this IDictionary<string, object> projectParams)
        {
            // The client config is built only if at least one server key is present.
            var config = new ClientConfig();
            var serverConfig = new ServerProjectConfig();

            // Tracks whether any known key was seen, so an unrelated dictionary produces null
            // instead of an empty config.
            var parametersFound = false;

            if (projectParams.ContainsKey("Server"))
            {
                parametersFound = true;
                serverConfig.ServerMachine = Convert.ToString(projectParams["Server"]);
            }

            if (projectParams.ContainsKey("ServerProject"))
            {
                parametersFound = true;
                serverConfig.ServerProjectName = Convert.ToString(projectParams["ServerProject"]);
            }

            if (projectParams.ContainsKey("ServerPort"))
            {
                parametersFound = true;
                serverConfig.ServerPort = Convert.ToInt32(projectParams["ServerPort"]);
            }

            if (projectParams.ContainsKey("Timeout"))
            {
                parametersFound = true;
                // Timeout values are taken as milliseconds, so 5000 becomes five seconds.
                serverConfig.Timeout = TimeSpan.FromMilliseconds(Convert.ToInt32(projectParams["Timeout"]));
            }

            if (projectParams.ContainsKey("ConnectionTimeout"))
            {
                parametersFound = true;
                serverConfig.ConnectionTimeout = TimeSpan.FromMilliseconds(
                    Convert.ToInt32(projectParams["ConnectionTimeout"]));
            }

            if (projectParams.ContainsKey("ConnectionAttempts"))
            {
                parametersFound = true;
                serverConfig.ConnectionAttempts = Convert.ToInt32(projectParams["ConnectionAttempts"]);
            }

            // No recognised key means null, leaving the caller to use another source of
            // configuration.
            if (parametersFound == false)
            {
                return null;
            }

            // Always exactly one server project config is added here.
            config.ServerProjectConfigs.Add(serverConfig);
            return config;
        }
    }
}
