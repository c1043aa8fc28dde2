namespace FAST.UI.Service.Provider.Contracts.LMH
{
    /// <summary>
    /// Size is signed here, but unsigned in the licence header; both take 4 bytes.
    /// </summary>
    public struct LMHDataHeader
    {

        /// <summary>
        /// Version of structure. Increase this version when structure is changed.
        /// </summary>
        public uint Version;

        /// <summary>
        /// Size of structure.
        /// </summary>
        public int Size;

    }
}
