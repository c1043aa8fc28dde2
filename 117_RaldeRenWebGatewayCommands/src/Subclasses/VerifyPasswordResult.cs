/*
 * Outcome of a password check: the result text plus optional compliance details.
 */
namespace RaldeRen.WebGateway.Commands.Subclasses
{
    public class VerifyPasswordResult
    {
        public string Result { get; set; }
        public PasswordCompliance PasswordCompliance { get; set; }
    }
}
