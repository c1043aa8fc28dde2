namespace MelveLor.Development
{
    /// <summary>
    /// The counts a project needs PowerTags for: its channels and its external and internal
    /// variables.
    /// </summary>
    public class PowerTagInfo
    {
        public int ChannelCount { get; set; }

        public int ExternalVarsCount { get; set; }

        public int InternalVarsCount { get; set; }
    }
}
