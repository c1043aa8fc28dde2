namespace RaldeRen.Provider
{
    /// <summary>
    /// The OPC UA configuration of a channel (an OPC configuration: its server in ComputerName).
    /// </summary>
    public class OPCUAChannelConfig : OPCChannelConfig
    {
        public string DefaultAccesspath { get; set; }

        public bool OnCreateMonitorItemsDoNotUseRegisterNodes { get; set; }

        public bool OnReadingWritingVariablesUseNodeId { get; set; }

        public bool SingleAccessFieldElementsWithIndexRange { get; set; }

        public bool WriteSingleFieldElements { get; set; }
    }
}
