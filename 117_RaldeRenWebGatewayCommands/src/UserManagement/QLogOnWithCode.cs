namespace RaldeRen.WebGateway.Commands.UserManagement
{
	/// <summary>
	/// Request command to log on user, get a code for Windows authorized user and set the used authorization system.
	/// The web client has to request either the authorization system or for Windows authorized users a code to be able
	/// to log on.
	/// </summary>
	class QLogOnWithCode : IRequestCommand
	{
		/// <summary>
		/// Gets or sets the request ID.
		/// </summary>
		/// <value>The request ID.</value>
		public string RequestID { get; set; }
		/// <summary>
		/// Gets or sets the code.
		/// </summary>
		/// <value>The code.</value>
		public string Code { get; set; }
		/// <summary>
		/// Gets or sets the password.
		/// </summary>
		/// <value>The password.</value>
		public string Password { get; set; }
	}
}
