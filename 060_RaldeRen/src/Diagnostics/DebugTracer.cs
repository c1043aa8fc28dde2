using System;
using System.Linq;
using RaldeRen.Diagnostics.Communication;
using RaldeRen.Runtime;

namespace RaldeRen.Diagnostics 
{
    /// <summary>
    /// Main class implementing the debug functionality of applications, that
    /// are separated from the debug viewer application.
    /// Traces will be sended by remote to the debug viewer.
    /// </summary>
    public class DebugTracer : IDisposable 
    {
        /// <summary>
        /// Creates an instance of the class DebugTracer.
        /// </summary>
        /// <param name="applicatioId">Id of the application.</param>
        /// <param name="trace">Proxy object for the connection to the debug viewer.</param>
        public DebugTracer(string applicatioId, IDebugTrace trace) 
        {
            // The trace proxy may be null; every member then treats a missing proxy as a silent
            // no-op rather than an error.
            ApplicationId = applicatioId;
            TraceModules = new DebugTraceModulesConfigList();
            Trace = trace;
            enabled = true;

            // Registration happens inside the constructor, so the base OnRegisterConfiguration
            // override runs before a derived constructor body has executed.
            if (Trace != null)
            {
                RegisterConfiguration();
            }
        }

        /// <summary>
        /// Builds a snapshot of the configuration under the lock and sends it after releasing the
        /// lock, so a slow or blocking remote call never holds lockChanging.
        /// </summary>
        private void RegisterConfiguration() 
        {
            TraceApplicationConfiguration config = null;
            IDebugTrace trace = null;

            lock (lockChanging)
            {
                trace = Trace;                
                config = new TraceApplicationConfiguration
                {
                    ApplicationId = ApplicationId,
                    Enabled = Enabled,
                };
                // Derived classes may add modules here; the trace groups are projected afterwards,
                // so anything added in this hook is included in the registration.
                OnRegisterConfiguration(config, TraceModules);
                // ToArray forces the projection while the lock is held; a lazy query would
                // enumerate TraceModules later without the lock.
                config.TraceGroups = (from mtg in TraceModules
                                      select new TraceModuleGroup
                                      {
                                          ModuleName = mtg.ModuleName,
                                          Level = mtg.Level,
                                          TraceFlags = mtg.GetTraceFlagsCopy()
                                      }).ToArray();
            }

            if (trace != null)
            {
                // The callback is passed to the viewer; OnConfigurationChanged may then be invoked
                // from the communication thread at any time.
                trace.RegisterTraceGroups(config, OnConfigurationChanged);
            }
        }        

        /// <summary>
        /// Method to add additional configuration info.
        /// </summary>
        /// <param name="config">Configuration of the application.</param>
        /// <param name="traceModules">Configured trace modules.</param>
        protected virtual void OnRegisterConfiguration(TraceApplicationConfiguration config, 
                                                       DebugTraceModulesConfigList traceModules) 
        {
        }

        /// <summary>
        /// Adds an module to the trace configuration.
        /// </summary>
        /// <param name="groupsConfig">Trace group configuration of the module.</param>
        public void AddTraceModule(DebugTraceGroupsConfigList groupsConfig) 
        {
            // Values captured under the lock are used after it is released, keeping the remote
            // call outside lockChanging.
            TraceModuleGroup group = null;
            string appId = null;
            IDebugTrace trace = null;            

            lock (lockChanging)
            {
                trace = Trace; 
                // A module name already present is ignored, so a second call with the same name
                // neither replaces the local config nor notifies the viewer.
                if (TraceModules.Contains(groupsConfig.ModuleName))
                {
                    return;
                }

                TraceModules.Add(groupsConfig);
                appId = ApplicationId;
                group = new TraceModuleGroup
                {
                    ModuleName = groupsConfig.ModuleName,
                    TraceFlags = groupsConfig.GetTraceFlagsCopy(),
                    Level = groupsConfig.Level
                };
            }

            if (trace != null)
            {
                // The viewer is only told about modules that were actually added; the early return
                // above skips this for duplicates.
                trace.AddTraceGroup(appId, group);
            }
        }

