using System;

namespace RaldeRen.Runtime.Internals
{
	/// <summary>
	/// Defines all Runtime-Adapter log switches.
	/// </summary>
	[Flags]
	public enum RuntimeAdapterTraceGroups : uint
	{
		None = 0,
		/// <summary>
		/// Defines the system startup tracing.
		/// </summary>
		SystemStartup = 0x01,
		/// <summary>
		/// Defines the system shutdown tracing.
		/// </summary>
		SystemShutdown = 0x02,
		/// <summary>
		/// Defines the service function tracing.
		/// </summary>
		ServiceFunctions = 0x2000,
		/// <summary>
		/// Defines the alarm function tracing.
		/// </summary>
		AlarmFunctions = 0x4000,
		/// <summary>
		/// Defines the alarm event tracing.
		/// </summary>
		AlarmEvents = 0x8000,
		/// <summary>
		/// Defines the trending function tracing.
		/// </summary>
		TrendingFunctions = 0x10000,
		/// <summary>
		/// Defines the trending event tracing.
		/// </summary>
		TrendingEvents = 0x20000,
		/// <summary>
		/// Defines the recipe function tracing.
		/// </summary>
		RecipeFunctions = 0x40000,
		/// <summary>
		/// Defines the recipe event tracing.
		/// </summary>
		RecipeEvents = 0x80000,
		/// <summary>
		/// Defines the text function tracing.
		/// </summary>
		TextFunctions = 0x100000,
		/// <summary>
		/// Defines the text event tracing.
		/// </summary>
		TextEvents = 0x200000,
		/// <summary>
		/// Defines the diagnostics kernel function tracing.
		/// </summary>
		KernelFunctions = 0x400000,
		/// <summary>
		/// Defines the diagnostics kernel events tracing.
		/// </summary>
		KernelEvents = 0x800000,
		/// <summary>
		/// Defines the unit function tracing.
		/// </summary>
		UnitFunctions = 0x1000000,
		/// <summary>
		/// Defines the unit event tracing.
		/// </summary>
		UnitEvents = 0x2000000,
		/// <summary>
		/// Defines the user function tracing.
		/// </summary>
		UserFunctions = 0x4000000,
		/// <summary>
		/// Defines the user event tracing.
		/// </summary>
		UserEvents = 0x8000000,
		/// <summary>
		/// Defines the logging function tracing.
		/// </summary>
		LoggingFunctions = 0x10000000,
		/// <summary>
		/// Defines the logging event tracing.
		/// </summary>
		LoggingEvents = 0x20000000,
		/// <summary>
		/// Defines the OPC function tracing.
		/// </summary>
		OpcFunctions = 0x40000000,
		/// <summary>
		/// Defines the file management function tracing.
		/// </summary>
		FileManagementFunctions = 0x80000000,
	}
}
