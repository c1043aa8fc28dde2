/*
 * Configuration node whose parent in the hierarchy is a PowerFailureSystem.
 */
using RaldeRen.ProjectFileModel.Internals;


namespace RaldeRen.ProjectFileModel.PowerFailure
{
    public class PowerFailureConfig : ConfigurationBase<PowerFailureSystem>
    {
    }
}
