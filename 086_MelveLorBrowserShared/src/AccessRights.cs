namespace MelveLor.Browser.Shared
{
    /// <summary>
    /// Variable access rights.
    /// </summary>
    /// <remarks>the values are equal to the MicroDCS constants</remarks>
    public enum AccessRights: int
    {
        /// <summary>
        /// Read and Write are separate bits that combine into ReadWrite, which is 3. ReadOnce is 4,
        /// a separate bit, so a test like ReadWrite &amp; Read is nonzero.
        /// </summary>
        Read = 1,
        Write = 2,
        /// <summary>
        /// Variables with access rights Read and Write.
        /// </summary>
        ReadWrite = 3,
        /// <summary>
        /// VARIABLES WHICH ARE ONLY READ ONCE (when the server is starting) 
        /// </summary>
        ReadOnce = 4,
        ReadOnly = Read,
        WriteReadOnce = Write | ReadOnce
    }
}
