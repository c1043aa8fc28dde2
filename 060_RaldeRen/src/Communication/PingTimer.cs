using System;
using System.Threading;

namespace RaldeRen.Communication
{
	/// <summary>
	/// Sends cyclic pings.
	/// </summary>
	internal class PingTimer
	{
		#region fields

		private Timer pingTimer;

		private Action pingAction;

		private volatile bool isPinging;

		#endregion

		#region constructors

		/// <summary>
		/// Initializes a new instance of the PingTimer class.
		/// </summary>
		public PingTimer(Action pingAction)
		{
			this.pingAction = pingAction;

			// Created without a due time, so no tick happens until Start is called.
			pingTimer = new Timer(state => OnPingTimerTick());
		}

		#endregion

		#region public methods

		public void Start()
		{
			// First ping after 5 seconds, then every second.
			pingTimer.Change(dueTime : 5000, period : 1000);
		}

		public void Stop()
		{
			pingTimer.Change(dueTime : Timeout.Infinite, period : Timeout.Infinite);
		}

		#endregion

		#region private methods

		/// <summary>
		/// The PingTimer thread's function - but this is called in another thread.
		/// </summary>
		private void OnPingTimerTick()
		{
			// Skips a tick while the previous ping is still running, so a slow ping never overlaps
			// the next one.
			if (isPinging)
				return;

			try
			{
				isPinging = true;
				pingAction.Invoke();
			}
			finally
			{
				isPinging = false;
			}
		}
		#endregion
	}
}
