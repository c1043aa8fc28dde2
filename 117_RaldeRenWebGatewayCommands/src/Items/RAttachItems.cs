/*
 * Response whose constructor sets Authorized to true and creates an empty ItemInfos list, so the
 * denial path in the attach callers must set Authorized to false itself.
 */
using System.Collections.Generic;
using RaldeRen.WebGateway.Commands.Subclasses;

namespace RaldeRen.WebGateway.Commands.Items
{
  public class RAttachItems : IResponseCommand
  {
    public string RequestID { get; set; }

    public bool Authorized { get; set; }

    public List<ItemInfo> ItemInfos { get; set; }

    public RAttachItems()
    {
      Authorized = true;
      ItemInfos = new List<ItemInfo>();
    }
  }
}
