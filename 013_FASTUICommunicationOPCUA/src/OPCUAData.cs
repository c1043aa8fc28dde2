/*
 * Plain holder for IOPCUAData that groups assets, commissioning sequencers, certificate lists,
 * parameters and process items as settable properties, with no logic of its own.
 */
namespace FAST.UI.Communication.OPCUA
{
    using FAST.UI.Communication.OPCUA.Contracts;
    using System.Collections.Generic;
    using UnifiedAutomation.UaBase;

    public class OPCUAData : IOPCUAData
    {
        //Assets
        public string CommissioningSequencerName { get; set; }
        /// <summary>
        /// Auto-properties have no initializers, so every list here stays null until a caller
        /// assigns it.
        /// </summary>
        public List<ICommissioningSequencer> CommissioningSequencers { get; set; }
        public List<IAsset> Assets { get; set; }
        //PKI
        public List<ICertificate> RejectedCertificates { get; set; }
        public List<ICertificate> TrustCertificates { get; set; }
        /// <summary>
        /// Holds certificates as UaBase Variant values, kept apart from the ICertificate lists
        /// above.
        /// </summary>
        public List<Variant> RawCertificates { get; set; }
        //Parameters
        public CertificateList CertificateList { get;set; }
        public List<IParameter> Parameters { get; set; }
        //ProcessItems
        public List<IProcessItem> ProcessItems { get; set; }
    }
}
