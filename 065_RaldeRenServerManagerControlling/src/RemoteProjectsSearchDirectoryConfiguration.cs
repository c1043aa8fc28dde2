namespace RaldeRen.ServerManager.Controlling
{
    /// <summary>
    /// an object to configure the path to search for projects to be watched and manipulated 
    /// </summary>
    public class RemoteProjectsSearchDirectoryConfiguration
    {
        /// <summary>
        /// Each entry pairs a display name with a path, so one configuration can list several
        /// search locations.
        /// </summary>
        public RemoteProjectSearchPath[] ProjectsSearchDirectories { get; set; }
    }

    /// <summary>
    /// describes a search pattern relative to another drive or directory
    /// </summary>
    public class RemoteProjectSearchPath
    {
        /// <summary>
        /// Path is meant relative to another drive or directory, not necessarily absolute.
        /// </summary>
        public string Name { get; set; }
        public string Path { get; set; }
    }

}
