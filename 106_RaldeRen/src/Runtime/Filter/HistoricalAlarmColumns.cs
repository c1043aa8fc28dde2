/*
 * Filterable columns of historical alarm records, numbered from 0 (Type) to 12 (Text) in
 * declaration order.
 */
namespace RaldeRen.Runtime.Filter
{
    public enum HistoricalAlarmColumns
    {
        Type,
        FileName,
        ClassName,
        GroupFullName,
        Name,
        AcknowledgeMode,
        Priority,
        Timestamp,
        User,
        Machine,
        State,
        ActivationCount,
        Text
    }
}
