using VR = RaldeRen.Driver;

namespace RaldeRen.Runtime.VariableServer.DriverClient
{
  /// <summary>
  /// Holds one member's value and handles for a structured write. Quality starts at 0.
  /// </summary>
  internal class WriteMember : VR.IWriteMember, VR.IMemberValue, VR.IWriteMemberValue
  {
    public WriteMember()
    {
      this.Quality = new VR.OPCQuality(0);
      this.Value = null;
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
      set;
    }

    public object Value
    {
      get;
      set;
    }
  }
}
