/*
 * Incoming user data that ToRemObject turns into a remote user definition; a null DeactivationTime
 * and an empty State are passed on as null.
 */
namespace RaldeRen.WebGateway.Commands.Subclasses
{
    public class UserDefinition
    {
        public string Name { get; set; }
        public string FullName { get; set; }
        public string Password { get; set; }
        public string Comment { get; set; }
        public string Code { get; set; }
        public string Group { get; set; }
        public long? DeactivationTime { get; set; }
        public string State { get; set; }
    }
}
