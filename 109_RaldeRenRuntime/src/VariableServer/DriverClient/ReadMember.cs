using System;

using RaldeRen.Extensions;
using VR = RaldeRen.Driver;

namespace RaldeRen.Runtime.VariableServer.DriverClient
{
  /// <summary>
  /// Holds one member's value, quality and timestamp for a structured read. It also implements the
  /// write-member interfaces, so the same object can be passed where a member value is written.
  /// </summary>
  internal class ReadMember : VR.IReadMember, VR.IMemberValue, VR.IWriteMemberValue
  {
    internal ReadMember(int ServerHandle)
    {
      this.Value = null;
      this.TimeStamp = DateTime.MinValue;
      this.Quality = new VR.OPCQuality(0);
      // The server member handle is fixed at construction, and only the client handle can change
      // later.
      this.ServerMemberHandle = ServerHandle;
    }

    public int ClientMemberHandle
    {
      get;
      set;
    }

    public VR.OPCQuality Quality
    {
      get;
      set;
    }

    public int ServerMemberHandle
    {
      get;
      private set;
    }

    public DateTime TimeStamp
    {
      get;
      set;
    }

    public object Value
    {
      get;
      set;
    }
  }
}
