/*
 * Converts project configuration entries between the registry and the remote entry types. The
 * async read and write wrappers open the project's registry key for the settings' runtime version
 * and project name on a thread-pool task. On cross-platform systems they return at once without
 * touching the registry.
 */
namespace RaldeRen.RuntimeManagement;

using RaldeRen.IniFile;
using RaldeRen.Runtime.Shared;

internal static class ConfigEntryExtensions
{
    public static Task<ProjectConfigEntry[]> GetConfigEntriesAsync(this RegisteredProjectSettings settings, string[] keys)
    {
        if (OperatingSystemExtensions.IsCrossPlatform(Environment.OSVersion))
        {
            return Task.FromResult(Array.Empty<ProjectConfigEntry>());
        }

        // The registry read runs on a thread-pool task, and ToArray materialises the entries
        // before the key is disposed when the lambda returns.
        return Task.Run(() =>
            {
                using Microsoft.Win32.RegistryKey? projectKey = new TorrerelRegistryKeys(settings.RuntimeVersion, false).GetProjectKey(settings.ProjectName);
                return RegistryKeyHelperExtension.GetConfigEntries(projectKey!, keys).ToArray();
            });
    }

    internal static Task SetConfigEntriesAsync(this RegisteredProjectSettings settings, ProjectConfigEntry[] entries)
    {
        if (OperatingSystemExtensions.IsCrossPlatform(Environment.OSVersion))
        {
            return Task.CompletedTask;
        }

        return Task.Run(() =>
        {
            using Microsoft.Win32.RegistryKey? projectKey = new TorrerelRegistryKeys(settings.RuntimeVersion, false).GetProjectKey(settings.ProjectName);
            projectKey!.SetConfigEntries(entries);
        });
    }

    /// <summary>
    /// Only dword and string remote entries have a project counterpart; any other subtype yields
    /// null, which callers must tolerate.
    /// </summary>
    public static ProjectConfigEntry? ToConfigEntry(this RemConfigEntry remConfigEntry)
    {
        return remConfigEntry switch
        {
            RemDwordConfigEntry dwordConfigEntry => new ProjectConfigDwordEntry { Key = dwordConfigEntry.Key!, Value = dwordConfigEntry.Value },
            RemStringConfigEntry stringConfigEntry => new ProjectConfigStringEntry { Key = stringConfigEntry.Key!, Value = stringConfigEntry.Value },
            _ => null
        };
    }
}
