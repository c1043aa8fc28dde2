/*
 * Response carrying RequestID and Authorized; Authorized starts false because no constructor sets
 * it.
 */
namespace RaldeRen.WebGateway.Commands.Language
{
  /// <summary>
  /// Antowrt auf QDetachTextFormatsChanged
  /// </summary>
  internal class RDetachTextFormatsChanged : IResponseCommand
  {
    public string RequestID { get; set; }

    public bool Authorized { get; set; }
  }
}
