/*
 * Async contract for project server configuration entries. Entries are read and written
 * server-wide per ProjectServerVersion, and set per project by project name. The getters are
 * marked with the View role, the setters with Config, and EntriesChanged reports changes.
 */
using RaldeRen.Communication.Authorization;

namespace RaldeRen.RuntimeManagement;

[Authorize(Role = AuthorizationRoles.View)]
[Authorize(Local = true)]
public interface IProjectServerConfiguration
{
    [Authorize(Role = AuthorizationRoles.View)]
    Task<RemProjectServerEntryDescription[]> GetKnownEntriesAsync();

    [Authorize(Role = AuthorizationRoles.View)]
    Task<RemConfigEntry[]> GetEntriesAsync(ProjectServerVersion version, string[] keys = null);

    [Authorize(Role = AuthorizationRoles.View)]
    [Authorize(Local = true)]
    Task<RemConfigEntry[]> GetProjectEntriesAsync(string version, string projectName, string[] keys = null);

    [Authorize(Role = AuthorizationRoles.Config)]
    Task SetEntriesAsync(RemConfigEntry[] entries);

    [Authorize(Role = AuthorizationRoles.Config)]
    Task SetProjectEntriesAsync(string projectName, RemConfigEntry[] entries);

    event EventHandler<RemEntriesChangedEventArgs> EntriesChanged;
}
