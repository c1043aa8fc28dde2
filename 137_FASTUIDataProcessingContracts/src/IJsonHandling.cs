namespace FAST.UI.DataProcessing.Contracts
{
    /// <summary>
    /// JSON text of the values the FAST UI services publish to the HMI.
    /// </summary>
    public interface IJsonHandling
    {
        bool IsValidJson(string src);

        string GetJson<T>(T input) where T : class;

        /// <summary>
        /// JSON of the input inside a wrapper that carries the time it was written:
        /// {"TS": milliseconds since 1970 (UTC), "V": input}.
        /// </summary>
        string GetJsonWithTimeStamp<T>(T input) where T : class;

        /// <summary>
        /// As GetJsonWithTimeStamp, with the items of a list input sorted by the given JSON fields.
        /// </summary>
        string GetJsonWithTimeStampAndOrderBy<T>(T input, OrderBy[] orderBy) where T : class;

        T GetObjectFromJson<T>(string input) where T : new();
    }
}
