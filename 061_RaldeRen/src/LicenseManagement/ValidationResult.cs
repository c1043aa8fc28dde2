using System;
using RaldeRen.IniFile;

namespace RaldeRen.LicenseManagement
{
    /// <summary>
    /// Defines the results of a license validation.
    /// </summary>
    public enum ValidationResult
    {
        NoLicense = 0,
        Invalid = 1,
        WrongDeviceId = 2,
        NoSignature = 3,
        Valid = 4,

        /// <summary>
        /// The project the license was asked for is not loaded by the Server Manager: it runs without a
        /// license, in demo mode.
        /// </summary>
        ProjectNotLoaded = NoLicense,

        /// <summary>
        /// The license comes from a development dongle or license ini file.
        /// </summary>
        ThirdPartyDongle = 6,

        /// <summary>
        /// The license could not be validated (an error while reading or checking it).
        /// </summary>
        Error = 7,

        /// <summary>
        /// The license manager did not answer in time.
        /// </summary>
        Timeout = 8,

        // The names the project runtime uses for the same results.
        Ok = Valid,
        InvalidLicense = Invalid,
        InvalidSignature = NoSignature,
    }

    /// <summary>
    /// Contains extension methods for <see cref="ValidationResult"/> and license result conversion.
    /// </summary>
    public static class ValidationResultExtensions
    {
        /// <summary>
        /// Determines whether the specified <see cref="ValidationResult"/> indicates a valid license.
        /// </summary>
        /// <param name="validationResult">The validation result to check.</param>
        /// <returns>True if the validation result is <see cref="ValidationResult.Valid"/>; otherwise, false.</returns>
        public static bool IsValid(this ValidationResult validationResult)
        {
            // Only Valid counts. Every other value, including undefined numbers, is not valid.
            switch (validationResult)
            {
                case ValidationResult.Valid:
                    return true;
                case ValidationResult.NoLicense:
                case ValidationResult.Invalid:
                case ValidationResult.WrongDeviceId:
                case ValidationResult.NoSignature:
                default:
                    break;
            }
            return false;
        }

        /// <summary>
        /// Converts a <see cref="LicenseResult"/> to a corresponding <see cref="ValidationResult"/>.
        /// </summary>
        /// <param name="licenseResult">The license result to convert.</param>
        /// <returns>The corresponding <see cref="ValidationResult"/>.</returns>
        /// <exception cref="ArgumentOutOfRangeException">Thrown when the input license result is unrecognized.</exception>
        public static ValidationResult ToValidationResult(this LicenseResult licenseResult)
        {
            switch (licenseResult)
            {
                // Both Licensed and OEM map to Valid, so converting back yields Licensed and the
                // OEM distinction is lost.
                case LicenseResult.Demo:
                    return ValidationResult.NoLicense;
                case LicenseResult.Licensed:
                    return ValidationResult.Valid;
                case LicenseResult.WrongHardware:
                    return ValidationResult.WrongDeviceId;
                case LicenseResult.OEM:
                    return ValidationResult.Valid;
                default:
                    throw new ArgumentOutOfRangeException(nameof(licenseResult), licenseResult, null);
            }
        }

        /// <summary>
        /// Converts a <see cref="ValidationResult"/> to a corresponding <see cref="LicenseResult"/>.
        /// </summary>
        /// <param name="validationResult">The validation result to convert.</param>
        /// <returns>The corresponding <see cref="LicenseResult"/>.</returns>
        /// <exception cref="ArgumentOutOfRangeException">Thrown when the input validation result is unrecognized.</exception>
        public static LicenseResult ToLicenseResult(this ValidationResult validationResult)
        {
            // The mapping is lossy. Invalid becomes WrongHardware and NoSignature becomes Demo, so
            // a round trip does not restore the original value.
            switch (validationResult)
            {
                case ValidationResult.NoLicense:
                    return LicenseResult.Demo;
                case ValidationResult.Invalid:
                    return LicenseResult.WrongHardware;
                case ValidationResult.WrongDeviceId:
                    return LicenseResult.WrongHardware;
                case ValidationResult.NoSignature:
                    return LicenseResult.Demo;
                case ValidationResult.Valid:
                    return LicenseResult.Licensed;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
