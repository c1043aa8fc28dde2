/*
 * A client project host handled as a single app that can own one associated server host. While
 * that host is set, ProjectType reports the client project type name instead of the base value.
 * RemoveAssociatedServerProject hands the host back and clears it, returning null when none was
 * set.
 */
namespace RaldeRen.RuntimeManagement
{
    internal class SingleProjectHost : ClientProjectHost
    {
        public SingleProjectHost(ServerProjectManager projectManager, RegisteredProjectSettings projectRegistration)
            : base(projectManager, projectRegistration)
        {
        }

        public ServerProjectHost AssociatedServerHost { get; private set; }

        public override string ProjectType
            => AssociatedServerHost != null ? RegisteredProjectSettings.ClientProjectTypeName : base.ProjectType;

        public override ProjectHostHandling Handling { get; }
            = ProjectHostHandling.SingleApp;

        public ServerProjectHost CreateAssociatedServerProject()
        {
            AssociatedServerHost = new ServerProjectHost(ServerProjectManager, Configuration, true);
            return AssociatedServerHost;
        }

        public ServerProjectHost RemoveAssociatedServerProject()
        {
            var result = AssociatedServerHost;
            AssociatedServerHost = null;
            return result;
        }
    }
}
