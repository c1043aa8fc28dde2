/*
 * Runs the web server as a separate process, found by assembly name, for a single hosted
 * directory. The search tries the directory set in the settings first, then four fixed candidates
 * around the server manager and common program files folders. On a fallback hit it stores the
 * found directory back into the settings, so later searches try that directory first. Every status
 * change is traced together with the process output.
 */
using System.Diagnostics;
using RaldeRen.Diagnostics;
using RaldeRen.ProcessManagement;
using RaldeRen.RuntimeManagement;
using RaldeRen.Runtime.Shared;

namespace RaldeRen.WebHosting;

internal class WebServerProcessManager : ProcessManager<WebServerProcessParameters>
{
    private const string AssemblyName = "SybeRen.WebServer";

    public WebServerProcessManager(WebServerProcessParameters parameters, string assemblyName, string dir)
    {
        this.Name = assemblyName;
        this.Parameters = parameters;
        this.AssemblyDirectory = dir;
    }

    public WebServerProcessManager(WebServerProcessParameters parameters, ServerManagerSettings settings)
        : this(parameters, AssemblyName, SearchForAssembly(settings)?.DirectoryName)
    {
    }

    public static FileInfo? SearchForAssembly(ServerManagerSettings settings)
    {
        var pathPropertiesDictionary = DirectoryUtil.ToPathProperties(settings.EnumEnvironmentDirectories());

        // A configured directory is used only when the assembly is actually found there.
        if (!string.IsNullOrEmpty(settings.WebServerDirectory))
        {
            var fromSpecified = DirectoryUtil.SearchForAssembly(
                new[]
                {
                    settings.WebServerDirectory
                },
                pathPropertiesDictionary,
                AssemblyName);
            if (fromSpecified is {Exists: true})
            {
                return fromSpecified;
            }
        }

        // Candidates are searched in order: the WebServer folder next to the server manager, the
        // server manager folder itself, its WebServer subfolder, then the common program files
        // WebServer folder.
        var result = DirectoryUtil.SearchForAssembly(
            new[]
            {
                Path.Combine(DirectoryUtil.ToEnvironmentValue(DirectoryUtil.SpecialFolder.ServerManagerDir), "..", "WebServer"),
                DirectoryUtil.ToEnvironmentValue(DirectoryUtil.SpecialFolder.ServerManagerDir),
                Path.Combine(DirectoryUtil.ToEnvironmentValue(DirectoryUtil.SpecialFolder.ServerManagerDir), "WebServer"),
                Path.Combine(DirectoryUtil.ToEnvironmentValue(DirectoryUtil.SpecialFolder.CommonProgramFiles), "WebServer")
            },
            pathPropertiesDictionary,
            AssemblyName);

        // If no candidate holds the assembly, the settings are left alone and the result is
        // returned as is, which the constructor turns into a possibly null AssemblyDirectory.
        if (result is {Exists: true})
        {
            settings.WebServerDirectory = result.DirectoryName;
        }

        return result;
    }

    protected override Task OnStatusSetAsync(ProcessStatus newStatus, DateTime timestamp, int code = 0)
    {
        ServerProjectManager.TraceSource.WriteProcessStatus(newStatus, this.Name, 0, code, DebugTraceLevel.Normal, this.StandardOutput);

        return base.OnStatusSetAsync(newStatus, timestamp, code);
    }

    protected override Task<ProcessStatus> OnShutdownAsync(Process proc, CancellationToken ct)
    {
        // The process is killed outright and any error from Kill or Dispose is swallowed, so
        // Shutdown is always reported whatever the token says.
        try
        {
            proc.Kill();
            proc.Dispose();
        }
        catch
        {
            // ignored
        }

        return Task.FromResult<ProcessStatus>(ProcessStatus.Shutdown);
    }
}
