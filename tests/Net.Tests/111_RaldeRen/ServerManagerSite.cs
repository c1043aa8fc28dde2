using RaldeRen.RuntimeManagement;

namespace Net.Tests.ServerManager
{
    /// <summary>
    /// A Server Manager core on a temporary folder of this machine: its data and licence folders
    /// under <see cref="Root"/>, stubs/ProjectServer as the runtime it starts, and server projects
    /// made for the test.
    /// </summary>
    public sealed class ServerManagerSite : IDisposable
    {
        public ServerManagerSite(string prefix)
        {
            Root = Path.Combine(Path.GetTempPath(), prefix + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Root);
        }

        public string Root { get; }

        private readonly List<ServerProjectManager> managers = new List<ServerProjectManager>();

        /// <summary> Stops the channel endpoints of the managers it made, so that none keeps the Server Manager's TCP port of this machine. </summary>
        public void Dispose()
        {
            foreach (var manager in managers)
                manager.ChannelManager.Stop();
            try { Directory.Delete(Root, true); } catch (IOException) { }
        }

        private static string RuntimeStandInDirectory()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "Embedded.sln")))
                dir = dir.Parent;
            string configuration = new DirectoryInfo(AppContext.BaseDirectory).Parent!.Name;
            return Path.Combine(dir!.FullName, "stubs", "ProjectServer", "bin", configuration, "net10.0");
        }

        public ServerProjectManager CreateManager()
        {
            var manager = new ServerProjectManager(new ServerManagerSettings
            {
                CommonDataDirectory = Path.Combine(Root, "data"),
                LicenseDirectory = Path.Combine(Root, "license"),
                RuntimeDirectory = RuntimeStandInDirectory(),
            }, null);
            manager.Create();
            manager.Initialize();
            managers.Add(manager);
            return manager;
        }

        public string CreateServerProject(string name, string version)
        {
            string dir = Path.Combine(Root, "projects", name);
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, name + ".vw7"),
                $"<ProjectFile><ProjectSystem><GlobalConfig ProjectType=\"Server\" RaldeRenVersion=\"{version}\" /></ProjectSystem></ProjectFile>");
            return dir;
        }
    }
}
