namespace RaldeRen.Provider
{
    /// <summary>
    /// The kind of file a project database is stored in.
    /// </summary>
    public enum ProjectFileTypes
    {
        Unknown = 0,
        Mdb = 1,
        Xml = 2,
    }
}
