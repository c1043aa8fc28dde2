namespace RaldeRen.WebGateway.Commands.UserManagement
{
	/// <summary>
	/// Request command to log on user, get a code for Windows authorized user and set the used authorization system.
	/// The web client has to request either the authorization system or for Windows authorized users a code to be able
	/// to log on.
	/// </summary>
	public class QLogOn : IRequestCommand
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="QLogOn"/> class.
		/// </summary>
		public QLogOn(){}

		/// <summary>
		/// Initializes a new instance of the <see cref="QLogOn"/> class.
		/// </summary>
		/// <param name="user"></param>
		/// <param name="password"></param>
		public QLogOn(string user, string password)
		{
			// Code and RequestID are not set here; a caller using this constructor must assign
			// RequestID for the response to match.
			User = user;
			// The password is held as plain text in the message object, so it should not be logged
			// with the command.
			Password = password;
		}

		/// <summary>
		/// Gets or sets the password.
		/// </summary>
		/// <value>The password.</value>
		public string Password { get; set; }
		/// <summary>
		/// Gets or sets the request ID.
		/// </summary>
		/// <value>The request ID.</value>
		public string RequestID { get; set; }
		/// <summary>
		/// Gets or sets the user.
		/// </summary>
		/// <value>The user.</value>
		public string User { get; set; }
		/// <summary>
		/// Gets or sets the code.
		/// </summary>
		/// <value>The code.</value>
		public string Code { get; set; }
	}
}
