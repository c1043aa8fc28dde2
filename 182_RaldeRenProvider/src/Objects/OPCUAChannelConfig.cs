namespace RaldeRen.Provider
{
    /// <summary>
    /// The OPC UA configuration of a channel.
    /// </summary>
    public class OPCUAChannelConfig : ChannelConfig
    {
    }
}
