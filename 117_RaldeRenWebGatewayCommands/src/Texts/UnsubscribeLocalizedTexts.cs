using System.Collections.Generic;

namespace RaldeRen.WebGateway.Commands.Texts
{
	/// <summary>
	/// Command which can be sent from web client to unsubscribe localizable texts (alarm or message texts).
	/// </summary>
	class UnsubscribeLocalizedTexts : ICommand
	{
		/// <summary>
		/// Gets or sets a list of localizable texts with surrounding "&lt;&gt;".
		/// </summary>
		public List<string> LocalizableTexts { get; set; }
	}
}
