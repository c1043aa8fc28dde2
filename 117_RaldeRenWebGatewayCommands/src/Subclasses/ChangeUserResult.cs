/*
 * Bundles the result string of a user change with its user and password compliance details.
 */
namespace RaldeRen.WebGateway.Commands.Subclasses
{
    public class ChangeUserResult
    {
        public string Result { get; set; }
        public UserCompliance UserCompliance { get; set; }
        public PasswordCompliance PasswordCompliance { get; set; }
    }
}
