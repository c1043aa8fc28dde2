using System;
using System.Diagnostics;
using RaldeRen.Diagnostics;

namespace RaldeRen.PDBLink
{
    /// <summary>
    /// Tag mit diesem Attribut, wenn die Methode eine Trace einbauen soll.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class ServerProxyTraceSourceAttribute : Attribute
    {
        public ServerProxyTraceGroups Group { get; set; }
    }

    /// <summary>
    /// The bits 0x04 to 0x1000 are left free; OnConvertToTrace maps event-type bits into that
    /// range.
    /// </summary>
    [Flags]
    public enum ServerProxyTraceGroups : uint
    {
        SystemStartup = 0x01,
        SystemShutdown = 0x02,
        ServiceFunctions = 0x2000,
        AlarmFunctions = 0x4000,
        AlarmEvents = 0x8000,
        TrendingFunctions = 0x10000,
        TrendingEvents = 0x20000,
        RecipeFunctions = 0x40000,
        RecipeEvents = 0x80000,
        TextFunctions = 0x100000,
        TextEvents = 0x200000,
        KernelFunctions = 0x400000,
        KernelEvents = 0x800000,
        UnitFunctions = 0x1000000,
        UnitEvents = 0x2000000,
        UserFunctions = 0x4000000,
        UserEvents = 0x8000000,
        LoggingFunctions = 0x10000000,
        LoggingEvents = 0x20000000,
        // Used by PDBLinker for server functions without a ServerProxyTraceSource attribute.
        DefaultGroup = 0x40000000,
    }

    internal class ServerProxyTraceSource : DebugTraceSource<ServerProxyTraceGroups>
    {
        /// <summary>
        /// The starting level is Error, the same as in ServerProxyTraceGroupsConfig.
        /// </summary>
        internal ServerProxyTraceSource()
            : base(ServerProxyTraceGroupsConfig.Name, DebugTraceLevel.Error)
        {
            var groupsConfig = new ServerProxyTraceGroupsConfig();
            // Tell the debug trace class about the user specified trace groups, so that
            // we can edit them in the debug monitor
            DebugTrace.AddTraceModule(groupsConfig);
        }

        /// <summary>
        /// Keeps only the bits in mask 0x1F00 of the TraceEventType value and drops the level bits.
        /// For example, Start (0x100) becomes 0x100.
        /// </summary>
        protected override Enum OnConvertToTrace(TraceEventType flags)
        {
            // No trace level info in this module
            return (ServerProxyTraceGroups)((uint)flags & 0x1F00);
        }
    }
}
