/*
 * Enumerates the message security modes; Invalid is zero and therefore the default.
 */
namespace RaldeRen.Runtime.OpcUa.Configuration
{
    public enum MessageSecurityMode
    {
        Invalid,
        None,
        Sign,
        SignAndEncrypt
    }
}
