namespace Lanrovel.Model.Licenses
{
    /// <summary>
    /// Contains the license data read from a USB stick
    /// </summary>
    public class LicenseData
    {
        /// <summary>
        /// Constant that is expected as control value
        /// </summary>
        private const byte BlowFishControlValue = 90;

        /// <summary>
        /// License version that is expected by the PC tools
        /// </summary>
        private const byte LicenseVersionPcTools = 2;

        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseData"/> class.
        /// </summary>
        /// <param name="licenseLevel">Level of the license.</param>
        /// <param name="licenseType">Type of the license.</param>
        /// <param name="licenseVersion">The license version.</param>
        /// <param name="controlValue">The control value.</param>
        public LicenseData(byte licenseLevel, byte licenseType, byte licenseVersion, byte controlValue)
        {
            LicenseLevel = licenseLevel;
            LicenseType = licenseType;
            LicenseVersion = licenseVersion;
            ControlValue = controlValue;
        }

        /// <summary>
        /// Gets the level of the license.
        /// </summary>
        public byte LicenseLevel { get; private set; }

        /// <summary>
        /// Gets the type of the license.
        /// </summary>
        public byte LicenseType { get; private set; }

        /// <summary>
        /// Gets the license version.
        /// </summary>
        public byte LicenseVersion { get; private set; }

        /// <summary>
        /// Gets the control value.
        /// </summary>
        public byte ControlValue { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this instance is valid.
        /// </summary>
        public bool IsValid
        {
            // A license counts as valid only when the control value is 90 and the version is 2;
            // the constructor stores any bytes unchecked, so callers must test this before use.
            get { return (ControlValue == BlowFishControlValue && LicenseVersion == LicenseVersionPcTools && LicenseLevel >= 0 && LicenseType >= 0); }
        }
    }
}
