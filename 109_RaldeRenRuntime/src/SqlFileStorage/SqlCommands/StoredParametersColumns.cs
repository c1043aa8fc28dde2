/*
 * Names the stored parameter columns, numbered by position from HistoricalId = 0 to ParentId = 25.
 * ValueTypeName, BitfieldValue, StringValue and Data each have a Static-prefixed counterpart.
 */
namespace RaldeRen.Runtime.SqlFileStorage.SqlCommands
{
    public enum StoredParametersColumns
    {
        HistoricalId,
        PIndex,
        Name,
        ParameterTypeName,
        ValueSourceKey,
        AvoidCache,
        TextGroupFullName,
        UTC,
        TypeName,
        LocalizableName,
        SystemLocalizedName,
        StaticValueTypeName,
        StaticBitfieldValue,
        StaticStringValue,
        StaticData,
        LocalizableTextKey,
        Timestamp,
        Quality,
        ValueTypeName,
        BitfieldValue,
        StringValue,
        Data,
        LocalizedName,
        LocalizedText,
        Id,
        ParentId
    }
}
