/*
 * Request whose Varlist of AttachInfo the constructor creates empty; the attach caller picks its
 * handler by the length of this list.
 */
using System.Collections.Generic;
using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.Items
{
  public class QAttachItems : IRequestCommand
  {
    public string RequestID { get; set; }

    public List<AttachInfo> Varlist { get; set; }

    public QAttachItems()
    {
      Varlist = new List<AttachInfo>();
    }
  }
}
