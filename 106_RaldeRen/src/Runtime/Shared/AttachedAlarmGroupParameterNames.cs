namespace RaldeRen.Runtime.Shared
{
    /// <summary>
    /// Implicit values: Icon is 0 and HelpId is 1. Inserting a member before HelpId renumbers it.
    /// </summary>
    public enum AttachedAlarmGroupParameterNames
    {
        /// <summary>
        /// Name for an attached parameter. This parameter configures icon overlays used for
        /// this specific alarm group.
        /// </summary>
        Icon,

        /// <summary>
        /// Name for an attached parameter. This paramete can graphically support your user manual.
        /// </summary>
        HelpId,
        // Used by the project runtime (109).
        AlarmMessageLocation = 2,
    }

}
