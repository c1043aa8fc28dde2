using System;

namespace RaldeRen.IniFile
{
    /// <summary>
    /// The numbers must stay equal to LicenseSource 0 to 5, because RemoteJsonReader casts between
    /// the two enums.
    /// </summary>
    public enum DongleType
    {
        None = 0,
        Hardlock = 1,
        Dallas = 2,
        LicFile = 3,
        MacLicense = 4,
        Hasp = 5,

        /// <summary>
        /// A dongle of a kind no license is read from; it has no LicenseSource counterpart.
        /// </summary>
        Other = 0xFF,
    }

    public interface IIniFileReader
    {
        DongleType Type { get; }

        /// <summary>
        /// Returns information about <see cref="LicenseTypes"/> given in dongle or license file.
        /// </summary>
        /// <returns>A <see cref="LicenseTypes"/> enum value.</returns>
        [Obsolete("This is the old flag enum from ini-file and dongle licenses. Use LicenseType Property, or ValidationResult.")]
        LicenseTypes GetLicenseType();

        /// <summary>
        /// Returns license-string from dongle or license file.
        /// </summary>
        /// <param name="sectionName">Section name (<see cref="LicenseSection"/>).</param>
        /// <param name="keyName">Key name (<see cref="LicenseKey"/>).</param>
        /// <param name="resultValue">Returns the requested string value.</param>
        /// <returns>Returns <see langword="true"/> if the value could be fetched, otherwise <see langword="false"/>.</returns>
        bool TryGetLicString(string sectionName, string keyName, out string resultValue);
        /// <summary>
        /// Returns license-number from dongle or license file.
        /// </summary>
        /// <param name="sectionName">Section name (<see cref="LicenseSection"/>).</param>
        /// <param name="keyName">Key name (<see cref="LicenseKey"/>).</param>
        /// <param name="resultValue">Returns the requested int value.</param>
        /// <returns>Returns <see langword="true"/> if the value could be fetched, otherwise <see langword="false"/>.</returns>
        bool TryGetLicInt(string sectionName, string keyName, out int resultValue);
    }

    /// <summary>
    /// Defines a reader of license file content over the network or via other communication means (e.g. to the RaldeRen main applications).
    /// </summary>
    public interface IRemoteIniFile : IIniFileReader
    {
        /// <summary>
        /// Checks the validation result based on <see cref="IniFile.LicenseResult"/>.
        /// </summary>
        /// <returns><see cref="LicenseResult"/>.</returns>
        LicenseResult GetLicenseResult();
    }

    #region license file sections and keys
    /// <summary>
    /// These names serve as INI key names for TryGetLicString and TryGetLicInt. Renaming a member
    /// changes which key gets looked up.
    /// </summary>
    public enum LicenseKey
    {
        Development,
        Version,
        Professional,
        Standard,
        Enterprise,
        Hyper,
        UserMgtConfig,
        Powertags,
        CN,
        CC,
        Name,
        Name1,
        Name2,
        Address,
        Address1,
        Address2,
        Custom,
        Clients,
        Viewer,
        WebClients,
        WebViewer,
        OPCUAServer,
        Lic1,
        Lic2,
        Phone,
        Fax,
        Mail,
        ExpirationDate,
        OEM,
    }

    /// <summary>
    /// ValidationResultExtensions maps these to ValidationResult. A new member makes
    /// ToValidationResult throw until it is added there.
    /// </summary>
    public enum LicenseResult
    {
        Demo = 0,
        Licensed = 1,
        WrongHardware = 2,
        OEM = 3,
    }

    /// <summary>
    /// These member names serve as INI section names, so renaming one changes which section gets
    /// looked up.
    /// </summary>
    public enum LicenseSection
    {
        Vendor,
        RaldeRen,
        Customer,
        License,
        OEM,
    }

    /// <summary>
    /// This is a bit flag enum. Runtime is 0, the absence of every flag, so it cannot be tested
    /// with HasFlag.
    /// </summary>
    [Flags]
    public enum LicenseTypes
    {
        Runtime = 0,
        Development = 1,
        Professional = 2,
        Standard = 4,
        Enterprise = 8,
        Hyper = 16,
        Oem = 32,
        Demo = 64,
        Ultimate = 128,

        /// <summary>
        /// A development license bound to this device.
        /// </summary>
        DeviceDependendAndDevelopment = 256,
    }
    #endregion
}
