using System;
using System.Threading.Tasks;

using RaldeRen.Communication;
using RaldeRen.ProcessManagement;
using RaldeRen.Runtime;

namespace RaldeRen.RuntimeManagement
{
    #pragma warning disable CS0612 // Typ oder Element ist veraltet
    internal interface IProjectHost : IServerProjectRuntime
    {
        RegisteredProjectSettings Configuration { get; }

        ProjectHostHandling Handling { get; }

        string ProjectType { get; }

        RemLoadServerRuntime LoadAs { get; }

        bool IsLoadedOrRunning { get; }

        string ProjectName { get; }
        string RuntimeVersion { get; }
        RemClientInformation? InitialClient { get; }
        string ProjectDir { get; }
        DateTime StartTime { get; }
        string InitialClientInfo { get; }

        bool AttachInstance(Guid runtimeId);

        Task ShutdownRuntimeServerAsync(bool force);

        bool DetachInstance(Guid clientId);

        void ChangeStatus(RemServerProjectStatus status);

        void SetRuntimeHandling(RemServerManagerRuntimeHandling runtimeHandling);

        void ReleaseAppDomain();

        /// <summary>
        /// Takes a power-fail status and yields the resulting project status.
        /// </summary>
        Task<RemServerProjectStatus> EnterSafeStateAsync(RaldeRen.ProcessManagement.PowerFailStatus powerFailStatus);

        Task<RemServerRuntimeStatus> StartRuntimeServerAsync(RemClientInformation client, bool configurationRunInActiveUserSession, bool executingAutostart);

        Task<RemConfigEntry[]> GetRuntimeEntriesAsync(string[] keys);

        void Exit();
    }
#pragma warning restore CS0612 // Typ oder Element ist veraltet
}
