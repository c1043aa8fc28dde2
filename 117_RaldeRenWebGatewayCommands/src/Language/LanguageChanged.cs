namespace RaldeRen.WebGateway.Commands.Language
{
  /// <summary>
  /// LanguageChanged-Event ausloesen
  /// </summary>
  internal class LanguageChanged : ICommand
  {
    /// <summary>
    /// einzutragende Lcid
    /// </summary>
    public int LCID { get; set; }
  }
}
