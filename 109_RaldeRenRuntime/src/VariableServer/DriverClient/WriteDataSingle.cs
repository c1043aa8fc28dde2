using System;
using VR = RaldeRen.Driver;

namespace RaldeRen.Runtime.VariableServer.DriverClient
{
  /// <summary>
  /// Carries a single-item write, value plus handles and quality, and also implements the bit-write
  /// interface.
  /// </summary>
  internal class WriteDataSingle : VR.IWriteDataSingle, VR.IWriteDataBit
  {
    public WriteDataSingle()
    {
      this.Quality = new VR.OPCQuality(0);
      // A BitNumber of -1 is the default when no bit is selected, and an IWriteDataBit consumer
      // reads this value.
      this.BitNumber = -1;
      this.Value = null;

      // The handles start null and must be set before the driver can route the write.
      this.ServerHandle = null;
      this.ClientHandle = null;
    }

    public int BitNumber
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets the Client as Handle
    /// </summary>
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
