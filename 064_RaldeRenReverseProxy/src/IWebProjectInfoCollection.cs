using System.Collections.Generic;
using System.Threading.Tasks;

namespace RaldeRen.ReverseProxy
{
    /// <summary>
    /// Interface IWebProjectInfo
    /// </summary>
    public interface IWebProjectInfo
    {
        /// <summary>
        /// Gets the directory.
        /// </summary>
        /// <value>The directory.</value>
        string Directory { get; }
        /// <summary>
        /// Gets a value indicating whether this instance is running.
        /// </summary>
        /// <value><c>true</c> if this instance is running; otherwise, <c>false</c>.</value>
        bool IsRunning { get; }
        /// <summary>
        /// Gets the key.
        /// </summary>
        /// <value>The key.</value>
        string Key { get; }
        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        string Name { get; }
        /// <summary>
        /// Gets the path.
        /// </summary>
        /// <value>The path.</value>
        string Path { get; }
        /// <summary>
        /// Gets the destination.
        /// </summary>
        /// <value>The destination.</value>
        string Destination { get; }
        /// <summary>
        /// Gets the version.
        /// </summary>
        /// <value>The version.</value>
        string Version { get; }
        /// <summary>
        /// Gets the type of the project.
        /// </summary>
        /// <value>The type of the project.</value>
        string ProjectType { get; }
        /// <summary>
        /// Gets the type of the user interface.
        /// </summary>
        /// <value>The type of the user interface.</value>
        string UserInterfaceType { get; }
        /// <summary>
        /// Gets the link path.
        /// </summary>
        /// <value>The link path.</value>
        string LinkPath { get; }
        /// <summary>
        /// Gets a value indicating whether this instance is cache enabled.
        /// </summary>
        /// <value><c>true</c> if this instance is cache enabled; otherwise, <c>false</c>.</value>
        bool? IsCacheEnabled { get; }
    }
}

namespace RaldeRen.ReverseProxy.Configuration
{
    /// <summary>
    /// Interface IWebProjectInfoCollection
    /// </summary>
    public interface IWebProjectInfoCollection
    {
        /// <summary>
        /// Gets the information.
        /// </summary>
        /// <returns>Task&lt;IReadOnlyCollection&lt;IWebProjectInfo&gt;&gt;.</returns>
        Task<IReadOnlyCollection<IWebProjectInfo>> GetInfosAsync();
        /// <summary>
        /// Gets the information.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>Task&lt;IWebProjectInfo&gt;.</returns>
        Task<IWebProjectInfo> GetInfoAsync(string name);
    }
}