        /// <summary>
        /// Callback from the viewer; a null change set is ignored, and Enabled and TraceGroup are
        /// applied independently, so either may be absent.
        /// </summary>
        private void OnConfigurationChanged(DebugTraceConfigurationChanges configurationChanges) 
        {
            if (configurationChanges == null)
            {
                return;
            }

            if (configurationChanges.Enabled.HasValue)
            {
                // Written outside the lock because the field is volatile; readers such as
                // InvokeOnTrace check it without locking.
                enabled = configurationChanges.Enabled.Value;
            }

            lock (lockChanging)
            {
                if (configurationChanges.TraceGroup != null)
                {
                    TraceModules.ChangeConfig(configurationChanges.TraceGroup);
                }
            }
        }        

        /// <summary>
        /// Proxy for the connection to the debug viewer.
        /// </summary>
        public IDebugTrace Trace { get; protected set; }

        /// <summary>
        /// ApplicationID of the debugged application.
        /// </summary>
        public string ApplicationId { get; private set; }
        
        // module and group info identified by module name
        internal DebugTraceModulesConfigList TraceModules { get; set; }

        /// <summary>
        /// Volatile so the flag set by the viewer callback or by disposal is seen at once by
        /// tracing threads that do not take the lock.
        /// </summary>
        private volatile bool enabled;  // enables all traces
        /// <summary>
        /// Enables all traces.
        /// </summary>
        public bool Enabled { get { return enabled; } }

        /// <summary>
        /// Guards TraceModules and the Trace reference; remote calls are made after copying what
        /// they need so the lock is held only briefly.
        /// </summary>
        private readonly object lockChanging = new object();  // to synchronize changing of the config parameters and access to the trace members

        /// <summary>
        /// Returns default (false, 0 or null) when tracing is disabled, the module name is null or
        /// the module is unknown, so callers get no exception for unregistered modules.
        /// </summary>
        private T InvokeOnTraceModules<T>(string moduleName, Func<DebugTraceGroupsConfigList, T> action) 
        {            
            if (!Enabled || moduleName == null)
            {
                return default;
            }

            lock (lockChanging)
            {
                if (TraceModules.Contains(moduleName))
                {
                    // The action runs under the lock, so it must not call back into members that
                    // take a long time or call the proxy.
                    return action(TraceModules[moduleName]);
                }
            }

            return default;
        }

        private void InvokeOnTrace(Action<IDebugTrace> action) 
        {
            if (!Enabled)
            {
                return;
            }

            // Copies the proxy reference under the lock and invokes it outside, so a concurrent
            // dispose that clears Trace cannot cause a null call mid-trace.
            IDebugTrace trace = null;
            lock (lockChanging)
            {
                trace = Trace;
            }
            if (trace == null)
            {
                return;
            }
            action(trace);
        }

        /// <summary>
        /// Checks, that the debugLevel is activated.
        /// </summary>
        /// <param name="level">Trace level to check. Not all can be checked.</param>
        /// <param name="moduleName">Should point to the entry point, where the tracing will take place.</param>
        /// <returns>true, if the corresponding debug level has been activated.</returns>
        public bool CheckToTrace(DebugTraceLevel level, string moduleName)
        {
            return InvokeOnTraceModules(moduleName, tm => tm.CheckToTrace(level));
        }

        /// <summary>
        /// Checks, that the debugLevel is activated.
        /// </summary>
        /// <param name="level">Level which has to be checked. Level can not be DebugLevel.All.</param>
        /// <param name="moduleName">Should point to the entry point, where the tracing will take place.</param>
        /// <param name="group">Additional debug group to check. Together with DebugLevel.All one can force
        /// debug output.</param>
        /// <returns>true, if the corresponding debug level has been activated.</returns>
        public bool CheckToTrace(DebugTraceLevel level, string moduleName, Enum group)
        {            
            // The group flag check is an alternative to the level check, so a set flag forces
            // output even when the level would not.
            return InvokeOnTraceModules(moduleName, 
                tm => tm.CheckToTrace(level) || tm.CheckTraceFlags(group));
        }                

        /// <summary>
        /// Returns the local debug group.
        /// </summary>
        /// <param name="moduleName">Should point to the module whose local debug groups you want to know.</param>
        /// <returns>local debug group.</returns>
        public uint GetTraceGroups(string moduleName)
        {           
            return InvokeOnTraceModules(moduleName, tm => tm.TraceGroups);
        }

