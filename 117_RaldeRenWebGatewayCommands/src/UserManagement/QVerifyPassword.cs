namespace RaldeRen.WebGateway.Commands.UserManagement
{
    /// <summary>
    /// Command to verify the password against a configurable validator as written in the project.
    /// </summary>
    class QVerifyPassword : IRequestCommand
    {
        /// <summary>
        /// Gets or sets the user.
        /// </summary>
        /// <value>The user.</value>
        public string UserName { get; set; }
        /// <summary>
        /// Gets or sets the old password.
        /// </summary>
        /// <value>The old password.</value>
        public string OldPassword { get; set; }
        /// <summary>
        /// Gets or sets the new password.
        /// </summary>
        /// <value>The new password.</value>
        public string NewPassword { get; set; }

        #region Implementation of IRequestCommand

        /// <summary>
        /// Echoed in RVerifyPassword so the client can match the result to this request.
        /// </summary>
        public string RequestID { get; set; }

        #endregion
    }
}
