/*
 * Names the columns of a stored alarm entry query; with no set values they count from 0,
 * GroupDefinitionId being 0 and DefinitionLocalizableText 43.
 */
namespace RaldeRen.Runtime.SqlFileStorage.SqlCommands
{
    /// <summary>
    /// Reordering or inserting members renumbers every later one, so any mapping of these values to
    /// column positions would shift.
    /// </summary>
    public enum StoredAlarmEntryColumns
    {
        GroupDefinitionId,
        GroupFullName,
        SystemLocalizedGroupName,
        HistoricalId,
        DefinitionId,
        TypeInstanceId,
        ActivationTime,
        AcknowledgeTime,
        DeactivationTime,
        UserName,
        MachineName,
        State,
        ActivationCount,
        ActivationOrder,
        Lcid,
        UTCOffset,
        Name,
        Type,
        DefinitionLocalizedName,
        DefinitionLocalizedText,
        TypeInstanceName,
        TypeName,
        Value,
        BitNumber,
        LowActive,
        Priority,
        ClassDefinitionId,
        ClassName,
        AcknowledgeMode,
        SystemLocalizedClassName,
        SystemLocalizedStateTextActive,
        SystemLocalizedStateTextActiveAcknowledged,
        SystemLocalizedStateTextInactive,
        SystemLocalizedStateTextAcknowledgedInactive,
        SystemLocalizedStateTextCleared,
        LocalizedGroupName,
        LocalizedClassName,
        LocalizedName,
        LocalizedText,
        LocalizedStateText,
        NoteCount,
        ParameterCount,
        DefinitionLocalizableName,
        DefinitionLocalizableText
    }
}
