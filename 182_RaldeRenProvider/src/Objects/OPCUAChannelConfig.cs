namespace RaldeRen.Provider
{
    /// <summary>
    /// The OPC UA configuration of a channel.
    /// </summary>
    public class OPCUAChannelConfig : ChannelConfig
    {
        public string ComputerName { get; set; }

        public string DefaultAccesspath { get; set; }

        public bool OnCreateMonitorItemsDoNotUseRegisterNodes { get; set; }

        public bool OnReadingWritingVariablesUseNodeId { get; set; }

        public bool SingleAccessFieldElementsWithIndexRange { get; set; }

        public bool WriteSingleFieldElements { get; set; }
    }
}
