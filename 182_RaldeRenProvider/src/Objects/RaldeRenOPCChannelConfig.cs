namespace RaldeRen.Provider
{
    /// <summary>
    /// The RaldeRen OPC configuration of a project, as its system hands it out.
    /// </summary>
    public class RaldeRenOPCChannelConfig : ChannelConfig
    {

        public RaldeRenConfigParameterCollection RaldeRenConfigParameterCollection { get; set; }
    }
}
