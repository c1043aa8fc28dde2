/*
 * Names the columns of a stored logging query, numbered by position from Id = 0 to ParameterCount
 * = 17.
 */
namespace RaldeRen.Runtime.SqlFileStorage.SqlCommands
{
    public enum StoredLoggingSqlQueryColumns
    {
        Id,
        EventId,
        User,
        Machine,
        Timestamp,
        UTCOffset,
        LocalizedCategoryName,
        LocalizedName,
        LocalizedText,
        Lcid,
        Name,
        CategoryId,
        SystemLocalizedName,
        SystemLocalizedText,
        CategoryFullName,
        SystemLocalizedCategoryName,
        NoteCount,
        ParameterCount
    }
}
