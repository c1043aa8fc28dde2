/*
 * Sends trace-group registrations and trace text to a shared DebugTraceProxy, and holds
 * registrations per application id until the proxy is initialized and connected. InitializeAsync
 * must run first. It awaits the proxy's setup, marks this instance initialized and forwards
 * everything queued so far. Every public call takes one lock. When the proxy is ready, the call
 * first flushes any leftover queue so earlier registrations arrive before it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Communication;
using RaldeRen.Diagnostics.Communication;

namespace RaldeRen.Diagnostics
{
    internal class DebugTraceToSystemLog : IDebugTrace
    {
        private readonly object configurationChangesLock = new object();
        /// <summary>
        /// Registrations queued by application id, each with its config and change handler; entries
        /// are added only while the proxy is not ready.
        /// </summary>
        private readonly Dictionary<
            string,
            (TraceApplicationConfiguration appConfig, Action<DebugTraceConfigurationChanges> handler)>
            configurationChanges =
                new Dictionary<
                    string,
                    (TraceApplicationConfiguration appConfig,
                    Action<DebugTraceConfigurationChanges> handler)>();
        /// <summary>
        /// Static, so all instances of this class share one proxy and its connection.
        /// </summary>
        private static readonly DebugTraceProxy traceProxy = new DebugTraceProxy();

        private bool isInitialized;

        public async Task InitializeAsync(ChannelClient client, CancellationToken ct)
        {
            // Awaited before the lock is taken, because C# does not allow an await inside a lock
            // statement.
            await traceProxy.InitializeAsync(client, ct).ConfigureAwait(false);

            (TraceApplicationConfiguration appConfig, Action<DebugTraceConfigurationChanges> handler)[] pending;

            // The flag is set and the snapshot taken under one lock, so an entry queued before
            // this point is in the snapshot and is cleared only after it has been copied.
            lock (configurationChangesLock)
            {
                isInitialized = true;
                pending = configurationChanges.Values.ToArray();
                configurationChanges.Clear();
            }

            // These entries are forwarded without checking IsConnected. Entries queued later by
            // callers that find the proxy disconnected are flushed by ForwardPending on the next
            // ready call.
            foreach (
                (TraceApplicationConfiguration appConfig, Action<DebugTraceConfigurationChanges> handler) item in
                pending)
            {
                traceProxy.RegisterTraceGroups(item.appConfig, item.handler);
            }
        }

        /// <summary>
        /// Forwards entries queued while the proxy was not connected. Called under the lock.
        /// </summary>
        private void ForwardPending()
        {
            if (configurationChanges.Count == 0)
            {
                return;
            }

            (TraceApplicationConfiguration appConfig, Action<DebugTraceConfigurationChanges> handler)[] pending =
                configurationChanges.Values.ToArray();
            configurationChanges.Clear();
            foreach (
                (TraceApplicationConfiguration appConfig, Action<DebugTraceConfigurationChanges> handler) item in
                pending)
            {
                traceProxy.RegisterTraceGroups(item.appConfig, item.handler);
            }
        }

        #region IDebugTrace implementation
        public void AddTraceGroup(string applicationId, TraceModuleGroup traceGroup)
        {
            lock (configurationChangesLock)
            {
                // Ready means InitializeAsync has run and the proxy reports a connection;
                // otherwise the call falls through to the queue.
                if (isInitialized && traceProxy.IsConnected)
                {
                    // Leftover registrations go first, so the proxy sees an application's
                    // registration before a group added to it.
                    ForwardPending();
                    traceProxy.AddTraceGroup(applicationId, traceGroup);
                    return;
                }

                // A group for an application with no queued registration is dropped. For a queued
                // one the group is appended: two queued groups plus this one become three, written
                // back into the queued config object itself.
                if (configurationChanges.ContainsKey(applicationId))
                {
                    List<TraceModuleGroup> groups =
                        configurationChanges[applicationId].appConfig.TraceGroups.ToList();
                    groups.Add(traceGroup);
                    configurationChanges[applicationId].appConfig.TraceGroups = groups.ToArray();
                }
            }
        }

        public void RegisterTraceGroups(
            TraceApplicationConfiguration appConfig,
            Action<DebugTraceConfigurationChanges> configurationChanged)
        {
            lock (configurationChangesLock)
            {
                if (isInitialized && traceProxy.IsConnected)
                {
                    ForwardPending();
                    traceProxy.RegisterTraceGroups(appConfig, configurationChanged);
                    return;
                }

                // While queued, the first registration for an id wins, and later ones are ignored
                // along with their handlers.
                if (!configurationChanges.ContainsKey(appConfig.ApplicationId))
                {
                    configurationChanges.Add(
                        appConfig.ApplicationId,
                        (appConfig, configurationChanged));
                }
            }
        }

        public void UnregisterTraceGroups(string applicationId)
        {
            lock (configurationChangesLock)
            {
                if (isInitialized && traceProxy.IsConnected)
                {
                    ForwardPending();
                    traceProxy.UnregisterTraceGroups(applicationId);
                    return;
                }

                // Removing an id that is not queued does nothing.
                configurationChanges.Remove(applicationId);
            }
        }

        public void WriteThis(
            DateTime timestamp,
            string applicationId,
            string moduleName,
            DebugTraceLevel level,
            string[] groupsInfo,
            string text)
        {
            lock (configurationChangesLock)
            {
                // Text written while the proxy is not ready is not queued and is lost.
                if (isInitialized && traceProxy.IsConnected)
                {
                    ForwardPending();
                    traceProxy.WriteThis(
                        timestamp,
                        applicationId,
                        moduleName,
                        level,
                        groupsInfo,
                        text);
                }
            }
        }

        #endregion
    }
}
