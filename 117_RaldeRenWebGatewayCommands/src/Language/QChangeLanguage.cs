namespace RaldeRen.WebGateway.Commands.Language
{
  /// <summary>
  /// Abfrage, ob eine neue Skriptsprache verwendet werden soll
  /// </summary>
  public class QChangeLanguage : IRequestCommand
  {
    /// <summary>
    /// Public, unlike most of the language requests here, so other assemblies can build it.
    /// </summary>
    public string RequestID { get; set; }

    /// <summary>
    /// lcid der gewuenschten Sprache
    /// </summary>
    public int LCID { get; set; }
  }
}
