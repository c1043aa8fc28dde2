namespace FAST.UI.LMH.Enums
{
    /// <summary>
    /// Stored as int values. Keep Unknown as a distinct value, and do not renumber existing
    /// entries.
    /// </summary>
    public enum ApplicationStateEnum : int
    {
        CreateProject = 0,
        EditProject = 1,
        UpdateProject = 2,
        OpenProject = 3,
        CloseApplication = 4,
        Unknown = 5,

        // states of the EASY UI Designer start (002) and the project wizard (009)
        Language = 6,
        Project = 7,
        Desktop = 8,
        Download = 9,
        Close = 10,
        CloseWithoutQuestion = 11,
        Init = 12,
        Update = 13
    }
}
