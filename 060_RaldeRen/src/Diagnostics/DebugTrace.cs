/*
 * Keeps one process-wide DebugTracer and forwards level and group checks, trackers and writes to
 * it, reading the tracer inside instanceLock and then calling it after the lock is released. Until
 * Initialize runs, module configs from AddTraceModule and messages written with a group are held
 * in two concurrent queues. Messages written without a group are dropped in that period. The first
 * successful Initialize stores the tracer, drains the config queue and then replays the queued
 * messages through the tracer's own filters. Exit clears the tracer, so grouped writes are queued
 * again until the next Initialize.
 */
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;

#pragma warning disable CA1064 // loggers are not allowed to throw exception by defintion

namespace RaldeRen.Diagnostics
{
    using System;
    using RaldeRen.Communication;
    using RaldeRen.Diagnostics.Communication;

    public static class DebugTrace
    {
        /// <summary>
        /// Guards only reads and writes of the instance field; no tracer call is made while it is
        /// held.
        /// </summary>
        private static readonly object instanceLock = new();

        /// <summary>
        /// Grouped messages written before a tracer exists; this queue has no size limit and is
        /// emptied only by ClearCaches.
        /// </summary>
        private static readonly ConcurrentQueue<(DebugTraceLevel level, string moduleName, Enum group, string text)> cache = new();
        /// <summary>
        /// Module configs registered before a tracer exists, for example by DebugTraceSource
        /// constructors; ClearCaches hands them to the tracer.
        /// </summary>
        private static readonly ConcurrentQueue<DebugTraceGroupsConfigList> groupsConfigCache = new();

        /// <summary>
        /// Null before the first Initialize and again after Exit.
        /// </summary>
        private static DebugTracer instance;

        public static DebugTracer Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Builds a proxy over the channel client and wraps it in a tracer; if a tracer is already
        /// set, InitializeInternal ignores the new one.
        /// </summary>
        public static void Initialize(string applicatioId, ChannelClient client)
        {
            var debugTraceProxy = new DebugTraceProxy();
            debugTraceProxy.Initialize(client);
            var instance = new DebugTracer(applicatioId, debugTraceProxy);
            InitializeInternal(instance);
        }

        public static void Initialize(DebugTracer trace)
        {
            InitializeInternal(trace);
        }

        public static void Initialize(string applicatioId, IDebugTrace trace)
        {
            var instance = new DebugTracer(applicatioId, trace);
            InitializeInternal(instance);
        }

        /// <summary>
        /// The first non-null tracer wins, and later calls return without touching the caches.
        /// </summary>
        private static void InitializeInternal(DebugTracer debugTracer)
        {
            lock (instanceLock)
            {
                if (instance != null || debugTracer == null)
                {
                    return;
                }
                instance = debugTracer;
            }

            // Runs after the lock is released, so other threads can trace while queued entries are
            // replayed.
            ClearCaches(debugTracer);
        }

        /// <summary>
        /// Swaps the tracer out under the lock, so concurrent writers see either the old tracer or
        /// null and never a half-torn-down one.
        /// </summary>
        public static void Exit()
        {
            DebugTracer tracer;
            lock (instanceLock)
            {
                tracer = instance;
                instance = null;
            }

            // The remote calls below run outside instanceLock: tracing on any thread (for example
            // in a channel manager hosted in this process, which answers these calls) takes that
            // lock.
            if (tracer?.Trace is DebugTraceProxy debugTraceProxy)
            {
                // Only a proxy-backed tracer gets the remote Exit; any tracer that implements
                // IDisposable is then disposed.
                debugTraceProxy.Exit();
            }
            (tracer as IDisposable)?.Dispose();
        }

        public static void AddTraceModule(DebugTraceGroupsConfigList groupsConfig)
        {
            DebugTracer traceSource;
            lock (instanceLock)
            {
                if (instance == null)
                {
                    // Queued configs are applied in arrival order when Initialize runs.
                    AddToCache(groupsConfig);
                    return;
                }
                traceSource = instance;
            }

            traceSource.AddTraceModule(groupsConfig);
        }

