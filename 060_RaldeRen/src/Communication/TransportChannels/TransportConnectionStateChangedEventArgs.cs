/*
 * Carries a transport connection-state change to handlers: the old and new state, the cause, and
 * the initial-connect and reconnect counters, all set only within this assembly.
 */
namespace RaldeRen.Communication.TransportChannels
{
	public class TransportConnectionStateChangedEventArgs : Async.AsyncDeferrableEventArgs
	{
		public TransportConnectionState OldState { get; internal set; }
		public TransportConnectionState NewState { get; internal set; }
		public TransportConnectionStateChangedCause Cause { get; internal set; }
		public int InitialConnectCount { get; internal set; }
		public int ReconnectCount { get; internal set; }
		public bool IsInitialConnect { get; internal set; }
	}
}
