/*
 * Bundles the results IOPCUAService returns: commissioning sequencers, assets, certificates,
 * parameters and process items.
 */
using UnifiedAutomation.UaBase;
using FAST.UI.Communication.OPCUA;
using System.Collections.Generic;

namespace FAST.UI.Communication.OPCUA.Contracts
{
    public interface IOPCUAData
    {
        string CommissioningSequencerName { get; set; }
        List<ICommissioningSequencer> CommissioningSequencers { get; set; }
        List<IAsset> Assets { get; set; }
        List<ICertificate> RejectedCertificates { get; set; }
        List<ICertificate> TrustCertificates { get; set; }
        
        /// <summary>
        /// Certificates appear in three forms: typed ICertificate lists, raw Variant values and a
        /// CertificateList. Nothing here ties these forms together.
        /// </summary>
        List<Variant> RawCertificates { get; set; }
        CertificateList CertificateList { get; set; }

        List<IParameter> Parameters { get;  set; }
        List<IProcessItem> ProcessItems { get; set; }
    }
}
