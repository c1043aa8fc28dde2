using System;

using VR = RaldeRen.Driver;

namespace RaldeRen.Runtime.VariableServer.DriverClient
{
  /// <summary>
  /// Carries a structured write as member values, and its type is fixed as Struct.
  /// </summary>
  internal class WriteDataStruct : VR.IWriteDataStruct
  {
    public WriteDataStruct()
    {
      this.Quality = new VR.OPCQuality(0);
      // MemberValues starts null, and the int handles start at 0.
      this.ServerHandle = 0;
      this.ClientHandle = 0;
    }

    public int ClientHandle
    {
      get;
      set;
    }

    public VR.IWriteMember[] MemberValues
    {
      get;
      set;
    }

    public VR.OPCQuality Quality
    {
      get;
      set;
    }

    public int ServerHandle
    {
      get;
      set;
    }

    public VR.CommandType Type
    {
      get
      {
        return VR.CommandType.Struct;
      }
    }
  }
}
