namespace RaldeRen.WebGateway.Commands.Language
{
  /// <summary>
  /// Aenderungen der TextFormate an Client melden beenden
  /// </summary>
  internal class QDetachTextFormatsChanged : IRequestCommand
  {
    /// <summary>
    /// Carries only RequestID; no text keys are named.
    /// </summary>
    public string RequestID { get; set; }
  }
}
