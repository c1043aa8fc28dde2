namespace RaldeRen.Provider
{
    /// <summary>
    /// Channel config of a project, as its system hands it out.
    /// </summary>
    public class ChannelConfig
    {
        public string Name { get; set; }
    }
}
