using System;

namespace RaldeRen.Runtime
{
	/// <summary>
	/// Defines all tracing groups of the project manager trace switch.
	/// </summary>
	[Flags]
	public enum ProjectManagerTraceGroups : uint
	{
		/// <summary>
		/// Defines the system startup tracing.
		/// </summary>
		SystemStartup = 256,

		/// <summary>
		/// Defines the stop tracing.
		/// </summary>
		Stop = 512,

		/// <summary>
		/// Defines the suspend tracing.
		/// </summary>
		Suspend = 4096,

		/// <summary>
		/// Defines the resume tracing.
		/// </summary>
		Resume = 8192,

		/// <summary>
		/// Defines the transfer tracing.
		/// </summary>
		Transfer = 16384,

		/// <summary>
		/// Defines the set project file tracing.
		/// </summary>
		SetProjectFile = 0x00000001,

		/// <summary>
		/// Defines the load project file tracing.
		/// </summary>
		LoadProjectFile = 0x00000002,

		/// <summary>
		/// Defines the enter project tracing.
		/// </summary>
		EnterProject = 0x00000004,

		/// <summary>
		/// Defines the watchdog tracing.
		/// </summary>
		Watchdog = 0x00000008,

		/// <summary>
		/// Defines the start tracing.
		/// </summary>
		StartProject = 0x00000010,

		/// <summary>
		/// Defines the license tracing.
		/// </summary>
		License = 0x00000020,

		/// <summary>
		/// Defines the object service tracing.
		/// </summary>
		ObjectService = 0x00000040,

		/// <summary>
		/// Defines the file access tracing.
		/// </summary>
		ProjectFile = 0x00000080,
	}
}
