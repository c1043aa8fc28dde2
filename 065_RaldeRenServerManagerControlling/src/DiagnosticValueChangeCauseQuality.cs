namespace RaldeRen.ServerManager.Controlling;

/// <summary>
/// According to OPC UA Quality definition.
/// </summary>
public enum DiagnosticValueChangeCauseQuality
{
    /// <summary>
    /// Cause is unknown.
    /// </summary>
    Nothing = 0,
    /// <summary>
    /// Source is not reachable;
    /// </summary>
    CommunicationFault = 1
}
