/*
 * Service contract for OPC UA client work. Each Init method returns an IOPCUAData snapshot, and
 * the OPCUAChanged event reports changes by path.
 */
using System;
using UnifiedAutomation.UaBase;

namespace FAST.UI.Communication.OPCUA.Contracts
{
    public interface IOPCUAService
    {
        event EventHandler<OPCUAChangedEventArgs> OPCUAChanged;

        IOPCUAData InitOPCUAClientAssetsManagement();
        IOPCUAData InitOPCUAClientCommissioningSequencer();
        IOPCUAData InitOPCUAClientCertificateHandler();
        /// <summary>
        /// The certificate is passed as its raw ByteString, while deleting a certificate uses a
        /// thumbprint string instead.
        /// </summary>
        IOPCUAData InitOPCUAClientCertificateHandlerAddCertificate(ByteString certificate);
        IOPCUAData InitOPCUAClientCertificateHandlerReloadCertificates();
        IOPCUAData InitOPCUAClientCertificateHandlerDeleteCertificate(string thumbprint);
    }
}
