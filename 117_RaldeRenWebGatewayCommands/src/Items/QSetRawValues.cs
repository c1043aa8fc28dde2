/*
 * Inherits RequestID and the ItemValues list from QSetValues and adds no members.
 */
namespace RaldeRen.WebGateway.Commands.Items
{
  public class QSetRawValues : QSetValues, ICommand
  {
  }
}
