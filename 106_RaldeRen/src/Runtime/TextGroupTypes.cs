namespace RaldeRen.Runtime
{
    /// <summary>
    /// Identifier of a text group. This type is compatible with the text group identifiers
    /// used by the marshalling layer
    /// </summary>
    public enum TextGroupTypes
    {
        /// <summary>
        /// Exceeded limit of the expected value set we don't know the right value
        /// </summary>
        None = 99999999,

        /// <summary>
        /// Built-in groups use 0 or negative identifiers. None lies far outside that range, at
        /// 99999999.
        /// </summary>
        Application = 0,
        AlarmSystem = -1,
        ArchiveSystem = -2,
        VariableSystem = -3,
        UserManagerSystem = -4,
        LoggingSystem = -5,
        AlarmClasses = -10,
        AlarmGroups = -11,
        AlarmTypes = -12,
        UserGroups = -40,
        UserRights = -41,
        Components = -100,
        Time = -102,

        /// <summary>
        /// Values are explicit, so the declaration order in this block does not follow or affect
        /// its numbers.
        /// </summary>
        MonthName = -107,
        ShortMonthName = -109,
        ShortWeekdayName = -108,
        WeekdayName = -106,
        DateFormat = -113,
        TimeFormat = -114,
        Dialogs = -150,
        // Used by the project runtime (109).
        UserExpression = 100000000,
    };

}
