namespace RaldeRen.WebGateway.Commands
{
	/// <summary>
	/// Sending Ping to ensure our connection is still alive.
	/// If we receive a Pong, we know that communication is still working.
	/// </summary>
	class Ping : ICommand
	{
		/// <summary>
		/// A counter value that is unique within the session.
		/// </summary>
		public string RequestID { get; set; }
    }
}
