/*
 * Drives the Server Manager core through ServerProjectManager instances that ServerManagerSite
 * builds on a fresh temporary root, covering project registration, hosting, start and stop,
 * deployment moves, persisted configuration, web hosts and licence reading. Most tests call
 * CreateManager, which creates and initializes a manager whose data, licence and runtime folders
 * come from the site, and Dispose leaves cleanup to the site. Projects are written as small .vw7
 * files whose GlobalConfig carries the project type and RaldeRen version. Where the manager
 * reports asynchronously, tests either poll in loops of at most 100 steps of 100 ms or wait on a
 * TaskCompletionSource with a timeout.
 */
using RaldeRen.License;
using RaldeRen.LicenseManagement;
using RaldeRen.NetCommands.Extensions;
using RaldeRen.ProjectDeployment;
using RaldeRen.RuntimeManagement;
using Xunit;

namespace Net.Tests.ServerManager
{
    /// <summary>
    /// The Server Manager core (111) on folders of this machine: data, licence and runtime folders
    /// come from its settings; stubs/ProjectServer stands in for the project runtime.
    /// </summary>
    public class ServerManagerTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own site with a
        /// GUID-named root under the temp path.
        /// </summary>
        private readonly ServerManagerSite site = new ServerManagerSite("servermanager-");

        private string root => site.Root;

        public void Dispose() => site.Dispose();

        /// <summary>
        /// Every call makes a new manager on the same root, which lets a test see what an earlier
        /// manager persisted.
        /// </summary>
        private ServerProjectManager CreateManager() => site.CreateManager();

        private string CreateServerProject(string name, string version) => site.CreateServerProject(name, version);

        /// <summary>
        /// Registers a project, finds it by name among the configurations with the given version
        /// and directory, then unregisters it by name and version and checks it is gone.
        /// </summary>
        [Fact]
        public void Registered_project_is_read_back_and_unregistered()
        {
            var manager = CreateManager();
            string dir = CreateServerProject("Plant", "7.4");

            manager.ProjectRegistration.RegisterProject(new RemProjectRegistration { ProjectName = "Plant", RuntimeVersion = "7.4", ProjectDirectory = dir });
            var registration = Assert.Single(manager.ProjectRegistration.GetProjectConfigurations(), c => c.ProjectName == "Plant");
            Assert.Equal("7.4", registration.RuntimeVersion);
            Assert.Equal(dir, registration.ProjectDirectory);

            Assert.Equal(UnregisterProjectSuccess.Succeeded, manager.ProjectRegistration.UnregisterProject("Plant", "7.4"));
            Assert.DoesNotContain(manager.ProjectRegistration.GetProjectConfigurations(), c => c.ProjectName == "Plant");
        }

        [Fact]
        public void Registration_of_a_folder_without_project_file_is_refused()
        {
            var manager = CreateManager();
            // The folder exists but holds no project file.
            string empty = Directory.CreateDirectory(Path.Combine(root, "empty")).FullName;

            Assert.Equal(RegisterProjectSuccess.ProjectDoesNotExist,
                manager.ProjectRegistration.RegisterProject(new RemProjectRegistration { ProjectName = "Plant", RuntimeVersion = "7.4", ProjectDirectory = empty }));
        }

        [Fact]
        public void Registering_a_registered_project_again_keeps_its_host()
        {
            var manager = CreateManager();
            var registration = new RemProjectRegistration { ProjectName = "Plant", RuntimeVersion = "7.4", ProjectDirectory = CreateServerProject("Plant", "7.4") };
            manager.ProjectRegistration.RegisterProject(registration);
            // The host is kept by reference so that Assert.Same below can prove the second
            // registration did not replace it.
            var host = manager.ServerProjectHosts.Values.Single(h => h.ProjectName == "Plant");

            // The folder registered once more (as 038 does on a second run) changes the registration; the host
            // that holds the project's runtime stays.
            manager.ProjectRegistration.RegisterProject(registration);

            Assert.Same(host, manager.ServerProjectHosts.Values.Single(h => h.ProjectName == "Plant"));
        }

