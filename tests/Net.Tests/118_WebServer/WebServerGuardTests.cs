using System.Diagnostics;
using Xunit;

namespace Net.Tests.WebServer
{
    public class WebServerGuardTests
    {
        /// <summary>Runs the web server program as the README starts it and returns its exit code and error output.</summary>
        internal static (int ExitCode, string Error) RunWebServer(params string[] args)
        {
            var startInfo = new ProcessStartInfo("dotnet") { RedirectStandardError = true, RedirectStandardOutput = true };
            startInfo.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "SybeRen.WebServer.dll"));
            foreach (var arg in args)
                startInfo.ArgumentList.Add(arg);
            using var process = Process.Start(startInfo);
            var error = process.StandardError.ReadToEndAsync();
            Assert.True(process.WaitForExit(30000), "the web server did not stop");
            return (process.ExitCode, error.Result);
        }

        [Fact]
        public void MissingFolderAndPortZeroAreRefused()
        {
            var missing = RunWebServer("/directory:" + Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()), "/port:18120");
            Assert.NotEqual(0, missing.ExitCode);
            Assert.Contains("Does not exist", missing.Error);

            var portZero = RunWebServer("/directory:" + Path.GetTempPath(), "/port:0");
            Assert.NotEqual(0, portZero.ExitCode);
            Assert.Contains("Must be above 0", portZero.Error);
        }
    }
}
