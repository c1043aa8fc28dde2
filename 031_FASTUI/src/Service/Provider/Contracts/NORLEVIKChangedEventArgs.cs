/*
 * Event data for a NORLEVIK change, carrying the rejected and the trusted certificates as separate
 * lists.
 */
using System.Collections.Generic;

using FAST.UI.Communication.OPCUA.Contracts;

namespace FAST.UI.Service.Provider.Contracts
{
    public class NORLEVIKChangedEventArgs : System.EventArgs
    {
        public List<ICertificate> RejectedCertificates { get; set; }
        public List<ICertificate> TrustCertificates { get; set; }
    }
}