        /// <summary>
        /// Returns all groupnames associated with the additional debug groups.
        /// </summary>
        /// <param name="moduleName">Should point to the module whose local debug group names you want to know.</param>
        /// <param name="groups">specifies the additional debug group whose associated strings you want
        /// to know.</param>
        /// <returns>Array of strings containing all additional debug group names associated with the
        /// specified trace groups. </returns>
        public string[] GetTraceGroupNames(string moduleName, Enum groups)
        {
            // Returns null when the module is unknown or tracing is disabled, not an empty array.
            return InvokeOnTraceModules(moduleName, tm => tm.GetTraceGroupNames(groups).ToArray());
        }
        
        /// <summary>
        /// Outputs the specified string in most cases without additional information
        /// to the debug viewer
        /// </summary>
        /// <param name="text">String to be dumped to the output screen.</param>
        public void WriteThis(string text)
        {
            InvokeOnTrace(t => t.WriteThis(FastDateTime.Now, ApplicationId, 
                                           String.Empty, DebugTraceLevel.Verbose, null, text));
        }
        
        /// <summary>
        /// Debug output. Sends the text to the debug viewer.
        /// <code>WriteThis</code> wraps the strings in a level-dependent context.
        /// </summary>
        /// <param name="moduleName">Should point to the module from which the debug info is generated.</param>
        /// <param name="level">Selects the debug level. Has influence on the additional information.</param>
        /// <param name="text">Message to be logged.</param>
        public void WriteThis(string moduleName, DebugTraceLevel level, string text)
        {
            InvokeOnTrace(t => t.WriteThis(FastDateTime.Now, ApplicationId, 
                                           moduleName, level, null, text));
        }

        /// <summary>
        /// Calls the original WriteThis Function with the selected debug groups 
        /// converted to a string array.
        /// </summary>
        /// <param name="moduleName">Should point to the module from which the debug info is generated.</param>
        /// <param name="level">Debug level is used to insert/change additional info text.</param>
        /// <param name="group">Additional info which describes the group to which the debug info belongs.</param>
        /// <param name="text">Message to be logged.</param>
        public void WriteThis(string moduleName, DebugTraceLevel level, Enum group, string text)
        {            
            // GetTraceGroupNames is evaluated inside the lambda, so it takes lockChanging only
            // after InvokeOnTrace has released it; null group names are passed on when the module
            // is unknown.
            InvokeOnTrace(t => t.WriteThis(FastDateTime.Now, ApplicationId, moduleName, level, GetTraceGroupNames(moduleName, group), text));
        }

        /// <summary>
        /// Called when Dispose is called.
        /// </summary>
        /// <param name="disposing">Indicates that the objects needs to be disposed.</param>
        protected void OnDispose(bool disposing) 
        {
            // Disposal runs only once: the first call clears enabled, so any later call returns
            // here.
            if (!Enabled)
            {
                return;
            }
            // Cleared before detaching the proxy so new traces stop before Trace becomes null.
            enabled = false;
            IDebugTrace trace = null;
            lock (lockChanging)
            {
                trace = Trace;
                Trace = null;
            }
            if (trace == null)
            {
                return;
            }            
            // Any failure while unregistering is swallowed so disposal never throws, even when the
            // connection is already gone.
            lock (lockChanging)
            {
                try
                {
                    trace.UnregisterTraceGroups(ApplicationId);
                }
                catch { }
            }            
        }

        void IDisposable.Dispose()
        {
            // Passing Enabled means a tracer disabled by the viewer is not unregistered, since
            // OnDispose returns early when Enabled is false.
            OnDispose(Enabled);
        }
    }

    internal static class DebugTraceExtensions
    {
        /// <summary>
        /// Maps each level to a single marker character; any level not listed, including new ones,
        /// maps to "?".
        /// </summary>
        public static string ToFormatCharacter(this DebugTraceLevel level)
        {
            switch (level)
            {
                case DebugTraceLevel.FuncIn: return "[";
                case DebugTraceLevel.FuncOut: return "]";
                case DebugTraceLevel.Verbose: return "-";
                case DebugTraceLevel.Informational: return ">";
                case DebugTraceLevel.Error: return "!";
                case DebugTraceLevel.Exception: return "X";
                default: return "?";
            }
        }
    }
}
