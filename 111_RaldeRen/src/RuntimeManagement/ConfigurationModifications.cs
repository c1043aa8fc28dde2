/*
 * Flags for configuration areas whose modification is denied, where None denies nothing. Values
 * combine; for example DenyProjectTypes | DenyApplicationConfiguration is 0xC.
 */
using System;

namespace RaldeRen.RuntimeManagement
{
    #pragma warning disable CS0612 // Typ oder Element ist veraltet
    [Flags]
    public enum ConfigurationModifications
    {
        None = 0,
        DenyProjectAutoStartOptions = 0x1,
        DenyProjectsSearchDirectories = 0x2,
        DenyProjectTypes = 0x4,
        DenyApplicationConfiguration = 0x8,
        DenyWebGatewayConfiguration = 0x10,
        DenyWebHostConfigurations = 0x20,
    }
    #pragma warning restore CS0612 // Typ oder Element ist veraltet
}
