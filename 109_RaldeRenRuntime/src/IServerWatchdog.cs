using System;

namespace RaldeRen.Runtime
{
	/// <summary>
	/// This interface defines a watchdog component for raldeRen server modules.
	/// </summary>
	public interface IServerWatchdog
	{
		#region Properties

		/// <summary>
		/// The name of the watchdog.
		/// </summary>
		string Name { get; }

		/// <summary>
		/// The timeout of the watchdog.
		/// </summary>
		int WatchdogTimeout { get; }

		/// <summary>
		/// Flag indicating if the watchdog is enabled.
		/// </summary>
		bool WatchdogEnabled { get; }

		#endregion

		#region Methods

		/// <summary>
		/// Called if the watchdog timeout.
		/// </summary>
		/// <param name="timeOverrun">The overrun time measured from the current time to the receive time of the
		/// last notify signal.</param>
		void WatchdogExpired(TimeSpan timeOverrun);

		#endregion

		#region Events

		/// <summary>
		/// Event raised if the internal watchdog timer is elapsed.
		/// </summary>
		event EventHandler<WatchdogTriggerEventArgs> WatchdogTrigger;

		#endregion
	}
}
