namespace RaldeRen.WebGateway.Commands.Language
{
  /// <summary>
  /// QAttachTextFormatsChanged Winx7 loest einen Event aus, sobald sich TextFormate veraendert haben
  /// </summary>
  internal class RAttachTextFormatsChanged : IResponseCommand
  {
    public string RequestID { get; set; }

    /// <summary>
    /// No constructor, so Authorized starts false unless a handler sets it.
    /// </summary>
    public bool Authorized { get; set; }
  }
}
