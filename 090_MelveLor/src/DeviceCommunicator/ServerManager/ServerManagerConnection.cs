using System;
using System.Threading.Tasks;
using RaldeRen.ServerManager.Controlling;
using MelveLor.DeviceManager;
using DeviceSettings = RaldeRen.ServerManager.Controlling.DeviceSettings;

namespace MelveLor.DeviceCommunicator.ServerManager
{
    /// <summary>
    /// Connection Object to RaldeRen ServerManager
    /// </summary>
    public partial class ServerManagerConnection : IServerManagerDeviceConnection
    {
        /// <summary>
        /// Shared with the communicator, which may disconnect and drop it independently of this
        /// connection.
        /// </summary>
        private readonly ServerManagerControl serverManagerControl;
        /// <summary>
        /// Obtained lazily on first use and then cached for the lifetime of this connection.
        /// </summary>
        private ProjectDeploymentControl projectDeploymentControl;

        /// <summary>
        /// Occures, when the status of a runtime project has changed.
        /// </summary>
        public event EventHandler<RuntimeStatus> ProjectStatusChanged;

        /// <summary>
        /// Instantiates a new instance of <see cref="ServerManagerConnection"/>.
        /// </summary>
        /// <param name="serverManagerControl"></param>
        public ServerManagerConnection(ServerManagerControl serverManagerControl)
        {
            this.serverManagerControl = serverManagerControl;
            // Subscribing to additions and removals keeps status forwarding in step with runtime
            // controls that appear or vanish after construction.
            this.serverManagerControl.RuntimeControls.ElementAdded += this.RuntimeControlsOnElementAdded;
            this.serverManagerControl.RuntimeControls.ElementRemoved += this.RuntimeControlsOnElementRemoved;
            // Runtime controls that already exist are hooked here, since the added event only
            // covers later ones.
            foreach (RuntimeControl runtimeControl in this.serverManagerControl.RuntimeControls)
            {
                runtimeControl.StatusChanged += RuntimeControlOnStatusChanged;
            }
        }

        private void RuntimeControlsOnElementAdded(object sender, RuntimeControl e)
        {
            e.StatusChanged += this.RuntimeControlOnStatusChanged;
        }

        private void RuntimeControlsOnElementRemoved(object sender, RuntimeControl e)
        {
            e.StatusChanged -= this.RuntimeControlOnStatusChanged;
        }

        /// <summary>
        /// Re-raises a runtime's status change with that runtime control as sender, so subscribers
        /// can tell which project changed.
        /// </summary>
        private void RuntimeControlOnStatusChanged(object sender, RuntimeStatus e)
        {
            this.ProjectStatusChanged?.Invoke(sender, e);
        }

        /// <summary>
        ///  Liefert die von RaldeRen genutzten Erweiterungen und exportierten Symbole
        /// </summary>
        /// <returns>RaldeRen-Erweiterungen und Symbole</returns>
        public Task<DeviceSettings> GetDeviceSettingsAsync()
        {
            return this.serverManagerControl.GetDeviceSettingsAsync();
        }

        /// <summary>
        /// Holt die lokalen Umgebungsvariablen von remote
        /// </summary>
        /// <returns>Liste der Einträge</returns>
        public Task<SpecialFolderValue[]> GetEnvironmentDirectoriesAsync()
        {
            return this.serverManagerControl.GetEnvironmentDirectoriesAsync();
        }

        /// <summary>
        /// Retrieves all Projects Search Directories from the target device.
        /// </summary>
        /// <returns>Projects Search Directories from the target device.</returns>
        public async Task<RemoteProjectSearchPath[]> GetProjectsSearchDirectoriesAsync()
        {
            var result = await serverManagerControl.GetProjectsSearchDirectoryConfigurationAsync().ConfigureAwait(false);
            // Null when the device returns no configuration.
            return result?.ProjectsSearchDirectories;
        }

        /// <summary>
        /// Retrieves the absolute path depending on the Special Folder type (i.e. <see cref="RemoteSearchSubPath"/> or <see cref="RemoteProjectSearchPath"/>).
        /// </summary>
        /// <param name="path">The relative path.</param>
        /// <returns>The absolute path depending on the Special Folder type</returns>
        public Task<string> GetAbsolutePathAsync(RemotePath path)
        {
            return this.InvokeOnProjectDeploymentAsync(proxy => proxy.GetAbsoluteRemotePathAsync(path));
        }

