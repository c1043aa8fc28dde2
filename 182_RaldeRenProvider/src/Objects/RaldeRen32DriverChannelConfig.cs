namespace RaldeRen.Provider
{
    /// <summary>
    /// A channel configuration of the RaldeRen kind its name gives, with its parameters.
    /// </summary>
    public class RaldeRen32DriverChannelConfig : ChannelConfig
    {

        public RaldeRenConfigParameterCollection RaldeRenConfigParameterCollection { get; set; }
    }
}
