namespace RaldeRen.Runtime.AlarmServer;

/// <summary>
/// Describes localized texts for the specified language.
/// </summary>
public class LocalizedSystemAlarmTexts
{
    /// <summary>
    /// Gets or sets the LCID of the language of the texts.
    /// </summary>
    public int Lcid { get; set; }

    /// <summary>
    /// Gets or sets the text.
    /// </summary>
    public string Text { get; set; }

    /// <summary>
    /// Gets or sets the Name.
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Gets or sets the group name.
    /// </summary>
    public string GroupName { get; set; }

    /// <summary>
    /// Gets or sets the class name.
    /// </summary>
    public string ClassName { get; set; }

    /// <summary>
    /// Gets or sets the state text of an active alarm.
    /// </summary>
    public string StateActiveText { get; set; }

    /// <summary>
    /// Gets or sets the state text of an acknowledged active alarm.
    /// </summary>
    public string StateActiveAcknowledgedText { get; set; }

    /// <summary>
    /// Gets or sets the state text of an inactive alarm.
    /// </summary>
    public string StateInactiveText { get; set; }

    /// <summary>
    /// Gets or sets the state text of an acknowledged inactive alarm.
    /// </summary>
    public string StateAcknowledgedInactiveText { get; set; }
   
    /// <summary>
    /// Gets or sets the state text of an cleared alarm.
    /// </summary>
    public string StateClearedText { get; set; }
}
