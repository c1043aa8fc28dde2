namespace RaldeRen.WebGateway.Commands.Language
{
  /// <summary>
  /// Antwort auf QResetTextFormats
  /// </summary>
  internal class RResetTextFormats : IResponseCommand
  {
    public string RequestID { get; set; }

    /// <summary>
    /// No constructor, so Authorized and Success both start false until a handler sets them.
    /// </summary>
    public bool Authorized { get; set; }

    /// <summary>
    /// Kein Fehler aufgetreten (Success = false, wenn mindestens ein Text nicht gefunden wurden konnte)
    /// </summary>
    public bool Success { get; set; }
  }
}
