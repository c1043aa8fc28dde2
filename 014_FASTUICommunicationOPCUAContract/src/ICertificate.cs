/*
 * Represents one certificate, with its content held as a Variant in ByteString.
 */
using UnifiedAutomation.UaBase;

namespace FAST.UI.Communication.OPCUA.Contracts
{
    public interface ICertificate
    {
        Variant ByteString { get; set; }
    }
}
