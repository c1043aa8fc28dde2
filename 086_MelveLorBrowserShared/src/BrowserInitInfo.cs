using System;
using System.Linq;

using MelveLor.PDB;

namespace MelveLor.Browser.Shared
{
    /// <summary>
    /// Browser initialization.
    /// </summary>
    public class BrowserInitInfo
    {
        /// <summary>
        /// The connection string required to start the server.
        /// </summary>
        public readonly String InitInfo;

        /// <summary>
        /// Returns the active configuration.
        /// </summary>
        public readonly String Configuration;

        /// <summary>
        /// Gets the DevelopmentProjectInfo containing the information from pdb file.
        /// </summary>
        public readonly ProjectInfo ProjectInfo;

        /// <summary>
        /// Access information for the underlying channel.
        /// </summary>
        public readonly MelveLor.Development.IChannelInfo ChannelInfo;

        /// <summary>
        /// FormBrowser can de-referenced from this call.
        /// </summary>
        public readonly IServiceProvider ParentProvider;
        /// <summary>
        /// ComputerName and AllowBrowseNetwork are the only settable members; every other member is
        /// fixed by the constructor.
        /// </summary>
        private string _computerName;
        private bool _allowBrowseNetwork;

        /// <summary>
        /// Gets or sets the computer name.
        /// </summary>
        /// <value>The the name or IP-address of the computer which provides the device.</value>
        public string ComputerName
        {
            get { return _computerName; }
            set { _computerName = value; }
        }

        /// <summary>
        /// Gets or sets the AllowBrowseNetwork flag.
        /// </summary>
        /// <value><c>true</c> if this instance allows browsing the network; otherwise, <c>false</c>.</value>
        public bool AllowBrowseNetwork
        {
            get { return _allowBrowseNetwork; }
            set { _allowBrowseNetwork = value; }
        }

        /// <summary>
        /// Gets the device directory.
        /// </summary>
        /// <value>The SPS device directory.</value>
        public string DeviceDirectory
        {
            // Null unless the seven- or eight-argument constructor was used.
            get { return _deviceDirectory; }
        }

        /// <summary>
        /// Gets the device name.
        /// </summary>
        /// <value>The SPS device name.</value>
        public string DeviceName
        {
            get { return _deviceName; }
        }

        private string _deviceDirectory;
        private string _deviceName;
        /// <summary>
        /// Set only by the eight-argument constructor; otherwise null.
        /// </summary>
        private string _developmentFile;

        /// <summary>
        /// Gets the complete path to the development file.
        /// </summary>
        /// <value>The full path to the development project file.</value>
        public string DevelopmentFile
        {
            get { return _developmentFile; }
        }

        /// <summary>
        /// Base constructor that the longer overloads chain to. Nothing is checked for null.
        /// </summary>
        public BrowserInitInfo(
            IServiceProvider parentProvider,
            String sInitInfo, String sConfiguration,
            ProjectInfo projectInfo, MelveLor.Development.IChannelInfo channelInfo)
        {
            ParentProvider = parentProvider;
            InitInfo = sInitInfo;
            Configuration = sConfiguration;
            this.ProjectInfo = projectInfo;
            ChannelInfo = channelInfo;
        }

        /// <summary>
        /// Adds the device directory and device name on top of the base constructor;
        /// DevelopmentFile stays null.
        /// </summary>
        public BrowserInitInfo(
            IServiceProvider parentProvider,
            String sInitInfo, String sConfiguration,
            ProjectInfo projectInfo, MelveLor.Development.IChannelInfo channelInfo,
            String deviceDirectory, String deviceName)
            : this(parentProvider, sInitInfo, sConfiguration, projectInfo, channelInfo)
        {
            _deviceDirectory = deviceDirectory;
            _deviceName = deviceName;
        }

        /// <summary>
        /// Full overload. The chain runs base, then device, then this body, so every field is set
        /// exactly once.
        /// </summary>
        public BrowserInitInfo(
            IServiceProvider parentProvider,
            String sInitInfo, String sConfiguration,
            ProjectInfo projectInfo, MelveLor.Development.IChannelInfo channelInfo,
            String deviceDirectory, String deviceName, String developmentFile)
            : this(parentProvider, sInitInfo, sConfiguration, projectInfo, channelInfo, deviceDirectory, deviceName)
        {
            _developmentFile = developmentFile;
        }
    }
}
