/*
 * Nullable name-length flags copied from the remote user compliance result.
 */
namespace RaldeRen.WebGateway.Commands.Subclasses
{
    public class UserCompliance
    {
        public bool? NameMinimumLength { get; set; }
        public bool? NameMaximumLength { get; set; }
    }
}
