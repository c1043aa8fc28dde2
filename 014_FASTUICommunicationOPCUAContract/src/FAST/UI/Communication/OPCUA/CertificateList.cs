/*
 * Holds rejected certificates as a list of Variant values and the trust list as one raw byte
 * array.
 */
using System.Collections.Generic;
using CMN = UnifiedAutomation.UaBase;

namespace FAST.UI.Communication.OPCUA
{
    public class CertificateList
    {
        public List<UnifiedAutomation.UaBase.Variant> RejectedList { get; set; }
        public byte[] TrustList { get; set; }

    }
}
