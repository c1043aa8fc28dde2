/*
 * Wraps a project server configuration proxy and turns its remote entry and description types into
 * this library's public types. Every call runs on the thread pool through Task.Run and awaits the
 * proxy there. The proxy's EntriesChanged event is re-raised with this control as sender and with
 * converted arguments.
 */
using RaldeRen.RuntimeManagement;

namespace RaldeRen.ServerManager.Controlling
{
    using System.Threading.Tasks;

    public class ProjectServerConfigurationControl
    {
        private readonly IProjectServerConfiguration projectServerConfiguration;

        public event EventHandler<EntriesChangedEventArgs>? EntriesChanged;

        public ProjectServerConfigurationControl(IProjectServerConfiguration projectServerConfiguration)
        {
            this.projectServerConfiguration = projectServerConfiguration;

            // The handler captures this control, so the proxy keeps it reachable for as long as
            // the subscription lasts.
            this.projectServerConfiguration.EntriesChanged += (sender, args) => { this.EntriesChanged?.Invoke(this, args.ToEntriesChangedEventArgs()); };
        }

        public Task<ProjectServerEntryDescription[]> GetKnownEntriesAsync()
        {
            return Task.Run(async () => { return (await this.projectServerConfiguration.GetKnownEntriesAsync()).ToProjectServerEntryDescriptions(); });
        }

        
        public Task<ConfigEntry[]> GetEntriesAsync(ProjectServerVersion version, string[]? keys = default)
        {
            return Task.Run(async () =>
            {
                // Keys pass through to the proxy unchanged, null included.
                return (await this.projectServerConfiguration.GetEntriesAsync(version.ToRemProjectServerVersion(), keys)).ToConfigEntries();
            });
        }

        public Task<ConfigEntry[]> GetProjectEntriesAsync(string version, string projectName, string[]? keys = default)
        {
            return Task.Run(async () =>
            {
                return (await this.projectServerConfiguration.GetProjectEntriesAsync(version, projectName, keys)).ToConfigEntries();
            });
        }

        public Task SetEntriesAsync(ConfigEntry[] entries)
        {
            // Entries are converted on the pool thread before the proxy call; the returned task
            // completes when the proxy's task does.
            return Task.Run(() => { return this.projectServerConfiguration.SetEntriesAsync(entries.ToRemConfigEntries()); });
        }

        public Task SetProjectEntriesAsync(string projectName, ConfigEntry[] entries)
        {
            return Task.Run(() => { return this.projectServerConfiguration.SetProjectEntriesAsync(projectName, entries.ToRemConfigEntries()); });
        }
    }
}
