namespace RaldeRen.WebGateway.Commands.Subclasses
{
	/// <summary>
	/// Class represents an alarm class.
	/// </summary>
	class AlarmClass
	{
		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		public string Name { get; set; }
		/// <summary>
		/// Gets or sets the text.
		/// </summary>
		/// <value>The text.</value>
		public string Text { get; set; }
		/// <summary>
		/// Gets or sets the localizable text.
		/// </summary>
		/// <value>The localizable text.</value>
		public string LocalizableText { get; set; }
	}
}
