using System.Collections.Generic;

namespace RaldeRen.WebGateway.Commands.Texts
{
	/// <summary>
	/// Command which can be sent from web client to subscribe localizable texts (alarm texts or message texts).
	/// </summary>
	public class QSubscribeLocalizedTexts : IRequestCommand
	{
		/// <summary>
		/// Gets or sets the request ID.
		/// </summary>
		/// <value>The request ID.</value>
		public string RequestID { get; set; }
		/// <summary>
		/// Gets or sets a list of localizable text ids (name and text type, e.g. name="Alarm1",textType="alarmtext").
		/// </summary>
		public List<string> LocalizableTexts { get; set; }
	}
}
