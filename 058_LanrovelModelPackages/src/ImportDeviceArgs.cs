namespace Lanrovel.Model.Packages
{
    using System.IO;

    /// <summary>
    /// Represent the arguments needed to install a device.
    /// </summary>
    public class ImportDeviceArgs : ModuleImportArgs
    {
        /// <summary>
        /// Gets the directory holding the device description.
        /// </summary>
        public DirectoryInfo DevDescriptionDirectory { get; set; }
    }
}
