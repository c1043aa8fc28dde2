namespace RaldeRen.Runtime.Filter
{
    /// <summary>
    /// The structure of this enumeration should be in sync with RaldeRen's MCSEventNoteTable class
    /// </summary>
    public enum HistoricalNotesColumns
    {
        /// <summary>
        /// Implicit values: ReferenceId 0, Timestamp 1, User 2, FileName 3.
        /// </summary>
        ReferenceId,
        Timestamp,
        User,
        FileName
    }
}
