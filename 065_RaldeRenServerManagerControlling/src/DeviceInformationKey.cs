namespace RaldeRen.ServerManager.Controlling;

/// <summary>
/// Keys for device information queries. The numeric values are part of the remote exchange, so
/// existing members must keep their numbers and new keys need fresh ones. Unknown is 0, the default
/// for an uninitialized value. Members tagged Standard server or CPS query those server variants
/// separately from the general keys with similar names.
/// </summary>
public enum DeviceInformationKey
{
    /// <summary>
    /// Query returns unknown data
    /// </summary>
    Unknown = 0,
    /// <summary>
    /// 'Windows' OS version of the server machine.
    /// </summary>
    OSVersion = 1,
    /// <summary>
    /// Name of server machine.
    /// </summary>
    MachineName = 2,
    /// <summary>
    /// List of important local runtime environment versions.
    /// </summary>
    RuntimeVersions = 3,
    /// <summary>
    /// List of all server assembly versions, including additional addons.
    /// </summary>
    ServerAssemblyVersions = 4,
    /// <summary>
    /// Server manager assembly version.
    /// </summary>
    ManagerAssemblyVersion = 5,
    /// <summary>
    /// Version of the used .NET/CLR runtime.
    /// </summary>
    ClrVersion = 6,
    /// <summary>
    /// MAC address of the server machine.
    /// </summary>
    MacAddress = 7,
    /// <summary>
    /// Storage memory of the server machine.
    /// </summary>
    StorageMemory = 8,
    /// <summary>
    /// Amount of Free/Total memory of the server machine.
    /// </summary>
    ApplicationMemory = 9,
    /// <summary>
    /// Amount of memory used by the ServermanagerApp process.
    /// </summary>
    ProcessMemory = 10,
    /// <summary>
    /// Important driver versions from windows registry (windows only).
    /// </summary>
    DriverVersionsRegistry = 11,
    /// <summary>
    /// Important driver versions from DLLs found in known application paths.
    /// </summary>
    DriverVersionsRuntimePath = 12,
    /// <summary>
    /// Server database layout versions.
    /// </summary>
    ServerDbVersions = 13,
    /// <summary>
    /// Version of the loaded WebGatewayHandler.dll.
    /// </summary>
    WebGatewayHandlerAssemblyVersions = 14,
    /// <summary>
    /// List of all client assembly versions, including additional addons.
    /// </summary>
    ClientAssemblyVersions = 15,
    /// <summary>
    /// [Standard server] Runtime 'assembly' versions.
    /// </summary>
    RuntimeVersionsStandardServer = 16,
    /// <summary>
    /// [Standard server] All server assembly versions, including additional addons.
    /// </summary>
    ServerAssemblyVersionsStandardServer = 17,
    /// <summary>
    /// [Standard server] Server database layout versions.
    /// </summary>
    ServerDbVersionsStandardServer = 18,
    /// <summary>
    /// [CPS] Runtime 'assembly' versions.
    /// </summary>
    RuntimeVersionsCps = 19,
    /// <summary>
    /// [CPS] All server assembly versions, including additional addons.
    /// </summary>
    ServerAssemblyVersionsCps = 20,
    /// <summary>
    /// [CPS] Server database layout versions.
    /// </summary>
    ServerDbVersionsCps = 21

}
