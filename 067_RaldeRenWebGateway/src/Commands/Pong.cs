namespace RaldeRen.WebGateway.Commands
{
	/// <summary>
	/// Sending Ping to ensure our connection is still alive.
	/// If we receive a Pong, we know that communication is still working.
	/// </summary>
	class Pong : ICommand
	{
		/// <summary>
		/// Handled only as a received message, which resets the timeout; RequestID is not checked.
		/// </summary>
		public string RequestID { get; set; }
	}
}
