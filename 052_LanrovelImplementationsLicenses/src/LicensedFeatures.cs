/*
 * Reports device-count and offline-save limits based on whether the license manager reports a W
 * license; StartUp fills in the manager by service injection.
 */
using Lanrovel.Engineering;
using Lanrovel.Model.Licenses;
using Lanrovel.Services.Licenses;
using Microsoft.Practices.Unity;

namespace Lanrovel.Implementations.Licenses
{
    /// <inheritdoc />
    [Component]
    internal class LicensedFeatures : ILicensedFeatures, IComponent
    {
        /// <inheritdoc />
        [Dependency]
        public ILicenseManager LicenseManager { get; set; }

        /// <inheritdoc />
        public int NumberOfAllowedDevices
        {
            get
            {
                // Without a W license exactly one device is allowed; with it, int.MaxValue serves
                // as no practical limit.
                if (LicenseManager.HasLicense(LicenseLevel.W) == false)
                {
                    return 1;
                }

                return int.MaxValue;
            }
        }

        /// <inheritdoc />
        public bool CanSaveOfflineDevices => LicenseManager.HasLicense(LicenseLevel.W);

        /// <inheritdoc />
        public void StartUp()
        {
            // Injection runs only after the system manager is initialized; otherwise
            // LicenseManager keeps whatever the container or a caller assigned.
            if (SystemManager.IsInitialized == true)
            {
                SystemManager.InjectServices(this);
            }
        }
    }
}
