namespace RaldeRen.WebGateway.Commands.Language
{
  /// <summary>
  /// Abfrage der Skriptsprachen
  /// </summary>
  public class QGetProjectLanguages : IRequestCommand
  {
    /// <summary>
    /// Carries only RequestID, with no filter fields.
    /// </summary>
    public string RequestID { get; set; }
  }
}
