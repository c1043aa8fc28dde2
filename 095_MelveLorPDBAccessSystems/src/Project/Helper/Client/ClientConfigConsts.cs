/*
 * Supplies string constants, grouped under the nested Columns class, that name client
 * configuration columns or keys. Code elsewhere can refer to these names as compile-time constants
 * instead of repeating literals. The outer class holds no state.
 */
namespace MelveLor.PDB.Access.Systems.Project.Helper.Client
{
    internal class ClientConfigConsts
    {
        /// <summary>
        /// The constructor does nothing, and the constants are reached through the nested type, so
        /// no instance is needed to use them.
        /// </summary>
        public ClientConfigConsts()
        {
        }

        /// <summary>
        /// Because these are const, each use site gets the string itself at compile time, so
        /// editing a value changes what callers compile against.
        /// </summary>
        internal class Columns
        {
            /// <summary>
            /// Each value here matches its member name, except PropertyBindingEvaluatesQuality
            /// below, so renaming a member does not change the stored key unless the string is
            /// edited too.
            /// </summary>
            internal const string EatsF10 = "EatsF10";

            internal const string EatsF1 = "EatsF1";

            internal const string ClientType = "ClientType";

            internal const string BlinkCycle = "BlinkCycle";

            internal const string ToggleAlarmLineCycle = "ToggleAlarmLineCycle";

            internal const string TopAlarmToggleNormal = "TopAlarmToggleNormal";

            internal const string EventLog = "EventLog";

            internal const string EventView = "EventView";

            internal const string OptimizedItemActivation = "OptimizedItemActivation";

            internal const string IsDeferredActivationEnabled = "IsDeferredActivationEnabled";

            internal const string UnitConversionInTexts = "UnitConversionInTexts";

            internal const string KeepViewsLoaded = "KeepViewsLoaded";

            internal const string SwitchMarkupXmlLanguage = "SwitchMarkupXmlLanguage";

            /// <summary>
            /// The stored text is the longer "PropertyBindingEvaluatesOPCQuality", so any lookup
            /// through this constant uses that key, not the member name.
            /// </summary>
            internal const string PropertyBindingEvaluatesQuality = "PropertyBindingEvaluatesOPCQuality";

            internal const string SybeRenDefaultBorderStyle = "SybeRenDefaultBorderStyle";

            internal const string AllwaysCheckLimits = "AllwaysCheckLimits";

            internal const string EventLogMaxSize = "EventLogMaxSize";

            internal const string EventViewDisabled = "EventViewDisabled";

            internal const string EventViewTopmost = "EventViewTopmost";

            internal const string EventViewPosition = "EventViewPosition";

            internal const string EventLogClear = "EventLogClear";

            internal const string EventLogFile = "EventLogFile";

            internal const string DebugLevel = "DebugLevel";

            internal const string IsMultiServer = "IsMultiServer";

            internal const string DefaultServerName = "DefaultServerName";

            internal const string UseDefaultServerNameAsPrefix = "UseDefaultServerNameAsPrefix";

            internal const string ConnectionTimeout = "ConnectionTimeout";

            internal const string RPCTimeOut = "RPCTimeOut";

            internal const string MaxReconnect = "MaxReconnect";

            internal const string ConnectionAttempts = "ConnectionAttempts";

            internal const string ReconnectOnError = "ReconnectOnError";
        }
    }
}
