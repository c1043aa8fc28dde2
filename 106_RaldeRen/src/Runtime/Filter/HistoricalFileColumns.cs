namespace RaldeRen.Runtime.Filter
{
    public enum HistoricalFileColumns
    {
        /// <summary>
        /// Implicit values: FileName 0, Start 1, End 2.
        /// </summary>
        FileName,
        Start,
        End,
        // Used by the project runtime (109).
        Finalized = 3,
    }
}
