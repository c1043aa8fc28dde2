namespace RaldeRen.RuntimeManagement;

/// <summary>
/// Autostart | Disabled is 3; both flags may be set at the same time.
/// </summary>
[System.Flags]
public enum RemProjectHostProcessMode
{
    /// <summary>
    /// Mark the project to autostart when the server manager starts
    /// </summary>
    Autostart = 1,

    /// <summary>
    /// Mark the project to not able to start
    /// </summary>
    Disabled = 2
}
