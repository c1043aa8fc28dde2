namespace RaldeRen.Runtime.AlarmServer.Internals
{
	/// <summary>
	/// Describes a change of the alarm state.
	/// </summary>
	public enum AlarmStateChange
	{
		/// <summary>
		/// Indicates that an alarm was activated.
		/// </summary>
		Activated,
		/// <summary>
		/// Indicates that an alarm was acknowledged.
		/// </summary>
		Acknowledged,
		/// <summary>	
		/// Indicates that an alarm was deactivated.	
		/// </summary>
		Deactivated,
	}
}
