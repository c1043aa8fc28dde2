namespace RaldeRen.Provider
{
    /// <summary>
    /// The kind of a channel: OPC, OPC UA, or one of the RaldeRen drivers.
    /// </summary>
    public enum ChannelType
    {
        RaldeRen,
        RaldeRenDriver,
        RaldeRen32Driver,
        OPC,
        OPCUA,
    }
}
