using System.Collections.Generic;

namespace RaldeRen.WebGateway.Commands.Texts
{
	/// <summary>
	/// Command which server send to all web clients subscribed to localizable texts as a list of
	/// <see cref="LocalizedTextChange"/> objects as a result of a changed localized text on server.
	/// </summary>
	public class LocalizedTextsChange : List<LocalizedTextChange>, ICommand
	{
	}
}
