/*
 * Installs the web server and web services builds into a fresh temporary root. Their appsettings
 * share one local TCP channel port. The test registers an autostart web site project through a
 * ServerProjectManager, then launches the Server Manager build under dotnet in console mode with
 * autostart and web services switched on. It polls the web services' own HTTP address for the
 * project's page under /Site/ until the page arrives or 40 seconds pass. Dispose hands the root
 * folder and the manager process to CleanUp.
 */
using System.Diagnostics;
using System.Net.Http;
using RaldeRen.RuntimeManagement;
using Xunit;
using static Net.Tests.RuntimeHost.RuntimeHostStartTests;

namespace Net.Tests.WebServicesProgram
{
    /// <summary>
    /// The Server Manager program (032) started with /startwebservices=true starts the web services program (203) from
    /// its WebServicesDirectory; the autostarted web site project is served by its web server (118) and reached through
    /// the web services under "/" + project name.
    /// </summary>
    public class WebServicesProgramTests : IDisposable
    {
        /// <summary>
        /// A GUID in the folder name gives each test instance its own install root.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "ws203-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The same port is written into every appsettings file and into the manager's config.
        /// webPort is the address the web services listen on and the only one the test client
        /// calls.
        /// </summary>
        private readonly int port = FreePort();
        private readonly int webPort = FreePort();
        /// <summary>
        /// Assigned only when the process is started, so CleanUp gets null if the test fails before
        /// that.
        /// </summary>
        private Process? manager;

        public void Dispose() => CleanUp(root, manager);

        /// <summary>
        /// Copies the named part's build output into root/name and replaces its appsettings.json
        /// with the given JSON. For example, Install("118_WebServer", "webserver", json) returns
        /// root/webserver.
        /// </summary>
        private string Install(string part, string name, string appSettings)
        {
            string dir = Path.Combine(root, name);
            CopyDirectory(BinDirectory(part), dir);
            File.WriteAllText(Path.Combine(dir, "appsettings.json"), appSettings);
            return dir;
        }

        [Fact]
        public void A_project_path_reaches_the_project_web_server_through_the_started_web_services()
        {
            // With port 5000 this reads "CommunicationSettings": { "LocalTcpPort": 5000 }. The web
            // server gets it alone in braces, and the web services get it followed by their Urls
            // entry.
            string channel = "\"CommunicationSettings\": { \"LocalTcpPort\": " + port + " }";
            string webServer = Install("118_WebServer", "webserver", "{ " + channel + " }");
            string webServices = Install("203_SybeRenWebServicesConsole", "webservices", "{ " + channel + ", \"Urls\": \"http://127.0.0.1:" + webPort + "\" }");
            // A web site project (HTML5 single project) with its page, registered for autostart on its own HTTP port.
            string project = Path.Combine(root, "projects", "Site");
            Directory.CreateDirectory(project);
            File.WriteAllText(Path.Combine(project, "Site.vw7"),
                "<ProjectFile><ProjectSystem><GlobalConfig ProjectType=\"Single\" UIType=\"HTML5\" RaldeRenVersion=\"7.3\" /></ProjectSystem></ProjectFile>");
            File.WriteAllText(Path.Combine(project, "index.html"), "<html>site</html>");
            // These data and licence folders are the ones the manager's config names later, so the
            // manager finds the registration made here.
            var settings = new ServerManagerSettings { CommonDataDirectory = Path.Combine(root, "data"), LicenseDirectory = Path.Combine(root, "license"), WebServerDirectory = webServer };
            settings.Communication.Port = FreePort();
            settings.Communication.TcpEnabled = false;
            settings.Communication.SslEnabled = false;
            var registration = new ServerProjectManager(settings, null);
            registration.Create();
            registration.Initialize();
            // The project has its own free HTTP port, which the test never calls. The page is
            // reached only through the web services path /Site/.
            registration.ProjectRegistration.RegisterProject(new RemProjectRegistration { ProjectName = "Site", RuntimeVersion = "7.3", ProjectDirectory = project, AutostartEnabled = true, HttpPort = FreePort() });
            // Registration is finished and exited before the manager process starts.
            registration.Exit();

            string app = Path.Combine(root, "app");
            CopyDirectory(BinDirectory("032_RaldeRenServerManager"), app);
            File.WriteAllText(Path.Combine(app, "SybeRen.Server.Manager.dll.config"), Settings(
                ("CommonDataDirectory", Path.Combine(root, "data")), ("CommonLoggingDirectory", Path.Combine(root, "log")),
                ("LicenseDirectory", Path.Combine(root, "license")), ("WebServerDirectory", webServer), ("WebServicesDirectory", webServices),
                ("Communication.Port", port.ToString()), ("Communication.TcpEnabled", "false"), ("Communication.SslEnabled", "false"),
                ("CommunicationSettings.LocalTcpPort", port.ToString())));
            // Output and error are redirected and read asynchronously below with handlers that
            // drop each line. This keeps both pipes drained so the child process cannot stall on a
            // full buffer.
            var startInfo = new ProcessStartInfo("dotnet") { WorkingDirectory = root, RedirectStandardOutput = true, RedirectStandardError = true };
            startInfo.ArgumentList.Add(Path.Combine(app, "SybeRen.Server.Manager.dll"));
            startInfo.ArgumentList.Add("/mode=console");
            startInfo.ArgumentList.Add("/autostart");
            startInfo.ArgumentList.Add("/startwebservices=true");
            manager = Process.Start(startInfo)!;
            manager.OutputDataReceived += (_, _) => { };
            manager.ErrorDataReceived += (_, _) => { };
            manager.BeginOutputReadLine();
            manager.BeginErrorReadLine();

            using var client = new HttpClient { BaseAddress = new Uri("http://127.0.0.1:" + webPort) };
            // .Result wraps connection failures in AggregateException, which counts as not yet up.
            // A non-success status also gives null, so the wait keeps polling.
            string? Page()
            {
                try
                {
                    var response = client.GetAsync("/Site/index.html").Result;
                    return response.IsSuccessStatusCode ? response.Content.ReadAsStringAsync().Result : null;
                }
                catch (AggregateException) { return null; } // not listening yet
            }
            string? page = null;
            // page is assigned inside the condition, so the body from the first successful poll is
            // the one compared next.
            Assert.True(WaitFor(() => (page = Page()) != null, TimeSpan.FromSeconds(40)), "The project path does not reach the project's web server");
            Assert.Equal("<html>site</html>", page);
        }
    }
}
