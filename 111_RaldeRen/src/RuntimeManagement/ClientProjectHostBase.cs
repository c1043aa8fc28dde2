using System.Threading.Tasks;

using RaldeRen.ProcessManagement;

namespace RaldeRen.RuntimeManagement;

/// <summary>
/// Provides a project host for a client project.
/// </summary>
internal abstract class ClientProjectHostBase<T> : ProjectHostBase<T>, IApplicationProjectHost
    where T : IProcessManager2
{
    /// <summary>
    /// Gets the default name of the executable.
    /// </summary>
    private string DefaultExecutableName => Configuration.ProjectName + ".exe";

    /// <inheritdoc/>
    public override ProjectHostHandling Handling => ProjectHostHandling.ClientApp;

    /// <summary>
    /// Initializes a new instance of the <see cref="ClientProjectHostBase{T}"/> class.
    /// </summary>
    /// <param name="projectManager">The project manager.</param>
    /// <param name="projectRegistration">The project registration.</param>
    public ClientProjectHostBase(ServerProjectManager projectManager, RegisteredProjectSettings projectRegistration)
        : base(projectManager, projectRegistration)
    {
        // Runs in the base constructor, so ExecutablePath is resolved before derived constructors
        // such as ClientProjectHost's run.
        UpdateExecutablePath();
    }

    /// <inheritdoc/>
    protected override void OnUpdateAssemblyDirectory(T processManager)
    {
        UpdateExecutablePath();
    }

    /// <inheritdoc/>
    protected override RemServerManagerRuntimeHandling GetRuntimeHandling()
    {
        // Clients have no dialog UI, so that flag is always masked out of the base handling.
        return base.GetRuntimeHandling() &
            ~RemServerManagerRuntimeHandling.DialogUI;
    }

    /// <inheritdoc/>
    public override Task<RemConfigEntry[]> GetRuntimeEntriesAsync(string[] keys)
    {
        return Task.FromResult(new RemConfigEntry[0]); // We have no runtime entries stored in the INI file
    }

    /// <summary>
    /// Updates the executable path.
    /// </summary>
    public bool UpdateExecutablePath()
    {
        // The default name is ProjectName plus ".exe", e.g. "Plant1" gives "Plant1.exe".
        return Configuration.UpdateExecutablePath(DefaultExecutableName);
    }
}
