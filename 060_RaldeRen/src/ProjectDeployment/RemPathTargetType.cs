/*
 * Chooses file or directory; numbering starts at 1, so 0 has no name.
 */
namespace RaldeRen.ProjectDeployment;

public enum RemPathTargetType
{
    File = 1,
    Directory = 2,
}
