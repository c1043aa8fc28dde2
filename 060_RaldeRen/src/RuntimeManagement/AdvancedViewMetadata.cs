/*
 * Holds the metadata key "DeveloperModeRequired" as a shared constant.
 */
namespace RaldeRen.RuntimeManagement;

public static class AdvancedViewMetadata
{
    public const string DeveloperModeRequired = "DeveloperModeRequired";
}
