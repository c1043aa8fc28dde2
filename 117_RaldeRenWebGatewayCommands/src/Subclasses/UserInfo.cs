/*
 * User summary produced for each remote user: DeactivationTime is the ToJavaScriptMilliseconds
 * result and State is the ToUserState value as text.
 */
namespace RaldeRen.WebGateway.Commands.Subclasses
{
    public class UserInfo
    {
        public string Name { get; set; }
        public string FullName { get; set; }
        public string Comment { get; set; }
        public string Code { get; set; }
        public string Group { get; set; }
        public long DeactivationTime { get; set; }
        public string State { get; set; }
        public int RemainingLogOns { get; set; }
        public int RenewPassword { get; set; }
    }
}
