namespace RaldeRen.DeviceService
{
    /// <summary>
    /// Where the studio runs the startup project.
    /// </summary>
    public enum ExecutionTarget
    {
    }
}
