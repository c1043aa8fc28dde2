namespace Lanrovel.Model.Licenses
{
    /// <summary>
    /// A product license.
    /// </summary>
    public interface ILicense : ILicenseBase
    {
        /// <summary>
        /// Gets the license number.
        /// </summary>
        string LicenseNumber { get; }

        /// <summary>
        /// Gets a value indicating whether this is a vendor license.
        /// </summary>
        bool IsInstalledByLanrovelAdministration { get; }
    }
}
