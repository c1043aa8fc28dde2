namespace RaldeRen.PDBLink
{
    /// <summary>
    /// Why the server refused a client licence (RemProjectStartInfo.License when the start
    /// result is RemStartServerSuccess.NoLicense); read by PDBLinker.HandleStartServerProjectOperationResult.
    /// </summary>
    public enum RemLicense
    {
        /// <summary>Development dongle without permission for this product.</summary>
        DevLicenseInvalidOem = 1,
        /// <summary>Too many viewers connected.</summary>
        DevLicenseTooManyViewers = 2,
        /// <summary>Client-server project or remote access is not licensed.</summary>
        DevLicenseNotallowedClient = 3,
        /// <summary>Too many clients connected.</summary>
        DevLicenseTooManyClients = 4
    }
}
