namespace RaldeRen.ServerManager.Controlling;

/// <summary>
/// Debug trace header information.
/// </summary>
public class TraceHeaderInformation
{
    /// <summary>
    /// The name of the header information property.
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// The value of the header information property.
    /// </summary>
    public string Value { get; set; }
}
