/*
 * Inherits RequestID, Authorized (true by default) and Results from RSetValues and adds nothing.
 */
namespace RaldeRen.WebGateway.Commands.Items
{
  public class RSetRawValues : RSetValues, ICommand
  {
  }
}
