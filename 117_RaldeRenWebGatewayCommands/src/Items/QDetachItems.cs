/*
 * Request with a RequestID and an ItemList of name strings that the constructor creates empty.
 */
using System.Collections.Generic;

namespace RaldeRen.WebGateway.Commands.Items
{
  public class QDetachItems : IRequestCommand
  {
    public string RequestID { get; set; }

    public List<string> ItemList { get; set; }

    public QDetachItems()
    {
      ItemList = new List<string>();
    }
  }
}
