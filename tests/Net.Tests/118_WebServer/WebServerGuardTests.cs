using System.Diagnostics;
using Xunit;

namespace Net.Tests.WebServer
{
    public class WebServerGuardTests
    {
        /// <summary>Runs the web server program in the given folder as the README starts it and returns its exit code and error output.</summary>
        internal static (int ExitCode, string Error) RunWebServer(string directory, params string[] args)
        {
            var startInfo = new ProcessStartInfo("dotnet") { RedirectStandardError = true, RedirectStandardOutput = true };
            startInfo.ArgumentList.Add(Path.Combine(directory, "SybeRen.WebServer.dll"));
            foreach (var arg in args)
                startInfo.ArgumentList.Add(arg);
            using var process = Process.Start(startInfo);
            var error = process.StandardError.ReadToEndAsync();
            var exited = process.WaitForExit(30000);
            if (!exited)
                process.Kill();
            Assert.True(exited, "the web server did not stop");
            return (process.ExitCode, error.Result);
        }

        [Fact]
        public void MissingFolderAndPortZeroAreRefused()
        {
            var missing = RunWebServer(AppContext.BaseDirectory, "/directory:" + Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()), "/port:18120");
            Assert.NotEqual(0, missing.ExitCode);
            Assert.Contains("Does not exist", missing.Error);

            var portZero = RunWebServer(AppContext.BaseDirectory, "/directory:" + Path.GetTempPath(), "/port:0");
            Assert.NotEqual(0, portZero.ExitCode);
            Assert.Contains("Must be above 0", portZero.Error);
        }

        /// <summary>With no Server Manager on its local channel port the web server reports the refused connection and fails.</summary>
        [Fact]
        public void StartWithoutServerManagerFails()
        {
            var directory = LocalChannelFixture.InstallWebServer(LocalChannelFixture.FreePort());
            var result = RunWebServer(directory, "/directory:" + Path.GetTempPath(), "/port:" + LocalChannelFixture.FreePort());
            Assert.NotEqual(0, result.ExitCode);
            Assert.Contains("Connection refused", result.Error);
        }
    }
}
