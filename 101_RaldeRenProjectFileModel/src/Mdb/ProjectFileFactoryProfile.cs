/*
 * Declares three values, with Full first and therefore the default.
 */
namespace RaldeRen.ProjectFileModel.Mdb
{
    public enum ProjectFileFactoryProfile
    {
        Full,
        SingleClient,
        SingleServer
    }
}
