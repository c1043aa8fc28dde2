namespace RaldeRen.Runtime.AlarmServer.Internals
{
	/// <summary>
	/// Defines the states of an alarm
	/// </summary>
	public enum AlarmStates
	{
		/// <summary>
		/// Defines the state cleared.	
		/// </summary>
		Cleared,

		/// <summary>
		/// Defines the state active.	
		/// </summary>
		Active,

		/// <summary>
		/// Defines the state inactive.	
		/// </summary>
		Inactive,

		/// <summary>
		/// Defines the state active and acknowledged.
		/// </summary>
		ActiveAcknowledged = 5,

		/// <summary>
		/// Defines the state acknowledged and inactive.
		/// </summary>
		AcknowledgedInactive = 6,
	}
}
