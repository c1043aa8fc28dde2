/*
 * Concrete collection of ProjectRegistration wrappers keyed by name and version; both key
 * overloads go through ProjectRegistration.GetKey, so stored keys and lookups agree.
 */
using RaldeRen.RuntimeManagement;

namespace RaldeRen.ServerManager.Controlling
{
    public class ProjectRegistrationCollection : ProjectCollectionBase<ProjectRegistration, RemRegisteredProjectConfiguration>
    {
        public ProjectRegistrationCollection(Func<RemRegisteredProjectConfiguration, ProjectRegistration> func) : base(func) {}

        protected override string GetKey(ProjectRegistration projectRegistration) => projectRegistration.ProjectKey;

        protected override string GetKey(RemRegisteredProjectConfiguration registeredProjectConfiguration) => ProjectRegistration.GetKey(registeredProjectConfiguration.ProjectName, registeredProjectConfiguration.RuntimeVersion);

        /// <summary>
        /// Update always returns true, so an existing entry is always reported as changed.
        /// </summary>
        protected override bool UpdateData(ProjectRegistration projectRegistration, RemRegisteredProjectConfiguration registeredProjectConfiguration) => projectRegistration.Update(registeredProjectConfiguration);
    }
}
