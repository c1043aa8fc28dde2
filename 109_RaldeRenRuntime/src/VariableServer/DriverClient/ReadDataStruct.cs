using System;
using VD = RaldeRen.Driver;

namespace RaldeRen.Runtime.VariableServer.DriverClient
{
  /// <summary>
  /// Holds a structured item's read result as an array of member values with shared handles,
  /// quality and timestamp.
  /// </summary>
  internal class ReadDataStruct : VD.IReadDataStruct
  {
    internal ReadDataStruct()
    {
      this.TimeStamp = DateTime.MinValue;
      this.Quality = new VD.OPCQuality(0);
      // The handles are plain ints here, unlike the IItemHandle objects of the single-item form.
      // MemberValues stays null until assigned.
      this.ServerHandle = 0;
      this.ClientHandle = 0;
    }

    public int ClientHandle
    {
      get;
      set;
    }

    public VD.IReadMember[] MemberValues
    {
      get;
      set;
    }

    public VD.OPCQuality Quality
    {
      get;
      set;
    }

    public int ServerHandle
    {
      get;
      set;
    }

    public DateTime TimeStamp
    {
      get;
      set;
    }

    public VD.CommandType Type
    {
      get
      {
        return VD.CommandType.Struct;
      }
    }
  }
}
