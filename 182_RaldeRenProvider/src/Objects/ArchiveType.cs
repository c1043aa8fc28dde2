namespace RaldeRen.Provider
{
    /// <summary>
    /// The kind of a trend archive.
    /// </summary>
    public enum ArchiveType
    {
        LongTerm,
    }
}
