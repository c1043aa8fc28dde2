namespace RaldeRen.WebGateway.Commands
{
	/// <summary>
	/// WebClient sends log messages which need to be displayed in the LogListene.
	/// </summary>
	class LogMessage : ICommand
	{
		/// <summary>
		/// The text sent by the web client to be logged.
		/// </summary>
		public string Message { get; set; }
	}
}
