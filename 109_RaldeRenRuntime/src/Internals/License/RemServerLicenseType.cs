namespace RaldeRen.Runtime.Internals.License
{
    /// <summary>
    /// Licence state the server reports in <c>RemProjectStartInfo.License</c> (an int, like the
    /// <see cref="LicenseErrorCode"/> values of a client-count check) when it rejects a client because
    /// the project server is stopping: the next code after those of <see cref="LicenseErrorCode"/>.
    /// </summary>
    internal enum RemServerLicenseType
    {
        Locked = -6
    }
}
