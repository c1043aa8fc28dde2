/*
 * Holds rejected and trusted certificates as two X509Certificate2Collection sets. Init, add,
 * reload and delete are asynchronous, and each yields a bool for success.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;

using FAST.UI.NORLEVIK.Contracts;

using UnifiedAutomation.UaBase;

using FAST.UI.Communication.OPCUA.Contracts;

namespace FAST.UI.Service.Provider.Contracts
{
    /// <summary>
    /// Manages the trusted and rejected certificate stores and raises NORLEVIKChanged when they change.
    /// </summary>
    public interface ILCHServiceProvider
    {
        #region Methoden

        bool NORLEVIKChangedFunction(IOPCUAData data);

        #endregion

        #region Properties

        ILCH NORLEVIKCertificatesView { get; set; }
        ILCHCertificatesList NORLEVIKCertificatesList { get; set; }

        X509Certificate2Collection RejectedCertificationCollection { get; set; }

        X509Certificate2Collection TrustCertificationCollection { get; set; }

        bool NORLEVIKServiceActive { get; set; }

        #endregion

        #region Methoden

        Task<bool> Init();

        /// <summary>
        /// Takes the certificate as raw encoded bytes in a ByteString, while DeleteCertificate
        /// identifies a certificate by its thumbprint string.
        /// </summary>
        Task<bool> AddCertificate(ByteString certificate);

        Task<bool> ReloadCertificates();

        Task<bool> DeleteCertificate(String thumbprint);

        #endregion

        #region Events
        event EventHandler<NORLEVIKChangedEventArgs> NORLEVIKChanged;

        #endregion
    }
}
