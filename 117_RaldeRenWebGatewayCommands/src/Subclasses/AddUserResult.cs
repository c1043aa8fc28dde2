namespace RaldeRen.WebGateway.Commands.Subclasses
{
	/// <summary>
	/// Class represents the result to an AddUser command
	/// </summary>
	public class AddUserResult
	{
		/// <summary>
		/// Gets or sets the result.
		/// </summary>
		/// <value>The result.</value>
		public string Result { get; set; }
		/// <summary>
		/// Gets or sets the user compliance.
		/// </summary>
		/// <value>The user compliance.</value>
		public UserCompliance UserCompliance { get; set; }
		/// <summary>
		/// Gets or sets the password compliance.
		/// </summary>
		/// <value>The password compliance.</value>
		public PasswordCompliance PasswordCompliance { get; set; }
	}
}
