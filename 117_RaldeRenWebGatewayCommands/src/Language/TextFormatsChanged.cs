namespace RaldeRen.WebGateway.Commands.Language
{
  /// <summary>
  /// TextFormatsChanged-Event ausloesen
  /// </summary>
  internal class TextFormatsChanged : ICommand
  {
  }
}
