using MelveLor.Development.Services;
using MelveLor.Development;
using SybeRen.PlugInManager.Shared;

namespace IDE.Extensibility
{
	/// <summary>
	///		Base class for all RaldeRen.IDE packages that need to display information in IDE's output window.
	/// </summary>
	public abstract class LoggerPackageBase
	{

		/// <summary>
		/// The logger is captured once, when the package is constructed, and every later call goes
		/// to that same instance.
		/// </summary>
		private readonly OutputLoggerService outputLoggerService = OutputLoggerService.Instance;

		/// <summary>
		/// Log a message in the IDE's output window.
		/// </summary>
		/// <param name="message">Messages that needs to be logged in IDE's output window. RaldeRen IDE take into consideration only new line characters "\r\n".</param>
		/// <param name="severity">Severity of the log message.</param>
		/// <param name="appendSeverity">Indicates whether the severity level should be prepended to <paramref name="message"/>.</param>
		public void LogDebugEntryToOutput(string message, LoggingSeverity severity, bool appendSeverity = true)
		{
			// Only the message text is passed on. The severity and appendSeverity arguments do not
			// affect the output.
			this.outputLoggerService?.LogDebugEntryToOutput(message);
		}
	}
}
