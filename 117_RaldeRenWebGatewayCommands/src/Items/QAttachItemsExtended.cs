/*
 * Adds no members to QAttachItems; the extended attach caller deserializes messages into this
 * type.
 */
namespace RaldeRen.WebGateway.Commands.Items
{
  internal class QAttachItemsExtended : QAttachItems
  {

  }
}