        /// <summary>
        /// Check to trace.
        /// </summary>
        /// <param name="level">The level.</param>
        /// <param name="moduleName">Name of the module.</param>
        /// <returns>true, if Trace with this level is true</returns>
        public static bool CheckToTrace(DebugTraceLevel level, string moduleName)
        {
            DebugTracer traceSource;
            lock (instanceLock)
            {
                if (instance == null)
                {
                    // With no tracer nothing traces, so Track runs its delegate untracked and the
                    // Get*Tracker methods return null.
                    return false;
                }
                traceSource = instance;
            }

            return traceSource.CheckToTrace(level, moduleName);
        }

        /// <summary>
        /// Check to trace.
        /// </summary>
        /// <param name="level">The level.</param>
        /// <param name="moduleName">Name of the module.</param>
        /// <param name="group">The group.</param>
        /// <returns>true, if Trace with this level ore the group are true</returns>
        public static bool CheckToTrace(DebugTraceLevel level, string moduleName, Enum group)
        {
            DebugTracer traceSource;
            lock (instanceLock)
            {
                if (instance == null)
                {
                    return false;
                }
                traceSource = instance;
            }

            return traceSource.CheckToTrace(level, moduleName, group);
        }

        public static uint GetTraceGroups(string moduleName)
        {
            DebugTracer traceSource;
            lock (instanceLock)
            {
                if (instance == null)
                {
                    // Zero, meaning no groups enabled, while no tracer is set.
                    return 0;
                }
                traceSource = instance;
            }

            return traceSource.GetTraceGroups(moduleName);
        }

        /// <summary>
        /// Wraps the action in an entry/exit trace only when Verbose tracing passes for this module
        /// and group; otherwise it just runs the action.
        /// </summary>
        public static void Track(string module, Enum debugGroup, string name, Action action)
        {
            if (CheckToTrace(DebugTraceLevel.Verbose, module, debugGroup))
            {
                var functionInOut = new FunctionInOut(module, debugGroup, name, instance);

                try
                {
                    action();
                }
                catch (Exception e)
                {
                    // Records the exception on the tracker before it is disposed in finally; the
                    // bare throw keeps the original stack trace.
                    functionInOut.ExceptionThrown(e);
                    throw;
                }
                finally
                {
                    functionInOut.Dispose();
                }
            }
            else
            {
                action();
            }
        }

        /// <summary>
        /// Returns null when tracing is off; a using statement accepts null, so callers can dispose
        /// the result unconditionally.
        /// </summary>
        public static FunctionInOut GetTracker(string module, Enum debugGroup, string name)
        {
            if (CheckToTrace(DebugTraceLevel.Verbose, module, debugGroup))
            {
                return new FunctionInOut(module, debugGroup, name, instance);
            }

            return null;
        }

        /// <summary>
        /// Tracks the execution time of the code between the creation and dispose of the resulting object.
        /// Disposing the resulting object is mandatory as otherwise the execution time would never be traced.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <param name="debugGroup">The debug group.</param>
        /// <param name="name">The name for the tracking.</param>
        /// <returns>IDisposable</returns>
        public static IDisposable GetDurationTracker(string module, Enum debugGroup, string name)
        {
            // Like GetTracker but returns a timer; it is null unless Verbose passes for the group.
            if (CheckToTrace(DebugTraceLevel.Verbose, module, debugGroup))
            {
                return new FunctionInOutTimer(module, debugGroup, name, instance);
            }

            return null;
        }

        public static T Track<T>(string module, Enum debugGroup, string name, Func<T> function)
        {
            if (CheckToTrace(DebugTraceLevel.Verbose, module, debugGroup))
            {
                var functionInOut = new FunctionInOut(module, debugGroup, name, instance);
                try
                {
                    return function();
                }
                catch (Exception e)
                {
                    functionInOut.ExceptionThrown(e);
                    throw;
                }
                finally
                {
                    functionInOut.Dispose();
                }
            }
            else
            {
                return function();
            }
        }

