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

        // The keys the project runtime (its JSON licence reader and licence values) asks for.
        EXPIRES,
        MAX,
        MODERNUI,
        MODERNUIVIEWER,
        MOBILEUI,
        MOBILEUIVIEWER,
        EXTERNALACCESS,
        OPCUA,
        RaldeRenDLLName,
        RaldeRenDLLName_1,
        RaldeRenDLLName_2,
        RaldeRenDLLName_3,
        RaldeRenDLLName_3a,
        RaldeRenDLLName_3b,
        SOFTWAREUSER,
        ORDERNO,
        HASH,
        LICENSEE,

        /// <summary>
        /// The runtime's client-count and domain-access values read the same licence entries under
        /// these names.
        /// </summary>
        MaxClients = MODERNUI,
        MaxViewer = MODERNUIVIEWER,
        MaxWebClients = MOBILEUI,
        MaxWebViewer = MOBILEUIVIEWER,
        MaxOPCUAServer = OPCUA,
        UserDomainAccess = EXTERNALACCESS,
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

        /// <summary>
        /// The license (or a licensed value) is expired, but the project still starts with a warning.
        /// </summary>
        ExpiredSoftProtection = 4,

        // The names the project runtime uses for the same results: an invalid license runs as
        // demo, a checked value or license is licensed.
        Invalid = Demo,
        Ok = Licensed,
        OK = Licensed,
        Valid = Licensed,
        Oem = OEM,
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

        // The sections the project runtime asks for: Project holds the vendor texts, User the
        // licensee, Identification the limits; OEM configuration values of the host are kept under
        // OemConfigurationDword.
        Identification,
        Project,
        User,
        OemConfigurationDword,

        /// <summary>
        /// The runtime's licence values read their limits from the Identification entries under
        /// these names.
        /// </summary>
        PROJECT = Identification,
        UserManager = Identification,
        AdditionalFunctions = Identification,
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

        /// <summary>
        /// No license type can be told (a JSON license has no flag type).
        /// </summary>
        Unknown = 512,
    }
    #endregion
}
