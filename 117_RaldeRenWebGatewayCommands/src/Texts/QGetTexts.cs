using System;
using System.Collections.Generic;

namespace RaldeRen.WebGateway.Commands.Texts
{
	/// <summary>
	/// Command which can be sent from web client to query localizable texts (alarm or message texts).
	/// </summary>
	class QGetTexts : IRequestCommand
	{
		/// <summary>
		/// Gets or sets the request ID.
		/// </summary>
		/// <value>The request ID.</value>
		public string RequestID { get; set; }

		/// <summary>
		/// Gets the text IDs.
		/// </summary>
		/// <value>The text IDs.</value>
		public List<String> TextIDs { get; private set; }

		/// <summary>
		/// Gets the type of the text.
		/// </summary>
		/// <value>The type of the text. Possible values: alarmtext, messagetext</value>
		public string TextType { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="QGetTexts"/> class.
		/// </summary>
		public QGetTexts()
		{
			// TextIDs has a private setter, so it is created here and filled by adding items.
			TextIDs = new List<String>();
		}
	}
}