        /// <summary>
        /// Group-less write: checks the level only and is dropped, not queued, when no tracer is
        /// set.
        /// </summary>
        public static void Write(DebugTraceLevel level, string moduleName, string text)
        {
            DebugTracer instance;
            lock (instanceLock)
            {
                instance = DebugTrace.instance;
            }

            if (instance is null)
            {
                return;
            }

            if (instance.CheckToTrace(level, moduleName))
            {
                instance.WriteThis(moduleName, level, text);
            }
        }

        public static void Write(DebugTraceLevel level, string moduleName, string format, object arg0)
        {
            // The string is formatted before the level check, so a format mismatch throws
            // FormatException even for a message that would be filtered out.
            Write(level, moduleName, string.Format(format, arg0));
        }

        public static void Write(DebugTraceLevel level, string moduleName, string format, params object[] args)
        {
            Write(level, moduleName, string.Format(format, args));
        }

        private static void AddToCache(DebugTraceLevel level, string moduleName, Enum group, string text)
        {
            cache.Enqueue((level, moduleName, group, text));
        }

        private static void AddToCache(DebugTraceGroupsConfigList groupsConfigList)
        {
            groupsConfigCache.Enqueue(groupsConfigList);
        }

        /// <summary>
        /// Configs go first so the replayed messages are filtered by the registered module levels
        /// and groups.
        /// </summary>
        private static void ClearCaches(DebugTracer debugTracer)
        {
            while (groupsConfigCache.TryDequeue(out var groupConfigs))
            {
                debugTracer.AddTraceModule(groupConfigs);
            }

            while (cache.TryDequeue(out var cacheEntry))
            {
                // Filtering happens at replay time against the current config, not when the
                // message was written.
                if (debugTracer.CheckToTrace(cacheEntry.level, cacheEntry.moduleName, cacheEntry.group))
                {
                    debugTracer.WriteThis(cacheEntry.moduleName, cacheEntry.level, cacheEntry.group, cacheEntry.text);
                }
            }
        }

        /// <summary>
        /// Grouped write: before Initialize the message is queued instead of being lost.
        /// </summary>
        public static void Write(DebugTraceLevel level, string moduleName, Enum group, string text)
        {
            DebugTracer instance;
            lock (instanceLock)
            {
                instance = DebugTrace.instance;
            }

            if (instance is null)
            {
                AddToCache(level, moduleName, group, text);
                return;
            }

            if (instance.CheckToTrace(level, moduleName, group))
            {
                instance.WriteThis(moduleName, level, group, text);
            }
        }

        public static void Write(DebugTraceLevel level, string moduleName, Enum group, string format, object arg0)
        {
            Write(level, moduleName, group, string.Format(format, arg0));
        }

        public static void Write(DebugTraceLevel level, string moduleName, Enum group, string format, params object[] args)
        {
            Write(level, moduleName, group, string.Format(format, args));
        }

        public static void WriteLine(DebugTraceLevel level, string moduleName, Enum group, string text)
        {
            // Appends CRLF because the file sink writes entries without adding a line break.
            Write(level, moduleName, group, text + "\r\n");
        }

        public static void WriteLine(DebugTraceLevel level, string moduleName, Enum group, string format, object arg0)
        {
            Write(level, moduleName, group, string.Format(format, arg0) + "\r\n");
        }

        public static void WriteLine(DebugTraceLevel level, string moduleName, Enum group, string format, params object[] args)
        {
            Write(level, moduleName, group, string.Format(format, args) + "\r\n");
        }

        /// <summary>
        /// Logged at Exception level through the group-less path, so an exception reported before
        /// Initialize is lost.
        /// </summary>
        public static void Write(string moduleName, Exception ex)
        {
            Write(DebugTraceLevel.Exception, moduleName, ex.ToString());
        }

        public static void WriteLine(DebugTraceLevel level, string moduleName, string text)
        {
            DebugTrace.Write(level, moduleName, text + "\r\n");
        }

        public static void WriteLine(DebugTraceLevel level, string moduleName, string format, object arg0)
        {
            DebugTrace.Write(level, moduleName, string.Format(format, arg0) + "\r\n");
        }

        public static void WriteLine(DebugTraceLevel level, string moduleName, string format, params object[] args)
        {
            Write(level, moduleName, string.Format(format, args) + "\r\n");
        }
    }
}
