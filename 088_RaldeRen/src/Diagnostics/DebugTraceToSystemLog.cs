/*
 * Routes debug trace output to the NLog logger named DebugTrace, and passes trace-group
 * registrations on to a shared DebugTraceProxy. WriteThis only logs: it maps the trace level with
 * ToLogLevel and attaches the module, application and group info as event properties. Registration
 * calls that arrive before InitializeAsync completes, or while the proxy is not connected, are
 * kept in a dictionary keyed by application id. InitializeAsync drains that dictionary once. After
 * that, each call made while connected first forwards whatever is still queued and then its own
 * request, all under one lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using RaldeRen.Communication;
using RaldeRen.Diagnostics.Communication;
using LogLevel = NLog.LogLevel;

namespace RaldeRen.Diagnostics
{
    public static class DebTraceExtensions
    {
        /// <summary>
        /// Maps the trace levels onto NLog's coarser scale: Debug, Info, Dump, Detail and
        /// DumpEnhancedFrame become Debug, Warning becomes Info, Error stays Error and SevereError
        /// becomes Fatal. Any other value also falls back to Debug.
        /// </summary>
        public static LogLevel ToLogLevel(this DebugTraceLevel l)
        {
            switch (l)
            {
                case DebugTraceLevel.Debug:
                case DebugTraceLevel.Info:
                case DebugTraceLevel.Dump:
                case DebugTraceLevel.Detail:
                    return LogLevel.Debug;

                case DebugTraceLevel.Warning:
                    return LogLevel.Info;

                case DebugTraceLevel.Error:
                    return LogLevel.Error;
                case DebugTraceLevel.SevereError:
                    return LogLevel.Fatal;
               
                case DebugTraceLevel.DumpEnhancedFrame:
                default:
                    return LogLevel.Debug;
            }
        }

    }
    
    internal class DebugTraceToSystemLog: IDebugTrace
    {
        /// <summary>
        /// Set once InitializeAsync has initialized the proxy; until then every registration call
        /// only queues.
        /// </summary>
        private bool isInitialized = false;
        private readonly object configurationChangesLock = new object();
        /// <summary>
        /// Pending registrations keyed by application id, each with the callback to hand to the
        /// proxy later; only one entry per id is kept.
        /// </summary>
        private readonly Dictionary<string, (TraceApplicationConfiguration config, Action<DebugTraceConfigurationChanges> configurationChanged)> configurationChanges = new Dictionary<string,(TraceApplicationConfiguration config, Action<DebugTraceConfigurationChanges> configurationChanged)>();

        private static readonly Logger logger = LogManager.GetLogger("DebugTrace");

        /// <summary>
        /// Static, so all instances share one proxy while each instance keeps its own queue and
        /// flag.
        /// </summary>
        private static readonly DebugTraceProxy traceProxy = new DebugTraceProxy();

        public async Task InitializeAsync(ChannelClient client, CancellationToken ct)
        {
            // The proxy is initialized before isInitialized is set, so calls that arrive meanwhile
            // still queue instead of reaching a proxy that is not ready.
            await traceProxy.InitializeAsync(client, ct).ConfigureAwait(false);

            (TraceApplicationConfiguration config, Action<DebugTraceConfigurationChanges> configurationChanged)[] traceConfigs;
            lock (this.configurationChangesLock)
            {
                this.isInitialized = true;
                traceConfigs = this.configurationChanges.Values.ToArray();
                this.configurationChanges.Clear();
            }

            // Registration runs after the lock is released and works from a snapshot, so new
            // callers already see an empty queue.
            foreach (var (config, action) in traceConfigs)
            {
                traceProxy.RegisterTraceGroups(config, action);
            }
        }

        /// <summary>
        /// Forwards entries queued while the proxy was not connected. Called under the lock.
        /// </summary>
        private void ForwardPending()
        {
            if (this.configurationChanges.Count == 0)
            {
                return;
            }

            var traceConfigs = this.configurationChanges.Values.ToArray();
            this.configurationChanges.Clear();
            foreach (var (config, action) in traceConfigs)
            {
                traceProxy.RegisterTraceGroups(config, action);
            }
        }

        public void AddTraceGroup(string applicationId, TraceModuleGroup traceGroup)
        {
            lock (this.configurationChangesLock)
            {
                // If the proxy is initialized but not connected, calls are still queued; they are
                // forwarded with the next call made while connected.
                if (this.isInitialized && traceProxy.IsConnected)
                {
                    this.ForwardPending();
                    traceProxy.AddTraceGroup(applicationId, traceGroup);
                    return;
                }

                // When not connected, the group is appended to the queued configuration of that
                // application by copying its TraceGroups array into a list and back.
                if (this.configurationChanges.ContainsKey(applicationId))
                {
                    var groups = this.configurationChanges[applicationId].config.TraceGroups.ToList();
                    groups.Add(traceGroup);
                    this.configurationChanges[applicationId].config.TraceGroups = groups.ToArray();
                }
            }
        }

        public void RegisterTraceGroups(TraceApplicationConfiguration appConfig, Action<DebugTraceConfigurationChanges> configurationChanged)
        {
            lock (this.configurationChangesLock)
            {
                if (this.isInitialized && traceProxy.IsConnected)
                {
                    this.ForwardPending();
                    traceProxy.RegisterTraceGroups(appConfig, configurationChanged);
                    return;
                }

                // A second registration for an id that is already queued is ignored; the first
                // configuration and callback are the ones forwarded later.
                if (!this.configurationChanges.ContainsKey(appConfig.ApplicationId))
                {
                    this.configurationChanges.Add(appConfig.ApplicationId, (appConfig, configurationChanged));
                }
            }
        }

        public void UnregisterTraceGroups(string applicationId)
        {
            lock (this.configurationChangesLock)
            {
                if (this.isInitialized && traceProxy.IsConnected)
                {
                    this.ForwardPending();
                    traceProxy.UnregisterTraceGroups(applicationId);
                    return;
                }

                // Dropping the queued entry means the proxy never sees a registration that was
                // withdrawn before connecting; Remove does nothing for an unknown id.
                this.configurationChanges.Remove(applicationId);
            }
        }

        /// <summary>
        /// Writes straight to NLog whatever the proxy state; trailing CR and LF characters are
        /// stripped, so "done\r\n" is logged as "done".
        /// </summary>
        public void WriteThis(DateTime timestamp, string applicationId, string moduleName, DebugTraceLevel level, string[] groupsInfo, string text)
        {
            var lg = logger.WithProperty("EventSource", moduleName).WithProperty("ApplicationId", applicationId).WithProperty("GroupsInfo", groupsInfo);

            lg.Log(new LogEventInfo()
            {
                Level = level.ToLogLevel(),
                TimeStamp = timestamp,
                Message = text.TrimEnd(new[] { '\r', '\n' })
            });
        }
    }
}
