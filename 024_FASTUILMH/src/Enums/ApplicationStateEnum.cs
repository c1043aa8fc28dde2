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
        Unknown = 5
    }
}
