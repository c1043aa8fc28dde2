/*
 * Declares asynchronous certificate operations and the status and change-action enums they use.
 * Certificates are listed by a status filter and moved to another status. Raw bytes are fetched by
 * thumbprint, and entries are dropped from new-client persistence by thumbprint. An application
 * certificate is created from an info object that GetDefaultsForApplicationCerificateAsync can
 * prefill. CertificateChanged lets callers react to changes without polling.
 */
using System;
using System.Threading.Tasks;

namespace RaldeRen.Runtime.OpcUa
{
    public interface IOpcUaServerCertificateManager
    {
        Task<RemCertificateInformation[]> GetCertificateInformationsAsync(RemCertificateStatus statusFilter);
        Task ChangeCertificateStatusAsync(RemCertificateInformation information, RemCertificateStatus status);
        Task<byte[]> GetCertificateRawDataAsync(string thumbprint);
        Task<string> GetHostnameAsync();
        Task CreateApplicationCertificateAsync(RemCreateCertificateInformation info);
        Task<RemCreateCertificateInformation> GetDefaultsForApplicationCerificateAsync();
        Task RemoveCertFromNewClientCertPersistenceAsync(string thumbprint);
        event EventHandler<RemCertifacteEventArgs> CertificateChanged;
    }

    /// <summary>
    /// Pending is zero, so an unset status reads as Pending.
    /// </summary>
    public enum RemCertificateStatus
    {
        Pending,
        Rejected,
        Trusted,
        Blocked,
        Removed
    }

    public enum RemCertifacteChangeAction
    {
        Add,
        Change,
        Remove
    }
}
