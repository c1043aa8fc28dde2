using System;

namespace RaldeRen.ProjectServerExtension.Runtime
{
    /// <summary>
    /// This enum defines the group ids for parameter <see cref="Essentials.ITraceSource.TraceGroup"/>. These groups could be passed to ITraceSource->Trace* methods.
    /// </summary>
    [Flags]
    public enum ExtensionManagerTraceGroups : uint
    {
        /// <summary>
        /// The tracegroup for initialization tracings (see <see cref="ExtensionManager.InitializeAsync(RaldeRen.Essentials.ITraceSource)"/>)
        /// </summary>
        Initialize = 1 << 0,
        /// <summary>
        /// The tracegroup for exit tracings (see <see cref="ExtensionManager.ExitAsync"/>)
        /// </summary>
        Exit = 1 << 1,
        /// <summary>
        /// The tracegroup for tracing the start of the manager (see <see cref="ExtensionManager.StartAsync(RaldeRen.Essentials.ITraceSource)"/>)
        /// </summary>
        Start = 1 << 2,
        /// <summary>
        /// The tracegroup for tracing the stop signal (see <see cref="ExtensionManager.StopAsync"/>)
        /// </summary>
        Stop = 1 << 3,

        /// <summary>
        /// Server extensions based trace group. Tracks the initial and asynchronus calls to the functions of the interface <see cref="IExtendedAlarmHandling"/>
        /// </summary>
        ExtendedAlarmHandling = 1 << 4,

        /// <summary>
        /// Server extensions based trace group. Tracks the initial and asynchronus calls to the interface <see cref="Provider.IConfigurationProvider"/>
        /// </summary>
        ConfigurationProvider = 1 << 5,

        /// <summary>
        /// Server extensions based trace group. Tracks the asynchronus calls to the functions of the interface <see cref="Alarm.IAlarmServerExtension" />.
        /// </summary>
        AlarmServerExtension = 1 << 6,

    }
}