        /// <summary>
        /// Gets whether the project is currently running.
        /// </summary>
        /// <param name="projectName">The name of the project</param>
        /// <param name="runtimeVersion">The runtime version</param>
        /// <returns>The current runtime status of the project</returns>
        public Task<bool> IsProjectRunningAsync(string projectName, string runtimeVersion)
        {
            // An unknown project name and version pair counts as not running rather than as an
            // error.
            if (this.serverManagerControl.RuntimeControls.TryGet(projectName, runtimeVersion, out RuntimeControl control))
            {
                return Task.FromResult(control.Status == RuntimeStatus.Running);
            }

            return Task.FromResult(false);
        }

        /// <summary>
        /// Gets whether the project is registered.
        /// </summary>
        /// <param name="projectName">The name of the project</param>
        /// <param name="runtimeVersion">The runtime version</param>
        /// <returns>True if the project is registered</returns>
        public Task<bool> IsProjectRegisteredAsync(string projectName, string runtimeVersion)
        {
            // Answered from locally held registrations without a round trip to the device.
            return Task.FromResult(this.serverManagerControl.ProjectRegistrations.Contains(projectName, runtimeVersion));
        }

        /// <summary>
        /// Sets the project to the specified run mode
        /// </summary>
        /// <param name="projectName"></param>
        /// <param name="runtimeVersion"></param>
        /// <returns></returns>
        public async Task<bool> StartProjectAsync(string projectName, string runtimeVersion)
        {
            // False for an unknown project and also when it is already running or starting;
            // StartAsync is called only when neither holds.
            if (!this.serverManagerControl.RuntimeControls.TryGet(projectName, runtimeVersion, out RuntimeControl control))
            {
                return false;
            }

            // True only when the status returned by the start is Running.
            return control.Status != RuntimeStatus.Running
                && control.Status != RuntimeStatus.Starting
                && await control.StartAsync() == RuntimeStatus.Running;
        }

        /// <summary>
        /// Gets whether the project can be started.
        /// </summary>
        /// <param name="projectName"></param>
        /// <param name="runtimeVersion"></param>
        /// <returns></returns>
        public Task<bool> CanStartProjectAsync(string projectName, string runtimeVersion)
        {
            // A project that is not registered can never be started.
            if (!this.serverManagerControl.ProjectRegistrations.TryGet(projectName, runtimeVersion, out ProjectRegistration registration))
            {
                return Task.FromResult(false);
            }

            bool isRuntimeProjectRegistered = this.serverManagerControl.RuntimeControls.Contains(projectName, runtimeVersion);
            // File, unspecified and device projects additionally need either an HMI interface or
            // an executable path; other types need only the runtime control.
            if (registration.ProjectType == ProjectType.File
                || registration.ProjectType == ProjectType.Unspecified
                || registration.ProjectType == ProjectType.Device)
            {
                return Task.FromResult(isRuntimeProjectRegistered
                    && (registration.UserInterfaceType == UIType.Hmi || !string.IsNullOrEmpty(registration.ExecutablePath)));
            }
            return Task.FromResult(isRuntimeProjectRegistered);
        }

        /// <summary>
        /// Triggers a stop of the RTS of the sepecified <paramref name="projectName"/> and <paramref name="runtimeVersion"/>.
        /// If the project is not running the functions will returns <c>true</c> so please make the call
        /// carefully, if you may be shure, that the project is already running.
        /// </summary>
        /// <param name="projectName">Name of the project</param>
        /// <param name="runtimeVersion">Version of the RaldeRen Runtime</param>
        /// <returns>Indicating whether the project was stopped successfully</returns>
        /// <remarks>This function will not return <c>true</c> if the associated RaldeRen runtime exits.</remarks>
        public async Task<bool> StopProjectAsync(string projectName, string runtimeVersion)
        {
            // An unknown project returns false, unlike a known project that is not running.
            if (!this.serverManagerControl.RuntimeControls.TryGet(projectName, runtimeVersion, out RuntimeControl runtimeControl))
            {
                return false;
            }

            // A stop is requested only from Running; in any other state the status is checked
            // without sending a command.
            if (runtimeControl.Status == RuntimeStatus.Running)
            {
                await runtimeControl.StopAsync(true).ConfigureAwait(false);
            }

            // Stopped, Stopping, NotResponding or Unknown all count as stopped, so a stop still in
            // progress already yields true.
            return runtimeControl.Status == RuntimeStatus.Stopped
                || runtimeControl.Status == RuntimeStatus.Stopping
                || runtimeControl.Status == RuntimeStatus.NotResponding
                || runtimeControl.Status == RuntimeStatus.Unknown;
        }

        /// <summary>
        /// Writes a local file to the target device
        /// </summary>
        /// <param name="localSourceFile">name of the file in the local file system</param>
        /// <param name="remoteTargetFilePath">Relative path on the target file system</param>
        /// <returns>True when the function was succesfull.</returns>
        public Task<bool> SendFileAsync(string localSourceFile, RemotePath remoteTargetFilePath)
        {
            return this.InvokeOnProjectDeploymentAsync(pdc => pdc.SendFileAsync(localSourceFile, remoteTargetFilePath));
        }

