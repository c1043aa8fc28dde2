using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using RaldeRen.ProjectFileModel;
using RaldeRen.RuntimeManagement;
using RaldeRen.Runtime.Shared;

namespace RaldeRen.PDBLink
{
    /// <summary>
    /// A class that holds project settings for client runtime.
    /// </summary>
    public class ClientSettings
    {
        /// <summary>
        /// Defaults to a single application; the application directory stays null when there is no
        /// entry assembly, as under some hosts.
        /// </summary>
        public ClientSettings()
        {
            LocalClientId = GetLocalClientId();
            ApplicationType = ClientApplicationTypes.Single;
            Assembly entryAssembly = Assembly.GetEntryAssembly();
            ApplicationDirectory = entryAssembly == null ? null : DirectoryUtil.GetDirectory(entryAssembly);
        }

        /// <summary>
        /// Gets or sets a flag indicating if the project is registered.
        /// </summary>
        public bool IsRegistered { get; set; }

        /// <summary>
        /// Gets or sets the project name.
        /// </summary>
        public string ProjectName { get; set; }

        /// <summary>
        /// Gets or sets the current project directory.
        /// </summary>
        public string ProjectDirectory { get; set; }

        /// <summary>
        /// Gets or sets the current application directory.
        /// </summary>
        public string ApplicationDirectory { get; set; }

        /// <summary>
        /// Gets the current product directory.
        /// </summary>
        public string ProductDirectory
        {
            // Throws if RaldeRenMainDirectory is null, which is the case for settings built only
            // from parameters.
            get { return Path.Combine(RaldeRenMainDirectory, "RaldeRen 7"); }
        }

        /// <summary>
        /// Gets or sets the ralderen main directory.
        /// </summary>
        public string RaldeRenMainDirectory { get; set; }

        /// <summary>
        /// Gets or sets the type of the product.
        /// </summary>
        public ProductTypes ProductType { get; set; }

        /// <summary>
        /// Gets or sets the application type.
        /// </summary>
        public ClientApplicationTypes ApplicationType { get; set; }

        /// <summary>
        /// Gets or sets the version of the runtime.
        /// </summary>
        public string ProjectVersion { get; set; }

        /// <summary>
        /// Gets the system assembly directory.
        /// </summary>
        public string SystemAssemblyDirectory
        {
            get
            {
                // Version "7.3" gives the "RaldeRen 7\7.3\Runtime" folder below the main directory.
                string sdir = Path.Combine(ProductDirectory, ProjectVersion + @"\Runtime");

                // fall back to the project folder
                if (Directory.Exists(sdir) == false)
                {
                    // The fallback may itself be null or empty if no project directory was set.
                    sdir = ProjectDirectory;
                }

                return sdir;
            }
        }

        /// <summary>
        /// Gets or sets the unique local client id.
        /// </summary>
        [Obsolete]
        public string LocalClientId { get; set; }

        /// <summary>
        /// Gets or sets the type of the project file.
        /// </summary>
        /// <value>
        /// The type of the project file.
        /// </value>
        public ProjectFileType ProjectFileType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether a executable should start
        /// a server in a client process.
        /// </summary>
        /// <value>
        /// <c>true</c> if the executable should run as client server; otherwise, <c>false</c>.
        /// </value>
        public bool RunSingleAsClientServer { get; set; }

        /// <summary>
        /// Gets or sets a list used for trace settings.
        /// </summary>
        /// <value>
        /// The trace list.
        /// </value>
        public string TraceList { get; set; }

        /// <summary>
        /// Null until InitializeClientInformation runs; the members below dereference it and throw
        /// before that.
        /// </summary>
        private RemClientInformation clientInfo;

        public RemClientInformation GetClientInformation()
        {
            return clientInfo;
        }

        public void InitializeClientInformation(ClientAccessMode accessMode, Guid? givenGuid = null, string machineName = null)
        {
            // A new random id is created each call unless a Guid is given, so re-initialising
            // changes ClientInfoId.
            clientInfo = new RemClientInformation
            {
                ClientId = givenGuid ?? Guid.NewGuid(),
                AccessMode = (RemClientAccessMode)accessMode,
                ProjectName = ProjectName,
                Version = ProjectVersion,
                MachineName = machineName ?? Environment.MachineName
            };
        }

        public int CurrentLcid
        {
            get
            {
                return clientInfo.CurrentLcid;
            }
            set
            {
                clientInfo.CurrentLcid = value;
            }
        }

        public string CurrentUser
        {
            get
            {
                return clientInfo.CurrentUser;
            }
            set
            {
                clientInfo.CurrentUser = value;
            }
        }

        public Guid ClientInfoId => clientInfo.ClientId;

        [Obsolete]
        public static string GetLocalClientId()
        {
            // Machine name plus tick count; two calls within the same tick on one machine give the
            // same id.
            return string.Format("###{0}#{1}", Environment.MachineName, Environment.TickCount);
        }

        public string GetClientAppUri(ClientConfig config)
        {
            // Web and OPC UA clients have fixed URIs; others depend on the configured UI type.
            switch (ApplicationType)
            {
            case ClientApplicationTypes.WebClient:
                return "urn:TORREREL:SybeRen:Client:Web";
            case ClientApplicationTypes.OpcUaClient:
                return "urn:TORREREL:SybeRen:Client:opcua";
            default:
                string uiType = config?.Parent?.GlobalConfig?.UIType;

                // Without a UI type in the global config no URI can be chosen.
                if (uiType == null)
                {
                    return null;
                }
                else if (uiType.Equals("wpf", StringComparison.InvariantCultureIgnoreCase))
                {
                    return "urn:TORREREL:SybeRen:Client:Wpf";
                }
                else if (uiType.Equals("winforms", StringComparison.InvariantCultureIgnoreCase))
                {
                    return "urn:TORREREL:SybeRen:Client:WinForms";
                }
                // An unknown UI type also leads to null.
                break;
            }
            return null;
        }
    }
}
