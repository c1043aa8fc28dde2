/*
 * Inherits RequestID, ItemList and Add from QGetValues and adds no members.
 */
namespace RaldeRen.WebGateway.Commands.Items
{
  public class QGetRawValues : QGetValues, ICommand
  {

  }
}