        /// <summary>
        /// Sends a zipped file to the target device and unpack the content on the target.
        /// </summary>
        /// <param name="remoteSourceFilePath">Path to the zip file (holding an absolute path or relative to the respective special folder).</param>
        /// <param name="remoteTargetDirectoryPath">Path to the unpack directory (holding an absolute path or relative to the respective special folder).</param>
        /// <returns>True when the function was succesfull.</returns>
        public Task<bool> UnpackAsync(RemotePath remoteSourceFilePath, RemotePath remoteTargetDirectoryPath)
        {
            // Both flags are passed as true on every unpack; callers cannot change them.
            return this.InvokeOnProjectDeploymentAsync(pdc => pdc.UnpackDirectoryAsync(remoteSourceFilePath, remoteTargetDirectoryPath, true, true));
        }

        /// <summary>
        /// Removes the specified file from the specified device
        /// </summary>
        /// <param name="paths">The remote paths to be deleted.</param>
        /// <returns>True when the function was succesfull.</returns>
        public Task<RemoteDeleteSuccess[]> DeleteFilesAsync(RemotePath[] paths)
        {
            return this.InvokeOnProjectDeploymentAsync(proxy => proxy.DeleteAsync(paths));
        }

        /// <summary>
        /// Reads a file from the remote device.
        /// </summary>
        /// <param name="filePath">The remote path to the file.</param>
        /// <returns>The data that was sent from the device.</returns>
        public Task<byte[]> ReadFileAsync(RemotePath filePath)
        {
            return this.InvokeOnProjectDeploymentAsync(proxy => proxy.ReceiveFileAsync(filePath));
        }

        /// <summary>
        /// Registers a new project to the remote device.
        /// This triggers the remote deivce to search for a vw7 file in the providec path and
        /// register the project to be run under that name.
        /// This operation is not intended to be run in parallel with any <see cref="RegisterProjectAsync(string)"/>.
        /// </summary>
        /// <param name="remoteVw7Path">Absulute path where the vw7 resides with file name.</param>
        /// <returns>Result wether the project is now registered or already was registered before.</returns>
        public Task<RegisterProjectSuccess> RegisterProjectAsync(string remoteVw7Path)
        {
            return this.serverManagerControl.RegisterProjectAsync(remoteVw7Path);
        }

        /// <summary>
        /// Registers a new project to the remote device.
        /// This triggers the remote deivce to search for a vw7 file in the providec path and
        /// register the project to be run under that name.
        /// </summary>
        /// <param name="projectName">The name of the project to be copied.</param>
        /// <param name="remoteProjectDirectory">Remote SearchSubPath, where the project folder resides.</param>
        /// <param name="executableDirectory">optional: Remote SearchSubPath, where the executable resides. Default is the project folder.</param>
        /// <returns>Result wether the project is now registered or already was registered before.</returns>
        public Task<RegisterProjectSuccess> RegisterProjectAsync(
            string projectName,
            RemoteSearchSubPath remoteProjectDirectory,
            RemoteSearchSubPath executableDirectory = null)
        {
            return this.serverManagerControl.RegisterProjectAsync(projectName, remoteProjectDirectory, executableDirectory);
        }

        /// <summary>
        /// Changes a registered project on the remote device.
        /// </summary>
        /// <param name="projectName"></param>
        /// <param name="runtimeVersion"></param>
        /// <param name="action">Action to change a registration.</param>
        /// <returns>Result wether the project was successfully changed or not.</returns>
        public Task<RegisterProjectSuccess> ChangeRegisterProjectAsync(string projectName, string runtimeVersion, Action<MutableProjectRegistration> action)
        {
            return this.serverManagerControl.ChangeProjectRegistrationAsync(projectName, runtimeVersion, action);
        }

        /// <summary>
        /// Every deployment operation goes through here so the deployment control is fetched only
        /// once.
        /// </summary>
        private async Task<TResult> InvokeOnProjectDeploymentAsync<TResult>(Func<ProjectDeploymentControl, Task<TResult>> func)
        {
            // Not guarded against concurrent callers, so parallel first calls may each fetch a
            // control and the last one is kept.
            if (this.projectDeploymentControl == null)
            {
                // Has no ConfigureAwait, so the continuation resumes on the caller's context.
                this.projectDeploymentControl = await this.serverManagerControl.GetProjectDeploymentControlAsync();
            }

            return await func(this.projectDeploymentControl).ConfigureAwait(false);
        }
    }
}
