/*
 * Filterable columns of archive notes, numbered 0 to 2 in declaration order.
 */
namespace RaldeRen.Runtime.Filter
{
    public enum ArchiveNotesColumns
    {
        FileName,
        TimeRange,
        ValueRange
    }
}
