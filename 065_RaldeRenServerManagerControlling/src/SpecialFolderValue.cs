namespace RaldeRen.ServerManager.Controlling
{
    /// <summary>
    /// Value of a special (well-known, or non-virtual) folder
    /// </summary>
    public class SpecialFolderValue
    {
        public SpecialFolder SpecialFolder { get; set; }
        public string Value { get; set; }
    }

    /// <summary>
    /// Any path with a number of special folders in it
    /// </summary>
    /// <remarks>
    /// Sending and receiving files will replace occurrences special folders in the <see cref="Path"/> with their actual values, 
    /// see <see cref="SpecialFolderValues"/> for these values.
    /// </remarks>
    public class RemotePath
    {
        /// <summary>
        /// List of special folders known to this ProjectDeployment process
        /// </summary>
        public SpecialFolderValue[] SpecialFolderValues { get; set; }
        /// <summary>
        /// Simple path or path that contains at least one special folder in it
        /// </summary>
        public string Path { get; set; }
    }

    /// <summary>
    /// A remote path where <see cref="ProjectsSearchDirectoryName"/> can be inserted multiple times
    /// </summary>
    public class RemoteSearchSubPath: RemotePath
    {
        /// <summary>
        /// The directory to search for in special folders used in <see cref="RemotePath.Path"/>
        /// </summary>
        /// <remarks>Should usually be the project name.</remarks>
        public string ProjectsSearchDirectoryName { get; set; }

        /// <summary>
        /// Creates a copy with the supplied path and the same special folder values of the current instance 
        /// </summary>
        /// <param name="subPath">The relative path</param>
        public RemoteSearchSubPath Clone(string subPath) => new RemoteSearchSubPath
        {
            ProjectsSearchDirectoryName = this.ProjectsSearchDirectoryName,
            SpecialFolderValues = (SpecialFolderValue[])this.SpecialFolderValues.Clone(),
            Path = subPath
        };
    }
}
