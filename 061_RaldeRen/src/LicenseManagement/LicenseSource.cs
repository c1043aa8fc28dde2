namespace RaldeRen.LicenseManagement
{
    /// <summary>
    /// Defines the sources a license can be read from.
    /// </summary>
    public enum LicenseSource
    {
        /// <summary>
        /// The numbers 0 to 5 match DongleType one for one, and RemoteJsonReader.Type casts between
        /// them. Keep both enums aligned when adding members.
        /// </summary>
        None = 0,
        Hardlock = 1,
        Dallas = 2,
        LicFile = 3,
        MacLicense = 4,
        Hasp = 5,
        JsonFile = 6,

        /// <summary>
        /// The device license from the JSON license file; the same source as JsonFile.
        /// </summary>
        Json = JsonFile,

        /// <summary>
        /// A JSON license handed over as Base64 text.
        /// </summary>
        Base64 = 7,

        /// <summary>
        /// A license read from the project file.
        /// </summary>
        ProjectFile = 8,

        /// <summary>
        /// A license read from the project key.
        /// </summary>
        ProjectKey = 9,

        /// <summary>
        /// No license source; the same as None.
        /// </summary>
        Unknown = None,

        /// <summary>
        /// A license built from a LicenseFile object handed to the Server Manager.
        /// </summary>
        Custom = 10,
    }
}
