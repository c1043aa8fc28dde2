/*
 * Keeps project hosts in a thread-safe dictionary whose keys combine project name, runtime version
 * and host handling, compared case-insensitively. Add inserts or replaces by that key, Remove and
 * RemoveAll drop entries by it, and GetItem searches the values by runtime id, treating the debug
 * runtime id specially.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Collections.Generic;

#nullable enable

namespace RaldeRen.RuntimeManagement
{
    internal class ServerProjectHostCollection() : ConcurrentDictionary<string/*key*/, IProjectHost>(StringComparer.InvariantCultureIgnoreCase)
    {
        public static string CreateKey(string name, string version, ProjectHostHandling handling)
        {
            // Appends the handling name in square brackets, so one project and version can hold a
            // separate entry per handling value.
            return RegisteredProjectSettings.CreateKey(name, version) + "[" + handling.ToString() + "]";
        }

        public static string CreateKey(RegisteredProjectSettings settings, ProjectHostHandling? handling = null)
        {
            return settings.ItemKey + "[" + (handling ?? settings.HostHandling).ToString() + "]";
        }

        public IProjectHost? GetItem(Guid runtimeId)
        {
            var debugProjectHost = runtimeId == RuntimeProcessParameters.DebugGuid
                ? Values.FirstOrDefault(static itm => itm.LoadAs == RemLoadServerRuntime.DebugProject)
                : null;

            // For the debug id, the first host loaded as a debug project is chosen and, if it is
            // neither loaded nor running, attached to that id.
            if (debugProjectHost != null && !debugProjectHost.IsLoadedOrRunning)
            {
                // When debugging, projectHost is not loaded, because ProjectName must be passed, and the correct version number must be known to look up the associated projectHost.
                debugProjectHost.AttachInstance(runtimeId);
            }

            return runtimeId == RuntimeProcessParameters.DebugGuid
                ? debugProjectHost
                : Values.SingleOrDefault(itm => itm.RuntimeId == runtimeId);
        }

        /// <summary>
        /// Replaces or inserts <paramref name="projectHost"/> with the matching project name, version and handling.
        /// </summary>
        internal void Add(IProjectHost projectHost)
        {
            string key = CreateKey(projectHost.ProjectName, projectHost.RuntimeVersion, projectHost.Handling);

            AddOrUpdate(key, projectHost, (_, _) => projectHost);
        }

        /// <summary>
        /// Iterator method: nothing is removed until the result is enumerated. It yields the
        /// removed host and, for a single project host, its associated server host too.
        /// </summary>
        internal IEnumerable<IProjectHost> RemoveAll(string key)
        {
            if (!TryRemove(key, out var projectHost) || projectHost == null)
            {
                yield break;
            }

            yield return projectHost;

            if (projectHost is SingleProjectHost { AssociatedServerHost: not null } singleProjectHost)
            {
                yield return singleProjectHost.AssociatedServerHost;
            }
        }

        internal bool Remove(IProjectHost? projectHost)
        {
            if (projectHost == null)
            {
                return false;
            }

            string key = CreateKey(projectHost.ProjectName, projectHost.RuntimeVersion, projectHost.Handling);

            return TryRemove(key, out _);
        }
    }
}
