using RaldeRen.LicenseManagement;

namespace RaldeRen.License
{
    /// <summary>
    /// Checks a license file before its values are used. The vendor's signature key is not part of
    /// this tree, so a signed file cannot be verified here and counts as Invalid; no file is ever
    /// reported Valid by this check.
    /// </summary>
    public static class LicenseFileValidation
    {
        public static ValidationResult Validate(this LicenseFile licenseFile)
        {
            if (licenseFile == null)
                return ValidationResult.NoLicense;

            if (string.IsNullOrEmpty(licenseFile.Signature))
                return ValidationResult.NoSignature;

            return ValidationResult.Invalid;
        }
    }
}