        [Fact]
        public async Task Attach_of_a_client_application_that_cannot_be_managed_ends_stopped_and_is_told()
        {
            var manager = CreateManager();
            string dir = Directory.CreateDirectory(Path.Combine(root, "projects", "Viewer")).FullName;
            // This project file declares ProjectType Client, unlike the Server projects that
            // CreateServerProject writes.
            File.WriteAllText(Path.Combine(dir, "Viewer.vw7"),
                "<ProjectFile><ProjectSystem><GlobalConfig ProjectType=\"Client\" RaldeRenVersion=\"7.4\" /></ProjectSystem></ProjectFile>");
            manager.ProjectRegistration.RegisterProject(new RemProjectRegistration { ProjectName = "Viewer", RuntimeVersion = "7.4", ProjectDirectory = dir });
            var final = new TaskCompletionSource<RemServerRuntimeStatus>();
            // Starting is skipped and the first other status is kept; TrySetResult lets later
            // events pass without throwing.
            manager.ServerProjectChanged += (_, e) => { if (e.Project!.Status != RemServerRuntimeStatus.Starting) final.TrySetResult(e.Project.Status); };

            // These settings name no process manager for client applications (the program adds one), so the
            // attach of the starting application fails inside the host.
            manager.AttachSingleProject(new RemClientInformation { ProjectName = "Viewer", Version = "7.4", MachineName = Environment.MachineName, ClientId = Guid.NewGuid() }, dir);

            // WaitAsync bounds the wait at ten seconds, and the status where the attach settles
            // must be Stopped.
            Assert.Equal(RemServerRuntimeStatus.Stopped, await final.Task.WaitAsync(TimeSpan.FromSeconds(10)));
        }

        [Fact]
        public async Task File_moved_onto_a_folder_holding_one_of_its_name_replaces_it_when_asked()
        {
            var manager = CreateManager();
            // IProjectDeployment is reached as a proxy over the manager's in-process channel
            // client, and the using statement disposes the proxy at the end.
            using var deployment = await manager.InProcChannelClient.CreateProxyAsync<IProjectDeployment>();
            string source = Path.Combine(root, "Plant.vw7");
            File.WriteAllText(source, "new");
            string folder = Directory.CreateDirectory(Path.Combine(root, "backup")).FullName;
            File.WriteAllText(Path.Combine(folder, "Plant.vw7"), "old");

            // The source is a file path and the target a folder path, and the last argument, true,
            // asks for the file of the same name already in that folder to be replaced.
            Assert.Equal(RemMoveSuccess.Succeeded, await deployment.Interface.MoveAsync(RemPathTargetType.File, new RemPath { Path = source }, new RemPath { Path = folder }, true));
            // The target now holds the source's content and the source is gone, so the file was
            // moved, not copied.
            Assert.Equal("new", File.ReadAllText(Path.Combine(folder, "Plant.vw7")));
            Assert.False(File.Exists(source));
        }

