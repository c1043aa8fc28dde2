using System.Threading;
using System.Threading.Tasks;

namespace RaldeRen.ProjectServerExtension
{
    /// <summary>
    /// ExtensionManager calls each of these on all extensions concurrently. Implementations must
    /// not rely on the order among extensions within the same phase.
    /// </summary>
    public interface IExtension
    {
        /// <summary>
        /// Called as very first action of your extension after all extensions have been loaded.
        /// </summary>
        Task InitializeAsync(CancellationToken cancellation = default);
        /// <summary>
        /// Called after all extensions have been stopped.
        /// </summary>
        Task ExitAsync(CancellationToken cancellation = default);
        /// <summary>
        /// Called before the runtime is started.
        /// </summary>
        Task StartAsync(CancellationToken cancellation = default);
        /// <summary>
        /// Called after the runtime is stopped.
        /// </summary>
        Task StopAsync(CancellationToken cancellation = default);
    }
}
