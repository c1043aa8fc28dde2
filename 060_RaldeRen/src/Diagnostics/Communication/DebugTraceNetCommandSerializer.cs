using RaldeRen.Communication.NetCommand.Commands;

namespace RaldeRen.Diagnostics.Communication
{
    /// <summary>
    /// Serializer for debug tracing callbacks between application and viewer.
    /// </summary>
    public class DebugTraceNetCommandSerializer : NetCommandSerializer
    {
        /// <summary>
        /// Override the method <code>AddInterfaceTypes</code> to add specific types for debug callbacks.
        /// </summary>
        /// <param name="typeCache">typeCache to add additional types.</param>
        protected override void OnAddInterfaceTypes(KnownTypeCache typeCache)
        {
            // Every type sent across the connection by the trace proxies must be registered here,
            // or it cannot be serialized.
            typeCache.AddType<TraceFlag>();
            typeCache.AddType<TraceModuleGroup>();
            typeCache.AddType<TraceApplicationConfiguration>();
            typeCache.AddType<DebugTraceConfigurationChanges>();
            // The level enum is registered too because it travels as a separate command parameter.
            typeCache.AddType<DebugTraceLevel>();            

            typeCache.AddType<ApplicationRegistrationChangedEventArgs>();
            typeCache.AddType<DebugTraceConfigurationChangedEventArgs>();
            typeCache.AddType<TraceFileChangedEventArgs>();
            typeCache.AddType<TraceFileData>();
        }
    }
}
