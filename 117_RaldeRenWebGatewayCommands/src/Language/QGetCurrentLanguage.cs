namespace RaldeRen.WebGateway.Commands.Language
{
  /// <summary>
  /// Abfrage der aktuellen Skriptsprache
  /// </summary>
  internal class QGetCurrentLanguage : IRequestCommand
  {
    /// <summary>
    /// Carries only RequestID, with no filter fields.
    /// </summary>
    public string RequestID { get; set; }
  }
}
