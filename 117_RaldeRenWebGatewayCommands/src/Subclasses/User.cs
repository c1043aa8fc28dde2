/*
 * Plain user record that holds a long deactivation time, with the group name and state as strings.
 */
namespace RaldeRen.WebGateway.Commands.Subclasses
{
    public class User
    {
        public string Code { get; set; }
        public string Comment { get; set; }
        public long DeactivationTime { get; set; }
        public string FullName { get; set; }
        public string GroupName { get; set; }
        public string Name { get; set; }
        public int RemainingLogOns { get; set; }
        public int RenewPassword { get; set; }
        public string UserState { get; set; }
    }
}
