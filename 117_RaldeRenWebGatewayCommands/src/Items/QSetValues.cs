/*
 * Request holding a RequestID and a list of NameValue pairs that the constructor creates empty;
 * QSetRawValues inherits it unchanged.
 */
using System.Collections.Generic;
using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.Items
{
  public class QSetValues : IRequestCommand
  {
    public string RequestID { get; set; }

    public List<NameValue> ItemValues { get; set; }

    public QSetValues()
    {
      ItemValues = new List<NameValue>();
    }
  }
}
