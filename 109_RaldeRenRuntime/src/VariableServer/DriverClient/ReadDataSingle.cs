/*
 * Holds one item's read result for a driver: the value, quality, timestamp and client and server
 * handles. Its type is fixed as Single.
 */
using System;
using RaldeRen.Extensions;
using RaldeRen.Runtime.VariableServer.VariableObjects;

using VR = RaldeRen.Driver;

namespace RaldeRen.Runtime.VariableServer.DriverClient
{
  internal class ReadDataSingle : VR.IReadDataSingle
  {
    internal ReadDataSingle()
    {
      // Everything starts empty, zero quality and DateTime.MinValue, so the driver must fill in
      // the handles before the result is usable.
      this.Value = null;
      this.ServerHandle = null;
      this.ClientHandle = null;
      this.TimeStamp = DateTime.MinValue;
      this.Quality = new VR.OPCQuality(0);
    }

    public VR.IItemHandle ClientHandle
    {
      get;
      set;
    }

    public VR.OPCQuality Quality
    {
      get;
      set;
    }

    public VR.IItemHandle ServerHandle
    {
      get;
      set;
    }

    public DateTime TimeStamp
    {
      get;
      set;
    }

    public VR.CommandType Type
    {
      get
      {
        return VR.CommandType.Single;
      }
    }

    public object Value
    {
      get;
      set;
    }
  }
}
