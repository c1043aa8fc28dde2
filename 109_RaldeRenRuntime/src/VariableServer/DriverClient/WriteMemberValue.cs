/*
 * Pairs a server member handle with the value to write.
 */
using VR = RaldeRen.Driver;

namespace RaldeRen.Runtime.VariableServer.DriverClient
{
  internal class WriteMemberValue : VR.IWriteMemberValue
  {
    public int ServerMemberHandle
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
