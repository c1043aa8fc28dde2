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
    }
}
