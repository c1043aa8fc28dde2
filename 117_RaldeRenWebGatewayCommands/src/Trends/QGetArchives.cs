namespace RaldeRen.WebGateway.Commands.Trends
{
	/// <summary>
	/// Request without parameters for the list of archive names.
	/// </summary>
	class QGetArchives : IRequestCommand
	{
		/// <summary>
		/// Gets or sets the request ID.
		/// </summary>
		/// <value>The request ID.</value>
		public string RequestID { get; set; }
	}
}