        [Fact]
        public async Task Started_runtime_is_stopped_with_status_changes_to_a_subscriber()
        {
            var manager = CreateManager();
            // The project server shutdown timeout is cut to one second so that the unload below
            // reaches the ShutdownTimeout status the test expects within its polling window.
            await manager.ModifyConfigurationAsync(c => { c.ShutdownProjectServerTimeout = TimeSpan.FromSeconds(1); return Task.FromResult(true); });
            manager.ProjectRegistration.RegisterProject(new RemProjectRegistration { ProjectName = "Plant", RuntimeVersion = "7.4", ProjectDirectory = CreateServerProject("Plant", "7.4") });
            var reported = new List<RemServerRuntimeStatus>();
            // The list is locked both when the handler writes to it and when the test reads it at
            // the end.
            manager.ServerProjectChanged += (_, e) => { lock (reported) reported.Add(e.Project!.Status); };
            // A local function that reads the project's current entry from the manager again on
            // every call.
            RemServerRuntimeProject Project() => manager.GetServerProjects().Single(p => p.ProjectName == "Plant");

            var client = new RemClientInformation { ProjectName = "Plant", Version = "7.4", MachineName = Environment.MachineName, ClientId = Guid.NewGuid() };
            // The load task is not awaited yet; it is awaited only after the loop below has
            // reported Running.
            var load = manager.LoadProject(client, "7.4", "Plant");
            // Polls up to 100 times at 100 ms, about ten seconds, until the started runtime has a
            // RuntimeId other than Guid.Empty, the id that SetProjectStatus is called with.
            for (int i = 0; i < 100 && Project().RuntimeId == Guid.Empty; i++)
                await Task.Delay(100);
            // The started runtime reports its status back, as the runtime host does.
            for (int i = 0; i < 100 && !load.IsCompleted; i++)
            {
                // Running is reported again on each pass until the load task completes or 100
                // passes have run.
                manager.SetProjectStatus(Project().RuntimeId, new RemServerProjectStatus { Status = RemServerRuntimeStatus.Running });
                await Task.Delay(100);
            }

            Assert.Equal(RemServerRuntimeStatus.Running, (await load).Status);

            // The unload names the project by its ProjectKey followed by the ProjectServer host
            // handling in square brackets.
            manager.UnloadProject(client, Project().ProjectKey + "[" + ProjectHostHandling.ProjectServer + "]");
            // Polls for up to about ten seconds while the status is still Running or
            // ShutdownInitialized.
            for (int i = 0; i < 100 && Project().Status is RemServerRuntimeStatus.Running or RemServerRuntimeStatus.ShutdownInitialized; i++)
                await Task.Delay(100);

            Assert.Equal(RemServerRuntimeStatus.ShutdownTimeout, Project().Status);
            lock (reported)
            {
                // The subscriber must have seen both Running and ShutdownInitialized on the way to
                // the timeout.
                Assert.Contains(RemServerRuntimeStatus.Running, reported);
                Assert.Contains(RemServerRuntimeStatus.ShutdownInitialized, reported);
            }
        }

        [Fact]
        public void Unloading_a_project_that_is_not_loaded_leaves_it_unloaded()
        {
            var manager = CreateManager();
            manager.ProjectRegistration.RegisterProject(new RemProjectRegistration { ProjectName = "Plant", RuntimeVersion = "7.4", ProjectDirectory = CreateServerProject("Plant", "7.4") });
            var client = new RemClientInformation { ProjectName = "Plant", Version = "7.4", MachineName = Environment.MachineName, ClientId = Guid.NewGuid() };

            // The host's shutdown refuses a runtime that is not loaded; the refusal must not escape the unload.
            manager.UnloadProject(client, manager.GetServerProjects().Single(p => p.ProjectName == "Plant").ProjectKey + "[" + ProjectHostHandling.ProjectServer + "]");

            // After the refused shutdown, the project still reads Unloaded.
            Assert.Equal(RemServerRuntimeStatus.Unloaded, manager.GetServerProjects().Single(p => p.ProjectName == "Plant").Status);
        }

        [Fact]
        public void Unhosted_last_persistent_web_host_is_not_hosted_again_at_the_next_start()
        {
            // Only CommonDataDirectory is set and no manager is created, so the web host list is
            // saved and read back through ServerManagerConfiguration.CreateFromFile alone.
            var settings = new ServerManagerSettings { CommonDataDirectory = Path.Combine(root, "data") };
            var webHosts = new WebHostConfigCollection { new RaldeRen.WebHosting.WebHostConfig { Directory = root, Port = 8088, IsPersistent = true } };
            webHosts.Save(settings);
            Assert.Single(ServerManagerConfiguration.CreateFromFile(settings).WebHostConfigs);

            // Removing the only persistent entry and saving again must leave the saved list empty
            // rather than keep the last entry.
            webHosts.RemoveAll(cfg => cfg.Port == 8088);
            webHosts.Save(settings);

            Assert.Empty(ServerManagerConfiguration.CreateFromFile(settings).WebHostConfigs);
        }

