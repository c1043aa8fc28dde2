/*
 * Bundles several driver data entries into one Multi command.
 */
using System.Collections.Generic;
using VD = RaldeRen.Driver;

namespace RaldeRen.Runtime.VariableServer.DriverClient
{
  public class MultiData : VD.IMultiData, VD.IDriverData
  {
    public MultiData()
    {
      this.ValueList = new List<VD.IDriverData>();
    }

    public MultiData(System.Collections.Generic.IEnumerable<VD.IDriverData> readItems)
    {
      // Copies the sequence, so later changes to the source do not affect this list.
      this.ValueList = new List<VD.IDriverData>(readItems);
    }

    public VD.CommandType Type
    {
      get { return VD.CommandType.Multi; }
    }

    public List<VD.IDriverData> ValueList { get; private set; }

    VD.IDriverData[] VD.IMultiData.Values
    {
      // Each read returns a new array snapshot of the list.
      get { return (this.ValueList != null) ? this.ValueList.ToArray() : null; }
    }
  }
}
