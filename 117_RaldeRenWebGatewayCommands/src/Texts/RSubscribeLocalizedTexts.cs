using System.Collections.Generic;

namespace RaldeRen.WebGateway.Commands.Texts
{
	/// <summary>
	/// Response command which is send back with the result of <see cref="QSubscribeLocalizedTexts"/> request command.
	/// </summary>
	public class RSubscribeLocalizedTexts : IResponseCommand
	{
		/// <summary>
		/// Gets or sets the request ID.
		/// </summary>
		/// <value>The request ID.</value>
		public string RequestID { get; set; }
		/// <summary>
		/// Gets or sets a value indicating whether the command is authorized.
		/// </summary>
		/// <value><c>true</c> if authorized; otherwise, <c>false</c>.</value>
		public bool Authorized { get; set; }
		/// <summary>
		/// Gets or sets the textual representation of all localizable texts which are part of the subscription request.
		/// </summary>
		public List<LocalizedTextChange> InitialTextChanges { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="RSubscribeLocalizedTexts"/> class.
		/// </summary>
		public RSubscribeLocalizedTexts()
		{
			// Starts empty, so a subscription with no texts is an empty list rather than null.
			// Authorized is left false by default here.
			InitialTextChanges = new List<LocalizedTextChange>();
		}
	}
}
