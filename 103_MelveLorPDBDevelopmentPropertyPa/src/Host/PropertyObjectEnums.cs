namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    /// <summary>
    /// When a trend archive starts a new file (ArchiveNode.NewFile/MaxSamples): never, after a
    /// number of samples, on a trigger (Limit), or each time unit ("$Day*7").
    /// </summary>
    public enum FileChangeEvents
    {
        NoNewFile = 0,
        Samples = 1,
        Limit = 2,
        Second = 3,
        Minute = 4,
        Hour = 5,
        Day = 6,
        Week = 7,
        Month = 8,
        Year = 9,
    }

    /// <summary>
    /// Which domain users the security system checks (column DCUseAllGroups).
    /// </summary>
    public enum DomainUserAdminstrationCheckUsers
    {
        SelectedGroups = 0,
        AllGroups = 1,
    }

    /// <summary>
    /// The kind of a supervision group (column Type).
    /// </summary>
    public enum SupervisionGroupTypes
    {
        Standard = 0,
        Redundancy = 1,
    }

    /// <summary>
    /// When the logging system starts a new file (its configuration's PageEvent, values 0 to 6 as
    /// the data layer offers them): at each day, week, month or year, on a transition of the
    /// trigger variable, never, or periodically after PageEventInterval.
    /// </summary>
    public enum FileChangeEventsTypes
    {
        Days = 0,
        Weeks = 1,
        Months = 2,
        Years = 3,
        OnTriggerVariableTransition = 4,
        Never = 5,
        Periodically = 6,
    }
}
