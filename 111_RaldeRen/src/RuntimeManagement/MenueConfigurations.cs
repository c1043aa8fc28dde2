/*
 * Menu option flags, where Default (0) sets none of them. Values combine; for example
 * ProjectExitDisabled | ConfigurationDisabled is 6.
 */
using System;

namespace RaldeRen.RuntimeManagement
{
    #pragma warning disable CS0612 // Typ oder Element ist veraltet
    [Flags]
    public enum MenueConfigurations
    {
        Default = 0,
        VariablesDialogDisabled = 1,
        ProjectExitDisabled = 2,
        ConfigurationDisabled = 4,
        IsOpcUaVisible = 8
    }
    #pragma warning restore CS0612 // Typ oder Element ist veraltet
}
