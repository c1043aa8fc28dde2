/*
 * A certificate's byte string is held as an OPC UA Variant.
 */
using FAST.UI.Communication.OPCUA.Contracts;
using UnifiedAutomation.UaBase;

namespace FAST.UI.Communication.OPCUA
{
    public class Certificate : ICertificate
    {
        public Variant ByteString { get; set; }
    }
}
