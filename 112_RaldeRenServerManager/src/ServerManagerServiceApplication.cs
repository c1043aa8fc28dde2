/*
 * Runs on the service side, keeping one tray UI process manager per user session and deciding when
 * autostart may run. OnEnsureRunningApplications fills a dictionary keyed by session id from a
 * fresh process snapshot, or empties it when the tray is off. OnGetRunningApplications reports
 * entries from that dictionary, and OnStop shuts them all down. Autostart is gated by a flag that
 * stays set once it is set.
 */
using System.Collections.Concurrent;
using System.Linq;
using RaldeRen.ProcessManagement;
using RaldeRen.RuntimeManagement;

namespace RaldeRen.ServerManager
{
    internal class ServerManagerServiceApplication : ServerManagerApplication
    {
        /// <summary>
        /// Keyed by session id, so each session holds at most one manager.
        /// </summary>
        private readonly ConcurrentDictionary<uint, ServerManagerUIProcessManager> uiApplications = new ConcurrentDictionary<uint, ServerManagerUIProcessManager>();
        private bool runAutoStart;

        internal ServerManagerServiceApplication(RuntimeManagerProcessParameters parameters) : base(parameters) { }

        protected override async System.Threading.Tasks.Task OnRunAutoStart()
        {
            // With no delay cycles configured there is no wait for the desktop, and autostart runs
            // at once.
            if (await ServerProjectManager.GetConfigurationValueAsync(cfg => cfg.RunInActiveUserSession).ConfigureAwait(false))
            {
                // Run in Desktop --> We have to wait until the Desktop is running
                if (this.AutostartDelayCycles > 0) // Do this only if we should wait before starting the processes.
                {
                    // Once the desktop has been seen running, the flag stays true, so later calls
                    // skip the snapshot.
                    if (!runAutoStart)
                        runAutoStart = this.GetCurrentProcessSnapshot().IsDesktopRunning;
                }
                else
                    runAutoStart = true;
            }
            else
                runAutoStart = true;
            if (runAutoStart)
                await base.OnRunAutoStart().ConfigureAwait(false);
        }

        protected override System.Collections.Generic.IEnumerable<IProcessManager> OnGetRunningApplications()
        {
            // Skips managers in NoUIShutdownActive status and those whose session has no running
            // desktop.
            foreach (var uiProcessManager in uiApplications.Values.Where(uiapp => uiapp.Status != ProcessStatus.NoUIShutdownActive && uiapp.UserSessionInfo.IsDesktopRunning))
                yield return uiProcessManager;
        }

        protected override void OnStop()
        {
            // Blocks until every manager's shutdown task finishes, giving each five seconds.
            System.Threading.Tasks.Task.WaitAll(uiApplications.Values.Select(apm => apm.ShutdownAsync(System.TimeSpan.FromSeconds(5))).ToArray());
        }

        protected override async System.Threading.Tasks.Task OnEnsureRunningApplications()
        {
            if (Settings.DisableSystemTray == false && await ServerProjectManager.GetConfigurationValueAsync(cfg => cfg.SystemTrayEnabled).ConfigureAwait(false))
            {
                var snapshot = GetCurrentProcessSnapshot();
                snapshot.UpdateSessionInfos();
                foreach (var snapshotUserSessionInfo in snapshot.UserSessionInfos)
                {
                    // An existing entry for a session is kept unchanged, so repeated calls create
                    // no second manager for it.
                    uiApplications.AddOrUpdate(snapshotUserSessionInfo.SessionId,
                        i => new ServerManagerUIProcessManager(snapshot, snapshotUserSessionInfo, Settings),
                        (i, a) => a);
                }
            }
            else
            {
                // The tray is disabled by settings or configuration, so all session managers are
                // forgotten.
                uiApplications.Clear();
            }
        }
    }
}
