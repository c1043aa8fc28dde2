using RaldeRen.Driver;
namespace RaldeRen.Driver
{
    /// <summary>
    /// Specifies the type of read/write for an item transfer.
    /// </summary>
    public enum ReadWriteType
    {
        /// <summary>
        /// Performs a read operation
        /// </summary>
        Read,

        /// <summary>
        /// Performs a write operation
        /// </summary>
        Write
    }
}
