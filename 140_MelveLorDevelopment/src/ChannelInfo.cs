/*
 * Holds one channel's settings for the channel page. The name and type are fixed at construction,
 * while the description, enabling, computer, browser and communication program settings stay
 * settable through IChannelInfo.
 */
using MelveLor.Development.DeviceDescriptions;

namespace MelveLor.Development
{
    /// <summary>
    /// A channel as the channel page describes it: its name and kind.
    /// </summary>
    public class ChannelInfo : IChannelInfo
    {
        /// <summary>
        /// All other properties start as null or false until they are assigned.
        /// </summary>
        public ChannelInfo(string name, ChannelTypes type)
        {
            Name = name;
            Type = type;
        }

        public string Name { get; }

        public ChannelTypes Type { get; }

        public string Description { get; set; }
        public string Comment { get; set; }
        public bool Enabled { get; set; }
        public string ComputerName { get; set; }
        public string Seperator { get; set; }
        public string Browser { get; set; }
        public string BrowserProperties { get; set; }
        public string DevelopmentFile { get; set; }
        public string CommunicationProgram { get; set; }
        public string CommunicationProgramPath { get; set; }
    }
}
