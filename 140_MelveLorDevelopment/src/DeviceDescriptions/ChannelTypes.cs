namespace MelveLor.Development.DeviceDescriptions
{
    /// <summary>
    /// The kind of channel a device description serves.
    /// </summary>
    public enum ChannelTypes
    {
        Device,
        InternDefinition, InternVars, VWOPC, VWOPCUA, Driver,
        OPCUAChannel, OPCUA,
        DataSources, IN_OUT, OLE_DA, OPC, OPC_URL, Other, RaldeRen_DA, TcpIp, Url,
        RaldeRenDriver = Driver, OpcUA = VWOPCUA, OpcDataAccess2 = VWOPC, Internal = InternVars,
        NetOpc, OpcDataAccess3,
        // The names the MDB data layer (095) uses.
        DRV = Driver, OPC_DA = VWOPC, KEPServerEX = OpcDataAccess3 + 1
    }
}
