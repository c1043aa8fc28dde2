using System;

namespace Lanrovel.Model.Licenses
{
    /// <summary>
    /// License data of an installation.
    /// </summary>
    public interface ILicense
    {
        /// <summary>
        /// License number as registered, in one of the LicenseNumberFormat formats.
        /// </summary>
        string LicenseNumber { get; }

        DateTime InstallationDate { get; }

        string UserName { get; }

        string CompanyName { get; }
    }
}
