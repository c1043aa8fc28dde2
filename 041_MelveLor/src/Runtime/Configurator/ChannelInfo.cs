namespace MelveLor.Runtime.Configurator
{
    /// <summary>
    /// Identifies the channel behind a root category: its kind, the channel's name and ProgID, the
    /// TcfgSystem section or configuration that holds its settings, and its row ID in TpdbDevices
    /// (0 for channels of an XML project).
    /// </summary>
    class ChannelInfo
    {
        ChannelTypes _channelType;
        string _name;
        string _deviceSection;
        string _progID;
        int _id;

        public ChannelInfo(ChannelTypes channelType, string name, string progID)
            : this(channelType, name, null, progID, 0)
        {
        }

        public ChannelInfo(ChannelTypes channelType, string name, string deviceSection, string progID, int id)
        {
            _channelType = channelType;
            _name = name;
            _deviceSection = deviceSection;
            _progID = progID;
            _id = id;
        }

        public ChannelTypes ChannelType
        {
            get { return _channelType; }
        }
        public int ID
        {
            get { return _id; }
        }
    }
}
