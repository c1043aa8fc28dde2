using System.Collections.Generic;

namespace RaldeRen.Provider
{
    /// <summary>
    /// A channel of the variable system (driver, OPC, ...), one node of the data access tree.
    /// </summary>
    public class Channel
    {
        public string Name { get; set; }

        internal string Key { get; set; }

        public string Browser { get; set; }

        public string BrowserConfig { get; set; }

        public string BrowserProperties { get; set; }

        public string BrowserStructurePrefix { get; set; }

        public List<ChannelConfig> ChannelConfigs { get; set; } = new List<ChannelConfig>();

        public ChannelType ChannelType { get; set; }

        public string DevelopmentPath { get; set; }

        public string DeviceId { get; set; }

        public string Comment { get; set; }
    }
}
