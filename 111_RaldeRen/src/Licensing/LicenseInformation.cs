/*
 * Holds the outcome of reading one license: the license file, its validation result and where it
 * came from. Each constructor passes its values to the three-argument one, which only stores them.
 */
namespace RaldeRen.Licensing
{
    using RaldeRen.License;
    using RaldeRen.LicenseManagement;
    using RaldeRen.RuntimeManagement;

    internal class LicenseInformation : ILicenseInformation
    {
        /// <summary>
        /// A license file handed in directly is validated here, during construction, and marked
        /// Custom. Result therefore reflects the file's state at this moment.
        /// </summary>
        public LicenseInformation(LicenseFile licenseFile, ServerManagerSettings settings)
            : this(LicenseSource.Custom, licenseFile.Validate(), licenseFile)
        {
        }

        /// <summary>
        /// A license read from an ini file or dongle; the reader's type is the source.
        /// </summary>
        internal LicenseInformation(RaldeRen.IniFile.IIniFileReader reader, ValidationResult result, bool oem)
            : this((LicenseSource)reader.Type, result, reader.ToLicenseFile(oem))
        {
        }

        internal LicenseInformation(LicenseSource source, ValidationResult result, LicenseFile licenseFile)
        {
            this.Source = source;
            this.Result = result;
            this.LicenseFile = licenseFile;
        }

        public LicenseFile LicenseFile { get; }

        public ValidationResult Result { get; }

        public LicenseSource Source { get; }
    }
}
