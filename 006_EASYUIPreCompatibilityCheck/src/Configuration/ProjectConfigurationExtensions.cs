/*
 * Adds helpers around device and project configuration models. GetResolvedStartUrl fills two
 * placeholders in a device's start URL. IsProjectConfigurationValid runs an ordered series of
 * presence and range checks on a device configuration and reports the first failure as text.
 * CreateDefaultProjectConfiguration builds a whole project tree with one client and one server
 * from a handful of strings. The two extension methods read the DeviceConfigModel shape (Device
 * with Name, Vendor, StartURL and Display), the factory builds a separate
 * ProjectConfigurationModel, and none of them keeps state between calls.
 */
using System;
using System.Collections.Generic;
using EASY.UI.PreCompatibilityCheck.ProjectConfiguration;
using GarbeMex;

namespace EASY.UI.PreCompatibilityCheck.Configuration
{
    /// <summary>
    /// Extension methods for DeviceConfigModel to provide additional functionality
    /// </summary>
    public static class ProjectConfigurationExtensions
    {
        /// <summary>
        /// Gets the resolved start URL with TargetDeviceAddress replaced
        /// </summary>
        /// <param name="config">Device configuration</param>
        /// <param name="targetDeviceAddress">Target device IP address</param>
        /// <returns>Resolved start URL</returns>
        public static string GetResolvedStartUrl(this DeviceConfigModel config, string targetDeviceAddress, string projectName)
        {
            // A null model and a model without Device both raise ArgumentNullException naming
            // config, so the parameter name does not tell the two cases apart. StartURL itself is
            // not checked and must be non-null.
            if (config == null || config.Device == null)
                throw new ArgumentNullException(nameof(config));

            // Both replacements are ordinal and case-sensitive, and every occurrence is replaced:
            // "%ProjectName%/start/%ProjectName%" with projectName "Demo" becomes
            // "Demo/start/Demo". A placeholder in other casing stays untouched, and a null
            // replacement value removes the placeholder.
            return config.Device.StartURL
                .Replace("%TargetDeviceAddress%", targetDeviceAddress)
                .Replace("%ProjectName%", projectName);
        }
        

