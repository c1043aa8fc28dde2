namespace RaldeRen.WebGateway.Commands.Subclasses
{
	/// <summary>
	/// Class contains event arguments as a command object which is wanted to be sent
	/// from client to server.
	/// </summary>
	public class ChangeEventArg
	{
		/// <summary>
		/// Gets or sets the change event argument.
		/// </summary>
		/// <value>The change event argument.</value>
		public string Arg { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="ChangeEventArg"/> class with the change event argument.
		/// </summary>
		/// <param name="changeEventArg">The change event argument.</param>
		public ChangeEventArg(string changeEventArg)
		{
			// The argument is stored unchanged, and null is allowed.
			Arg = changeEventArg;
		}

	}
}
