/*
 * Starts the web server process through the shared LocalChannelFixture with a site directory, a
 * port and a runtime id. It checks that the server serves the site and reports Started to the
 * fixture's runtime Server Manager. A RuntimeControlProxy on the server channel then stops the
 * runtime by its id, and the test checks that the process exits and reports FullyClosed.
 */
using System.Net.Http;
using Net.Tests.WebServer;
using RaldeRen.RuntimeManagement;
using Xunit;

namespace Net.Tests.WebHosting
{
    /// <summary>
    /// Tests in this collection share one LocalChannelFixture and its channel.
    /// </summary>
    [Collection("Web server local channel")]
    public class WebHostControlTests
    {
        private readonly LocalChannelFixture channel;

        public WebHostControlTests(LocalChannelFixture channel) => this.channel = channel;

        /// <summary>
        /// Polls the recorded reports up to 100 times, 100 ms apart, so about 10 s; returns false
        /// if the pair never appears.
        /// </summary>
        private async Task<bool> Reported(Guid runtimeId, RemServerRuntimeStatus status)
        {
            for (var i = 0; i < 100; i++)
            {
                if (channel.RuntimeServerManager.Reports.Contains((runtimeId, status)))
                    return true;
                await Task.Delay(100);
            }
            return false;
        }

        [Fact]
        public async Task WebServerWithGuidReportsItsStatusAndStopsWhenTold()
        {
            var site = Directory.CreateTempSubdirectory("site").FullName;
            File.WriteAllText(Path.Combine(site, "index.html"), "<html>project</html>");
            var runtimeId = Guid.NewGuid();
            var port = LocalChannelFixture.FreePort();

            using var process = channel.StartWebServer("/directory:" + site, "/port:" + port, "/guid:" + runtimeId);
            try
            {
                using var client = new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{port}") };
                // GetWhenUp waits until the started process answers HTTP before the body is
                // checked.
                Assert.Equal("<html>project</html>", await (await LocalChannelFixture.GetWhenUp(client, "/")).Content.ReadAsStringAsync());
                Assert.True(await Reported(runtimeId, RemServerRuntimeStatus.Started));

                // A client of the Server Manager stops the runtime by its id.
                var control = new RuntimeControlProxy(runtimeId);
                // Connecting the proxy to the runtime's control service must finish within 10 s.
                await control.InitializeAsync(channel.ServerClient, new CancellationTokenSource(TimeSpan.FromSeconds(10)).Token);
                Assert.True(((IRuntimeControl)control).InitiateStop(false));

                // Waits up to 15 s for the process to exit after the stop.
                Assert.True(process.WaitForExit(15000), "the web server did not stop");
                Assert.True(await Reported(runtimeId, RemServerRuntimeStatus.FullyClosed));
                control.Exit();
            }
            finally
            {
                // Kills the process only if it is still running, whether the test passed or
                // failed.
                if (!process.HasExited)
                    process.Kill();
            }
        }
    }
}