       /// <summary>
       /// Creates a default ProjectConfiguration
       /// </summary>
       /// <returns>Default Project Configuration</returns>
       public static ProjectConfigurationModel CreateDefaultProjectConfiguration(string deviceName, string nameOfProjectGroup, string pathOfProjectGroup,
            string versionOfRuntime, string projectLanguage, string projectLanguageName, string nameOfClient, string nameOfServer)
        {
    // Only the naming, path, runtime and language fields come from the parameters; everything else
    // is a fixed default. DateOfProject uses DateTime.Now formatted with the current culture, so
    // the stored text depends on the machine's locale and local time. All server features are
    // activated, the variable and FAST systems are marked not visible, and user management starts
    // with empty predefined groups and users and no auto-logon or guest account.
    return new ProjectConfigurationModel
    {
        ProjectGroup = new EASY.UI.PreCompatibilityCheck.ProjectConfiguration.ProjectGroup
        {
            NameOfProjectGroup = nameOfProjectGroup,
            PathOfProjectGroup = pathOfProjectGroup,
            DateOfProject = DateTime.Now.ToString(),
            VersionOfRuntime = versionOfRuntime,
            ProjectLanguage = projectLanguage,
            ProjectLanguageName = projectLanguageName,
            Clients = new Clients
            {
                ClientList = new List<Client>
                {
                    new Client
                    {
                        // The client's NameOfServer takes the same argument as the server's
                        // NameOfServer, which ties the single client to the single server. Its
                        // DisplayType is fixed to v450 and does not follow deviceName, so a
                        // project built for "c530" still gets a v450 client display.
                        NameOfClient = nameOfClient,
                        NameOfServer = nameOfServer,
                        DisplayType = "v450",
                        DeviceLayout = "Responsive",
                        DeviceTheme = "lighttheme.json",
                        DeviceStyle = "lenzecyanstyles.json",
                        DesignerType = "JavaScript",
                        ProjectTemplate = "Client WebUI",
                        UIType = "HTML5",
                        Version = "7.3",
                        ProjectType = "Client"
                    }
                }
            },
            Servers = new Servers
            {
                ServerList = new List<Server>
                {
                     new Server
                     {
                        // The server name comes from nameOfServer, matching the client. The device file
                        // names derive from deviceName. For example, "c530" gives
                        // "c530.Device.config" and "c530.Server.Restriction.config". Offline
                        // communication is active and online communication is off, with port 0.
                        NameOfServer = nameOfServer,
                        ProjectTemplate = "TORTABEX",
                        ProjectType = "Server",
                        Device = new EASY.UI.PreCompatibilityCheck.ProjectConfiguration.Device
                            {
                                IsVisible = true,
                                TypeOfDevice = deviceName,
                                DescriptionFileName = deviceName + ".Device.config",
                                RestrictionFileName = deviceName + ".Server.Restriction.config"
                            },
                            Communication = new Communication
                            {
                                IsVisible = true,
                                IsAuthenticationActivated = false,
                                Offline = new OfflineCommunication
                                {
                                    Activate = true,
                                    IsPLCDesignerInstalled = true,
                                    IsSymbolProjectFileSelected = false,
                                    PLCProjectExists = false,
                                    TypeOfOfflineFiles = "EASYExport"
                                },
                                Online = new OnlineCommunication
                                {
                                    Activate = false,
                                    Port = 0
                                }
                            },
                            Features = new Features
                            {
                                IsVisible = true,
                                AlarmSystem = new AlarmSystem
                                {
                                    Activate = true
                                },
                                RecipeSystem = new SystemFeature
                                {
                                    Activate = true
                                },
                                LanguageSystem = new SystemFeature
                                {
                                    Activate = true
                                },
                                TrendSystem = new SystemFeature
                                {
                                    Activate = true
                                },
                                VariableSystem = new VariableSystem
                                {
                                    Activate = true,
                                    IsVisible = false
                                },
                                FASTSystem = new SystemFeatureWithVisibility
                                {
                                    Activate = true,
                                    IsVisible = false
                                },
                                UserManagementSystem = new UserManagementSystem
                                {
                                    Activate = true,
                                    AutoLogon = false,
                                    CreateGuestAccount = false,
                                    PredefinedGroups = new PredefinedGroups(),
                                    PredefinedUsers = new PredefinedUsers()
                                }
                            }
                        }
                    }
                }
            }
    };
        }

        /// <summary>
        /// Checks if the configuration is valid and complete
        /// </summary>
        /// <param name="config">Device configuration</param>
        /// <param name="validationMessage">Validation message if invalid</param>
        /// <returns>True if configuration is valid</returns>
        public static bool IsProjectConfigurationValid(this DeviceConfigModel config, out string validationMessage)
        {
            // The out parameter must be assigned on every path; starting with an empty string
            // means a valid configuration returns true with an empty message.
            validationMessage = string.Empty;

            // Checks run from the outermost object inward and stop at the first failure. Each
            // later check can therefore dereference what the earlier ones proved non-null, and
            // only one message is reported even when several problems exist.
            if (config == null)
            {
                validationMessage = "Configuration is null.";
                return false;
            }

            if (config.Device == null)
            {
                validationMessage = "Device element is missing.";
                return false;
            }

            // Whitespace-only names fail the same way as null or empty ones, and the vendor check
            // below follows the same rule.
            if (string.IsNullOrWhiteSpace(config.Device.Name))
            {
                validationMessage = "Device name is required.";
                return false;
            }

            if (string.IsNullOrWhiteSpace(config.Device.Vendor))
            {
                validationMessage = "Vendor information is required.";
                return false;
            }

            if (config.Device.Display == null)
            {
                validationMessage = "Display element is missing.";
                return false;
            }

            // Both dimensions must be strictly positive: an 800 by 0 display fails here, as does
            // any negative width or height.
            if (config.Device.Display.Width <= 0 || config.Device.Display.Height <= 0)
            {
                validationMessage = "Invalid display dimensions.";
                return false;
            }

            return true;
        }
    }
}
