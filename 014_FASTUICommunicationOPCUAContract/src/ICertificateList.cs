/*
 * Has the same shape as the CertificateList class: rejected certificates as Variant values and the
 * trust list as bytes.
 */
using System.Collections.Generic;

namespace FAST.UI.Communication.OPCUA.Contracts
{
    public interface ICertificateList
    {
        List<UnifiedAutomation.UaBase.Variant> RejectedList { get; set; }
        byte[] TrustList { get; set; }
    }
}
