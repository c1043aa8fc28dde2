/*
 * Columns of historical log entries, numbered 0 (CategoryFullName) to 6 (FileName).
 */
namespace RaldeRen.Runtime.Filter
{
    public enum HistoricalLogEntryColumns
    {
        CategoryFullName,
        EventName,
        Timestamp,
        User,
        Machine,
        StorageHandlerName,
        FileName
    }
}
