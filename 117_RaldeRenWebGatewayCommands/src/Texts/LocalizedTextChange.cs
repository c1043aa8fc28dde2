namespace RaldeRen.WebGateway.Commands.Texts
{
	/// <summary>
	/// Command object which is sent from server inside a <see cref="LocalizedTextsChange"/> object
	/// as a result of a changed localized text on server.
	/// </summary>
	public class LocalizedTextChange : ICommand
	{

		/// <summary>
		/// Gets or sets the request identifier.
		/// </summary>
		/// <value>The request identifier.</value>
		public string RequestID { get; set; }
		/// <summary>
		/// Gets or sets the display text of the localized text as seen in the project.
		/// </summary>
		/// <value>The display text.</value>
		public string DisplayText { get; set; }
		/// <summary>
		/// Gets or sets the name of the localized text.
		/// </summary>
		/// <value>The name of the text.</value>
		public string TextName { get; set; }
		/// <summary>
		/// Gets or sets the group of the localized text.
		/// </summary>
		/// <value>The name of the group in which the text is present.</value>
		public string TextGroup { get; set; }
		/// <summary>
		/// Gets or sets the type of the text, i.e. Alarm text or Message text
		/// </summary>
		/// <value>The text key.</value>
		public string TextType { get; set; }
		/// <summary>
		/// Gets or sets the fully qualified text key.
		/// </summary>
		/// <value>The fully qualified text.</value>
		public string FullQualifiedText { get; set; }
	}
}
