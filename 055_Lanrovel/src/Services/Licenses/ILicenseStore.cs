using System.Collections.Generic;
using Lanrovel.Model.Licenses;

namespace Lanrovel.Services.Licenses
{
    /// <summary>
    /// Storage of license data.
    /// </summary>
    public interface ILicenseStore
    {
        /// <summary>
        /// Indicates whether a license has been registered.
        /// </summary>
        bool HasLicenseRegistration { get; }

        /// <summary>
        /// Reads the license from store.
        /// </summary>
        ILicense ReadLicense();

        /// <summary>
        /// Reads a license kept in the older storage format, for conversion.
        /// </summary>
        ILicense ReadLegacyLicense();

        /// <summary>
        /// Reads all licenses kept in the older storage format.
        /// </summary>
        IEnumerable<ILicense> ReadLegacyLicenses();

        /// <summary>
        /// Writes a license to store.
        /// </summary>
        /// <param name="license">The license to write.</param>
        void WriteLicense(ILicense license);

        /// <summary>
        /// Removes the license from store.
        /// </summary>
        void RemoveLicense();

        /// <summary>
        /// Raw stored value of the test license, as written by WriteTestLicenseValue.
        /// </summary>
        string ReadTestLicenseValue();

        /// <summary>
        /// Overwrites any previously stored test license value.
        /// </summary>
        void WriteTestLicenseValue(string value);

        /// <summary>
        /// Gets a value indicating whether the installation license are tagged as 'converted' (v3.x -> v4.0) or not.
        /// </summary>
        bool LicenseTaggedAsConverted { get; }

        /// <summary>
        /// Sets the license 'converted' tag.
        /// </summary>
        void SetConversionTag(bool value);
    }
}
