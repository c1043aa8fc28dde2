/*
 * Columns of historical log notes: Id is 0, User 1, Timestamp 2.
 */
namespace RaldeRen.Runtime.Filter
{
    public enum HistoricalLogNotesColumns
    {
        Id,
        User,
        Timestamp
    }
}
