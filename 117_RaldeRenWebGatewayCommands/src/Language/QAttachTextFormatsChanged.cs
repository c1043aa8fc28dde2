namespace RaldeRen.WebGateway.Commands.Language
{
  /// <summary>
  /// Aenderungen der TextFormate an Client melden
  /// </summary>
  internal class QAttachTextFormatsChanged : IRequestCommand
  {
    /// <summary>
    /// Carries only RequestID; no text keys narrow what is reported.
    /// </summary>
    public string RequestID { get; set; }
  }
}
