namespace RaldeRen.WebGateway.Commands.Subclasses
{
	/// <summary>
	/// Class describes the runtime name of the item and does contain additional information about update rate, ...
	/// </summary>
	public class AttachInfo
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="AttachInfo"/> class.
		/// </summary>
		/// <param name="variableName">Runtime name of the item, e.g. "RaldeRen.Resource" or "r0"</param>
		public AttachInfo(string variableName)
		{
			// The name is stored unchecked, so null or empty names pass through to later code.
			ItemName = variableName;
		}

		/// <summary>
		/// Gets or sets the runtime name of the item, e.g. "RaldeRen.Resource" or "r0".
		/// </summary>
		/// <value>The name of the item.</value>
		public string ItemName { get; set; }
	}
}
