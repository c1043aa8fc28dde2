/*
 * Columns of historical alarm notes, implicitly numbered 0 (StateId) to 4 (Text).
 */
namespace RaldeRen.Runtime.Filter
{
    public enum HistoricalAlarmNotesColumns
    {
        StateId,
        Timestamp,
        User,
        Machine,
        Text
    }
}
