/*
 * Opens a project as an ICommunicator, from a file path or project info.
 */
namespace MelveLor.PDB
{
    public interface IProvider
    {
        ICommunicator OpenProject(string strVwnFileFullName);

        ICommunicator OpenProject(IProjectInfo projectInfo);
    }
}
