namespace RaldeRen.RuntimeManagement;

/// <summary>
/// RaldeRenApplications.MelveLor, the engineering studio, named by the web gateway when it looks for
/// the command handler assembly (067 MessageHandler). The enum does not hold it yet; this gives the
/// name until it does (an enum member of that name takes precedence over this). The studio has no
/// install folder in DefaultInstallationFolderNames, so its folder name is empty there.
/// </summary>
public static class RaldeRenApplicationsMelveLorExtensions
{
    extension(RaldeRenApplications)
    {
        public static RaldeRenApplications MelveLor => (RaldeRenApplications)(-1);
    }
}
