namespace Lanrovel.DocumentArchive.Model
{
    /// <summary>
    /// The kinds of string tables of a document.
    /// </summary>
    public enum StringTableType
    {
        Standard,
        SimpleTxt
    }
}
