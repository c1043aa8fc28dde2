using MelveLor.PDB;

namespace RaldeRen.Provider
{
    /// <summary>
    /// Makes an <see cref="IProject"/> over an open project connection, or opens the project file first.
    /// </summary>
    public static class ProjectFactory
    {
        public static IProject CreateProject(ICommunicator communicator)
        {
            return new Project(communicator);
        }

        /// <summary>
        /// Opens the project file (.vw7 and the like) through the project database provider; null
        /// when the provider can't open it.
        /// </summary>
        public static IProject CreateProject(string projectFileName)
        {
            ICommunicator communicator = global::MelveLor.PDB.Provider.GetObject().OpenProject(projectFileName);
            return communicator == null ? null : new Project(communicator);
        }
    }
}
