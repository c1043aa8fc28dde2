/*
 * Request with a RequestID and an ItemList the constructor creates empty, so Add can append names
 * right after construction.
 */
using System.Collections.Generic;

namespace RaldeRen.WebGateway.Commands.Items
{
  public class QGetValues : ICommand
  {
    public string RequestID { get; set; }

    public List<string> ItemList { get; set; }

    public QGetValues()
    {
      ItemList = new List<string>();
    }

    public void Add(string itemName)
    {
      ItemList.Add(itemName);
    }
  }
}
