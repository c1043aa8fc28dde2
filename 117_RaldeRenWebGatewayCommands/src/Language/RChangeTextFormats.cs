namespace RaldeRen.WebGateway.Commands.Language
{
  /// <summary>
  /// Antwort auf QChangeTextFormats
  /// </summary>
  internal class RChangeTextFormats : IResponseCommand
  {
    public string RequestID { get; set; }

    /// <summary>
    /// Authorized and Success both start false, because no constructor sets them.
    /// </summary>
    public bool Authorized { get; set; }

    /// <summary>
    /// Wurden die TextFormate aktualisiert
    /// </summary>
    public bool Success { get; set; }
  }
}
