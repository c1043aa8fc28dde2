namespace Lanrovel.Model.Licenses
{
    /// <summary>
    /// Describes the product license.
    /// </summary>
    public class LicenseData
    {
        /// <summary>
        /// The BlowFish test value for a valid license data.
        /// </summary>
        private const byte BlowFishControlValue = 90;

        /// <summary>
        /// The license version for PC Tools.
        /// </summary>
        private const byte LicenseVersionPcTools = 2;

        /// <summary>
        /// Stores the four decoded bytes exactly as given; no checking happens here, so a
        /// constructed instance may still be invalid until IsValid is read.
        /// </summary>
        public LicenseData(byte licenseLevel, byte licenseType, byte licenseVersion, byte controlValue)
        {
            // Kept as a raw byte rather than the LicenseLevel enum, so values outside the defined
            // members pass through unchanged.
            this.LicenseLevel = licenseLevel;
            this.LicenseType = licenseType;
            this.LicenseVersion = licenseVersion;
            // IsValid requires this to equal 90 and the version to equal 2, for example (90, 2) is
            // valid while (90, 1) is not.
            this.ControlValue = controlValue;
        }

        /// <summary>
        /// The license level for the product.
        /// </summary>
        public byte LicenseLevel { get; private set; }

        /// <summary>
        /// The license type for the product.
        /// </summary>
        public byte LicenseType { get; private set; }

        /// <summary>
        /// The license version.
        /// </summary>
        public byte LicenseVersion { get; private set; }

        /// <summary>
        /// The control value to check the correctness of the license.
        /// </summary>
        public byte ControlValue { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this license data are valid.
        /// License data is valid if the control value is the BlowFish test value
        /// and the license version is the PC Tools license version.
        /// </summary>
        public bool IsValid => (ControlValue == BlowFishControlValue) &&
                            (LicenseVersion == LicenseVersionPcTools) &&
                            (LicenseLevel >= 0) &&
                            (LicenseType >= 0);
    }
}
