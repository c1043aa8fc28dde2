/*
 * Holds one application's trace configuration together with a callback that is told about changes.
 * Each setter changes the stored configuration in place, and only when the target exists and the
 * value differs. It then calls SendChanges, which reports a change object to the attached callback
 * and to a caller-supplied event tagged with the ApplicationId. Attach replaces the callback; if a
 * configuration is already held, it keeps that configuration and replays it to the new callback
 * instead of taking the one passed in.
 */
using System;
using System.Linq;
using RaldeRen.Diagnostics.Communication;

namespace RaldeRen.Diagnostics
{
    public class TraceConfigCallbackHandler
    {
        #region Properties
        /// <summary>
        /// Null after the parameterless constructor until Attach stores one. The setters read it
        /// without a null check.
        /// </summary>
        public TraceApplicationConfiguration Configuration { get; private set; }

        /// <summary>
        /// Null after Detach or the parameterless constructor; SendChanges then skips it.
        /// </summary>
        internal Action<DebugTraceConfigurationChanges> ChangedCallback { get; private set; }

        #endregion

        public TraceConfigCallbackHandler()
        { }

        public TraceConfigCallbackHandler(TraceApplicationConfiguration appConfig, Action<DebugTraceConfigurationChanges> configurationChanged)
        {
            this.Configuration = appConfig;
            this.ChangedCallback = configurationChanged;
        }

        public void Attach(TraceApplicationConfiguration appConfig, Action<DebugTraceConfigurationChanges> configurationChanged)
        {
            var oldConfig = this.Configuration;
            // Replay happens only when a configuration is already held and a callback is given;
            // otherwise the passed configuration is stored.
            if (oldConfig != null && configurationChanged != null)
            {
                // send changes for all trace groups like if they changed
                configurationChanged(new DebugTraceConfigurationChanges()
                {
                    Enabled = oldConfig.Enabled != appConfig.Enabled ? (bool?)oldConfig.Enabled : null,
                    TraceGroup = null
                });
                if (oldConfig.TraceGroups != null)
                {
                    foreach (var traceGroup in oldConfig.TraceGroups)
                    {
                        // Each old trace group is sent as its own change object, with Enabled left
                        // at its default.
                        configurationChanged(new DebugTraceConfigurationChanges()
                        {
                            TraceGroup = traceGroup
                        });
                    }
                }
            }
            else
            {
                // Also reached when a configuration exists but the new callback is null, which
                // replaces the configuration.
                this.Configuration = appConfig;
            }
            // Always replaced, even with null, in both branches.
            this.ChangedCallback = configurationChanged;
        }

        public void Detach()
        {
            // The configuration is kept, so a later Attach replays it to the new callback.
            this.ChangedCallback = null;
        }

        public void SetTraceEnabled(bool enabled, Action<string, DebugTraceConfigurationChanges> fireDebugTraceConfigurationChanged)
        {
            var config = this.Configuration;
            // Setting the same value sends nothing.
            if (config.Enabled != enabled)
            {
                config.Enabled = enabled;

                DebugTraceConfigurationChanges configChanges = new DebugTraceConfigurationChanges()
                {
                    Enabled = enabled
                };

                SendChanges(configChanges, fireDebugTraceConfigurationChanged);
            }
        }

        public void SetTraceFlag(string moduleName, TraceFlag traceFlag, Action<string, DebugTraceConfigurationChanges> fireDebugTraceConfigurationChanged)
        {
            // SingleOrDefault returns null when no group has this name, so nothing happens; it
            // throws if two groups share the name.
            TraceModuleGroup moduleTraceGroup = this.Configuration.TraceGroups.SingleOrDefault((TraceModuleGroup itm) => itm.ModuleName == moduleName);
            if (moduleTraceGroup != null)
            {
                // The flag is matched by name. The change reports only this flag, together with
                // the group's current level.
                TraceFlag configFlag = moduleTraceGroup.TraceFlags.SingleOrDefault((TraceFlag flag) => flag.Name == traceFlag.Name);
                if (configFlag != null)
                {
                    configFlag.Value = traceFlag.Value;

                    DebugTraceConfigurationChanges configChanges = new DebugTraceConfigurationChanges()
                    {
                        TraceGroup = new TraceModuleGroup()
                        {
                            ModuleName = moduleName,
                            Level = moduleTraceGroup.Level,
                            TraceFlags = new TraceFlag[1] { traceFlag },
                        }
                    }
                    ;

                    this.SendChanges(configChanges, fireDebugTraceConfigurationChanged);
                }
            }
        }

        public void SetModuleTraceLevel(DebugTraceLevel level, string moduleName, Action<string, DebugTraceConfigurationChanges> fireDebugTraceConfigurationChanged)
        {
            TraceModuleGroup moduleTraceGroup = this.Configuration.TraceGroups.SingleOrDefault((TraceModuleGroup itm) => itm.ModuleName == moduleName);
            if (moduleTraceGroup != null)
            {
                // A missing module or an unchanged level sends nothing. The change carries only
                // the module name and the new level.
                if (moduleTraceGroup.Level != level)
                {
                    moduleTraceGroup.Level = level;
                    DebugTraceConfigurationChanges configChanges = new DebugTraceConfigurationChanges()
                    {
                        TraceGroup = new TraceModuleGroup()
                        {
                            ModuleName = moduleName,
                            Level = level
                        }
                    };
                    
                    this.SendChanges(configChanges, fireDebugTraceConfigurationChanged);
                }
            }
        }

        /// <summary>
        /// Both receivers are optional. The attached callback is called first, then the event with
        /// the configuration's ApplicationId.
        /// </summary>
        internal void SendChanges(DebugTraceConfigurationChanges configurationChanges, Action<string, DebugTraceConfigurationChanges> fireDebugTraceConfigurationChanged)
        {
            if (this.ChangedCallback != null)
            {
                this.ChangedCallback(configurationChanges);
            }
            if (fireDebugTraceConfigurationChanged != null)
            {
                fireDebugTraceConfigurationChanged(this.Configuration.ApplicationId, configurationChanges);
            }
        }

    }

}
