using System;

using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.AlarmServer;

/// <summary>
/// Alarm class definition for history alarms and events.
/// </summary>
public class StorableClassDefinition : HistoricalClassDefinition
{
    /// <summary>
    /// Default constructor.
    /// </summary>
    public StorableClassDefinition(){}

    /// <summary>
    /// Creates a new instance from the specified alarm class.
    /// </summary>
    /// <param name="alarmClass">The alarm class.</param>
    /// <param name="getLocalizedAlarmText">A function to retrieve localized alarm text.</param>
    public StorableClassDefinition(AlarmClass alarmClass, Func<string, string> getLocalizedAlarmText)
    {
        // The project acknowledge type is converted to the remote service acknowledge mode before
        // storing.
        AcknowledgeMode = alarmClass.AcknowledgeType.ToRemAcknowledgeMode();

        // Name keeps the raw class name, while the Localized properties hold the text that
        // getLocalizedAlarmText returns.
        Name = alarmClass.Name;
        // The delegate is called once for each localizable key, for the class name and each of the
        // five state texts.
        LocalizedName = getLocalizedAlarmText(alarmClass.LocalizableName);
        LocalizedStateTextAcknowledgedInactive = getLocalizedAlarmText(alarmClass.LocalizableTextAcknowledgedInactive);
        LocalizedStateTextActiveAcknowledged = getLocalizedAlarmText(alarmClass.LocalizableTextActiveAcknowledged);
        LocalizedStateTextActive = getLocalizedAlarmText(alarmClass.LocalizableTextActive);
        LocalizedStateTextCleared = getLocalizedAlarmText(alarmClass.LocalizableTextCleared);
        LocalizedStateTextInactive = getLocalizedAlarmText(alarmClass.LocalizableTextInactive);
    }
}
