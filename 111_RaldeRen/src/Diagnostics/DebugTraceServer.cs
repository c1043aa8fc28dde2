/*
 * Keeps the server's registry of trace configurations, one per application id, and relays trace
 * output and settings changes. The constructor seeds the registry from a XAML file in the common
 * data directory. Applications then register, extend and unregister their trace groups, and Save
 * writes the registry back. The flag, level and enable setters go through ExcuteInApplication,
 * which looks the application up under listLock and hands its TraceConfigCallbackHandler to the
 * change. Notifications leave through DebugTraceConfigurationChanged and
 * ApplicationRegistrationChanged, and trace lines written by applications arrive in WriteThis and
 * go to the callback given at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using RaldeRen.Diagnostics.Communication;
using RaldeRen.Xaml;
using RaldeRen.RuntimeManagement;

namespace RaldeRen.Diagnostics
{
    public class DebugTraceServer : IDebugTrace, IDebugTraceConfiguration
    {
        /// <summary>
        /// Root object of the XAML file: the array of application configurations that Save writes
        /// and the constructor reads back.
        /// </summary>
        public class Configuration
        {
            public TraceApplicationConfiguration[] Applications { get; set; }
        }

        /// <summary>
        /// Receives every trace entry passed to WriteThis; when it is null, entries are dropped.
        /// </summary>
        private INotifyDebugTraceCallback? callback;
        public const string FileName= "TraceApplication.config.xaml";

        /// <summary>
        /// Handlers keyed by ApplicationId, so each id appears at most once; Add throws on a second
        /// handler with the same id.
        /// </summary>
        TraceApplicationConfigCollection AppConfig { get; set; }
        public string FilePath { get; private set; }
        /// <summary>
        /// Guards AppConfig: every change to the registry below takes this lock, and actions run
        /// through ExcuteInApplication execute while it is held.
        /// </summary>
        object listLock = new object();

        /// <summary>
        /// A missing file, or one that loads as null or without Applications, leaves the registry
        /// empty. Any exception while loading is swallowed and keeps the handlers added before it;
        /// for example, with three entries where the third repeats an ApplicationId, the first two
        /// stay.
        /// </summary>
        public DebugTraceServer(ServerManagerSettings settings, INotifyDebugTraceCallback? callback)
        {
            FilePath = Path.Combine(settings.CommonDataDirectory, FileName);
            AppConfig = new TraceApplicationConfigCollection();
            this.callback = callback;

            //load from file
            if (!File.Exists(FilePath))
                return;
            try
            {
                var loadedConfiguration = XamlObjectService.Load<Configuration>(FilePath);
                if (loadedConfiguration is null || loadedConfiguration.Applications is null)
                    return;

                lock (listLock)
                {
                    foreach (var loadedApp in loadedConfiguration.Applications)
                    {
                        // Loaded entries are created with a null callback; RegisterTraceGroups
                        // later attaches the application's own through Attach.
                        AppConfig.Add(new TraceConfigCallbackHandler(loadedApp, null));
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        static string TraceModuleName { get { return "Server Manager"; } }

        /// <summary>
        /// An id that is already known, from the file or an earlier call, reuses its handler
        /// through Attach instead of adding a second one, which the keyed collection would reject.
        /// A null configuration is ignored.
        /// </summary>
        public void RegisterTraceGroups(TraceApplicationConfiguration? appConfig, Action<DebugTraceConfigurationChanges>? configurationChanged)
        {
            if (appConfig is null)
                return;

            lock (listLock)
            {
                if (AppConfig.Contains(appConfig.ApplicationId))
                {

                    AppConfig[appConfig.ApplicationId].Attach(appConfig, configurationChanged);
                    DebugTrace.WriteLine(DebugTraceLevel.Verbose, TraceModuleName, RuntimeManagementTraceGroups.TraceConfiguration, "Changing DebugTrace configuration of ApplicationId:'{0}'.", appConfig.ApplicationId);
                }
                else
                {
                    AppConfig.Add(new TraceConfigCallbackHandler(appConfig, configurationChanged));
                    DebugTrace.WriteLine(DebugTraceLevel.Verbose, TraceModuleName, RuntimeManagementTraceGroups.TraceConfiguration, "Added DebugTrace configuration with ApplicationId:'{0}'.", appConfig.ApplicationId);
                }
            }
            // The event reports the Configuration the handler holds after Attach or Add, which
            // need not be the appConfig argument itself.
            if (ApplicationRegistrationChanged != null)
            {
                var reg = AppConfig[appConfig.ApplicationId].Configuration;
                ApplicationRegistrationChanged(this, new ApplicationRegistrationChangedEventArgs() { ApplicationId = reg.ApplicationId, TraceGroups = reg.TraceGroups, Enabled = reg.Enabled });
            }
        }

        /// <summary>
        /// Adds a module group to a registered application, matched by ModuleName.
        /// </summary>
        public void AddTraceGroup(string applicationId, TraceModuleGroup group)
        {
            lock (listLock)
            {
                if (!AppConfig.Contains(applicationId))
                    return;  // Should not happen, Register should been proceede first.
                var appConfig = AppConfig[applicationId].Configuration;
                if (appConfig is null)
                    return;
                if (appConfig.TraceGroups is not null)
                {
                    // SingleOrDefault throws InvalidOperationException if two stored groups share
                    // the module name.
                    var foundGroup = appConfig.TraceGroups.SingleOrDefault(grp => grp.ModuleName == group.ModuleName);
                    if (foundGroup is not null)
                    {
                        // An existing group wins: the stored group, not the argument, is sent back
                        // to the application, and the argument is dropped.
                        AppConfig[applicationId].SendChanges(new DebugTraceConfigurationChanges() { TraceGroup = foundGroup }, null);
                        //nothing changed
                        return;
                    }
                }
                // A new array replaces the old one instead of changing it, and a null TraceGroups
                // starts a list of one; the event below is raised while the lock is still held.
                var groupList = appConfig.TraceGroups is null
                    ? new List<TraceModuleGroup>()
                    : new List<TraceModuleGroup>(appConfig.TraceGroups);
                groupList.Add(group);
                DebugTrace.WriteLine(DebugTraceLevel.Verbose, TraceModuleName, RuntimeManagementTraceGroups.TraceConfiguration, "Added DebugTrace module group '{1}' to application configuration '{0}'.", appConfig.ApplicationId, group.ModuleName);
                appConfig.TraceGroups = groupList.ToArray();
                if (ApplicationRegistrationChanged != null)
                    ApplicationRegistrationChanged(this, new ApplicationRegistrationChangedEventArgs() { ApplicationId = appConfig.ApplicationId, TraceGroups = appConfig.TraceGroups, Enabled = appConfig.Enabled });
            }
        }

        public void UnregisterTraceGroups(string applicationId)
        {
            lock (listLock)
            {
                if (!AppConfig.Contains(applicationId))
                    return;
                AppConfig[applicationId].Detach();
                DebugTrace.WriteLine(DebugTraceLevel.Verbose, TraceModuleName, RuntimeManagementTraceGroups.TraceConfiguration, "TraceGroups cleared of application configuration '{0}'.", applicationId);

            }
        }

        public event EventHandler<ApplicationRegistrationChangedEventArgs>? ApplicationRegistrationChanged;

        public event EventHandler<DebugTraceConfigurationChangedEventArgs>? DebugTraceConfigurationChanged;

        /// <summary>
        /// Passed as the change callback to the handler methods, so flag, level and enable changes
        /// surface as DebugTraceConfigurationChanged for the given application id.
        /// </summary>
        private void FireDebugTraceConfigurationChanged(string applicationId, DebugTraceConfigurationChanges configurationChanges)
        {
            if (DebugTraceConfigurationChanged != null)
                DebugTraceConfigurationChanged(this, new DebugTraceConfigurationChangedEventArgs() { ApplicationId = applicationId, ConfigurationChanges = configurationChanges });
        }

        /// <summary>
        /// Wraps one remote trace line into a RemTraceEntry and passes it straight on; nothing is
        /// stored here.
        /// </summary>
        public void WriteThis(DateTime timestamp, string applicationId, string moduleName, DebugTraceLevel level, string[] groupsInfo, string text)
        {
            var traceEntry = new RemTraceEntry()
            {
                Timestamp = timestamp,
                ApplicationId = applicationId, 
                ModuleName = moduleName,
                Level = level,
                GroupsInfo = groupsInfo,
                Text = text
            };
            callback?.OnWriteTraceEntry(traceEntry);
        }

        #region Property Read/Write Methods

        /// <summary>
        /// Lists the registered application ids in collection order, including entries that were
        /// only loaded from the file.
        /// </summary>
        public string[] GetTraceApplications()
        {
            return AppConfig.Select(itm => itm.Configuration.ApplicationId).ToArray();
        }

        /// <summary>
        /// Returns null for an unknown id, the default of the reference result.
        /// </summary>
        public TraceApplicationConfiguration GetApplicationConfiguration(string applicationId)
        {
            return ExcuteInApplication(applicationId, (app) => { return AppConfig[applicationId].Configuration; });
        }

        /// <summary>
        /// Null when the application or the module is unknown, or when the application has no
        /// groups.
        /// </summary>
        public TraceFlag[] GetTraceGroupsConfig(string applicationId, string moduleName)
        {
            return ExcuteInApplication(applicationId, (app) => 
            {
                var module = app.Configuration.TraceGroups?.SingleOrDefault(itm => itm.ModuleName == moduleName);
                if (module is not null)
                    return module.TraceFlags;
                return null;
            });
        }

        /// <summary>
        /// The change is logged even when the id is unknown, in which case nothing else happens.
        /// </summary>
        public void SetTraceFlag(string applicationId, string moduleName, TraceFlag traceFlag)
        {
            DebugTrace.WriteLine(DebugTraceLevel.Verbose, TraceModuleName, RuntimeManagementTraceGroups.TraceConfiguration, "Change trace flag '{2}' of module '{1}' in application '{0}' to {3}.", applicationId, moduleName, traceFlag.Name, (traceFlag.Value) ? "enabled" : "disabled");
            ExcuteInApplication(applicationId, (app) => { app.SetTraceFlag(moduleName, traceFlag, FireDebugTraceConfigurationChanged); });
        }

        public void EnableTrace(string applicationId, bool enabled)
        {
            DebugTrace.WriteLine(DebugTraceLevel.Verbose, TraceModuleName, RuntimeManagementTraceGroups.TraceConfiguration, "{1} tracing of application '{0}'.", applicationId, (enabled) ? "Enabled" : "Disabled");
            ExcuteInApplication(applicationId, (app) => { app.SetTraceEnabled(enabled, FireDebugTraceConfigurationChanged); });
        }

        public void SetModuleTraceLevel(string applicationId, string moduleName, DebugTraceLevel level)
        {
            DebugTrace.WriteLine(DebugTraceLevel.Verbose, TraceModuleName, RuntimeManagementTraceGroups.TraceConfiguration, "Change trace level of  module '{1}' in application '{0}' to {2}.", applicationId, moduleName, level);
            ExcuteInApplication(applicationId, (app) => { app.SetModuleTraceLevel(level, moduleName, FireDebugTraceConfigurationChanged); });
        }

        /// <summary>
        /// Looks up the handler under listLock and runs the action on it; an unknown id skips the
        /// action and yields default(T).
        /// </summary>
        private T ExcuteInApplication<T>(string applicationId, Func<TraceConfigCallbackHandler, T> action)
        {
            lock (listLock)
            {
                if (AppConfig.Contains(applicationId))
                {
                    return action.Invoke(AppConfig[applicationId]);
                }
                return default(T);
            }
        }

        private void ExcuteInApplication(string applicationId, Action<TraceConfigCallbackHandler> action)
        {
            lock (listLock)
            {
                if (AppConfig.Contains(applicationId))
                {
                    action.Invoke(AppConfig[applicationId]);
                }
            }
        }
        #endregion

        /// <summary>
        /// Snapshots the configurations under the lock and writes the file outside it. A missing
        /// directory is created first, and any failure is traced instead of thrown.
        /// </summary>
        public void Save()
        {
            try
            {
                var conf = new Configuration();
                lock (listLock)
                {
                    conf.Applications = AppConfig.Select(appconf => appconf.Configuration).ToArray();
                }
                var info = new FileInfo(FilePath); 
                if (info.Directory?.Exists == false) info.Directory.Create();
                XamlObjectService.Save(FilePath, conf);
            }
            catch (Exception exception)
            {
                ServerProjectManager.TraceSource.Write(exception);
            }
        }

        /// <summary>
        /// Drops every handler whose ChangedCallback is null and announces each removal with null
        /// TraceGroups.
        /// </summary>
        public void RemoveDetached()
        {
            lock (listLock)
            {
                // The ids are copied with ToArray first, because removing from the collection
                // while enumerating it would throw.
                foreach (var key in AppConfig.Where(conf => conf.ChangedCallback == null).Select(appconf => appconf.Configuration.ApplicationId).ToArray())
                {
                    AppConfig.Remove(key);
                    if (ApplicationRegistrationChanged != null)
                        ApplicationRegistrationChanged(this, new ApplicationRegistrationChangedEventArgs() { ApplicationId = key, TraceGroups = null });
                }
            }
        }
    }

    /// <summary>
    /// Trace client for the server manager itself, named 'Server Manager' and bound to the given
    /// DebugTraceServer.
    /// </summary>
    public class RuntimeManagementDebugTrace : DebugTracer
    {
        public RuntimeManagementDebugTrace(DebugTraceServer traceServer)
            : base("Server Manager", traceServer)
        {
        }
        protected override void OnRegisterConfiguration(RaldeRen.Diagnostics.Communication.TraceApplicationConfiguration config, DebugTraceModulesConfigList traceModules)
        {
            // The server manager's own groups are added before the base method runs, so the list
            // it receives already contains them.
            traceModules.Add(new RuntimeManagementGroupsConfig());
            base.OnRegisterConfiguration(config, traceModules);
        }
    }

    /// <summary>
    /// Trace flag list built from RuntimeManagementTraceGroups under the name 'Server Manager', the
    /// same name that TraceModuleName and RuntimeManagementDebugTrace use.
    /// </summary>
    public class RuntimeManagementGroupsConfig : DebugTraceGroupsConfigList
    {
        internal const string Name = "Server Manager";

        public RuntimeManagementGroupsConfig()
            : base(new DebugTraceFlagInfoList<RuntimeManagementTraceGroups>(RuntimeManagementGroupsConfig.Name))
        {
        }
    }
}
