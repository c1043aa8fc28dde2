using System;

namespace Lanrovel.Model.Licenses
{
    /// <summary>
    /// Describes the basic informations of a license.
    /// </summary>
    public interface ILicenseBase
    {
        /// <summary>
        /// Gets the installation date.
        /// </summary>
        DateTime InstallationDate { get; }

        /// <summary>
        /// Gets the name of the user.
        /// </summary>
        string UserName { get; }

        /// <summary>
        /// Gets the name of the company.
        /// </summary>
        string CompanyName { get; }
    }
}
