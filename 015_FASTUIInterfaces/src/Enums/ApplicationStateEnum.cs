/*
 * Application states, numbered 0 to 5, with Unknown as the last value.
 */
namespace FAST.UI.Interfaces.Enums
{
    #region enums
    public enum ApplicationStateEnum
    {
        CreateProject = 0,
        EditProject = 1,
        UpdateProject = 2,
        OpenProject = 3,
        CloseApplication = 4,
        Unknown = 5
    } // enum
    #endregion
} // namespace
