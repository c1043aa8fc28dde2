namespace RaldeRen.WebGateway.Commands.Texts
{
	/// <summary>
	/// Request command to subscribe a single localizable text.
	/// </summary>
	class SubscribeLocalizedText : IRequestCommand
	{
		/// <summary>
		/// Gets or sets the request ID.
		/// </summary>
		/// <value>The request ID.</value>
		public string RequestID { get; set; }
		/// <summary>
		/// Gets or sets a localizable text id which must have leading the type of localizable text, e.g. "alarmtext.&lt;alarmname&gt;".
		/// </summary>
		public string LocalizableText { get; set; }
	}
}