        [Fact]
        public async Task Mdb_project_start_is_refused_on_unix_before_its_runtime_is_looked_for()
        {
            // An MDB project's registration (as written where MDB projects run) and its database file.
            string dir = Directory.CreateDirectory(Path.Combine(root, "projects", "Legacy")).FullName;
            File.WriteAllBytes(Path.Combine(dir, "Legacy.vw7"), new byte[] { 0, 1, 0, 0 });
            Directory.CreateDirectory(Path.Combine(root, "data"));
            // The registration is written directly into data/ProjectRegistration.xaml before any
            // manager exists, so the manager created next reads it and makes a host for Legacy,
            // with FileType Mdb.
            File.WriteAllText(Path.Combine(root, "data", "ProjectRegistration.xaml"),
                $"""<ProjectRegistrationCollection xmlns="clr-namespace:RaldeRen.RuntimeManagement;assembly=RaldeRen.RuntimeManagement"><ProjectRegistration ProjectName="Legacy" ProjectType="Server" FileType="Mdb" RuntimeVersion="7.2" ProjectDirectory="{dir}" /></ProjectRegistrationCollection>""");
            var host = CreateManager().ServerProjectHosts.Values.Single(h => h.ProjectName == "Legacy");

            // The start that LoadProject makes stops at the platform rule (060's IsCrossPlatform), before the
            // MDB runtime's process manager is asked for.
            var refused = await Assert.ThrowsAsync<NotSupportedException>(() => host.StartRuntimeServerAsync(new RemClientInformation { ProjectName = "Legacy", Version = "7.2" }, false, false));
            // The message names the project as name(Vversion).
            Assert.Equal("Failed to load project (Legacy(V7.2)). MDB projects are not supported.", refused.Message);
        }

        [Fact]
        public void Changed_configuration_is_read_back_and_kept_for_the_next_start()
        {
            var manager = CreateManager();
            var configuration = manager.GetServerManagerConfiguration();
            // IsWebGatewayEnabled starts false on a new root.
            Assert.False(configuration.IsWebGatewayEnabled);

            configuration.IsWebGatewayEnabled = true;
            manager.SetServerManagerConfiguration(configuration);

            Assert.True(manager.GetServerManagerConfiguration().IsWebGatewayEnabled);
            // A second manager on the same root reads the setting back, so it was persisted under
            // the root and not only held in memory.
            Assert.True(CreateManager().GetServerManagerConfiguration().IsWebGatewayEnabled);
        }

        [Fact]
        public async Task Without_license_file_or_dongle_the_device_runs_demo_and_a_given_file_is_read()
        {
            var manager = CreateManager();
            using var licenseManager = await manager.InProcChannelClient.CreateProxyAsync<ILicenseManager>();

            // With no licence file in the licence folder and no dongle, the device licence has
            // source Unknown and an invalid validation.
            var demo = await licenseManager.Interface.GetDeviceLicenseAsync();
            Assert.Equal(LicenseSource.Unknown, demo.Source);
            Assert.False(demo.Validation.IsValid());

            Directory.CreateDirectory(Path.Combine(root, "license"));
            // The file is JSON holding a device id, a signature and licence values nested by
            // product and version.
            File.WriteAllText(Path.Combine(root, "license", "torrerel.license"),
                """{ "DeviceId": "DEVICE-1", "Signature": "c2lnbmVk", "RaldeRenCPS": { "V7.4": { "MaxProjectServers": 3 } } }""");
            var fromFile = await licenseManager.Interface.GetDeviceLicenseAsync();
            // GetLicenseValues flattens the nested JSON into names joined by slashes, as the key
            // RaldeRenCPS/V7.4/MaxProjectServers below shows.
            var values = LicenseFile.FromJson(fromFile.Json!).GetLicenseValues().ToDictionary(v => v.Name!, v => v.License);

            Assert.Equal(3, values["RaldeRenCPS/V7.4/MaxProjectServers"]);
            // The value 3 is read even though validation is Invalid, so reading the values does
            // not depend on validation passing.
            Assert.Equal(ValidationResult.Invalid, fromFile.Validation);
        }
    }
}
