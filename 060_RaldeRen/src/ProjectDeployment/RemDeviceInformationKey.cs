namespace RaldeRen.ProjectDeployment;

/// <summary>
/// Values are positional and cross the network; add new keys only at the end.
/// </summary>
public enum RemDeviceInformationKey
{
    Unknown = 0,
    OSVersion,
    MachineName,
    // Assemblies
    RuntimeVersions,        // for ProcessMgr
    ServerAssemblyVersions,
    ManagerAssemblyVersion,
    // Framework assemblies (optional)
    ClrVersion,
    MacAddress,             // for VisiWeb
    // Memory
    StorageMemory, // SD_MemoryInformation
    ApplicationMemory, // SD_MemoryInformation
    ProcessMemory, // SD_MemoryInformation
    DriverVersionsRegistry,
    // deprecated: DriverVersionsRuntimePath = added by RaldeRen v8.1 to fulfill requirements for support of more than one driver variant (e.g., S7, S7 ADO.NET, S7 Optimized, ...)
    DriverVersionsRuntimePath,
    // RaldeRen v9 server database (of an Standard or CPS Edition instance) - added by RaldeRen v8.1
    ServerDbVersions,
    // details WebGatewayHandlerAssemblyVersions: If there is only one client and it is a WebGatewayHandler then this is equal to ClientAssemblyVersions.
    WebGatewayHandlerAssemblyVersions, // like ServerAssemblyVersions
    //details: If there are more than one client (like HMI client and WebGatewayHandler) then the means the information of the first WebGatewayHandler client.
    ClientAssemblyVersions,

    // Runtime stuff
    RuntimeVersionsStandardServer, // for standard project server, includes runtime versions and drivers versions
    ServerAssemblyVersionsStandardServer,
    ServerDbVersionsStandardServer,

    RuntimeVersionsCps,// for CPS project, includes runtime versions and drivers versions
    ServerAssemblyVersionsCps,
    ServerDbVersionsCps,

    DotNetVersion,
    ProjectDeploymentAssemblyVersion,
    DriverAssemblies,
    DriverAssemblyInfos,
    ClientAssemblies,
    WebGatewayAssemblies,
    RuntimeAssemblyInfos,
    RuntimeAssemblyVersions,
    CpsAssemblies,
    CpsAssemblyVersions,
    CpsMinimumServerDbVersion,
    StdAssemblies,
    StdAssemblyVersions,
    StdMinimumServerDbVersion,
}
