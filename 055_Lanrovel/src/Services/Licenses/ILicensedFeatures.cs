namespace Lanrovel.Services.Licenses
{
    /// <summary>
    /// Feature limits that depend on the registered licence.
    /// </summary>
    [Lanrovel.Engineering.Service]
    public interface ILicensedFeatures
    {
        /// <summary>
        /// Gets the number of devices a project may hold.
        /// </summary>
        int NumberOfAllowedDevices { get; }

        /// <summary>
        /// Gets a value indicating whether offline devices may be saved.
        /// </summary>
        bool CanSaveOfflineDevices { get; }
    }
}
