using System;

namespace RaldeRen.Runtime.LoggingServer
{
	/// <summary>
	/// Defines all Logging-Server log switches.
	/// </summary>
	[Flags]
	public enum LoggingServerTraceGroups : uint
	{
		/// <summary>
		/// Defines the logging service initialization debug flag.
		/// </summary>
		Initialize = 0x00000001,
		/// <summary>
		/// Defines the logging service change categories flags
		/// </summary>
		ChangeCategories = 0x00000002,
		/// <summary>
		/// Defines the logging service change events flags
		/// </summary>
		ChangeEvents = 0x00000004,
		/// <summary>
		/// Defines the logging service read configuration flags
		/// </summary>
		ReadConfiguration = 0x00000008,
		/// <summary>
		/// Defines the logging service store entry flags
		/// </summary>
		StoreEntry = 0x00000010,
		/// <summary>
		/// Defines the log service logging system events flag
		/// </summary>
		SystemLogging = 0x00000020,
	}
}
