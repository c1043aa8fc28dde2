/*
 * Serves configuration entries for the remote IProjectServerConfiguration interface from the
 * Windows registry. System-wide entries live under the common system key of a V7 server version.
 * Project entries come either from a running project host found by GUID or from a registered
 * project's registry key. Writes raise EntriesChanged synchronously.
 */
namespace RaldeRen.RuntimeManagement;

using RaldeRen.IniFile;
using RaldeRen.Runtime.Shared;

internal class ProjectServerConfiguration : IProjectServerConfiguration
{
    private readonly ServerProjectManager serverProjectManager;

    public ProjectServerConfiguration(ServerProjectManager serverProjectManager)
    {
        this.serverProjectManager = serverProjectManager;
    }

    public event EventHandler<RemEntriesChangedEventArgs>? EntriesChanged;

    /// <summary>
    /// Returns no entries when the version is null, on cross-platform systems, or for server types
    /// other than RaldeRen.
    /// </summary>
    public Task<RemConfigEntry[]> GetEntriesAsync(ProjectServerVersion? version, string[]? keys = null)
    {
        if (version == null || OperatingSystemExtensions.IsCrossPlatform(Environment.OSVersion))
        {
            return Task.FromResult(Array.Empty<RemConfigEntry>());
        }

        if (version.ServerType != ProjectFileModel.ProjectFileType.V7)
        {
            return Task.FromResult(Array.Empty<RemConfigEntry>());
        }

        using Microsoft.Win32.RegistryKey? subKey = new TorrerelRegistryKeys(version.Version).GetRaldeRenCommonSystemKey();
        ProjectConfigEntry[] entries = subKey!.GetConfigEntries(keys).ToArray();

        // Each entry is stamped with the requested version, which SetEntriesAsync later reads back
        // to choose the key to write.
        return Task.FromResult(entries.Select(ce => ce?.ToRemConfigEntry(version)).ToArray());
    }

    public Task<RemProjectServerEntryDescription[]> GetKnownEntriesAsync()
    {
        return Task.Run(() =>
        {
            // Each description subtype is converted with its explicit conversion operator;
            // bit-field descriptions keep their own remote type, and unknown subtypes become null
            // elements.
            return RuntimServerEntryCollection.Load(serverProjectManager.Settings.CommonDataDirectory)
                .Select<ProjectServerEntryDescription, RemProjectServerEntryDescription?>(ke => ke switch
                {
                    DwordProjectServerEntryDescription ld => (RemProjectServerEntryDescription)ld,
                    StringProjectServerEntryDescription ls => (RemProjectServerEntryDescription)ls,
                    EnumProjectServerEntryDescription lk => (RemProjectServerEntryDescription)lk,
                    BooleanProjectServerEntryDescription lb => (RemProjectServerEntryDescription)lb,
                    BitFieldProjectServerEntryDescription lbf => (RemBitFieldProjectServerEntryDescription)lbf,
                    _ => null
                }).ToArray();
        });
    }

    public async Task<RemConfigEntry[]> GetProjectEntriesAsync(string version, string projectName, string[]? keys = null)
    {
        // The version string doubles as a selector: a GUID addresses a running project host, and
        // anything else is a runtime version for a registry lookup. A GUID whose host is missing
        // or has another project name yields an empty array without falling back to the registry.
        if (Guid.TryParse(version, out Guid projectGuid))
        {
            IProjectHost? entry = serverProjectManager.ServerProjectHosts.GetItem(projectGuid);
            if (entry?.ProjectName == projectName)
            {
                return await entry.GetRuntimeEntriesAsync(keys);
            }
        }
        else if (serverProjectManager.ProjectRegistrationService.RegisteredProjects.TryGetValue(RegisteredProjectSettings.CreateKey(projectName, version), out RegisteredProjectSettings? settings))
        {
            // The returned entries are tagged with the registration's file type and runtime
            // version.
            var projectServerVersion = new ProjectServerVersion { ServerType = settings.FileType, Version = settings.RuntimeVersion};
            return (await settings.GetConfigEntriesAsync(keys)).Select(ce => ce.ToRemConfigEntry(projectServerVersion)).ToArray();
        }

        return Array.Empty<RemConfigEntry>();
    }

    public Task SetEntriesAsync(RemConfigEntry[] entries)
    {
        if (OperatingSystemExtensions.IsCrossPlatform(Environment.OSVersion))
        {
            return Task.CompletedTask;
        }

        // Stops at the first entry whose server type is not RaldeRen; entries written before it
        // stay written and no change event fires.
        foreach (RemConfigEntry entry in entries)
        {
            ProjectServerVersion version = entry.Version;

            if (version.ServerType != ProjectFileModel.ProjectFileType.V7)
            {
                throw new NotSupportedException($"Server type {version.ServerType} is not supported yet.");
            }

            using Microsoft.Win32.RegistryKey? subKey = new TorrerelRegistryKeys(version.Version, true).GetRaldeRenCommonSystemKey();
            subKey.SetConfigEntry(entry);
        }

        // Raised once, after every entry is written, carrying the whole input array and no project
        // name.
        FireEntriesChanged(new RemEntriesChangedEventArgs { Entries = entries });
        return Task.CompletedTask;
    }

    public async Task SetProjectEntriesAsync(string projectName, RemConfigEntry[] entries)
    {
        // Entries are grouped by runtime version because each version has its own registration.
        // For example, entries tagged A, A, B give two registry writes and two events, carrying
        // two entries and one entry. Groups with no registration for the project are skipped
        // silently.
        IEnumerable<IGrouping<string, RemConfigEntry>> items = entries.GroupBy(entry => entry.Version.Version);

        foreach (IGrouping<string, RemConfigEntry> configEntries in items)
        {
            if (serverProjectManager.ProjectRegistrationService.RegisteredProjects.TryGetValue(RegisteredProjectSettings.CreateKey(projectName, configEntries.Key), out RegisteredProjectSettings? projectSettings))
            {
                ProjectConfigEntry?[] projectConfigEntries = configEntries.Select(ce => ce.ToConfigEntry()).ToArray();

                await projectSettings.SetConfigEntriesAsync(projectConfigEntries!);

                FireEntriesChanged(new RemEntriesChangedEventArgs { ProjectName = projectName, Entries = configEntries.ToArray() });
            }
        }
    }

    private void FireEntriesChanged(RemEntriesChangedEventArgs e)
    {
        // The null-conditional invoke lets writes complete with no subscribers; handlers run
        // synchronously inside the calling write method.
        this.EntriesChanged?.Invoke(this, e);
    }
}
