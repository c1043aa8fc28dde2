namespace FAST.UI.Service.Provider.Contracts.LLM
{
    /// <summary>
    /// Leads every licence record; Version and Size let the native side tell which layout it
    /// received.
    /// </summary>
    public struct LLMDataHeader
    {

        /// <summary>
        /// Version of structure. Increase this version when structure is changed.
        /// </summary>
        public uint Version;

        /// <summary>
        /// Size of structure in bytes.
        /// </summary>
        public uint Size;

    }
}
