/*
 * Adds a per-instance logging manager of type TLog to the runtime server base and initializes it
 * during InitializeAsync, once the localization service exists. Both constructors pass true for
 * needsSystemConfig, so a missing system configuration is traced as an error.
 */
using System;
using System.Threading.Tasks;
using RaldeRen.ProjectFileModel.Internals;
using RaldeRen.RemoteService;
using RaldeRen.SystemLogging;

namespace RaldeRen.Runtime.Internals
{
    public abstract class RuntimeServerWithLogAsync<TSystem, TEnum, TLog>
        : RuntimeServerAsync<TSystem, TEnum>
        where TSystem : SystemBase
        where TEnum : IConvertible
        where TLog : LoggingEventManager, new()
    {
        #region Implementation RuntimeServer

        
        protected RuntimeServerWithLogAsync(string serverName, string description, Version version)
             : base(serverName, description, version, true)
        {
        }

        protected internal RuntimeServerWithLogAsync(RemRaldeRenServers serverType, string description, Version version)
            : base(serverType, description, version, true)
        {
        }



        #endregion Implementation RuntimeServer

        #region Implementation IServerModule

        #region Methods

        /// <summary>
        /// Runs inside InitializeAsync after CreateAsync, so ProjectFile, ObjectService and
        /// LocalizationValuesService are already set; the log registers under the trace source's
        /// module name, and the base result, true, is returned.
        /// </summary>
        protected override Task<bool> OnCreatedAsync()
        {
            Log.Init(TraceSource.ModuleName, ProjectFile, LocalizationValuesService, ObjectService.GetObject<ISystemLoggingServer>());
            return base.OnCreatedAsync();
        }

        #endregion Methods

        #endregion Implementation IServerModule

        #region Implementation Own

        #region Properties

        #region Log

        /// <summary>
        /// Gets the log.
        /// </summary>
        public TLog Log { get; } = new TLog();

        #endregion Log

        #endregion Properties

        #endregion Implementation Own
    }
}
