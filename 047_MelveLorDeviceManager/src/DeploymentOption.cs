/*
 * Two-value enumeration that callers pass to select a deployment mode.
 */
namespace MelveLor.DeviceManager
{
    public enum DeploymentOption
    {
        DeployAll,
        DeployDifferences
    }
}
