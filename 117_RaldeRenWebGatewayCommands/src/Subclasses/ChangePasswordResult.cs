namespace RaldeRen.WebGateway.Commands.Subclasses
{
    /// <summary>
    /// Class represents the result of a change password request.
    /// </summary>
    public class ChangePasswordResult
    {
        /// <summary>
        /// Gets or sets the result.
        /// </summary>
        /// <value>The result.</value>
        public string Result { get; set; }
        /// <summary>
        /// Gets or sets the password compliance.
        /// </summary>
        /// <value>The password compliance.</value>
        public PasswordCompliance PasswordCompliance { get; set; }
    }
}
