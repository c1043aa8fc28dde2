namespace RaldeRen.Provider
{
    /// <summary>
    /// The OPC configuration of a channel.
    /// </summary>
    public class OPCChannelConfig : ChannelConfig
    {
        public string ComputerName { get; set; }
    }
}
