namespace Lanrovel.Engineering
{
    using System;

    /// <summary>
    /// Describes error-codes returned by 'xyz.exe -t' execution.
    /// </summary>
    [Flags]
    public enum ExitCode
    {
        /// <summary>
        /// No error.
        /// </summary>
        None = 0x0,

        /// <summary>
        /// No connections file defined.
        /// </summary>
        ConnectionsFileNotDefined = 0x1,

        /// <summary>
        /// Connections file does not exist.
        /// </summary>
        ConnectionsFileNotExist = 0x2,

        /// <summary>
        /// Connections file exists but has invalid format.
        /// </summary>
        ConnectionsFileInvalidFormat = 0x4,

        /// <summary>
        /// Connections file loading error.
        /// </summary>
        ConnectionsFileLoadingError = 0x8,

        /// <summary>
        /// Connection is not valid.
        /// </summary>
        ConnectionInvalid = 0x10,
    }
}
