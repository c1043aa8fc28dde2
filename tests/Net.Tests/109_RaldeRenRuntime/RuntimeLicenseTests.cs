/*
 * Checks that a runtime with no licence falls back to demo mode and admits one client. A stub host
 * answers every host and configuration query with empty values or the temp folder. A project
 * manager is built on that host with a factory that returns one client-count licence value. The
 * same value is added to a licence manager before InitializeAsync, and the test then asks it to
 * validate one client and then two.
 */
using System.Collections;
using RaldeRen.Communication;
using RaldeRen.Driver;
using RaldeRen.IniFile;
using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime;
using RaldeRen.Runtime.Database;
using RaldeRen.Runtime.Internals.License;
using RaldeRen.Runtime.Shared;
using RaldeRen.RuntimeManagement;
using Xunit;

namespace Net.Tests.RuntimeLicense
{
    public class RuntimeLicenseTests
    {
        /// <summary>
        /// The host's part: no Server Manager channel, power fail off, no instance settings.
        /// </summary>
        private sealed class Host : IRuntimeHost, IHostConfiguration
        {
            public ChannelClient ChannelManagerClient => null;
            /// <summary>
            /// The stub is its own configuration, so HostConfiguration and every chained Using call
            /// return this same object.
            /// </summary>
            public IHostConfiguration HostConfiguration => this;
            public Guid InstanceId { get; } = Guid.NewGuid();
            public bool PowerFailEnabled { get; set; }
            public bool ForceDemo { get; set; }
            public RemConfigEntry[] InstanceConfigs => Array.Empty<RemConfigEntry>();
            public IEnumerable<IRuntimeComponent> RuntimeComponents => Array.Empty<IRuntimeComponent>();
            public Func<string, string, string, Task<object>> LoadProjectFileAsyncFunc { get; set; }
            public Func<string, (string, long, string[])> GetDrivesInfoFunc { get; set; }
            /// <summary>
            /// The Using methods ignore their type argument and delegate and just return this, so
            /// no SQL client, driver or server module is registered.
            /// </summary>
            public IHostConfiguration UsingSqlClientFactory<T>() where T : ISqlClientFactory, new() => this;
            public IHostConfiguration UsingDriver<T>() where T : IRaldeRenDriver, new() => this;
            public IHostConfiguration UsingServerModules(Action<RuntimeComponentCollection> configureServerModules) => this;
            public IDictionary GetPathValues() => new Hashtable();
            /// <summary>
            /// Every directory lookup ignores its arguments and returns the system temp folder.
            /// </summary>
            public string GetDirectory(DirectoryUtil.SpecialFolder specialFolderName) => Path.GetTempPath();
            public string GetServerDataDirectory(ProjectSystem projectSystem) => Path.GetTempPath();
            public string GetAbsoluteDirectoryPath(ProjectSystem projectSystem, string directoryFormat, string storageHandlerName = null) => Path.GetTempPath();
        }

        // A runtime that gets no licence from a licence manager runs as demo (the project manager
        // stops it after 1 h); the client-count value the manager checks lets one full client in
        // as demo and refuses the second.
        [Fact]
        public async Task Without_license_the_project_runs_as_demo_with_one_client()
        {
            var maxClients = new LicenseClientCountValue(LicenseKey.MaxClients);
            var projectManager = new ProjectManager(new Host(), () => new ILicenseValue[] { maxClients });
            var licenseManager = new LicenseManager(new ProjectSystem(), projectManager);
            licenseManager.Add(maxClients);

            Assert.Equal(LicenseManagerResult.Demo, await licenseManager.InitializeAsync());
            // With one client the value answers DemoMode and true, and with two it answers false,
            // so the demo limit is one client.
            Assert.Equal((RemStartServerSuccess.DemoMode, true), await maxClients.ValidateClientValueAsync(1));
            Assert.Equal(((RemStartServerSuccess)(-1), false), await maxClients.ValidateClientValueAsync(2));
        }
    }
}
