/*
 * Enumerates user token types; Anonymous is zero and therefore the default.
 */
namespace RaldeRen.Runtime.OpcUa.Configuration
{
    public enum UserTokenType
    {
        Anonymous,
        UserName,
        Certificate,
        IssuedToken
    }
}
