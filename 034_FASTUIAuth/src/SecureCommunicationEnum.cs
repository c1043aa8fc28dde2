/*
 * Three communication modes: plain only, plain or encrypted, encrypted only.
 */
namespace FAST.UI.Auth
{
    public enum SecureCommunicationEnum
    {
        ONLY_PLAIN = 0,
        PLAIN_AND_ENCRYPTED = 1,
        ONLY_ENCRYPTED = 2
    }
}
