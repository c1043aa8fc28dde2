using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Runtime.RuntimeFile;
using RaldeRen.ProjectFileModel;

namespace RaldeRen.Runtime
{
    /// <summary>
    /// This interface represents a server module which is reponsible for the data management. It allows
    /// the initialization and cleanup of resources and states of a server.
    /// </summary>
    public interface IServerModule : IServerInfo
    {
        #region Methods

        /// <summary>
        /// This method is called before <see cref="InitializeAsync(CancellationToken)"/> when the project manager and its runtime services have been created but not initialized yet.
        /// </summary>
        /// <param name="objectService">The service for registering objects and returning their reference.</param>
        /// <param name="runtimeObjectFile">The runtime object file instance.</param>
        /// <param name="projectFile">The project file instance.</param>
        /// <param name="cancellation">The object's cancellation token.</param>
        /// <returns>The result of the operation.</returns>
        Task<StatusInfo> CreateAsync(IObjectService objectService, IRuntimeObjectFile runtimeObjectFile, ProjectFile projectFile, CancellationToken cancellation);

        /// <summary>
        /// This method is called before <see cref="ActivateAsync(CancellationToken)"/> when the project manager and its runtime services are initialized and initialized objects are not registered at the <see cref="IObjectService"/> service.
        /// </summary>
        /// <param name="cancellation">The object's cancellation token.</param>
        /// <returns>The result of the operation.</returns>
        Task<StatusInfo> InitializeAsync(CancellationToken cancellation);

        /// <summary>
        /// This method is called before <see cref="DeactivateAsync()"/> when the project manager and its runtime resources are activated and activated objects are registered at the <see cref="IObjectService"/> service.
        /// </summary>
        /// <param name="cancellation">The object's cancellation token.</param>
        /// <returns>The result of the operation.</returns>
        Task<StatusInfo> ActivateAsync(CancellationToken cancellation);

        /// <summary>
        /// This method is called when the project manager is stopped before <see cref="ExitAsync()"/>.
        /// </summary>
        /// <returns>The result of the operation.</returns>
        Task<StatusInfo> DeactivateAsync();

        /// <summary>
        /// This method is called when the project manager is being stopped and all child services have been deactivated.
        /// </summary>
        /// <returns>The result of the operation.</returns>
        Task<StatusInfo> ExitAsync();

        /// <summary>
        /// This method is called every 100 ms to check the status of project manager's runtime services.
        /// </summary>
        /// <returns>The result of the operation.</returns>
        Task<StatusInfo> GetStatusAsync();

        #endregion
    }
}
