/*
 * Stores server-side settings and owns the server component collection, which is created on first
 * read with this config as parent and is never replaced.
 */
using RaldeRen.ProjectFileModel.Internals;

namespace RaldeRen.ProjectFileModel
{
    public class ServerConfig : ConfigurationBase<ProjectSystem>
    {
        private ServerComponentsCollection serverComponents;

        public ServerConfig()
        {
            // The data directory is stored with the %ProjectDir% placeholder unexpanded; the
            // runtime merge strategy defaults to PreferRight.
            DataDirectory = @"%ProjectDir%\Data";
            RuntimeConfigurationMergeStrategy = MergeStrategy.PreferRight;
            Encryption = string.Empty;
        }

        public ServerComponentsCollection ServerComponents
        {
            get => serverComponents ?? (serverComponents = new ServerComponentsCollection(this));
        }

        public string Encryption { get; set; }

        public bool EncryptData { get; set; }

        public bool UTC { get; set; }
        public string DataDirectory { get; set; }
        public bool UseManualWatchdogTimes { get; set; }
        public bool ServerWatchdogEnabled { get; set; }

        public MergeStrategy RuntimeConfigurationMergeStrategy { get; set; }
    }
}
