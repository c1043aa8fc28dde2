namespace RaldeRen.WebGateway.Commands.Texts
{
	/// <summary>
	/// Command which can be sent from web client to unsubscribe a single localizable text (alarm text or message text).
	/// </summary>
	class UnsubscribeLocalizedText : IRequestCommand
	{
		/// <summary>
		/// Gets or sets the request ID.
		/// </summary>
		/// <value>The request ID.</value>
		public string RequestID { get; set; }
	}
}
